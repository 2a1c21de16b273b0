/*
 * Keeps one persistent object that cancels the reminders saved by the previous launch and
 * schedules five new ones. Each reminder carries a short meow text in the device language. The
 * notification IDs are saved in PlayerPrefs so the next run can cancel them before scheduling
 * again. A stored "notif" value of 0 turns the whole step off.
 */
using UnityEngine;
using Prime31;

public class NotificationScript : MonoBehaviour
{

    private int notifications_time;
    private int time_between_launch;

    private int notificationID_day0;
    private int notificationID_day1;
    private int notificationID_day3;
    private int notificationID_day7;
    private int notificationID_day21;

    private string language;

    string meow = "Meow";

    /// <summary>
    /// Static, so the flag outlives scene loads: the first instance is kept and any later copy is
    /// destroyed.
    /// </summary>
    static bool exist = false;
    void Awake()
    {
        if (!exist)
        {
            exist = true;

            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        // Compares against the SystemLanguage enum name. Any language not matched below keeps the
        // default "Meow".
        language = Application.systemLanguage.ToString();
        if (language == "Korean")
        {
            meow = "Nyaong !!";
        }
        else if (language == "Russian")
        {
            meow = "мяу";
        }
        else if (language == "ChineseSimplified" || language == "ChineseTraditional" || language == "Chinese")
        {
            meow = "喵";
        }
        else if (language == "French")
        {
            meow = "Miaouuu";
        }
    }

    void Start()
    {
        // Returning here also skips the cancel step, so reminders saved by an earlier launch stay
        // scheduled.
        if (PlayerPrefs.GetInt("notif", 1) == 0)
        {
            return;
        }

        // -1 marks an ID that was never saved.
        notificationID_day0 = PlayerPrefs.GetInt("notificationID_day0", -1);
        notificationID_day1 = PlayerPrefs.GetInt("notificationID_day1", -1);
        notificationID_day3 = PlayerPrefs.GetInt("notificationID_day3", -1);
        notificationID_day7 = PlayerPrefs.GetInt("notificationID_day7", -1);
        notificationID_day21 = PlayerPrefs.GetInt("notificationID_day21", -1);

        string message = meow;

        // Has to run after the IDs are loaded above, because it cancels whatever the previous
        // launch stored.
        CancelAllNotifications();

        AndroidNotificationConfiguration config;

        //6 hours after game close
        config = new AndroidNotificationConfiguration(6 * 60 * 60, message, string.Empty, string.Empty);
        config.smallIcon = "small_icon";
        config.largeIcon = "large_icon";
        // The delay is in seconds, counted from when this Start runs: 6*60*60 = 21600 here. The
        // returned ID is saved right away so a later launch can cancel it.
        notificationID_day0 = EtceteraAndroid.scheduleNotification(config);
        PlayerPrefs.SetInt("notificationID_day0", notificationID_day0);

        //1 day after game close
        config = new AndroidNotificationConfiguration(24 * 60 * 60, message, string.Empty, string.Empty);
        config.smallIcon = "small_icon";
        config.largeIcon = "large_icon";
        notificationID_day1 = EtceteraAndroid.scheduleNotification(config);
        PlayerPrefs.SetInt("notificationID_day1", notificationID_day1);

        //3 days after game close
        config = new AndroidNotificationConfiguration(3 * 24 * 60 * 60, message, string.Empty, string.Empty);
        config.smallIcon = "small_icon";
        config.largeIcon = "large_icon";
        notificationID_day3 = EtceteraAndroid.scheduleNotification(config);
        PlayerPrefs.SetInt("notificationID_day3", notificationID_day3);

        //7 days after game close
        config = new AndroidNotificationConfiguration(7 * 24 * 60 * 60, message, string.Empty, string.Empty);
        config.smallIcon = "small_icon";
        config.largeIcon = "large_icon";
        notificationID_day7 = EtceteraAndroid.scheduleNotification(config);
        PlayerPrefs.SetInt("notificationID_day7", notificationID_day7);

        //21 days after game close
        config = new AndroidNotificationConfiguration(21 * 24 * 60 * 60, message, string.Empty, string.Empty);
        config.smallIcon = "small_icon";
        config.largeIcon = "large_icon";
        // 21*24*60*60 = 1814400 seconds, the longest of the five delays.
        notificationID_day21 = EtceteraAndroid.scheduleNotification(config);
        PlayerPrefs.SetInt("notificationID_day21", notificationID_day21);
    }

    public void CancelAllNotifications()
    {
        // Only the day-1 ID is checked, as a marker that all five were saved together. On a first
        // launch it is -1, so nothing is cancelled.
        if (notificationID_day1 != -1)//remove before all scheduled
        {
            EtceteraAndroid.cancelNotification(notificationID_day0);
            EtceteraAndroid.cancelNotification(notificationID_day1);
            EtceteraAndroid.cancelNotification(notificationID_day3);
            EtceteraAndroid.cancelNotification(notificationID_day7);
            EtceteraAndroid.cancelNotification(notificationID_day21);
        }
    }
}
