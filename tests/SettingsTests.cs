/*
 * Exercises the settings object reached through play.Settings against the game's saved state: the
 * active item of each category, the currencies and their label, the sound toggle, promo codes, the
 * store and share links, the promoted-game reward and the scheduled reminders. Each test opens a
 * Play in a using block, so it is disposed when the test ends. play.Restart is used to check what
 * a fresh start reads back from PlayerPrefs. The reminder test changes Application.systemLanguage,
 * which outlives the test, so it restores English in a finally block.
 */
using System.Linq;
using Prime31;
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
            // A fresh start reports items 0, 3, 6 and 9 as active for wool, laser, food and poop,
            // the first item of each category.
            Assert.Equal(new[] { 0, 3, 6, 9 }, new[] { s.get_item_active(GameSettingsScript.items.wool),
                s.get_item_active(GameSettingsScript.items.laser), s.get_item_active(GameSettingsScript.items.food),
                s.get_item_active(GameSettingsScript.items.poop) });

            s.set_item_active(GameSettingsScript.items.laser, 4);
            s.set_item_active(GameSettingsScript.items.food, 7);
            // Choosing items 4 and 7 makes them active; the counts read back here are 3 for laser
            // and 4 for food.
            Assert.Equal(new[] { 4, 3, 7, 4 }, new[] { s.get_item_active(GameSettingsScript.items.laser), s.nbr_laser,
                s.get_item_active(GameSettingsScript.items.food), s.nbr_food });

            // Items 13, 16, 9 and 23 are set first, and the four later calls then try to switch
            // each category back to a lower item.
            s.set_item_active(GameSettingsScript.items.wool, 13);
            s.set_item_active(GameSettingsScript.items.laser, 16);
            s.set_item_active(GameSettingsScript.items.food, 9);
            s.set_item_active(GameSettingsScript.items.poop, 23);
            s.set_item_active(GameSettingsScript.items.wool, 1);
            s.set_item_active(GameSettingsScript.items.laser, 3);
            s.set_item_active(GameSettingsScript.items.food, 6);
            s.set_item_active(GameSettingsScript.items.poop, 10);
            // The later calls leave the first choices active, and every category's count reads
            // 200.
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
            // A negative gold amount is stored as 0, while the emerald amount appears at once as
            // the text of label_emerald.
            s.gold = -5;
            s.emerald = 42;
            s.star = 7;
            Assert.Equal(0, s.gold);
            Assert.Equal("42", Play.Text("label_emerald"));

            // Restart must read back the same three amounts, so gold stays 0 after the clamp.
            play.Restart();
            Assert.Equal(new[] { 0, 42, 7 }, new[] { play.Settings.gold, play.Settings.emerald, play.Settings.star });
        }
    }

    [Fact]
    public void Sound_is_saved_for_the_next_start_and_each_promo_code_pays_once()
    {
        using (Play play = new Play())
        {
            // One click on ChangeSound mutes the listener, and the muted state survives a restart;
            // a second click sets the volume back to 1.
            play.Adopt().Do("click Panel_settings ChangeSound");
            Assert.Equal(0f, AudioListener.volume);
            play.Restart();
            Assert.Equal(0f, AudioListener.volume);
            play.Do("click Panel_settings ChangeSound");
            Assert.Equal(1f, AudioListener.volume);

            int gold = play.Settings.gold, emerald = play.Settings.emerald;
            // The second click on Check_promo_code with the same code must not pay again, so the
            // totals rise by exactly 1000 gold and 100 emeralds.
            play.Do("type PanelSettingsScript.label_promo PROMOCODEONE", "click Panel_settings Check_promo_code", "click Panel_settings Check_promo_code");
            Assert.Equal(gold + 1000, play.Settings.gold);
            Assert.Equal(emerald + 100, play.Settings.emerald);
            // A different code adds 100000 gold on top, so 1000 + 100000 = 101000 over the
            // starting amount, and the promo label is cleared.
            play.Do("type PanelSettingsScript.label_promo promocodetwo", "click Panel_settings Check_promo_code");
            Assert.Equal(gold + 101000, play.Settings.gold);
            Assert.Equal("", Play.Text("PanelSettingsScript.label_promo"));

            // Rate opens the store page, seen in the output log, and sharing records a message
            // that begins with language string 2 followed by a store link.
            play.Do("click Panel_settings Rate", "click Panel_settings ShareDailyKitten");
            Assert.Contains("URL market://details?id=com.zenvatragames.dailykitten", play.Output.ToString());
            Assert.StartsWith(LanguageScript.get_string(2) + " https://play.google.com/", Prime31.EtceteraAndroid.Shared[0]);
        }
    }

    [Fact]
    public void The_promoted_game_pays_its_emeralds_once_from_either_link()
    {
        using (Play play = new Play())
        {
            int emerald = play.Adopt().Settings.emerald;
            // Four seconds after the first in-app link click, the emeralds are unchanged.
            play.Do("click Panel_InApp OpenFightKub", "wait 4");
            Assert.Equal(emerald, play.Settings.emerald);
            // After further clicks on both links and six more seconds, the total rises by exactly
            // 25.
            play.Do("wait 1.5", "click Panel_InApp OpenFightKub", "click Panel_promo OpenFightKub", "wait 6");
            Assert.Equal(emerald + 25, play.Settings.emerald);
        }
        using (Play play = new Play())
        {
            int emerald = play.Adopt().Settings.emerald;
            // In a fresh game, two promo-panel clicks give 30 emeralds in total and open the
            // promoted game's store page.
            play.Do("click Panel_promo OpenFightKub", "click Panel_promo OpenFightKub");
            Assert.Equal(emerald + 30, play.Settings.emerald);
            Assert.Contains("URL market://details?id=com.zenvatragames.fightkub", play.Output.ToString());
        }
    }

    static int[] Reminders()
    {
        // Reads the notification ids saved for days 0, 1, 3, 7 and 21, giving -1 for any key that
        // is not set.
        return new[] { 0, 1, 3, 7, 21 }.Select(day => PlayerPrefs.GetInt("notificationID_day" + day, -1)).ToArray();
    }

    [Fact]
    public void Each_start_replaces_the_five_reminders_in_the_players_language_unless_they_are_off()
    {
        Application.systemLanguage = SystemLanguage.French;
        try
        {
            using (Play play = new Play())
            {
                play.Adopt();
                int[] first = Reminders();
                // The delays are 6 hours and then 1, 3, 7 and 21 days, in seconds; for example, 3
                // days = 3 × 86400 = 259200.
                Assert.Equal(new long[] { 21600, 86400, 259200, 604800, 1814400 }, first.Select(id => EtceteraAndroid.Scheduled[id].secondsFromNow));
                // With the system language set to French, every reminder carries that language's
                // title.
                Assert.All(first, id => Assert.Equal("Miaouuu", EtceteraAndroid.Scheduled[id].title));

                // Loading a level does not reschedule, so the saved ids stay the same.
                play.Do("load level", "wait 1");
                Assert.Equal(first, Reminders());

                // A second start of the program: the device's own list is new, and the game cancels the ids it saved.
                play.Host.Quit();
                EtceteraAndroid.Scheduled.Clear();
                play.Restart();
                int[] second = Reminders();
                // Each id saved by the first start is reported cancelled, and each newly saved id
                // is scheduled on the cleared list.
                Assert.All(first, id => Assert.Contains("NOTIFICATION " + id + " cancelled", play.Output.ToString()));
                Assert.All(second, id => Assert.True(EtceteraAndroid.Scheduled.ContainsKey(id)));

                play.Host.Quit();
                // With notif at 0, a restart leaves the saved ids unchanged, and they are still in
                // the list from the previous start.
                PlayerPrefs.SetInt("notif", 0);
                play.Restart();
                Assert.Equal(second, Reminders());
                Assert.All(second, id => Assert.True(EtceteraAndroid.Scheduled.ContainsKey(id)));
            }
        }
        finally
        {
            // Application.systemLanguage is shared by later tests, so it is put back even when an
            // assertion fails.
            Application.systemLanguage = SystemLanguage.English;
        }
    }
}
