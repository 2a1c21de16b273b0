/*
 * Drives a kitten through scripted taps, holds, swipes and waits on a fresh prefs file, then
 * checks its pose, the camera and the saved keys. Saved state a test needs goes into PlayerPrefs
 * before the game starts. The pose is read after each step, so the waits decide how far the
 * kitten's behaviour has run before an assert.
 */
using UnityEngine;
using Xunit;
using Pose = KittenControllerScript.state;

public class KittenTests
{
    [Fact]
    public void A_tap_selects_the_kitten_a_second_calls_it_a_held_touch_pets_it_and_gestures_train_it()
    {
        using (Play play = new Play())
        {
            // Setting the first task to petting lets the held touch below show up as done through
            // valided_task_1.
            PlayerPrefs.SetInt("task_1", (int)TaskScript.list_task.pet_cat);
            play.Adopt().Do("tap kitten", "wait 0.3");
            KittenControllerScript kitten = GameSettingsScript.first_kitten;
            CameraFollowScript follow = Camera.main.GetComponent<CameraFollowScript>();
            // The first tap points the camera at the kitten's head and also makes the kitten the
            // potion panel's target.
            Assert.True(follow.follow && follow.target == kitten.head_kitten);
            Assert.Same(kitten, Object.FindObjectOfType<PanelPotionScript>().kitten_selected);

            // A second tap on the selected kitten calls it, and after three seconds it must be in
            // master_on.
            play.Do("tap kitten", "wait 3");
            Assert.Equal(Pose.master_on, kitten.curr_state);
            // Two seconds of holding the body pets it: the pose stays master_on, task 1 is saved
            // as done and the tutorial step as 3.
            play.Do("hold kitten_body 2");
            Assert.Equal(Pose.master_on, kitten.curr_state);
            Assert.Equal(1, PlayerPrefs.GetInt("valided_task_1"));
            Assert.Equal(3, PlayerPrefs.GetInt("tutorial"));

            // Each gesture is paired with the pose it must lead to from the pose before it, so the
            // order matters. For example, a left swipe from idle_couch rolls the kitten onto its
            // back.
            Pose[] poses = { Pose.idle_sit, Pose.idle_couch, Pose.on_back, Pose.idle_couch, Pose.idle_sit, Pose.master_on };
            string[] gestures = { "tap kitten", "tap kitten", "swipe left", "swipe right", "swipe up", "swipe up" };
            for (int i = 0; i < poses.Length; i++)
            {
                play.Do(gestures[i], "wait 0.1");
                Assert.Equal(poses[i], kitten.curr_state);
            }
            // With no input for nine seconds, the kitten leaves the master pose and walks.
            play.Do("wait 9");
            Assert.Equal(Pose.walk, kitten.curr_state);
        }
    }

    [Fact]
    public void With_two_kittens_a_busy_one_keeps_the_other_from_being_selected()
    {
        using (Play play = new Play())
        {
            play.TwoKittens();
            PlayerPrefs.SetInt("nbr_day", 10);
            // The second kitten is sent to the mirror so that it is busy when the first one is
            // tapped.
            play.Start().Do("tap kitten#2", "wait 1.2", "click Panel_bot ask_pet_mirror", "wait 0.3");
            Assert.Equal(Pose.go_mirror, GameSettingsScript.second_kitten.curr_state);

            play.Do("tap kitten#1", "wait 0.3");
            Assert.NotSame(GameSettingsScript.first_kitten.head_kitten, Camera.main.GetComponent<CameraFollowScript>().target);
            // The refused selection leaves the camera on something else and writes this message to
            // the output.
            Assert.Contains("CHECk THIS", play.Output.ToString());
        }
    }

    [Fact]
    public void Left_alone_it_lives_its_life_its_needs_drain_even_while_closed_and_a_tired_kitten_goes_to_bed()
    {
        using (Play play = new Play())
        {
            play.Adopt();
            KittenStatsScript stats = GameSettingsScript.first_kitten.GetComponent<KittenStatsScript>();
            System.Collections.Generic.HashSet<Pose> seen = new System.Collections.Generic.HashSet<Pose>();
            // Sixty one-second samples must include a walk and at least three distinct poses, and
            // mood must fall below 6000.
            for (int i = 0; i < 60; i++)
            {
                play.Do("wait 1");
                seen.Add(GameSettingsScript.first_kitten.curr_state);
            }
            Assert.Contains(Pose.walk, seen);
            Assert.True(seen.Count >= 3, "idle poses seen: " + string.Join(", ", seen));
            Assert.True(stats.my_mood < 6000);

            play.Host.Quit();
            // The last save time is moved 8000 seconds back while the game is closed. On restart,
            // hunger 3000 must come back as 2000 and sleep 1050 as 50, each 1000 lower.
            PlayerPrefs.SetInt("stat_time0", KittenStatsScript.ConvertToUnixTimestamp(System.DateTime.Now) - 8000);
            PlayerPrefs.SetInt("stat_hunger0", 3000);
            PlayerPrefs.SetInt("stat_sleep0", 1050);
            PlayerPrefs.Save();
            play.Restart().Do("wait 0.2");
            stats = GameSettingsScript.first_kitten.GetComponent<KittenStatsScript>();
            Assert.Equal(2000, stats.my_hunger);
            Assert.Equal(50, stats.my_sleep);
            Assert.Equal("icon_go_sleep", GameObject.Find("KittenEmoteScript.icon").GetComponent<UISprite>().spriteName);

            // Within twelve seconds the tired kitten sleeps and sleep0 is saved; the wake-up
            // potion then ends both sleep and wake_up within eight seconds.
            play.Do("wait 12");
            Assert.Equal(Pose.sleep, GameSettingsScript.first_kitten.curr_state);
            Assert.Equal(1, PlayerPrefs.GetInt("sleep0"));
            play.Do("click Panel_potion Use_wake_up", "wait 8");
            Assert.DoesNotContain(GameSettingsScript.first_kitten.curr_state, new[] { Pose.sleep, Pose.wake_up });
        }
    }
}
