using UnityEngine;

/// <summary>
/// The paw the owner taps when the kitten comes back from a game (the animator's high_five flag):
/// it pays the game's gold times the item's power once, then the kitten goes on.
/// </summary>
public class HighFiveScript : MonoBehaviour
{
    public GameObject paw;
    public KittenControllerScript kitten;
    public AudioClip gold_sound;

    private Animator kitten_animator;
    private HandleTouchScript handleTouch;
    private GameSettingsScript settings;

    void Awake()
    {
        kitten_animator = kitten.GetComponent<Animator>();
        handleTouch = GameObject.Find("Main Camera").GetComponent<HandleTouchScript>();
        settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();
    }

    void Update()
    {
        if (!paw.activeSelf && kitten_animator.GetBool("high_five") && kitten.curr_state == KittenControllerScript.state.master_on)
        {
            paw.SetActive(true);
        }
        RaycastHit hit;
        if (paw.activeSelf && Input.GetButtonDown("Fire1") && !CameraInterfaceScript.raycast_touch_interface()
            && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 200f, 1 << paw.layer) && hit.transform == paw.transform)
        {
            settings.gold += HandleTouchScript.bonus_gold_game * handleTouch.power_item;
            HandleTouchScript.bonus_gold_game = 0;
            AudioSource.PlayClipAtPoint(gold_sound, Vector3.zero);
            stop_high_five();
            kitten_animator.SetBool("high_five", false);
            kitten.kitten_high_five();
        }
    }

    public void stop_high_five()
    {
        paw.SetActive(false);
    }
}
