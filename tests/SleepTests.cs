using System;
using UnityEngine;
using Xunit;
using Pose = KittenControllerScript.state;

public class SleepTests
{
    static int SecondsSince2000() { return (int)(DateTime.UtcNow - new DateTime(2000, 1, 1, 8, 0, 0, DateTimeKind.Utc)).TotalSeconds; }

    [Fact]
    public void A_kitten_sent_to_bed_sleeps_ninety_minutes_then_wakes_into_a_new_day()
    {
        using (Play play = new Play())
        {
            play.Adopt().Do("tap kitten", "wait 0.5", "click Panel_bot ask_pet_sleep", "wait 12");
            Assert.Equal(Pose.sleep, GameSettingsScript.first_kitten.curr_state);
            play.Do("tap kitten", "wait 0.5");
            Assert.True(GameObject.Find("Panel_sleep").transform.localScale.x > 0);
            Assert.Matches(@"^1:(29|30):\d\d$", GameObject.Find("PanelSleepScript.label_time").GetComponent<UILabel>().text);

            play.Host.Quit();
            PlayerPrefs.SetInt("startSleep0", SecondsSince2000() - 5000);
            PlayerPrefs.Save();
            play.Restart().Do("wait 1");
            Assert.Equal(Pose.sleep, GameSettingsScript.first_kitten.curr_state);
            Assert.Equal("2", GameObject.Find("NotifDreamScript.label").GetComponent<UILabel>().text);

            play.Host.Quit();
            PlayerPrefs.SetInt("startSleep0", SecondsSince2000() - 5401);
            PlayerPrefs.SetInt("nbr_day", 9);
            PlayerPrefs.Save();
            int gold = play.Restart().Settings.gold;
            play.Do("wait 6");
            Assert.NotEqual(Pose.sleep, GameSettingsScript.first_kitten.curr_state);
            Assert.Equal(10, PlayerPrefs.GetInt("nbr_day"));
            Assert.Equal("Day 10", GameObject.Find("PanelDayScript.label_top").GetComponent<UILabel>().text);
            Assert.Equal(gold + 200, play.Settings.gold);
            Assert.True(GameObject.Find("Panel_new_day").transform.localScale.x > 0);
            Assert.Equal(1, PlayerPrefs.GetInt("hf_" + (int)HFScript.list_hf.day));
            Assert.Equal(Color.white, GameObject.Find("button_mirror").GetComponent<ButtonActivateScript>().black_button.color);
        }
    }
}
