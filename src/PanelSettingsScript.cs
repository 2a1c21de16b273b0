/*
 * Runs the settings panel: sound on/off, a store rating page, sharing through the Android native
 * share sheet, and redeeming promo codes for gold and emeralds in the shared game settings. The
 * sound state and each code's redeemed flag are stored in PlayerPrefs, so they survive restarts.
 * Opening and closing goes through the panel manager's CloseAll before this panel's own scale
 * tween runs.
 */
using Prime31;
using UnityEngine;

public class PanelSettingsScript : MonoBehaviour {
    public TweenScale tweenScale;
    public GameObject spriteMuted;
    public UILabel label_promo;

    GameSettingsScript settings;
    PanelManagerScript panelManager;

    void Awake() {
        settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();

        // Toggle needs panelManager, which is set only when an object named UI Root exists.
        if (GameObject.Find("UI Root"))
            panelManager = GameObject.Find("UI Root").GetComponent<PanelManagerScript>();
    }

    void Start() {
        // A missing key defaults to 1, so sound counts as on until the player mutes it.
        if (PlayerPrefs.GetInt("sound_state", 1) == 0) {
            spriteMuted.SetActive(true);
        }
    }

    void Update() {
    }

    public void Toggle() {
        bool isOpen = false;
        // A positive x scale counts as open. The tween runs only when the panel was closed, so
        // pressing while it is open only calls CloseAll.
        if (transform.localScale.x > 0) {
            isOpen = true;
        }

        panelManager.CloseAll();

        if (!isOpen) {
            tweenScale.Toggle();
        }
    }

    public void ChangeSound() {
        // Flips the stored flag between 1 and 0, keeping the muted sprite and the sound state in
        // line with it.
        if (PlayerPrefs.GetInt("sound_state", 1) == 1) {
            PlayerPrefs.SetInt("sound_state", 0);
            spriteMuted.SetActive(true);
            CheckSoundScript.Mute();
        }
        else {
            PlayerPrefs.SetInt("sound_state", 1);
            spriteMuted.SetActive(false);
            CheckSoundScript.ActiveSound();
        }
    }

    public void Rate() {
        Application.OpenURL("market://details?id=com.zenvatragames.dailykitten");
    }

    public void Check_promo_code() {
        // Only the three spellings listed here match. Each code pays out once, guarded by its own
        // PlayerPrefs flag, so entering it again changes nothing.
        if (label_promo.text == "PROMOCODEONE" || label_promo.text == "promocodeone" || label_promo.text == "Promocodeone") {
            if (PlayerPrefs.GetInt("promo_code_1", 0) == 0) {
                PlayerPrefs.SetInt("promo_code_1", 1);
                settings.gold += 1000;
                settings.emerald += 100;
            }
        }

        if (label_promo.text == "promocodetwo" || label_promo.text == "Promocodetwo" || label_promo.text == "PromoCodeTwo" ) {
            if (PlayerPrefs.GetInt("promo_code_2", 0) == 0) {
                PlayerPrefs.SetInt("promo_code_2", 1);
                settings.gold += 100000;
                settings.emerald += 100000;

                // Only this second code clears the entry field after a payout.
                label_promo.text = string.Empty;
            }
        }
    }

    public void ShareDailyKitten() {
        EtceteraAndroid.shareWithNativeShareIntent(LanguageScript.get_string(2) + " https://play.google.com/store/apps/details?id=com.zenvatragames.dailykitten", string.Empty, string.Empty + LanguageScript.get_string(21));
    }
}
