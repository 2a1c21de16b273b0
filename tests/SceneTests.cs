using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests
{
    [Fact]
    public void In_the_bath_soap_marks_drain_the_bar_and_rinsing_seventy_makes_the_kitten_shine_and_shake()
    {
        using (Play play = new Play())
        {
            PlayerPrefs.SetInt("task_1", (int)TaskScript.list_task.use_all_soap);
            play.Adopt().Do("click Panel_bot launch_bathroom", "wait 2");
            Assert.Equal("bathroom", Application.loadedLevelName);
            BathroomScript bath = Object.FindObjectOfType<BathroomScript>();
            while (SoapScript.count < 90) play.Do("drag soap kitten");
            Assert.Equal(0.1f, bath.progressBarScript.value, 3);
            Assert.Equal(1, PlayerPrefs.GetInt("valided_task_1"));

            WaterParticlesScript water = Object.FindObjectOfType<WaterParticlesScript>();
            while (SoapScript.count > 21) play.Do("drag shower soap_mark");
            Assert.Equal(69, water.count);
            play.Do("drag shower soap_mark", "wait 0.1");
            Assert.Equal(1, PlayerPrefs.GetInt("shine0"));
            Assert.False(water.kitten_animator.GetBool("shake"));
            Assert.Equal(0, PlayerPrefs.GetInt("hf_3"));
            while (SoapScript.count > 0) play.Do("drag shower soap_mark");
            play.Do("wait 0.1");
            Assert.True(water.kitten_animator.GetBool("shake"));
            Assert.Equal(1, PlayerPrefs.GetInt("hf_3"));

            play.Do("key Escape", "wait 2");
            Assert.Equal("level", Application.loadedLevelName);
        }
    }

    [Fact]
    public void The_bath_tabs_switch_kittens_and_a_sleeping_kitten_is_hidden()
    {
        using (Play play = new Play())
        {
            PlayerPrefs.SetInt("sleep1", 1);
            PlayerPrefs.SetInt("startSleep1", (int)(System.DateTime.UtcNow - new System.DateTime(2000, 1, 1, 8, 0, 0, System.DateTimeKind.Utc)).TotalSeconds);
            play.TwoKittens().Start().Do("click Panel_bot launch_bathroom", "wait 2");
            BathroomPanelTopScript tabs = Object.FindObjectOfType<BathroomPanelTopScript>();
            Assert.Equal("icon_sleep", tabs.sprite_side[1].spriteName);
            play.Do("click Panel_kittens select_second_kitten");
            Assert.Null(GameObject.Find("kitten"));
            play.Do("click Panel_kittens select_first_kitten");
            Assert.True(GameObject.Find("kitten"));
            Assert.Equal(0, tabs.kitten.GetComponent<KittenCustomizeScript>().reference);
        }
    }

    /// <summary>Steers the kitten with the arrow keys toward the nearest bell on its way until the score passes the given one.</summary>
    static void Bounce(Play play, int score)
    {
        Transform kitten = GameObject.Find("kitten").transform;
        BellPanelGameScript panel = UnityEngine.Object.FindObjectOfType<BellPanelGameScript>();
        for (int i = 0; i < 200 && panel.get_score() <= score; i++)
        {
            float ahead = kitten.position.y + 0.8f * System.Math.Sign(kitten.GetComponent<Rigidbody>().velocity.y);
            GameObject bell = Engine.All.Where(g => g.activeInHierarchy && g.GetComponent<BellScript>())
                .OrderBy(g => Mathf.Abs(g.transform.position.y - ahead)).First();
            float dx = bell.transform.position.x - kitten.position.x;
            if (Mathf.Abs(dx) > 0.2f) play.Do("key " + (dx > 0 ? "RightArrow " : "LeftArrow ") + (Mathf.Abs(dx) / 10f).ToString(CultureInfo.InvariantCulture));
            play.Do("wait 0.1");
        }
    }

    [Fact]
    public void In_the_bell_dream_bells_bounce_the_kitten_for_points_and_a_fall_pays_the_score_or_restarts_it()
    {
        using (Play play = new Play())
        {
            play.Adopt().Host.Quit();
            PlayerPrefs.SetInt("sleep0", 1);
            PlayerPrefs.SetInt("startSleep0", (int)(System.DateTime.UtcNow - new System.DateTime(2000, 1, 1, 8, 0, 0, System.DateTimeKind.Utc)).TotalSeconds);
            play.Restart().Do("tap kitten", "wait 0.5", "click Panel_sleep dream", "wait 2");
            Assert.Equal("jump_snow", Application.loadedLevelName);

            play.Do("tap kitten");
            Bounce(play, 500);
            Assert.Equal(1, PlayerPrefs.GetInt("tuto_snow"));
            BellPanelGameScript panel = UnityEngine.Object.FindObjectOfType<BellPanelGameScript>();
            Assert.Equal(panel.get_score() + "", panel.score.text);
            int gold = play.Settings.gold;
            for (int i = 0; i < 30 && GameObject.Find("Panel_game"); i++) play.Do("wait 0.5");
            Assert.Equal(83f, Engine.All.First(g => g.name == "bells").transform.position.y);
            Assert.Equal(gold + panel.get_score() / 125, play.Settings.gold);

            play.Do("click kitten reset_game", "wait 0.5", "tap kitten", "key LeftArrow 0.8");
            Assert.Equal(8, play.Settings.emerald);
            Assert.True(GameObject.Find("kitten").transform.position.x > 0);
            play.Do("wait 8");
            Assert.Equal(0, UnityEngine.Object.FindObjectOfType<BellPanelGameScript>().get_score());
            Assert.Equal(new Vector3(0f, -2f, -3f), GameObject.Find("kitten").transform.position);

            play.Settings.emerald = 1;
            play.Do("click kitten reset_game", "wait 0.5");
            Assert.True(GameObject.Find("Panel_InApp").transform.localScale.x > 0);
            play.Do("key Escape", "wait 2");
            Assert.Equal("level", Application.loadedLevelName);
        }
    }
}
