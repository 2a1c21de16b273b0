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
}
