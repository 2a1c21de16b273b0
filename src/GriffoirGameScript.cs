using UnityEngine;

/// <summary>
/// The scratching-post round: each tap is a scratch, and its end sends the kitten back.
/// </summary>
public class GriffoirGameScript : TapGameScript
{
    protected override TaskScript.list_task[] star_tasks
    {
        get { return new[] { TaskScript.list_task.cat_tree_1_star, TaskScript.list_task.cat_tree_2_star, TaskScript.list_task.cat_tree_3_star }; }
    }

    protected override void tap()
    {
        panel_bot.ask_pet_scrape();
    }

    protected override void end()
    {
        panel_bot.stop_scrape();
    }
}
