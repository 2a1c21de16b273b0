/*
 * xUnit tests that play whole rounds of the kitten game through a Play harness, each inside a
 * using block so the harness is disposed when the test ends. A test writes PlayerPrefs keys,
 * adopts a kitten, then sends text commands ("click", "wait", "drag", "tap") that step the stubbed
 * frames. It then asserts on the settings, saved keys, label texts, open panels and the pose and
 * stats of GameSettingsScript.first_kitten. Static helpers build floor points, steer the kitten
 * with laser-dot taps, wait for it to stand and throw wool balls; they read shared static state
 * such as Engine.All and the first kitten, so they only work while a Play is running.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Pose = KittenControllerScript.state;

public class GameTests
{
    [Fact]
    public void Kibble_flicked_into_the_bowl_scores_stars_and_the_round_ends_with_the_kitten_eating()
    {
        using (Play play = new Play())
        {
            // The first task is set to the one-star kibble task; after the first star the test
            // expects valided_task_1 to be 1.
            PlayerPrefs.SetInt("task_1", (int)TaskScript.list_task.kibble_1_star);
            play.Adopt().Do("click Panel_bot ask_pet_eat", "wait 3");
            Assert.Equal(3, play.Settings.nbr_food);
            Assert.Equal(Pose.look_eat, GameSettingsScript.first_kitten.curr_state);
            // Three kibbles into the bowl, each given 1.5 s to land, must read 3 of 12 and give
            // the first star.
            for (int i = 0; i < 3; i++) play.Do("drag kibble bowl", "wait 1.5");
            Assert.Equal("3/12", Play.Text("FoodGameScript.labelCroquetteScore"));
            Assert.Equal(1, play.Settings.star);
            Assert.Equal(1, PlayerPrefs.GetInt("valided_task_1"));

            int hunger = GameSettingsScript.first_kitten.GetComponent<KittenStatsScript>().my_hunger;
            // With only one emerald, the buy button after the last kibble is expected to open the
            // in-app panel.
            play.Settings.emerald = 1;
            // Nine more kibbles bring the total to twelve.
            for (int i = 0; i < 9; i++) play.Do("drag kibble bowl", "wait 1");
            play.Do("wait 2.5", "click MiniGames Buy_croquette", "wait 0.5");
            Assert.True(Play.Open("Panel_InApp"));
            bool ate = false;
            // Polls for at most 40 × 0.25 = 10 s; Do runs inside the condition so that each pass
            // steps time before the pose is read.
            for (int i = 0; i < 40 && !ate; i++) ate = play.Do("wait 0.25") != null && GameSettingsScript.first_kitten.curr_state == Pose.eat;
            Assert.True(ate);
            Assert.True(GameSettingsScript.first_kitten.GetComponent<KittenStatsScript>().my_hunger > hunger);
            Assert.True(GameObject.Find("Panel_bot"));

            // With no food left, asking to eat must show the empty panel with string 27, and the
            // potion panel's toggle must close it.
            play.Settings.nbr_food = 0;
            play.Do("click Panel_bot ask_pet_eat", "wait 0.5");
            Assert.Equal(LanguageScript.get_string(27), Play.Text("label_empty"));
            Assert.True(Play.Open("Panel_empty"));
            play.Do("click Panel_potion Toggle_panel", "wait 0.5");
            Assert.False(Play.Open("Panel_empty"));
        }
    }

    [Fact]
    public void The_back_button_leaves_the_food_round_without_a_meal()
    {
        using (Play play = new Play())
        {
            // The back button is pressed after a single kibble, before the round is over.
            play.Adopt().Do("click Panel_bot ask_pet_eat", "wait 3", "drag kibble bowl", "wait 1.5", "click MiniGames back_button");
            int hunger = GameSettingsScript.first_kitten.GetComponent<KittenStatsScript>().my_hunger;
            Assert.True(GameObject.Find("Panel_bot"));
            // Watches 10 s in quarter-second steps; if Do returned null, the comparand would
            // become eat and the check would fail.
            for (int i = 0; i < 40; i++) Assert.NotEqual(Pose.eat, play.Do("wait 0.25") != null ? GameSettingsScript.first_kitten.curr_state : Pose.eat);
            // Hunger may stay or fall but must not rise, since no meal was served.
            Assert.True(GameSettingsScript.first_kitten.GetComponent<KittenStatsScript>().my_hunger <= hunger);
        }
    }

    [Fact]
    public void The_litter_round_fills_stars_with_taps_then_the_kitten_uses_the_litter()
    {
        using (Play play = new Play())
        {
            PlayerPrefs.SetInt("task_1", (int)TaskScript.list_task.litter_1_star);
            play.Adopt().Do("click Panel_bot ask_pet_poop_game", "wait 4");
            Assert.Equal(3, play.Settings.nbr_poop);
            Assert.True(GameObject.Find("PoopGameScript.panel_game"));
            // Seven floor taps are expected to fill the first star.
            for (int i = 0; i < 7; i++) play.Do("tap floor");
            Assert.Equal(1, play.Settings.star);
            Assert.Equal(1, PlayerPrefs.GetInt("valided_task_1"));
            int poop = GameSettingsScript.first_kitten.GetComponent<KittenStatsScript>().my_poop;
            // After 12 s the kitten should be on the litter, and 8 s later its poop stat should be
            // above the value read at the star.
            play.Do("wait 12");
            Assert.Equal(Pose.poop, GameSettingsScript.first_kitten.curr_state);
            play.Do("wait 8");
            Assert.True(GameSettingsScript.first_kitten.GetComponent<KittenStatsScript>().my_poop > poop);
        }
    }

    [Fact]
    public void The_scratching_post_round_scratches_on_each_tap_and_ends_with_a_high_five()
    {
        using (Play play = new Play())
        {
            play.Adopt().Do("click Panel_bot ask_pet_griffoir", "wait 4");
            Assert.Equal(Pose.go_scrape, GameSettingsScript.first_kitten.curr_state);
            int mood = GameSettingsScript.first_kitten.GetComponent<KittenStatsScript>().my_mood;
            play.Do("tap floor");
            Assert.True(GameSettingsScript.first_kitten.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("griffoir"));
            play.Do("wait 12");
            // After 12 s of the round the mood must have gained more than 2000.
            Assert.True(GameSettingsScript.first_kitten.GetComponent<KittenStatsScript>().my_mood > mood + 2000);
            play.Do("wait 4");
            Assert.Equal(Pose.master_on, GameSettingsScript.first_kitten.curr_state);
            // 4 s later the kitten is back with its owner and the high_five flag is set.
            Assert.True(GameSettingsScript.first_kitten.GetComponent<Animator>().GetBool("high_five"));
        }
    }

    [Fact]
    public void The_mirror_is_locked_until_day_ten_then_the_kitten_plays_with_it_and_comes_back()
    {
        using (Play play = new Play())
        {
            // Before day ten the mirror shows a lock panel naming the day it opens.
            play.Adopt().Do("tap kitten", "wait 1", "click Panel_bot ask_pet_mirror", "wait 0.5");
            Assert.Equal("Day 10", Play.Text("PanelLockScript.label_day"));
            // The host is quit and the day count written and saved before the restart, so the new
            // game starts on day ten.
            play.Host.Quit();
            PlayerPrefs.SetInt("nbr_day", 10);
            PlayerPrefs.Save();
            play.Restart().Do("tap kitten", "wait 1", "click Panel_bot ask_pet_mirror");
            KittenStatsScript stats = GameSettingsScript.first_kitten.GetComponent<KittenStatsScript>();
            int mood = stats.my_mood;
            play.Do("wait 5");
            Assert.Equal(Pose.play_mirror, GameSettingsScript.first_kitten.curr_state);
            // The range lets the value sit up to 5 below a gain of 2000, and up to 10 below after
            // 8 s more.
            Assert.InRange(stats.my_mood, mood + 1995, mood + 2000);
            play.Do("wait 8");
            Assert.InRange(stats.my_mood, mood + 1990, mood + 2000);
            Assert.Contains(GameSettingsScript.first_kitten.curr_state, new[] { Pose.master_call, Pose.master_on });
        }
    }

    /// <summary>A point of the floor for a touch.</summary>
    static string Spot(float x, float z) { return FormattableString.Invariant($"{x},-1,{z}"); }

    /// <summary>
    /// Taps a floor point: Lure(play, 9f, 3f) sends "tap 9,-1,3".
    /// </summary>
    static void Lure(Play play, float x, float z) { play.Do("tap " + Spot(x, z)); }

    /// <summary>Puts the dot on the far side of the room from the kitten, so it runs without catching it.</summary>
    static void Away(Play play) { Lure(play, GameSettingsScript.first_kitten.transform.position.x < 3f ? 9f : -3f, 3f); }

    /// <summary>Leads the kitten through the standing laser targets: the dot is put 1.5 beyond the next one, on the line from the kitten until it is near.</summary>
    static void Chase(Play play, int targets)
    {
        Transform kitten = GameSettingsScript.first_kitten.transform;
        // Stops after the wanted number of knocks or after 600 steps, whichever comes first, so a
        // round that never yields a knock still ends.
        for (int knocked = 0, step = 0; knocked < targets && step < 600; step++)
        {
            // A pin counts only while it is an active clone and nearly still (speed under 0.1), so
            // falling pins are skipped.
            GameObject target = Engine.All.FirstOrDefault(g => g.name == "quille(Clone)" && g.activeInHierarchy && g.GetComponent<Rigidbody>().velocity.sqrMagnitude < 0.01f);
            string gold = Play.Text("LaserGameScript.label_gold");
            if (target == null) Away(play);
            else
            {
                // The direction is flattened to the floor: with the kitten at (0,0,0) and a pin at
                // (3,0,4) its length is 5, so the dot goes to x 3.9, z 5.2, which is 1.5 past the
                // pin on the same line.
                Vector3 toTarget = target.transform.position - kitten.position;
                toTarget.y = 0;
                Vector3 beyond = target.transform.position + toTarget.normalized * 1.5f;
                // Within 1.2 of the pin the dot is left where it is, and the kitten gets 0.07 s to
                // reach it.
                if (toTarget.magnitude < 1.2f) play.Do("wait 0.07");
                else Lure(play, beyond.x, beyond.z);
            }
            // The label is compared with its text from before this step, so two pins falling in
            // one step count as one knock.
            if (Play.Text("LaserGameScript.label_gold") != gold) knocked++;
        }
    }

    /// <summary>Leaves the kitten alone until it stands, a pose it must get up from for a game.</summary>
    static void Standing(Play play)
    {
        // Waits at most 120 × 0.5 = 60 s; the assertion fails the test if the kitten never stands.
        for (int i = 0; i < 120 && GameSettingsScript.first_kitten.curr_state != Pose.idle_stand; i++) play.Do("wait 0.5");
        Assert.Equal(Pose.idle_stand, GameSettingsScript.first_kitten.curr_state);
    }

    /// <summary>Waits a second, checking that the kitten that got up for a game is not called to its owner on the way.</summary>
    static void NotCalledAway(Play play)
    {
        // Ten checks 0.1 s apart.
        for (int i = 0; i < 10; i++)
        {
            play.Do("wait 0.1");
            Assert.NotEqual(Pose.master_call, GameSettingsScript.first_kitten.curr_state);
        }
    }

    [Fact]
    public void The_kitten_knocks_the_laser_targets_for_gold_and_the_back_button_ends_the_round()
    {
        using (Play play = new Play())
        {
            // Three laser uses are seeded; launching and tapping the floor must leave two.
            PlayerPrefs.SetInt("nbr_laser", 3);
            Standing(play.Adopt());
            play.Do("click Panel_bot launch_laser_game");
            NotCalledAway(play);
            play.Do("tap 2,-1,2", "wait 0.3");
            Assert.Equal(2, play.Settings.nbr_laser);
            Assert.Equal(KittenControllerScript.state.play_laser, GameSettingsScript.first_kitten.curr_state);
            Chase(play, 3);
            Assert.Equal("3", Play.Text("LaserGameScript.label_gold"));
            // After three knocks the all-game slider must equal 0.12 to three decimals.
            Assert.Equal(0.12f, GameObject.Find("LaserGameScript.all_slider2").GetComponent<UISlider>().value, 3);

            // Within 1 s the back button must remove the laser and end the laser pose.
            play.Do("click Laser_game button_back", "wait 1");
            Assert.Null(GameObject.Find("laser"));
            Assert.NotEqual(KittenControllerScript.state.play_laser, GameSettingsScript.first_kitten.curr_state);
        }
    }

    [Fact]
    public void A_round_won_without_the_kitten_catching_the_dot_gives_the_no_laser_achievement_and_a_high_five_paid_once()
    {
        using (Play play = new Play())
        {
            PlayerPrefs.SetInt("nbr_laser", 3);
            play.Adopt().Do("click Panel_bot launch_laser_game");
            Chase(play, 3);
            // About 30 × 0.9 = 27 s with the dot kept away from the kitten, between the two sets
            // of three knocks.
            for (int i = 0; i < 30; i++) { Away(play); play.Do("wait 0.9"); }
            Chase(play, 3);
            Away(play);
            play.Do("wait 3");
            Assert.Equal(1, PlayerPrefs.GetInt("hf_0"));
            Assert.True(GameObject.Find("Panel_bot"));

            play.Do("wait 3");
            // Gold is read before tapping the paw; the reward must be six times the laser item's
            // power, and the paw must be gone afterwards so it is paid once.
            int gold = play.Settings.gold;
            play.Do("tap paw", "wait 1");
            int paid = 6 * play.Settings.get_power_item(GameSettingsScript.items.laser);
            Assert.Equal(gold + paid, play.Settings.gold);
            Assert.Null(Host.Find("paw"));
        }
    }

    [Fact]
    public void When_the_clock_runs_out_after_the_kitten_caught_the_dot_extra_time_costs_two_emeralds()
    {
        using (Play play = new Play())
        {
            PlayerPrefs.SetInt("nbr_laser", 3);
            PlayerPrefs.SetInt("task_1", (int)TaskScript.list_task.laser_1_star);
            play.Adopt().Do("click Panel_bot launch_laser_game", "wait 2");
            Chase(play, 3);
            // After 28 s the second three pins are chased, and 0.6 s later the timer panel must be
            // open with no pin standing.
            play.Do("wait 28");
            Chase(play, 3);
            play.Do("wait 0.6");
            Assert.True(GameObject.Find("LaserGameScript.panel_timer"));
            Assert.DoesNotContain(Engine.All, g => g.name == "quille(Clone)" && g.activeInHierarchy);
            // Buying extra time must leave 8 emeralds and close the timer panel.
            play.Do("click Laser_game Buy_croquette");
            Assert.Equal(8, play.Settings.emerald);
            Assert.Null(GameObject.Find("LaserGameScript.panel_timer"));

            play.Do("wait 13");
            Chase(play, 3);
            Assert.Equal(1, play.Settings.star);
            Assert.Equal(1, PlayerPrefs.GetInt("valided_task_1"));
            // With one emerald the same button must open the in-app panel and end the round, and
            // hf_0 must stay 0.
            play.Settings.emerald = 1;
            play.Do("wait 0.6");
            play.Do("click Laser_game Buy_croquette", "wait 2");
            Assert.True(Play.Open("Panel_InApp"));
            Assert.True(GameObject.Find("Panel_bot"));
            Assert.Equal(0, PlayerPrefs.GetInt("hf_0"));
        }
    }

    /// <summary>Throws the ball waiting at the throw spot at the first can still standing.</summary>
    static void Throw(Play play)
    {
        // Takes the first of tin_0 to tin_3 that exists and is still drawn; at least one must be,
        // or tin.name throws.
        GameObject tin = null;
        for (int i = 0; i < 4 && tin == null; i++)
        {
            tin = Host.Find("tin_" + i);
            if (tin && !tin.GetComponent<Renderer>().enabled) tin = null;
        }
        // The drag starts at Wool.Ready() and ends on the can, then waits 2 s.
        play.Do("drag " + Wool.Ready() + " " + tin.name, "wait 2");
    }

    [Fact]
    public void Wool_cans_knocked_down_clear_levels_for_the_slider_and_stars_and_two_more_balls_cost_two_emeralds()
    {
        using (Play play = new Play())
        {
            PlayerPrefs.SetInt("task_1", (int)TaskScript.list_task.wool_1_star);
            // Three balls are seeded; launching must leave two.
            PlayerPrefs.SetInt("nbr_wool", 3);
            play.Adopt().Do("click Panel_bot launch_wool_game", "wait 1");
            Assert.Equal(2, play.Settings.nbr_wool);
            Standing(play);
            play.Do("drag " + Wool.Ready() + " tin_0");
            NotCalledAway(play);
            play.Do("wait 1");
            Throw(play);
            // After the first level the label must read 2 of 60, with one gold, three balls and
            // the slider at 0.1.
            Assert.Equal("2/60", Play.Text("WoolGameScript.level_wool"));
            Assert.Equal("1", Play.Text("WoolGameScript.label_nbr_gold"));
            Assert.Equal("3/3", Play.Text("WoolGameScript.label_nbr_wool"));
            Assert.Equal(0.1f, GameObject.Find("WoolGameScript.all_slider2").GetComponent<UISlider>().value, 3);

            // Six more throws and 5 s must use up the balls and bring the timer panel.
            for (int i = 0; i < 6; i++) Throw(play);
            play.Do("wait 5");
            Assert.Equal("0/3", Play.Text("WoolGameScript.label_nbr_wool"));
            Assert.True(GameObject.Find("WoolGameScript.panel_timer"));
            // Two more balls must cost two emeralds, leaving 8, and show 2/2.
            play.Do("click Wool_game buy_wool", "wait 0.5");
            Assert.Equal(8, play.Settings.emerald);
            Assert.Equal("2/2", Play.Text("WoolGameScript.label_nbr_wool"));
            Throw(play);
            Assert.Equal("4/60", Play.Text("WoolGameScript.level_wool"));
            Assert.Equal(0, play.Settings.star);
            // Past the scene's three levels one is drawn again, with all its cans standing, and the label counts on.
            for (int i = 0; i < 12 && Play.Text("WoolGameScript.level_wool") == "4/60"; i++)
            {
                // Whenever the label shows no ball left, more are bought before the throw.
                if (Play.Text("WoolGameScript.label_nbr_wool").StartsWith("0/")) play.Do("click Wool_game buy_wool", "wait 0.5");
                Throw(play);
            }
            // Leaving level 4 must give the first star and validate the wool task.
            Assert.Equal("5/60", Play.Text("WoolGameScript.level_wool"));
            Assert.Equal(1, play.Settings.star);
            Assert.Equal(1, PlayerPrefs.GetInt("valided_task_1"));

            // Going back must end the round and remove the wool ball.
            play.Do("click Wool_game button_back");
            Assert.True(GameObject.Find("Panel_bot"));
            Assert.Null(Host.Find("wool_ball"));
        }
    }

    [Fact]
    public void Balls_thrown_soon_after_a_level_cleared_by_its_last_ball_get_their_own_four_seconds()
    {
        using (Play play = new Play())
        {
            PlayerPrefs.SetInt("nbr_wool", 3);
            play.Adopt().Do("click Panel_bot launch_wool_game", "wait 1");
            // Two balls thrown at the empty floor point (0, 6) miss every can.
            for (int i = 0; i < 2; i++) play.Do("drag " + Wool.Ready() + " " + Spot(0f, 6f), "wait 1");
            // Two aimed throws then clear level 1.
            Throw(play);
            Throw(play);
            Assert.Equal("2/60", Play.Text("WoolGameScript.level_wool"));
            // Level 1's last can fell 1.7 s after its throw; the 4 s from there end 0.5 s after this level's last throw.
            play.Do("drag " + Wool.Ready() + " tin_0", "wait 0.5");
            play.Do("drag " + Wool.Ready() + " tin_1", "wait 1.9");
            play.Do("drag " + Wool.Ready() + " tin_2", "wait 1.5");
            // The timer panel must not be open while the last ball's own 4 s are still running.
            Assert.False(GameObject.Find("WoolGameScript.panel_timer"));
            // 4 s later the level is cleared and the round goes on without a return to the main
            // panel.
            play.Do("wait 4");
            Assert.Equal("3/60", Play.Text("WoolGameScript.level_wool"));
            Assert.False(GameObject.Find("Panel_bot"));
        }
    }

    [Fact]
    public void Out_of_balls_without_emeralds_the_wool_round_ends_and_the_kitten_brings_the_ball_back()
    {
        using (Play play = new Play())
        {
            PlayerPrefs.SetInt("nbr_wool", 3);
            play.Adopt().Do("click Panel_bot launch_wool_game", "wait 1");
            KittenStatsScript stats = GameSettingsScript.first_kitten.GetComponent<KittenStatsScript>();
            int mood = stats.my_mood;
            // Four throws at the empty point (0, 6) miss every can.
            for (int i = 0; i < 4; i++) play.Do("drag " + Wool.Ready() + " " + Spot(0f, 6f), "wait 1");
            play.Do("wait 4");
            // With one emerald, asking for balls must open the in-app panel and end the round.
            play.Settings.emerald = 1;
            play.Do("click Wool_game buy_wool", "wait 4");
            Assert.True(Play.Open("Panel_InApp"));
            Assert.True(GameObject.Find("Panel_bot"));
            // 3 s later the mood must be higher and high_five set.
            play.Do("wait 3");
            Assert.True(stats.my_mood > mood);
            Assert.True(GameSettingsScript.first_kitten.GetComponent<Animator>().GetBool("high_five"));
        }
    }
}
