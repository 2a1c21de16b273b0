using UnityEngine;

/// <summary>
/// A timed round of taps that fill a star slider, the litter and scratching-post games. Pre_start
/// hides the main panels, Start_game opens the game panel; at the end the panels come back and the
/// round hands on to the bottom panel.
/// </summary>
public abstract class TapGameScript : MonoBehaviour
{
    public PanelBotScript panel_bot;
    public GameObject panel_top;
    public GameObject panel_tutorial;
    public GameObject panel_game;
    public UISlider slider;
    public UISprite[] all_sprite_stars;
    public StarsScript[] all_stars;
    public UILabel label_time;
    public float round_time = 10f;
    public float tap_value = 0.05f;

    protected GameSettingsScript settings;
    private bool isPlaying;
    private float startTime;

    protected abstract TaskScript.list_task[] star_tasks { get; }
    protected virtual void tap() { }
    protected abstract void end();

    void Awake()
    {
        settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();
    }

    public void Pre_start()
    {
        NGUITools.SetActive(panel_bot.gameObject, false);
        NGUITools.SetActive(panel_top, false);
        NGUITools.SetActive(panel_tutorial, false);
    }

    public void Start_game()
    {
        isPlaying = true;
        startTime = Time.time;
        slider.value = 0;
        foreach (UISprite star in all_sprite_stars)
        {
            star.spriteName = "star_empty";
        }
        NGUITools.SetActive(panel_game, true);
    }

    void Update()
    {
        if (!isPlaying)
        {
            return;
        }
        float time_left = round_time - (Time.time - startTime);
        label_time.text = Mathf.Max(0f, (int)time_left) + "";
        if (Input.GetButtonDown("Fire1") && !CameraInterfaceScript.raycast_touch_interface())
        {
            slider.value += tap_value;
            tap();
            // Stars come at a third, two thirds and a full bar, each once per round.
            for (int i = 0; i < all_sprite_stars.Length; i++)
            {
                if (slider.value >= (i + 1) / 3f - 0.01f && all_sprite_stars[i].spriteName != "star_full")
                {
                    all_sprite_stars[i].spriteName = "star_full";
                    settings.star += 1;
                    TaskScript.valid_task(star_tasks[i]);
                }
            }
        }
        if (time_left <= 0)
        {
            isPlaying = false;
            NGUITools.SetActive(panel_game, false);
            NGUITools.SetActive(panel_bot.gameObject, true);
            NGUITools.SetActive(panel_top, true);
            NGUITools.SetActive(panel_tutorial, true);
            for (int i = 0; i < all_stars.Length; i++)
            {
                if (all_sprite_stars[i].spriteName == "star_full")
                {
                    all_stars[i].activate();
                }
                else
                {
                    all_stars[i].Hide();
                }
            }
            end();
        }
    }
}
