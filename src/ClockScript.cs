using UnityEngine;

/// <summary>
/// Countdown of a round: myTime seconds from go_start; myTime may grow while it runs.
/// </summary>
public class ClockScript : MonoBehaviour
{
    public float myTime;
    public UILabel label;

    private float start_time;

    public void go_start()
    {
        start_time = Time.time;
    }

    public float get_time_left()
    {
        return myTime - (Time.time - start_time);
    }

    void Update()
    {
        label.text = Mathf.Max(0f, (int)get_time_left()) + "";
    }
}
