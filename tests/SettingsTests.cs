using UnityEngine;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void Each_category_starts_on_its_first_item_and_its_top_item_locks_it()
    {
        using (Play play = new Play().Start())
        {
            GameSettingsScript s = play.Settings;
            Assert.Equal(new[] { 0, 3, 6, 9 }, new[] { s.get_item_active(GameSettingsScript.items.wool),
                s.get_item_active(GameSettingsScript.items.laser), s.get_item_active(GameSettingsScript.items.food),
                s.get_item_active(GameSettingsScript.items.poop) });

            s.set_item_active(GameSettingsScript.items.laser, 4);
            s.set_item_active(GameSettingsScript.items.food, 7);
            Assert.Equal(new[] { 4, 3, 7, 4 }, new[] { s.get_item_active(GameSettingsScript.items.laser), s.nbr_laser,
                s.get_item_active(GameSettingsScript.items.food), s.nbr_food });

            s.set_item_active(GameSettingsScript.items.wool, 13);
            s.set_item_active(GameSettingsScript.items.laser, 16);
            s.set_item_active(GameSettingsScript.items.food, 9);
            s.set_item_active(GameSettingsScript.items.poop, 23);
            s.set_item_active(GameSettingsScript.items.wool, 1);
            s.set_item_active(GameSettingsScript.items.laser, 3);
            s.set_item_active(GameSettingsScript.items.food, 6);
            s.set_item_active(GameSettingsScript.items.poop, 10);
            Assert.Equal(new[] { 13, 16, 9, 23 }, new[] { s.get_item_active(GameSettingsScript.items.wool),
                s.get_item_active(GameSettingsScript.items.laser), s.get_item_active(GameSettingsScript.items.food),
                s.get_item_active(GameSettingsScript.items.poop) });
            Assert.Equal(new[] { 200, 200, 200, 200 }, new[] { s.nbr_wool, s.nbr_laser, s.nbr_food, s.nbr_poop });
        }
    }

    [Fact]
    public void Currencies_clamp_at_zero_and_are_read_back_by_the_next_start()
    {
        using (Play play = new Play().Adopt())
        {
            GameSettingsScript s = play.Settings;
            s.gold = -5;
            s.emerald = 42;
            s.star = 7;
            Assert.Equal(0, s.gold);
            Assert.Equal("42", GameObject.Find("label_emerald").GetComponent<UILabel>().text);

            play.Restart();
            Assert.Equal(new[] { 0, 42, 7 }, new[] { play.Settings.gold, play.Settings.emerald, play.Settings.star });
        }
    }
}
