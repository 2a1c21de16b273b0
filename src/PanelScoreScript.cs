/*
 * Fills in and shows the end-of-game score panel. aff starts its slide tween, writes the score and
 * gold reward to the labels, and adds the gold to the shared game settings. It then shows an
 * end-game ad when an ads manager was found in Awake. Last, it sets the Facebook button text from
 * whether the player is logged in.
 */
using Facebook.Unity;
using UnityEngine;

public class PanelScoreScript : MonoBehaviour {
    public UILabel label_score;
    public UILabel label_gold;
    public UILabel label_gold_fb_1;
    public UILabel label_gold_fb_2;
    public UILabel facebookLabel;

    GameSettingsScript settings;
    TweenPosition tween_position;
    int score;
    bool only_once = false;
    int g;
    public AdsManagerScript adsManager;

    void Awake() {
        tween_position = GetComponent<TweenPosition>();
        settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();

        // The ads manager is optional: when no object with this name exists, adsManager keeps
        // whatever was assigned in the Inspector, and aff skips the ad if that is empty.
        if (GameObject.Find("Ads_manager_google"))
            adsManager = GameObject.Find("Ads_manager_google").GetComponent<AdsManagerScript>();
    }

    public void aff(int s, int gold) {
        tween_position.enabled = true;
        score = s;

        label_score.text = LanguageScript.get_string(26) + ": " + s;
        label_gold.text = "x" + gold;
        label_gold_fb_1.text = "x" + gold;
        label_gold_fb_2.text = "x" + gold;

        // The reward is added on every call, so two calls with gold 50 raise settings.gold by 100.
        settings.gold += gold;
        g = gold;

        if (adsManager) {
            adsManager.ShowAdsEndGame();
        }

        if (FB.IsLoggedIn) {
            facebookLabel.text = LanguageScript.get_string(67);
        }
        else {
            facebookLabel.text = LanguageScript.get_string(66);
        }
    }

    public void connect_or_share() {
    }
}
