/*
 * Each frame, shows or hides the bubble and picks the icon of whichever need is lowest, read from
 * the KittenStatsScript on the same object. hide_emote_time hides the bubble for a while through a
 * coroutine, and disabling the component hides it at once.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The bubble over the kitten with the icon of its lowest need, shown while define_enable holds
/// and the script is enabled.
/// </summary>
public class KittenEmoteScript : MonoBehaviour
{
    public bool define_enable = true;
    public GameObject bubble;
    public UISprite icon;

    /// <summary>
    /// Same order as the needs array built in Update, so index i names need i.
    /// </summary>
    private static readonly string[] need_icons = { "icon_mood", "icon_hunger", "new_toilet", "icon_shower", "icon_go_sleep" };
    private KittenStatsScript stats;
    private bool hidden;

    void Awake()
    {
        stats = GetComponent<KittenStatsScript>();
    }

    void Update()
    {
        bubble.SetActive(define_enable && !hidden);
        int[] needs = { stats.my_mood, stats.my_hunger, stats.my_poop, stats.my_fur, stats.my_sleep };
        int lowest = 0;
        // Strict comparison, so a tie keeps the earlier need: mood 3000 and sleep 3000 show
        // icon_mood.
        for (int i = 1; i < needs.Length; i++)
        {
            if (needs[i] < needs[lowest])
            {
                lowest = i;
            }
        }
        icon.spriteName = need_icons[lowest];
    }

    void OnDisable()
    {
        bubble.SetActive(false);
    }

    public void hide_emote_time(float time)
    {
        // The coroutine is started by name so that this by-name stop can cancel a countdown
        // already running; a second call restarts the wait from now.
        StopCoroutine("show_again");
        StartCoroutine("show_again", time);
    }

    IEnumerator show_again(float time)
    {
        hidden = true;
        yield return new WaitForSeconds(time);
        hidden = false;
    }
}
