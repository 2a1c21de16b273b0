/*
 * Sells three potions for 3 emeralds each. Check_emerald takes the payment or, when emeralds run
 * short, opens the in-app panel through the bottom panel. The wake-up potion wakes the target
 * kitten, and the full-stats potion adds 10000 to each of its five stats. The stay-awake potion
 * sets the static KittenStatsScript.no_sleep and saves a Unix timestamp under "potion_1hour". The
 * target kitten is the one passed to KittenSelected, or else the first object tagged "kitten".
 */
using UnityEngine;
using System;
public class PanelPotionScript : MonoBehaviour {
    public PanelManagerScript panelManager;
    TweenScale tweenScale;
    GameSettingsScript settings;
    PanelBotScript panelBot;
    public KittenControllerScript kitten_selected;
    private static bool invu_sleep;

    /// <summary>
    /// Unix seconds when stay-awake was bought, or -1 when none is stored.
    /// </summary>
    private int save_time;
    void Awake(){
        settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();
        tweenScale = GetComponent<TweenScale>();
        panelBot = GameObject.Find("Panel_bot").GetComponent<PanelBotScript>();
        // Read in Awake so Check_time_no_sleep in Start sees the saved time.
        save_time = PlayerPrefs.GetInt("potion_1hour", -1);
    }

    void Start()
    {
        Check_time_no_sleep(); 
    }

    void Update()
    {
       
        
    }

    public void Toggle_panel(){
        bool alreadyOpen = false;
        // open and activated
        if (tweenScale.transform.localScale.x > 0)
        {
            alreadyOpen = true;
        }
        panelManager.CloseAll();

        if(!alreadyOpen){
            tweenScale.Toggle();
        }

        GoogleAnalytics.Client.SendEventHit("Panel", "potion", "toggle", 1);
    }

    public void Use_wake_up(){
        // The kitten is chosen before payment here but after it in Use_full_stats. Either way it
        // is set before use.
        Define_last_kitten();
        if (Check_emerald())
        {
            // The analytics event is sent only once the "tutorial" progress is above 12.
            if (PlayerPrefs.GetInt("tutorial", 0) > 12)
            {
                GoogleAnalytics.Client.SendEventHit("Emerald", "Potion", "Wake up", 3);
            }
            kitten_selected.wake_up();
        }
    }

    public void KittenSelected(KittenControllerScript kitten_clic){
        kitten_selected = kitten_clic;
    }

    public void Use_full_stats(){
        if (Check_emerald())
        {
            Define_last_kitten();
            KittenStatsScript stats = kitten_selected.GetComponent<KittenStatsScript>();

            GoogleAnalytics.Client.SendEventHit("Emerald", "Potion", "100%", 3);
            // Each stat gets a full 10000, the top of the scale the info panel draws.
            stats.my_hunger += 10000;
            stats.my_mood += 10000;
            stats.my_fur += 10000;
            stats.my_sleep += 10000;
            stats.my_poop += 10000;
        }
    }

    private void Define_last_kitten()
    {
        if (kitten_selected == null)
        {
            // By default the current kitten
            kitten_selected = GameObject.FindWithTag("kitten").GetComponent<KittenControllerScript>();
        }
    }

    public void Use_stay_awake()
    {
        if (Check_emerald())
        {
            // The purchase time is saved so the effect can be checked again after a restart.
            save_time = KittenStatsScript.ConvertToUnixTimestamp(DateTime.Now);
            PlayerPrefs.SetInt("potion_1hour", save_time);
            KittenStatsScript.no_sleep = true;
            GoogleAnalytics.Client.SendEventHit("Emerald", "Potion", "1h", 3);
        }
    }

    /// <summary>
    /// Keeps the effect within 3600 seconds of the purchase and ends it after; checked only at
    /// Start, so it can last longer within one session.
    /// </summary>
    private void Check_time_no_sleep()
    {
        int now = KittenStatsScript.ConvertToUnixTimestamp(DateTime.Now);
        // If saved at 1000, a start at 4000 gives 3000 and keeps no_sleep on, while 5000 gives
        // 4000 and clears it. With save_time -1 the difference is over 3600 for any current
        // timestamp, so no_sleep is cleared.
        int time_diff = now - save_time;
        if (time_diff > 3600)
        {
            KittenStatsScript.no_sleep = false;
            // Do not re test after that time
            PlayerPrefs.SetInt("potion_1hour", -1);
            save_time = -1;
        }
        else
        {
            KittenStatsScript.no_sleep = true;
        }
    }

    private bool Check_emerald()
    {
        // Takes 3 emeralds only when at least 3 are held. Otherwise nothing is spent and false
        // stops the potion.
        if (settings.emerald >= 3)
        {
            settings.emerald -= 3;
            return true;
        }
        else
        {
            panelBot.in_app_panel_toggle();
            return false;
        }
    }
}
