/*
 * Checks the kitten's sleep cycle against saved start times: a sleep lasts 5400 seconds, ninety
 * minutes, counted from each kitten's startSleep key. The tests edit those keys between
 * play.Host.Quit and play.Restart to move a sleep forward in time. They then check whether the
 * kitten still sleeps or has woken into a new day, and what the panels show.
 */
using UnityEngine;
using Xunit;
using Pose = KittenControllerScript.state;

public class SleepTests
{
    [Fact]
    public void A_kitten_sent_to_bed_sleeps_ninety_minutes_then_wakes_into_a_new_day()
    {
        using (Play play = new Play())
        {
            play.Adopt().Do("tap kitten", "wait 0.5", "click Panel_bot ask_pet_sleep");
            // can_fall makes the kitten able to stumble on its way to bed, yet it must still be
            // asleep after 12 seconds.
            GameSettingsScript.first_kitten.can_fall = true; // a stumble on its trot to bed
            play.Do("wait 12");
            Assert.Equal(Pose.sleep, GameSettingsScript.first_kitten.curr_state);
            play.Do("tap kitten", "wait 0.5");
            Assert.True(Play.Open("Panel_sleep"));
            // The sleep panel shows the remaining time, close to the full 1:30:00.
            Assert.Matches(@"^1:(29|30):\d\d$", Play.Text("PanelSleepScript.label_time"));

            play.Host.Quit();
            // Moving the start 5000 seconds back leaves 400 seconds of sleep, so the kitten is
            // still asleep after the restart.
            PlayerPrefs.SetInt("startSleep0", Play.SecondsSince2000() - 5000);
            PlayerPrefs.Save();
            play.Restart().Do("wait 1");
            Assert.Equal(Pose.sleep, GameSettingsScript.first_kitten.curr_state);
            Assert.Equal("2", Play.Text("NotifDreamScript.label"));

            play.Host.Quit();
            // 5401 seconds is just past 5400, so this start wakes the kitten and day 9 becomes day
            // 10.
            PlayerPrefs.SetInt("startSleep0", Play.SecondsSince2000() - 5401);
            PlayerPrefs.SetInt("nbr_day", 9);
            PlayerPrefs.Save();
            int gold = play.Restart().Settings.gold;
            play.Do("wait 6");
            Assert.NotEqual(Pose.sleep, GameSettingsScript.first_kitten.curr_state);
            Assert.Equal(10, PlayerPrefs.GetInt("nbr_day"));
            Assert.Equal("Day 10", Play.Text("PanelDayScript.label_top"));
            // Waking pays 200 gold, opens the new-day panel, marks the day achievement and turns
            // the mirror button's black image white.
            Assert.Equal(gold + 200, play.Settings.gold);
            Assert.True(Play.Open("Panel_new_day"));
            Assert.Equal(1, PlayerPrefs.GetInt("hf_" + (int)HFScript.list_hf.day));
            Assert.Equal(Color.white, GameObject.Find("button_mirror").GetComponent<ButtonActivateScript>().black_button.color);
        }
    }

    [Fact]
    public void The_other_kitten_waking_leaves_the_sleep_button_of_the_sleeping_kitten_the_camera_follows()
    {
        using (Play play = new Play())
        {
            PlayerPrefs.SetInt("sleep0", 1);
            PlayerPrefs.SetInt("startSleep0", Play.SecondsSince2000());
            PlayerPrefs.SetInt("sleep1", 1);
            // The second kitten started 5397 seconds ago, so it wakes about 3 seconds in while the
            // first stays asleep.
            PlayerPrefs.SetInt("startSleep1", Play.SecondsSince2000() - 5397);
            play.TwoKittens().Start().Do("wait 1", "tap kitten#1", "wait 0.5");
            Assert.True(GameObject.Find("PanelBotScript.button_action1"));
            // Polls in real time for up to 60 × 100 ms, six seconds, until the second kitten
            // leaves sleep.
            for (int i = 0; i < 60 && GameSettingsScript.second_kitten.curr_state == Pose.sleep; i++)
            {
                System.Threading.Thread.Sleep(100);
                play.Do("wait 0.1");
            }
            play.Do("wait 0.5");
            Assert.Equal(Pose.wake_up, GameSettingsScript.second_kitten.curr_state);
            // The action button shown after tapping kitten#1 must still be there after the second
            // kitten wakes.
            Assert.True(GameObject.Find("PanelBotScript.button_action1"));
        }
    }
}
