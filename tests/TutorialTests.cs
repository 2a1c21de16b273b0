/*
 * Walks the tutorial step by step. At quits, writes the step to the tutorial key, saves, restarts
 * and waits a second, so each stage starts from a known step rather than from the previous stage's
 * outcome. Step reads the key back after the player's actions.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
    static int Step { get { return PlayerPrefs.GetInt("tutorial"); } }

    static Play At(Play play, int step)
    {
        play.Host.Quit();
        PlayerPrefs.SetInt("tutorial", step);
        PlayerPrefs.Save();
        return play.Restart().Do("wait 1");
    }

    [Fact]
    public void Each_step_advances_when_the_player_does_its_thing_and_the_tutorial_closes_at_fifteen()
    {
        using (Play play = new Play())
        {
            play.Adopt();
            At(play, 3).Do("click Panel_bot ask_pet_eat", "wait 3");
            // Twelve kibble drags, 2.2 seconds apart, feed the kitten enough to move from step 3
            // to step 4.
            for (int i = 0; i < 12; i++) play.Do("drag kibble bowl", "wait 2.2");
            play.Do("wait 12");
            Assert.Equal(4, Step);

            At(play, 4).Do("click Panel_bot ask_pet_poop_game", "wait 40");
            Assert.Equal(5, Step);

            At(play, 5).Do("click Panel_bot launch_wool_game", "wait 1");
            // Wool.Ready names the ball at the throw spot, so each of the four throws drags
            // whichever ball is ready.
            for (int i = 0; i < 4; i++) play.Do("drag " + Wool.Ready() + " wool_level_0", "wait 1");
            play.Do("wait 25");
            Assert.Equal(6, Step);

            // watch_kitten jumps the step from 6 to 8, and the kitten going to bed then brings it
            // to 10.
            At(play, 6).Do("click _Tutorial watch_kitten");
            Assert.Equal(8, Step);
            play.Do("wait 6");
            Assert.Contains(GameSettingsScript.first_kitten.curr_state, new[] { KittenControllerScript.state.go_sleep, KittenControllerScript.state.sleep });
            Assert.Equal(10, Step);

            // Opening a dream moves to step 11 and loads the jump_snow level.
            play.Do("wait 12", "tap kitten", "wait 0.5", "click Panel_sleep dream", "wait 2");
            Assert.Equal(11, Step);
            Assert.Equal("jump_snow", Application.loadedLevelName);

            At(play, 11).Do("click Panel_potion Use_wake_up");
            Assert.Equal(12, Step);
            play.Do("click _Tutorial shop", "wait 12");
            Assert.Equal(14, Step);
            play.Do("type TutorialScript.nameKitten Mimi", "click _Tutorial name_kitten", "wait 2");
            Assert.Equal(15, Step);
            Assert.Equal("Mimi", play.Settings.nameFirstKitten);
            // Naming the kitten at step 14 stores the name, reaches step 15 and disables the
            // tutorial script, and after a restart its object is absent.
            Assert.False(GameObject.Find("_Tutorial").GetComponent<TutorialScript>().enabled);

            play.Restart();
            Assert.Null(GameObject.Find("_Tutorial"));
        }
    }
}
