using UnityEngine;

/// <summary>
/// Applies the saved "sound_state" (1 on, 0 off) when a scene starts.
/// </summary>
public class CheckSoundScript : MonoBehaviour
{
    void Start()
    {
        if (PlayerPrefs.GetInt("sound_state", 1) == 0)
        {
            Mute();
        }
        else
        {
            ActiveSound();
        }
    }

    public static void Mute()
    {
        AudioListener.volume = 0f;
    }

    public static void ActiveSound()
    {
        AudioListener.volume = 1f;
    }
}
