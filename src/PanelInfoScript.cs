/*
 * Shows one kitten's stats on five sliders and tints an info sprite by the average of four of
 * them, pulsing a button faster as that average falls. All of this runs through the shared `stats`
 * field, which refresh_stats reads. first_kitten, second_kitten and KittenSelected each point
 * `stats` at a kitten and redraw. The two tab buttons also toggle the tab tweens and switch
 * between the name label and the second-name input field. Awake must find the "_GameSettings"
 * object before Start reads settings.my_kittens.
 */
using UnityEngine;

public class PanelInfoScript : MonoBehaviour
{
    public UISlider[] all_slider;
    public GameObject multiple_kitten;
    public KittenStatsScript stats;
    public UISprite[] kittens_icon;
    public TweenPosition first_tween;
    public TweenPosition second_tween;
    public TweenScale tweenScale;
    public Color[] color_state;
    public UISprite spriteCatInfo;
    public TweenScale buttonScale;

    // Second name
    public UILabel labelFieldSecond;
    public GameObject fieldgo;
    public UILabel label_name;
    GameSettingsScript settings;

    void Awake()
    {
        settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();
        label_name.text = settings.nameFirstKitten;
    }

    void Start()
    {
        // Set head image in kitten info panel
        if (GenerateKittenScript.kitten_count == 2)
        {
            // Each sprite name is "head_kitten_" followed by the settings.my_kittens entry at that
            // kitten's reference index.
            kittens_icon[0].spriteName = "head_kitten_" + settings.my_kittens[GenerateKittenScript.kitten_1_reference];
            kittens_icon[1].spriteName = "head_kitten_" + settings.my_kittens[GenerateKittenScript.kitten_2_reference];
            multiple_kitten.SetActive(true);
        }
        else
        {
            multiple_kitten.SetActive(false);
        }
        refresh();
    }

    /// <summary>
    /// Saves the typed second name into settings, then hides the input field and shows the name
    /// label in its place.
    /// </summary>
    public void name_second()
    {
        settings.nameSecondKitten = labelFieldSecond.text;
        fieldgo.SetActive(false);
        label_name.gameObject.SetActive(true);
        label_name.text = settings.nameSecondKitten;
    }

    public void first_kitten()
    {
        // Only refresh if it's not the same kitten!
        if (stats != GenerateKittenScript.first_kitten.GetComponent<KittenStatsScript>())
        {
            // Kittens are compared by component reference, so tapping the kitten already shown
            // does nothing and the two tab tweens stay in step.
            stats = GenerateKittenScript.first_kitten.GetComponent<KittenStatsScript>();
            refresh_stats();
            first_tween.Toggle();
            second_tween.Toggle();
            label_name.text = settings.nameFirstKitten;

            // Closes the second-name input that second_kitten may have opened, bringing the label
            // back.
            if (fieldgo.activeInHierarchy)
            {
                label_name.gameObject.SetActive(true);
                fieldgo.SetActive(false);
            }
        }
    }
    public void second_kitten()
    {
        // Only refresh if it's not the same kitten !
        if (stats != GenerateKittenScript.second_kitten.GetComponent<KittenStatsScript>())
        {
            stats = GenerateKittenScript.second_kitten.GetComponent<KittenStatsScript>();
            refresh_stats();
            first_tween.Toggle();
            second_tween.Toggle();
            // Checks the stored PlayerPrefs key, not settings, and shows the input field when no
            // second name was ever saved.
            if (PlayerPrefs.GetString("_nameSecondKitten", string.Empty) == string.Empty)
            {
                label_name.gameObject.SetActive(false);
                fieldgo.SetActive(true);
            }
            else
            {
                label_name.text = settings.nameSecondKitten;
            }
        }
    }
    public void KittenSelected(KittenControllerScript kittenControllerScript)
    {
        // Unlike the tab buttons, this changes only the shown stats and leaves the tweens and name
        // label as they are.
        stats = kittenControllerScript.GetComponent<KittenStatsScript>();
        refresh_stats();
    }
    public void close()
    {
        tweenScale.Toggle();
    }
    public void refresh()
    {
        // Do not be null
        if (stats == null)
        {
            // Falls back to the first object tagged "kitten" when no kitten has been chosen yet.
            stats = GameObject.FindWithTag("kitten").GetComponent<KittenStatsScript>();
        }
        refresh_stats();
    }

    private void refresh_stats()
    {

        // Stats run on a 0..10000 scale, so a my_mood of 7500 fills its slider to 0.75.
        all_slider[0].value = stats.my_mood / 10000f;
        all_slider[1].value = stats.my_hunger / 10000f;
        all_slider[2].value = stats.my_poop / 10000f;
        all_slider[3].value = stats.my_fur / 10000f;
        all_slider[4].value = stats.my_sleep / 10000f;
        // A value below 0.01, meaning a stat under 100 such as 50 giving 0.005, is shown as an
        // empty slider.
        if (all_slider[0].value < 0.01f)
        {
            all_slider[0].value = 0;
        }
        if (all_slider[1].value < 0.01f)
        {
            all_slider[1].value = 0;
        }
        if (all_slider[2].value < 0.01f)
        {
            all_slider[2].value = 0;
        }
        if (all_slider[3].value < 0.01f)
        {
            all_slider[3].value = 0;
        }
        if (all_slider[4].value < 0.01f)
        {
            all_slider[4].value = 0;
        }
        Change_color();
    }

    private void Change_color()
    {
        // Sleep is left out of the average, and integer division truncates it. Mood 8000, hunger
        // 6000, poop 7000 and fur 6000 give 27000 / 4 = 6750, which falls in the 5000 band.
        int all_value = (stats.my_mood + stats.my_hunger + stats.my_poop + stats.my_fur) / 4;
        // The pulse restarts from its first frame before its duration or enabled state changes.
        buttonScale.ResetToBeginning();

        // Bands are checked from highest to lowest, so each average takes only the first match. A
        // negative average matches none, and the color and enabled state stay as they were.
        if (all_value >= 7000)
        {
            buttonScale.enabled = false;
            // color_state is indexed by the State value, so it needs an entry for each of the four
            // states used here.
            spriteCatInfo.color = color_state[(int)State.Good];
            return;
        }

        if (all_value >= 5000)
        {
            buttonScale.enabled = true;
            buttonScale.duration = 0.8f;
            spriteCatInfo.color = color_state[(int)State.Normal];
            return;
        }

        if (all_value >= 3000)
        {
            buttonScale.enabled = true;
            buttonScale.duration = 0.5f;
            spriteCatInfo.color = color_state[(int)State.Sad];
            return;
        }

        if (all_value >= 0)
        {
            buttonScale.enabled = true;
            // Averages from 0 to 2999 get the fastest pulse, 0.2 seconds.
            buttonScale.duration = 0.2f;
            spriteCatInfo.color = color_state[(int)State.Bad];
            return;
        }
    }
}
