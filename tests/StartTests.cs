/*
 * Checks the first start: three candidate kittens are shown, and the one tapped and validated
 * becomes the player's kitten where it stood, followed by a tutorial bubble. A restart must bring
 * the adopted kitten back without showing the candidates again and without engine errors.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void A_first_start_adopts_a_kitten_and_the_next_start_resumes_with_it()
    {
        using (Play play = new Play().Start())
        {
            Assert.True(GameObject.Find("kitten_tuto_001") && GameObject.Find("kitten_tuto_003"));
            Vector3 stood = GameObject.Find("kitten_tuto_002").transform.position;
            play.Do("tap kitten_tuto_002", "click _Tutorial valid_kitten");
            // The adopted kitten appears within 0.3 units of where the chosen candidate stood.
            Assert.True((GameSettingsScript.first_kitten.transform.position - stood).magnitude < 0.3f);
            play.Do("wait 1.5");

            Assert.NotNull(GameSettingsScript.first_kitten);
            Assert.Equal(1, play.Settings.kitten_count);
            Assert.Null(GameObject.Find("kitten_tuto_002"));
            Assert.True(GameObject.Find("TutorialScript.myBubble"));
            Assert.Equal(LanguageScript.get_string(1), Play.Text("TutorialScript.label_bubble"));
            // The ok button closes the bubble within 0.6 seconds.
            play.Do("click _Tutorial button_ok", "wait 0.6");
            Assert.Null(GameObject.Find("TutorialScript.myBubble"));

            play.Restart();
            Assert.True(GameSettingsScript.first_kitten);
            Assert.Null(GameObject.Find("kitten_tuto_002"));
            Assert.Empty(Engine.Errors);
        }
    }
}
