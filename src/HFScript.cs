using UnityEngine;

/// <summary>
/// The achievements panel. Each achievement has a row (OneHFScript, reference = its value in
/// list_hf) and a reward in emeralds. Reaching one shows its take button; taking it pays once.
/// The state of each is saved as "hf_" + value: 0 not reached, 1 reached, 2 paid.
/// </summary>
public class HFScript : MonoBehaviour
{
    public enum list_hf
    {
        no_laser,
        look_finger,
        day,
        go_shower
    }

    public OneHFScript[] all_hf;
    public int[] rewards;

    private static HFScript panel;
    private GameSettingsScript settings;

    void Awake()
    {
        panel = this;
        settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();
    }

    /// <summary>
    /// In Start, after each row's Awake has put it in the unvalid layout.
    /// </summary>
    void Start()
    {
        for (int i = 0; i < all_hf.Length; i++)
        {
            all_hf[i].define_description(LanguageScript.get_string(40 + i));
            all_hf[i].define_reward(rewards[i] + "");
            refresh(i);
        }
    }

    public static void valid_hf(list_hf hf)
    {
        if (PlayerPrefs.GetInt("hf_" + (int)hf, 0) == 0)
        {
            PlayerPrefs.SetInt("hf_" + (int)hf, 1);
            if (panel)
            {
                panel.refresh((int)hf);
            }
        }
    }

    public void take_money(int reference)
    {
        if (PlayerPrefs.GetInt("hf_" + reference, 0) == 1)
        {
            PlayerPrefs.SetInt("hf_" + reference, 2);
            settings.emerald += rewards[reference];
            refresh(reference);
        }
    }

    private void refresh(int reference)
    {
        all_hf[reference].change_state((OneHFScript.state)PlayerPrefs.GetInt("hf_" + reference, 0));
    }
}
