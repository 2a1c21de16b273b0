/*
 * Runs a promotion panel: it toggles the panel's scale tween and opens store or web links. One
 * link grants a one-time emerald bonus, and the two icon links each log an analytics event first.
 */
using UnityEngine;

public class PanelFightKubScript : MonoBehaviour
{

    GameSettingsScript settings;

    public TweenScale tweenScale;

    void Awake()
    {
        tweenScale = GetComponent<TweenScale>();
        // An object named _GameSettings must already exist when this panel wakes.
        settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void Toggle()
    {
        tweenScale.Toggle();
    }

    public void OpenDailyPanda()
    {
        Application.OpenURL("market://details?id=com.zenvatragames.dailypanda&referrer=utm_source%3Ddailykitten%26utm_campaign%3DDdailykitten");
    }

    public void OpenFightKub()
    {
        // The FKPromo flag makes the 30 emeralds a once-per-device reward. It is granted on the
        // tap itself, before the store link opens.
        if (PlayerPrefs.GetInt("FKPromo", 0) == 0)
        {
            settings.emerald += 30;
            PlayerPrefs.SetInt("FKPromo", 1);
        }

        Application.OpenURL("market://details?id=com.zenvatragames.fightkubmultiplayer&referrer=utm_source%3Ddailykitten%26utm_campaign%3DDdailykitten");
    }


    public void Open_first_icon()
    {
        // The event is sent before the link takes the player out of the app.
        GoogleAnalytics.Client.SendEventHit("Promotion", "EmpirePromo", "CPI", 1);
        Application.OpenURL("http://c.afftrx.com/?s=1707223");
    }

    public void Open_second_icon()
    {
        GoogleAnalytics.Client.SendEventHit("Promotion", "MagicRush", "CPI", 1);
        Application.OpenURL("http://c.afftrx.com/?s=1707219");
    }
}
