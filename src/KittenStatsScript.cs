using UnityEngine;
using System;

/// <summary>
/// The kitten's five needs on a 0 to 10000 scale, saved per kitten. Each need loses a point every
/// seconds_per_point seconds of play, and on loading the same for the time the game was closed.
/// Sleep does not drain while the kitten sleeps or while the stay-awake potion holds.
/// </summary>
public class KittenStatsScript : MonoBehaviour
{
    public static bool no_sleep = false;

    public float seconds_per_point = 8f;
    public int start_value = 6000;

    private static readonly string[] need_names = { "mood", "hunger", "poop", "fur", "sleep" };
    private static readonly TaskScript.list_task[] full_tasks =
    {
        TaskScript.list_task.full_happy,
        TaskScript.list_task.full_food,
        TaskScript.list_task.full_poop,
        TaskScript.list_task.full_clean
    };

    private int[] needs;
    private int reference;
    private float drain_timer;

    public int my_mood { get { return get_need(0); } set { set_need(0, value); } }
    public int my_hunger { get { return get_need(1); } set { set_need(1, value); } }
    public int my_poop { get { return get_need(2); } set { set_need(2, value); } }
    public int my_fur { get { return get_need(3); } set { set_need(3, value); } }
    public int my_sleep { get { return get_need(4); } set { set_need(4, value); } }

    public static int ConvertToUnixTimestamp(DateTime date)
    {
        return (int)(date.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }

    /// <summary>
    /// Loads the needs of the kitten now chosen in KittenCustomizeScript, drained for the time
    /// since they were saved.
    /// </summary>
    public void take_new_reference()
    {
        reference = GetComponent<KittenCustomizeScript>().reference;
        needs = new int[need_names.Length];
        for (int i = 0; i < needs.Length; i++)
        {
            needs[i] = PlayerPrefs.GetInt("stat_" + need_names[i] + reference, i == 4 ? 10000 : start_value);
        }
        int now = ConvertToUnixTimestamp(DateTime.Now);
        int saved_time = PlayerPrefs.GetInt("stat_time" + reference, now);
        drain((int)((now - saved_time) / seconds_per_point));
    }

    void Update()
    {
        drain_timer += Time.deltaTime;
        if (drain_timer >= seconds_per_point)
        {
            drain_timer -= seconds_per_point;
            drain(1);
        }
    }

    private void drain(int points)
    {
        if (needs == null)
        {
            take_new_reference();
            return;
        }
        bool sleeping = PlayerPrefs.GetInt("sleep" + reference, 0) == 1;
        for (int i = 0; i < needs.Length; i++)
        {
            if (i == 4 && (no_sleep || sleeping))
            {
                continue;
            }
            needs[i] = Math.Max(0, needs[i] - points);
            PlayerPrefs.SetInt("stat_" + need_names[i] + reference, needs[i]);
        }
        PlayerPrefs.SetInt("stat_time" + reference, ConvertToUnixTimestamp(DateTime.Now));
    }

    private int get_need(int i)
    {
        if (needs == null)
        {
            take_new_reference();
        }
        return needs[i];
    }

    /// <summary>
    /// A need that reaches full (10000) validates its task; sleep has none.
    /// </summary>
    private void set_need(int i, int value)
    {
        bool was_full = get_need(i) >= 10000;
        needs[i] = value;
        PlayerPrefs.SetInt("stat_" + need_names[i] + reference, value);
        if (value >= 10000 && !was_full && i < full_tasks.Length)
        {
            TaskScript.valid_task(full_tasks[i]);
        }
    }
}
