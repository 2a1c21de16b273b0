using UnityEngine;
using Xunit;
using Pose = KittenControllerScript.state;

public class GameTests
{
    static string Text(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }

    [Fact]
    public void Kibble_flicked_into_the_bowl_scores_stars_and_the_round_ends_with_the_kitten_eating()
    {
        using (Play play = new Play())
        {
            PlayerPrefs.SetInt("task_1", (int)TaskScript.list_task.kibble_1_star);
            play.Adopt().Do("click Panel_bot ask_pet_eat", "wait 3");
            Assert.Equal(3, play.Settings.nbr_food);
            Assert.Equal(Pose.look_eat, GameSettingsScript.first_kitten.curr_state);
            for (int i = 0; i < 3; i++) play.Do("drag kibble bowl", "wait 1.5");
            Assert.Equal("3/12", Text("FoodGameScript.labelCroquetteScore"));
            Assert.Equal(1, play.Settings.star);
            Assert.Equal(1, PlayerPrefs.GetInt("valided_task_1"));

            int hunger = GameSettingsScript.first_kitten.GetComponent<KittenStatsScript>().my_hunger;
            play.Settings.emerald = 1;
            for (int i = 0; i < 9; i++) play.Do("drag kibble bowl", "wait 1");
            play.Do("wait 2.5", "click MiniGames Buy_croquette", "wait 0.5");
            Assert.True(GameObject.Find("Panel_InApp").transform.localScale.x > 0);
            bool ate = false;
            for (int i = 0; i < 40 && !ate; i++) ate = play.Do("wait 0.25") != null && GameSettingsScript.first_kitten.curr_state == Pose.eat;
            Assert.True(ate);
            Assert.True(GameSettingsScript.first_kitten.GetComponent<KittenStatsScript>().my_hunger > hunger);
            Assert.True(GameObject.Find("Panel_bot"));

            play.Settings.nbr_food = 0;
            play.Do("click Panel_bot ask_pet_eat");
            Assert.Equal(LanguageScript.get_string(27), Text("PanelBotScript.labelEmpty"));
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
            for (int i = 0; i < 7; i++) play.Do("tap floor");
            Assert.Equal(1, play.Settings.star);
            Assert.Equal(1, PlayerPrefs.GetInt("valided_task_1"));
            int poop = GameSettingsScript.first_kitten.GetComponent<KittenStatsScript>().my_poop;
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
            Assert.True(GameSettingsScript.first_kitten.GetComponent<KittenStatsScript>().my_mood > mood + 2000);
            play.Do("wait 4");
            Assert.Equal(Pose.master_on, GameSettingsScript.first_kitten.curr_state);
            Assert.True(GameSettingsScript.first_kitten.GetComponent<Animator>().GetBool("high_five"));
        }
    }

    [Fact]
    public void The_mirror_is_locked_until_day_ten_then_the_kitten_plays_with_it_and_comes_back()
    {
        using (Play play = new Play())
        {
            play.Adopt().Do("tap kitten", "wait 1", "click Panel_bot ask_pet_mirror", "wait 0.5");
            Assert.Equal("Day 10", Text("PanelLockScript.label_day"));
            play.Host.Quit();
            PlayerPrefs.SetInt("nbr_day", 10);
            PlayerPrefs.Save();
            play.Restart().Do("tap kitten", "wait 1", "click Panel_bot ask_pet_mirror");
            KittenStatsScript stats = GameSettingsScript.first_kitten.GetComponent<KittenStatsScript>();
            int mood = stats.my_mood;
            play.Do("wait 5");
            Assert.Equal(Pose.play_mirror, GameSettingsScript.first_kitten.curr_state);
            Assert.InRange(stats.my_mood, mood + 1995, mood + 2000);
            play.Do("wait 8");
            Assert.InRange(stats.my_mood, mood + 1990, mood + 2000);
            Assert.Contains(GameSettingsScript.first_kitten.curr_state, new[] { Pose.master_call, Pose.master_on });
        }
    }

    static void KnockWave(Play play)
    {
        for (int i = 0; i < 3; i++) play.Do("hold table 1.5", "hold quille 2", "wait 0.6");
    }

    [Fact]
    public void The_kitten_knocks_the_laser_targets_for_gold_and_the_back_button_ends_the_round()
    {
        using (Play play = new Play())
        {
            PlayerPrefs.SetInt("nbr_laser", 3);
            play.Adopt().Do("click Panel_bot launch_laser_game", "wait 1");
            Assert.Equal(2, play.Settings.nbr_laser);
            Assert.Equal(KittenControllerScript.state.play_laser, GameSettingsScript.first_kitten.curr_state);
            KnockWave(play);
            Assert.Equal("3", Text("LaserGameScript.label_gold"));
            Assert.Equal(0.12f, GameObject.Find("LaserGameScript.all_slider2").GetComponent<UISlider>().value, 3);

            play.Do("click Laser_game button_back", "wait 1");
            Assert.Null(GameObject.Find("laser"));
            Assert.NotEqual(KittenControllerScript.state.play_laser, GameSettingsScript.first_kitten.curr_state);
        }
    }
}
