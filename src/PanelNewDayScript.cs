/*
 * Shows the new-day panel, adds gold that grows with the day and previews what unlocks. It does
 * this by changing sprite names and showing or hiding item slots and ear objects. define_day
 * closes the other panels, opens this one unless it is already open, resets the slots with
 * reload_items and then applies that day's layout. From day 11 on, every slot and ear is hidden
 * and mid_go switches. close_panel also opens a rating panel on day 3 and, from day 4, a panel
 * that shows only once, tracked in PlayerPrefs.
 */
using UnityEngine;

public class PanelNewDayScript : MonoBehaviour
{
    public UISprite[] all_items_sprite;
    public UILabel label_day;
    public GameObject[] all_items_go;
    public GameObject[] all_ears;
    public TweenScale tweenScalePanelRate;

    public GameObject[] mid_go;
    public UILabel label_gold;
    TweenScale tweenScale;
    /// <summary>
    /// Set by define_day and read by close_panel to choose the follow-up panels.
    /// </summary>
    int curr_day;
    GameSettingsScript settings;
    PanelManagerScript panelManager;

    public TweenScale tiger_alpha;
    // Use this for initialization
    void Awake()
    {
        tweenScale = GetComponent<TweenScale>();
        settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();
        if (GameObject.Find("UI Root"))
        {
            panelManager = GameObject.Find("UI Root").GetComponent<PanelManagerScript>();
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    public void define_day(int day)
    {
        bool alreadyOpen = false;
        // open and activated
        // Close all panel
        if (transform.localScale.x > 0)
        {
            alreadyOpen = true;
        }
        panelManager.CloseAll();

        if (!alreadyOpen)
        {
            tweenScale.Toggle();
        }
        // Reload all since can be used multiple time day
        reload_items();
        label_day.text = LanguageScript.get_string((int)Lang.Day) + " " + day;
        curr_day = day;
        // Gold is 100 plus 10 per day and is added on every call. Day 5 adds 150 and the label
        // shows "+150".
        settings.gold += 100 + 10 * curr_day;
        label_gold.text = "+" + (100 + 10 * curr_day);
        // Nouvel item
        if (day == 2)
        {
            all_items_sprite[1].spriteName = "laser_001";
            all_items_sprite[2].spriteName = "icon_slots";
            all_items_sprite[3].spriteName = "hat_001";
            all_items_go[0].SetActive(false);
            all_items_go[4].SetActive(false);
        }
        else if (day == 3)
        {
            all_items_sprite[0].spriteName = "ball_002";
            all_items_sprite[1].spriteName = "icon_griffoir";
            all_items_sprite[2].spriteName = "feedekat_b";
            all_items_sprite[3].spriteName = "neck_001";
            all_items_sprite[4].spriteName = "glasses_001";
        }
        else if (day == 4)
        {
            all_items_sprite[1].spriteName = "laser_002";
            all_items_sprite[3].spriteName = "hat_002";
            // On days 4, 6 and 8 one ear from index 0 to 2 replaces the default ear at index 4.
            // Day 10 instead uses index 3 and hides index 5.
            all_ears[0].SetActive(true);
            all_ears[4].SetActive(false);
            all_items_go[0].SetActive(false);
            all_items_go[4].SetActive(false);
        }
        else if (day == 5)
        {
            all_items_sprite[1].spriteName = "syra_poop_2";
            all_items_sprite[2].spriteName = "neck_002";
            all_items_sprite[3].spriteName = "glasses_002";
            all_items_go[0].SetActive(false);
            all_items_go[4].SetActive(false);
        }
        else if (day == 6)
        {
            all_items_sprite[1].spriteName = "ball_003";
            all_items_sprite[3].spriteName = "hat_003";
            all_ears[1].SetActive(true);
            all_ears[4].SetActive(false);
            all_items_go[0].SetActive(false);
            all_items_go[4].SetActive(false);
        }
        else if (day == 7)
        {
            all_items_sprite[1].spriteName = "feedekat_c";
            all_items_sprite[2].spriteName = "neck_003";
            all_items_sprite[3].spriteName = "glasses_003";
            all_items_go[0].SetActive(false);
            all_items_go[4].SetActive(false);
        }
        else if (day == 8)
        {
            all_items_sprite[1].spriteName = "laser_003";
            all_items_sprite[3].spriteName = "hat_004";
            all_ears[2].SetActive(true);
            all_ears[4].SetActive(false);
            all_items_go[0].SetActive(false);
            all_items_go[4].SetActive(false);
        }
        else if (day == 9)
        {
            all_items_sprite[1].spriteName = "syra_poop_3";
            all_items_sprite[2].spriteName = "neck_004";
            all_items_sprite[3].spriteName = "glasses_004";
            all_items_go[0].SetActive(false);
            all_items_go[4].SetActive(false);
        }
        else if (day == 10)
        {
            all_items_sprite[0].spriteName = "icon_mirror";
            all_ears[3].SetActive(true);
            all_ears[5].SetActive(false);
            all_items_go[2].SetActive(false);
            all_items_go[3].SetActive(false);
            all_items_go[4].SetActive(false);
        }
        else if (day == 11)
        {
            // Every day from 11 up, including 20 and later, gets the same layout.
            above_11();
        }
        else if (day == 12)
        {
            above_11();
        }
        else if (day == 13)
        {
            above_11();
        }
        else if (day == 14)
        {
            above_11();
        }
        else if (day == 15)
        {
            above_11();
        }
        else if (day == 16)
        {
            above_11();
        }
        else if (day == 17)
        {
            above_11();
        }
        else if (day == 18)
        {
            above_11();
        }
        else if (day == 19)
        {
            above_11();
        }
        else if (day >= 20)
        {
            above_11();
        }
    }

    /// <summary>
    /// Hides every slot and ear and shows mid_go[1] instead of mid_go[0]. reload_items never
    /// touches mid_go, so this switch lasts through later calls.
    /// </summary>
    private void above_11()
    {
        foreach (GameObject g in all_items_go)
        {
            g.SetActive(false);
        }
        foreach (GameObject e in all_ears)
        {
            e.SetActive(false);
        }
        mid_go[0].SetActive(false);
        mid_go[1].SetActive(true);
    }

    /// <summary>
    /// Turns on every slot and turns off every ear except the defaults at indexes 4 and 5, so
    /// all_ears needs at least six entries.
    /// </summary>
    private void reload_items()
    {
        foreach (GameObject g in all_items_go)
        {
            g.SetActive(true);
        }
        foreach (GameObject e in all_ears)
        {
            e.SetActive(false);
        }
        all_ears[4].SetActive(true);
        all_ears[5].SetActive(true);
    }

    public void close_panel()
    {
        if (curr_day == 3)
        {
            // Only on exactly day 3 does closing also toggle the rating panel.
            tweenScalePanelRate.Toggle();
        }
        if (curr_day >= 4)
        {
            // "tiger_panel" is set to 1 the first time, so this panel opens only once even across
            // sessions.
            if (PlayerPrefs.GetInt("tiger_panel", 0) == 0)
            {
                PlayerPrefs.SetInt("tiger_panel", 1);
                tiger_alpha.Toggle();
            }
        }
        tweenScale.Toggle();
    }
    public void rate_vote_no()
    {
        // Logs the refusal, then closes the rating panel.
        GoogleAnalytics.Client.SendEventHit("Rate", "non", "etape", 1);
        tweenScalePanelRate.Toggle();
    }
    public void rate_vote_yes()
    {
        // Logs the acceptance, closes the rating panel and opens the app's store page.
        GoogleAnalytics.Client.SendEventHit("Rate", "yes", "etape", 1);
        tweenScalePanelRate.Toggle();
        Application.OpenURL("market://details?id=com.velvador.dailykitten");
    }
}
