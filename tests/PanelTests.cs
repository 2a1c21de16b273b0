/*
 * Exercises the home screen's potions, info panel, camera, gift pickup, panel switching and
 * counters through clicks, taps and prefs. Several tests quit the host, edit PlayerPrefs and
 * restart on the same prefs file to check what survives a restart. The emerald asserts take ten as
 * the balance after adoption: a gift raises it to 11 and a potion lowers it to 7.
 */
using System;
using UnityEngine;
using Xunit;
using Pose = KittenControllerScript.state;

public class PanelTests
{
    [Fact]
    public void Potions_cost_three_emeralds_each_and_without_them_the_store_opens()
    {
        using (Play play = new Play())
        {
            play.Adopt();
            play.Host.Quit();
            // A sleep flag whose start is now, on the seconds-since-2000 scale, makes the kitten
            // start asleep after the restart, which gives the wake-up potion something to end.
            PlayerPrefs.SetInt("sleep0", 1);
            PlayerPrefs.SetInt("startSleep0", Play.SecondsSince2000());
            PlayerPrefs.Save();
            play.Restart().Do("wait 0.5", "click Panel_potion Use_wake_up", "wait 0.5");
            KittenStatsScript stats = GameSettingsScript.first_kitten.GetComponent<KittenStatsScript>();
            Assert.Equal(Pose.wake_up, GameSettingsScript.first_kitten.curr_state);
            // Each potion costs 3. Wake-up takes 10 to 7, full stats to 4 and stay-awake to 1, and
            // a fourth potion with 1 left opens the store instead.
            Assert.Equal(7, play.Settings.emerald);

            int hunger = stats.my_hunger;
            play.Do("click Panel_potion Use_full_stats");
            // Full stats adds exactly 10000 to hunger and completes task 3.
            Assert.Equal(hunger + 10000, stats.my_hunger);
            Assert.Equal(1, PlayerPrefs.GetInt("valided_task_3"));

            play.Do("click Panel_potion Use_stay_awake");
            int sleep = stats.my_sleep;
            // Under stay-awake, sleep does not drain for twenty seconds, and the static no_sleep
            // flag stays set even across a restart.
            play.Do("wait 20");
            Assert.Equal(sleep, stats.my_sleep);
            Assert.True(KittenStatsScript.no_sleep);
            Assert.Equal(1, play.Settings.emerald);

            play.Do("click Panel_potion Use_full_stats", "wait 0.5");
            Assert.Equal(1, play.Settings.emerald);
            Assert.True(Play.Open("Panel_InApp"));
            play.Restart();
            Assert.True(KittenStatsScript.no_sleep);

            play.Host.Quit();
            // A potion start 3601 seconds ago, in Unix seconds and just past an hour, makes the
            // next start clear no_sleep and reset the key to -1.
            PlayerPrefs.SetInt("potion_1hour", KittenStatsScript.ConvertToUnixTimestamp(DateTime.Now) - 3601);
            PlayerPrefs.Save();
            play.Restart();
            Assert.False(KittenStatsScript.no_sleep);
            Assert.Equal(-1, PlayerPrefs.GetInt("potion_1hour"));
        }
    }

    [Fact]
    public void The_info_panel_shows_the_needs_colours_the_average_and_names_the_second_kitten()
    {
        using (Play play = new Play())
        {
            play.TwoKittens();
            PlayerPrefs.SetInt("tutorial", 15);
            string[] needs = { "mood", "hunger", "poop", "fur", "sleep" };
            // The second kitten's mood, hunger, poop, fur and sleep become 8000, 6000, 4000, 2000
            // and 9000, the last getting the extra 9000. The sliders read each value over 10000:
            // 0.8, 0.6, 0.4, 0.2 and 0.9.
            for (int i = 0; i < 5; i++) PlayerPrefs.SetInt("stat_" + needs[i] + "1", 8000 - 2000 * i + (i == 4 ? 9000 : 0));
            play.Start().Do("click all_button_progress second_kitten");
            PanelInfoScript info = GameObject.Find("all_button_progress").GetComponent<PanelInfoScript>();
            Assert.Equal(new[] { 0.8f, 0.6f, 0.4f, 0.2f, 0.9f }, Array.ConvertAll(info.all_slider, s => (float)Math.Round(s.value, 2))[..5]);
            // These needs average 5800, and the cat sprite must turn yellow.
            Assert.Equal(Color.yellow, info.spriteCatInfo.color);
            Assert.Equal(0.8f, info.buttonScale.duration);
            // The button pulses on a 0.8 second tween, so its scale sampled 0.4 seconds apart must
            // differ.
            play.Do("wait 1.2");
            float pulse = info.buttonScale.transform.localScale.x;
            play.Do("wait 0.4");
            Assert.NotEqual(pulse, info.buttonScale.transform.localScale.x);
            Assert.True(info.fieldgo.activeSelf);

            info.labelFieldSecond.text = "Mimi";
            // The typed name is saved under _nameSecondKitten, and switching back points the
            // panel's stats at the first kitten.
            play.Do("click all_button_progress name_second", "click all_button_progress first_kitten");
            Assert.Equal("Mimi", PlayerPrefs.GetString("_nameSecondKitten"));
            Assert.Same(GenerateKittenScript.first_kitten.GetComponent<KittenStatsScript>(), info.stats);
        }
    }

    [Fact]
    public void The_camera_follows_the_selected_kitten_zooms_for_games_and_eases_back_when_free()
    {
        using (Play play = new Play())
        {
            play.Adopt().Do("tap kitten", "wait 1");
            Camera camera = Camera.main;
            CameraFollowScript follow = camera.GetComponent<CameraFollowScript>();
            Vector3 toKitten = (GameSettingsScript.first_kitten.head_kitten.position - camera.transform.position).normalized;
            // After a tap, the camera must face the kitten's head to within a dot product of 0.99.
            Assert.True(Vector3.Dot(camera.transform.forward, toKitten) > 0.99f);

            // A pinch narrows the view below 60 degrees, and the poop game zooms further, under
            // 11.
            play.Do("pinch in");
            Assert.True(camera.fieldOfView < 60f);
            play.Do("click Panel_bot ask_pet_poop_game", "wait 4");
            Assert.True(camera.fieldOfView < 11f);

            // With follow off, the camera must ease back within five seconds to about 60 degrees
            // and a rotation of 15 degrees about x.
            follow.follow = false;
            play.Do("wait 5");
            Assert.True(camera.fieldOfView > 59f);
            Assert.True(Quaternion.Dot(camera.transform.rotation, Quaternion.Euler(15, 0, 0)) > 0.999f);
        }
    }

    [Fact]
    public void An_emerald_gift_appears_where_it_is_made_and_a_tap_takes_it()
    {
        using (Play play = new Play())
        {
            play.Adopt();
            EmeraldGiftScript.Create_emerald(new Vector3(2f, -0.5f, 0f));
            play.Do("wait 0.1");
            Assert.Equal(new Vector3(2f, -0.5f, 0f), GameObject.Find("emerald_gift(Clone)").transform.position);
            play.Do("tap emerald_gift");
            // The gift stays where it was made, and one tap adds an emerald, 10 to 11, and
            // destroys the gift.
            Assert.Equal(11, play.Settings.emerald);
            Assert.Null(GameObject.Find("emerald_gift(Clone)"));
        }
    }

    [Fact]
    public void One_panel_is_open_at_a_time_and_escape_asks_before_the_game_quits()
    {
        using (Play play = new Play())
        {
            // Opening achievements closes settings, so only one of the two is open at once.
            play.Adopt().Do("click Panel_settings Toggle", "wait 0.5", "click Panel_achievements Toggle_panel", "wait 0.5");
            Assert.True(Play.Open("Panel_achievements"));
            Assert.False(Play.Open("Panel_settings"));
            play.Do("click Panel_achievements Toggle_panel", "wait 0.5");
            Assert.False(Play.Open("Panel_achievements"));

            // The no-money panel's store button opens the store on top of it, so here two panels
            // stay open together.
            play.Do("click Panel_no_money toggle_inapp", "wait 0.5");
            Assert.True(Play.Open("Panel_no_money") && Play.Open("Panel_InApp"));
            play.Do("click Panel_screen close_panel");
            Assert.Null(GameObject.Find("Panel_screen"));

            // Escape first opens a confirmation panel, and closing it keeps the game running; only
            // close_GAME quits.
            play.Do("key Escape", "wait 0.5");
            Assert.True(Play.Open("Panel_quit"));
            play.Do("click Panel_quit close_panel", "wait 0.5");
            Assert.False(Play.Open("Panel_quit"));
            play.Do("key Escape", "wait 0.5", "click Panel_quit close_GAME");
            Assert.True(Application.quit);
        }
    }

    [Fact]
    public void The_counters_and_the_items_at_home_follow_the_saved_state_and_each_change_across_scene_loads()
    {
        using (Play play = new Play())
        {
            PlayerPrefs.SetInt("dream_jump", 2);
            PlayerPrefs.SetInt("dream_run", 3);
            PlayerPrefs.SetInt("food_active", 7);
            PlayerPrefs.SetInt("poop_active", 21);
            play.Adopt();
            NotifDreamScript dream = UnityEngine.Object.FindObjectOfType<NotifDreamScript>();
            Assert.True(dream.notif.activeSelf);
            // Jump and run dream counts of 2 and 3 add up to the badge's 5.
            Assert.Equal("5", dream.label.text);
            // Saved food and litter choices of 7 and 21 must select the second item of each list.
            Assert.True(UnityEngine.Object.FindObjectOfType<ActiveFoodItemScript>().all_items[1].activeSelf);
            ActivePoopScript litter = UnityEngine.Object.FindObjectOfType<ActivePoopScript>();
            Assert.Same(litter.all_items[1], litter.litiere_renderer.material);

            play.Settings.gold = 77;
            play.Settings.star = 4;
            // The labels follow the settings at once and keep their values across a scene load.
            Assert.Equal("77", Play.Text("label_gold"));
            Assert.Equal("4", Play.Text("label_star"));
            play.Do("load level", "wait 0.5");
            Assert.Equal("77", Play.Text("label_gold"));
            Assert.Equal("4", UnityEngine.Object.FindObjectOfType<PanelBotScript>().count_stars.label.text);
            play.Settings.emerald = 3;
            Assert.Equal("3", Play.Text("label_emerald"));
        }
    }
}
