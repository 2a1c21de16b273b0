/*
 * Checks task notes and achievements, with state seeded through PlayerPrefs before the start and
 * read back after a restart. Note finds the note for a slot. Text maps a task to its description,
 * language string 90 plus the task's value; for example, a task of value 2 uses string 92.
 */
using UnityEngine;
using Xunit;
using Task = TaskScript.list_task;

public class TaskTests
{
    static TaskElementScript Note(int slot) { return Host.Find("task_note#" + slot).GetComponent<TaskElementScript>(); }

    static string Text(Task task) { return LanguageScript.get_string(90 + (int)task); }

    [Fact]
    public void A_done_task_pays_ten_gold_once_taken_and_the_next_of_the_fixed_order_replaces_it()
    {
        using (Play play = new Play())
        {
            // Slot 1 is given pet_cat and marked done before the start.
            PlayerPrefs.SetInt("task_1", (int)Task.pet_cat);
            PlayerPrefs.SetInt("valided_task_1", 1);
            play.Adopt().Do("load level", "wait 1");
            Assert.Equal(Text(Task.pet_cat), Note(1).description.text);
            Assert.Equal(Text(Task.buy_laser), Note(2).description.text);
            // The red counter shows one done task, and only that note shows its take button.
            Assert.Equal("1", Play.Text("notif_label"));
            Assert.True(Note(1).button.activeSelf);
            Assert.False(Note(2).button.activeSelf);
            Assert.True(GameObject.Find("arrow_show_task"));

            // Opening the panel hides the arrow that points to it.
            play.Do("click _Tasks Toggle_panel");
            Assert.Null(GameObject.Find("arrow_show_task"));
            int gold = play.Settings.gold;
            // Collecting pays 10 gold, and play_laser takes slot 1 with its button hidden.
            play.Do("click task_note collect", "wait 1.2");
            Assert.Equal(gold + 10, play.Settings.gold);
            Assert.Null(GameObject.Find("notif_red"));
            Assert.Equal(Text(Task.play_laser), Note(1).description.text);
            Assert.False(Note(1).button.activeSelf);

            // The restart reads back the new task and the gold, and the arrow stays hidden.
            play.Restart();
            Assert.Equal(Text(Task.play_laser), Note(1).description.text);
            Assert.Equal(gold + 10, play.Settings.gold);
            play.Do("wait 0.5");
            Assert.Null(GameObject.Find("arrow_show_task"));

            play.Host.Quit();
            // With pos_task at 20 and slot 1 done again, the replacement must be a task marked
            // can_repeat that differs from play_laser and from the tasks in slots 2 and 3.
            PlayerPrefs.SetInt("pos_task", 20);
            PlayerPrefs.SetInt("valided_task_1", 1);
            play.Restart().Do("click task_note collect", "wait 1.2");
            TaskScript tasks = GameObject.Find("_Tasks").GetComponent<TaskScript>();
            int task = PlayerPrefs.GetInt("task_1");
            Assert.True(tasks.can_repeat[task]);
            Assert.NotEqual((int)Task.play_laser, task);
            Assert.NotEqual(PlayerPrefs.GetInt("task_2"), task);
            Assert.NotEqual(PlayerPrefs.GetInt("task_3"), task);
        }
    }

    [Fact]
    public void An_achievement_reached_shows_its_take_button_and_pays_its_emeralds_once()
    {
        using (Play play = new Play())
        {
            play.Adopt().Do("tap kitten", "wait 0.3", "tap kitten", "wait 3");
            OneHFScript row = Host.Find("hf_1").GetComponent<OneHFScript>();
            Assert.False(row.button_take.activeSelf);
            // Holding the floor after two taps reaches achievement 1: hf_1 becomes 1 and its take
            // button appears.
            play.Do("hold floor 1");
            Assert.Equal(1, PlayerPrefs.GetInt("hf_1"));
            Assert.True(row.button_take.activeSelf);

            int emerald = play.Settings.emerald;
            // The second click on button_money pays nothing, so the total rises by 3 emeralds and
            // the row shows valid, also after the restart.
            play.Do("click hf_1 button_money", "click hf_1 button_money");
            Assert.Equal(emerald + 3, play.Settings.emerald);
            Assert.True(row.valid.activeSelf);

            play.Restart();
            Assert.True(Host.Find("hf_1").GetComponent<OneHFScript>().valid.activeSelf);
            Assert.Equal(emerald + 3, play.Settings.emerald);
        }
    }
}
