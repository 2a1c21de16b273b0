using UnityEngine;

/// <summary>
/// The litter round; at its end the kitten does its business.
/// </summary>
public class PoopGameScript : TapGameScript
{
    protected override TaskScript.list_task[] star_tasks
    {
        get { return new[] { TaskScript.list_task.litter_1_star, TaskScript.list_task.litter_2_star, TaskScript.list_task.litter_3_star }; }
    }

    protected override void end()
    {
        panel_bot.ask_pet_poop();
    }
}
