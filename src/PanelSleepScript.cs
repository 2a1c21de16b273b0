/*
 * Shows a sleeping kitten's remaining time as h:mm:ss and lets the player start that kitten's
 * dream. toggle records the kitten and calls CloseAll on the panel manager when one exists. It
 * opens the panel if its scale is zero, and shows the dream button only while that kitten's
 * settings.game flag is false. Update then refreshes the time each frame while the panel's scale
 * is above zero. dream checks that flag and a loading latch, marks the game played, and fades out
 * before loading the jump_snow scene.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Panel of a sleeping kitten with the time left; its dream button sends that kitten into the
/// bell dream, once per sleep.
/// </summary>
public class PanelSleepScript : MonoBehaviour
{
    public TweenScale tweenScale;
    public UILabel label_time;
    public GameObject button_dream;
    public FadingScript fadingScript;

    private KittenControllerScript kitten;
    private GameSettingsScript settings;
    private PanelManagerScript panelManager;
    private bool loading;

    void Awake()
    {
        settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();
        if (GameObject.Find("UI Root"))
        {
            panelManager = GameObject.Find("UI Root").GetComponent<PanelManagerScript>();
        }
    }

    void Update()
    {
        if (kitten && tweenScale.transform.localScale.x > 0)
        {
            show_time(kitten.time_to_sleep());
        }
    }

    public void toggle(KittenControllerScript kitten_sleeping, int seconds_left)
    {
        kitten = kitten_sleeping;
        bool open = tweenScale.transform.localScale.x > 0;
        if (panelManager)
        {
            panelManager.CloseAll();
        }
        if (!open)
        {
            tweenScale.PlayForward();
        }
        show_time(seconds_left);
        button_dream.SetActive(!settings.game[kitten.get_reference()]);
    }

    private void show_time(int seconds_left)
    {
        if (seconds_left < 0)
        {
            seconds_left = 0;
        }
        // Hours are not wrapped: 3725 seconds shows 1:02:05, and 90000 seconds shows 25:00:00.
        label_time.text = string.Format("{0}:{1:00}:{2:00}", seconds_left / 3600, seconds_left / 60 % 60, seconds_left % 60);
    }

    /// <summary>
    /// The dream button.
    /// </summary>
    public void dream()
    {
        int reference = kitten.get_reference();
        // The loading latch stops a second tap during the fade from starting a second load. The
        // game flag stops a dream for a kitten that is already marked.
        if (loading || settings.game[reference])
        {
            return;
        }
        loading = true;
        settings.play_game(reference, 0);
        PlayerPrefs.SetInt("dream_jump", 0);
        settings.define_last_kitten(kitten);
        TaskScript.valid_task(TaskScript.list_task.play_dreams);
        if (GameObject.Find("_Tutorial"))
        {
            GameObject.Find("_Tutorial").GetComponent<TutorialScript>().play_dream();
        }
        StartCoroutine(go_dream());
    }

    IEnumerator go_dream()
    {
        float fadeTime = fadingScript.BeginFade(1);
        yield return new WaitForSeconds(fadeTime);
        Application.LoadLevel("jump_snow");
    }
}
