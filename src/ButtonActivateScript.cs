/*
 * Locks or unlocks a UI button by the stored day count "nbr_day", which is 1 if never saved. The
 * check runs on enable and on refresh.
 */
using UnityEngine;

public class ButtonActivateScript : MonoBehaviour 
{
    public int allow_day = 0;
    private int nbr_day;
    public UISprite black_button;
    public GameObject[] unactive_go;
    public GameObject[] active_go;
    public Color default_color;
    public bool new_color = false;

    void Awake()
    {
        if (black_button == null)
            black_button = GetComponent<UISprite>();
    }

    void Start () 
    {

	}
    void OnEnable()
    {
        check_button();
    }
	void Update () 
    {
	}
    public void refresh()
    {
        check_button();
    }

    private void check_button()
    {
        // Unlocked when allow_day is at most the day count: the sprite turns white or
        // default_color, the unactive_go objects are shown and active_go are hidden. When locked,
        // both lists are reversed and the sprite is greyed to 0.4.
        if (allow_day <= get_day())
        {
            if (new_color)
            {
                black_button.color = default_color;
            }
            else
                black_button.color = Color.white;
            foreach (GameObject obj in unactive_go)
            {
                obj.SetActive(true);
            }
            foreach (GameObject obj in active_go)
            {
                obj.SetActive(false);
            }
        }
        else
        {
            foreach (GameObject obj in unactive_go)
            {
                obj.SetActive(false);
            }
            foreach (GameObject obj in active_go)
            {
                obj.SetActive(true);
            }
            black_button.color = new Color(0.4f, 0.4f, 0.4f, 1);
        }
    }
    private int get_day()
    {
        return PlayerPrefs.GetInt("nbr_day", 1);
    }

}
