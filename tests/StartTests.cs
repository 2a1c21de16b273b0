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
            play.Do("tap kitten_tuto_002", "click _Tutorial valid_kitten", "wait 1.5");

            Assert.NotNull(GameSettingsScript.first_kitten);
            Assert.Equal(1, play.Settings.kitten_count);
            Assert.Null(GameObject.Find("kitten_tuto_002"));
            Assert.True(GameObject.Find("TutorialScript.myBubble"));
            Assert.Equal(LanguageScript.get_string(1), GameObject.Find("TutorialScript.label_bubble").GetComponent<UILabel>().text);

            play.Restart();
            Assert.True(GameSettingsScript.first_kitten);
            Assert.Null(GameObject.Find("kitten_tuto_002"));
            Assert.Empty(Engine.Errors);
        }
    }
}
