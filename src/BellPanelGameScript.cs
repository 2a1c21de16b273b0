/*
 * Keeps the bell game score and the snow tutorial state. tuto_snow is read once in Awake and hides
 * the tutorial when it is already set.
 */
using UnityEngine;

public class BellPanelGameScript : MonoBehaviour 
{
    public UILabel score;
    private int nbr_score = 0;
    public int my_nbr_score
    {
        get
        {
            return nbr_score;
        }
    }
    public bool finish = false;
    public GameObject tutorial_snow;
    private int tuto_snow;

	void Awake () 
    {
        tuto_snow = PlayerPrefs.GetInt("tuto_snow", 0);
        if (tuto_snow == 1)
        {
            tutorial_snow.SetActive(false);
        }

	}
	void Start () 
    {
	
	}
    public void close_tutorial()
    {
        tutorial_snow.SetActive(false);
    }
    public void set_score(int new_value)
    {
        nbr_score = new_value;
        score.text = nbr_score + "";
    }
    public int get_score()
    {
        return nbr_score;
    }
    public void add_score()
    {
        if (!finish)
        {
            nbr_score += 50;
            score.text = nbr_score + "";
            // Each bell adds 50, so the flag is stored once the score passes 500, at 550.
            // tuto_snow isn't updated here, so the flag takes effect from the next Awake.
            if (tuto_snow == 0 && nbr_score > 500)
            {
                PlayerPrefs.SetInt("tuto_snow", 1);
            }
        }
    }
}
