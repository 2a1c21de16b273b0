/*
 * Keeps three task slots, saved in PlayerPrefs, that the player completes for a gold reward. Other
 * scripts call the static valid_task with a list_task value. A matching slot is flagged, the red
 * badge count rises and that slot's collect button appears. collect pays the gold and starts
 * change_task, which after one second refills the slot from the fixed first_order sequence while
 * pos_task is below 20, and after that from random repeatable tasks via give_me_task. Slot state
 * lives in static fields, so valid_task depends on Awake having filled them first.
 */
using UnityEngine;
using System.Collections;

public class TaskScript : MonoBehaviour {

    /// <summary>
    /// Tasks are saved and compared as each member's integer value, from 0 for wool_1_star to 34
    /// for play_dreams, so the order of members decides both saved task ids and their string ids.
    /// </summary>
    public enum list_task
    {
        wool_1_star,
        wool_2_star,
        wool_3_star,
        laser_1_star,
        laser_2_star,
        laser_3_star,
        cat_tree_1_star,
        cat_tree_2_star,
        cat_tree_3_star,
        kibble_1_star,
        kibble_2_star,
        kibble_3_star,
        litter_1_star,
        litter_2_star,
        litter_3_star,
        full_happy,
        full_food,
        full_poop,
        full_clean,
        visit_pet_store,
        visit_outfit,
        buy_kibble,
        buy_ball_wool,
        buy_laser,
        buy_litter,
        buy_hat,
        slots_machine_12,
        pet_cat,
        take_picture,
        play_mirror,
        play_laser,
        dream_run_10000,
        bells_dream_10000,
        use_all_soap,
        play_dreams,        
    };

    public TweenScale tweenScale;
    /// <summary>
    /// Indexed by task id; give_me_task only draws ids whose entry is true. Awake rebuilds it,
    /// replacing any Inspector values.
    /// </summary>
    public bool[] can_repeat;
    public GameObject prefab_task;
    public GameObject panel_task;
    public GameObject[] all_task_go;
    public list_task[] first_order;
    public AudioClip gold_audio;

    private GameSettingsScript settings;
    /// <summary>
    /// Static slot data shared with valid_task and refresh_notif; entry i belongs to slot i.
    /// </summary>
    public static TaskElementScript[] all_task_script;
    /// <summary>
    /// task_1 to task_3 hold each slot's task id; pos_task counts replacements and starts at 3
    /// because the first three ordered tasks are the defaults.
    /// </summary>
    private static int task_1, task_2, task_3, pos_task;
    /// <summary>
    /// One flag per slot: 1 when the slot's task is done and its reward is not yet collected.
    /// </summary>
    private static int[] valided_task;
    /// <summary>
    /// Number of completed but uncollected slots, shown on the badge.
    /// </summary>
    private static int notif_count;
    private static GameObject notif_go;
    private static UILabel notif_label;
    private static GoldJumpTaskScript[] all_gold_jump;
    private static GameObject arrow;
    private int reward_gold;
    bool exist;
    private int first_time = 1;

    void Awake()
    {
        if (!exist)
        {
            exist = true;
            // Keeps this object alive across scene loads.
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
        settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();
        arrow = GameObject.Find("arrow_show_task");
        arrow.SetActive(false);
        notif_go = GameObject.Find("notif_red");
        notif_label = notif_go.GetComponentInChildren<UILabel>();
        notif_count = 0;
        // Stays 1 until Toggle_panel first opens the panel; Start uses it to show the hint arrow.
        first_time = PlayerPrefs.GetInt("first_time", 1);
        define_repeatable_task();
        define_tasks_order();
        // The defaults match first_order[0..2]: 0 is wool_1_star, 23 is buy_laser and 15 is
        // full_happy, so the next replacement starts from first_order[3].
        pos_task = PlayerPrefs.GetInt("pos_task", 3);
        task_1 = PlayerPrefs.GetInt("task_1", 0);
        task_2 = PlayerPrefs.GetInt("task_2", 23);
        task_3 = PlayerPrefs.GetInt("task_3", 15);
        valided_task = new int[3];
        valided_task[0] = PlayerPrefs.GetInt("valided_task_1", 0);
        valided_task[1] = PlayerPrefs.GetInt("valided_task_2", 0);
        valided_task[2] = PlayerPrefs.GetInt("valided_task_3", 0);
        // The badge count is not saved itself but rebuilt from the saved flags; two flags of 1
        // give a count of 2.
        foreach (int a in valided_task)
        {
            if (a == 1)
            {
                notif_count++;
            }
        }
        all_task_script = new TaskElementScript[3];
        all_task_go = new GameObject[3];
        for (int i = 0; i < all_task_go.Length; i++)
        {
            // Each slot gets its own element under panel_task; reference is the slot index the
            // element passes back, for example to collect.
            all_task_go[i] = (GameObject)Instantiate(prefab_task);
            all_task_go[i].transform.parent = panel_task.transform;
            all_task_go[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            all_task_script[i] = all_task_go[i].GetComponent<TaskElementScript>();
            all_task_script[i].reference = i;
        }
        // Stacks the slots 75 units apart, with slot 0 on top.
        all_task_go[0].transform.localPosition = new Vector3(0, 75, 0);
        all_task_go[1].transform.localPosition = new Vector3(0, 0, 0);
        all_task_go[2].transform.localPosition = new Vector3(0, -75, 0);
        // Shows the badge and any collect buttons for flags loaded above.
        refresh_notif();
        reward_gold = 10;
        all_gold_jump = new GoldJumpTaskScript[3];
        // Indexed by slot, matching the reference passed to collect.
        all_gold_jump[0] = GameObject.Find("anim_gold_1").GetComponent<GoldJumpTaskScript>();
        all_gold_jump[1] = GameObject.Find("anim_gold_2").GetComponent<GoldJumpTaskScript>();
        all_gold_jump[2] = GameObject.Find("anim_gold_3").GetComponent<GoldJumpTaskScript>();
    }

    //Store repeatable task
    void define_repeatable_task()
    {
        // One entry per list_task member (35). The ids set true below are the only ones
        // give_me_task may draw once the fixed order is used up; all 1-star tasks, both visit
        // tasks, buy_hat, take_picture, play_mirror and play_laser stay false.
        can_repeat = new bool[35];
        for(int i = 0; i < can_repeat.Length; i++)
        {
            can_repeat[i] = false;
        }
            can_repeat[1] = true;
            can_repeat[2] = true;
            can_repeat[4] = true;
            can_repeat[5] = true;
            can_repeat[7] = true;
            can_repeat[8] = true;
            can_repeat[10] = true;
            can_repeat[11] = true;
            can_repeat[13] = true;
            can_repeat[14] = true;
            can_repeat[15] = true;
            can_repeat[16] = true;
            can_repeat[17] = true;
            can_repeat[18] = true;
            can_repeat[21] = true;
            can_repeat[22] = true;
            can_repeat[23] = true;
            can_repeat[24] = true;
            can_repeat[26] = true;
            can_repeat[27] = true;
            can_repeat[31] = true;
            can_repeat[32] = true;
            can_repeat[33] = true;
            can_repeat[34] = true;
    }
    void define_tasks_order()
    {
        // Twenty tasks given out in this order while pos_task is 0 to 19; pet_cat appears twice.
        first_order = new list_task[20];
        first_order[0] = list_task.wool_1_star;
        first_order[1] = list_task.buy_laser;
        first_order[2] = list_task.full_happy;
        first_order[3] = list_task.play_laser;
        first_order[4] = list_task.visit_pet_store;
        first_order[5] = list_task.laser_1_star;
        first_order[6] = list_task.buy_litter;
        first_order[7] = list_task.litter_1_star;
        first_order[8] = list_task.full_poop;
        first_order[9] = list_task.pet_cat;
        first_order[10] = list_task.buy_ball_wool;
        first_order[11] = list_task.play_dreams;
        first_order[12] = list_task.buy_kibble;
        first_order[13] = list_task.kibble_1_star;
        first_order[14] = list_task.full_food;
        first_order[15] = list_task.use_all_soap;
        first_order[16] = list_task.full_clean;
        first_order[17] = list_task.pet_cat;
        first_order[18] = list_task.cat_tree_1_star;
        first_order[19] = list_task.play_mirror;
    }

	// Use this for initialization
	void Start () {
        // Relies on Awake having created the elements and loaded the slot ids.
        define_task();
        refresh_panel();
        if (first_time == 1)
        {
            // Shows the hint arrow after 0.2 seconds, only while first_time is 1.
            StartCoroutine(late_move());
        }
	}

    IEnumerator late_move()
    {
        yield return new WaitForSeconds(0.2f);
        arrow.SetActive(true);
    }

    //To erase all tasks and restart
    void tmp_erase()
    {
        // Only writes the saved defaults; the static fields keep their values until the next Awake
        // reads them back.
        PlayerPrefs.SetInt("valided_task_1", 0);
        PlayerPrefs.SetInt("valided_task_2", 0);
        PlayerPrefs.SetInt("valided_task_3", 0);
        PlayerPrefs.SetInt("pos_task", 3);
        PlayerPrefs.SetInt("task_1", 0);
        PlayerPrefs.SetInt("task_2", 23);
        PlayerPrefs.SetInt("task_3", 15);
    }

    //Hide notifications when there are none
    public void refresh_panel()
    {
        // Only hides the badge; refresh_notif is what shows it.
        if (notif_count == 0)
        {
            notif_go.SetActive(false);
        }
    }

    //Define task
    void define_task()
    {
        // Each slot's label comes from its task id; the reward text is the same for all three.
        all_task_script[0].description.text = list_task_to_string(return_task(task_1));
        all_task_script[0].gold.text = reward_gold + "";
        all_task_script[1].description.text = list_task_to_string(return_task(task_2));
        all_task_script[1].gold.text = reward_gold + "";
        all_task_script[2].description.text = list_task_to_string(return_task(task_3));
        all_task_script[2].gold.text = reward_gold + "";
    }

    //Transform from number to enum task
    list_task return_task(int p) {
        // Any int casts to list_task, so ids outside 0..34 give values with no named member.
        return ((list_task)p);
    }

    //Return string from enum task
    private string list_task_to_string(list_task c_task)
    {
        // The string id is the task id plus 90; for example full_happy (15) reads string 105.
        return LanguageScript.get_string((int)c_task + 90);
    }

    //Manage task valid - Show arrow
    public static void valid_task(list_task c_task)
    {
        // Because of else-if, one call flags at most one slot. A slot already flagged is skipped,
        // so doing the same task again does not raise the count twice.
        if ((int)c_task == task_1 && valided_task[0] != 1)
        {
            valided_task[0] = 1;
            PlayerPrefs.SetInt("valided_task_1", 1);
            notif_count++;
        }
        else if ((int)c_task == task_2 && valided_task[1] != 1)
        {
            valided_task[1] = 1;
            PlayerPrefs.SetInt("valided_task_2", 1);
            notif_count++;
        }
        else if ((int)c_task == task_3 && valided_task[2] != 1)
        {
            valided_task[2] = 1;
            PlayerPrefs.SetInt("valided_task_3", 1);
            notif_count++;
        }
        // Runs even when nothing matched, refreshing the badge and buttons.
        refresh_notif();
    }

    //Refresh notif
    static void refresh_notif()
    {
        //Notif badge
        if (notif_count != 0 && notif_go)
        {
            // The badge is only switched on here; collect or refresh_panel hide it when the count
            // is zero.
            notif_go.SetActive(true);
            notif_label.text = notif_count + "";
        }

        //Arrow with each task
        if (all_task_script[0])
        {
            // Buttons are only switched on here; change_task switches a slot's button off after
            // collection.
            if (valided_task[0] == 1)
            {
                all_task_script[0].button.SetActive(true);
            }
            if (valided_task[1] == 1)
            {
                all_task_script[1].button.SetActive(true);
            }
            if (valided_task[2] == 1)
            {
                all_task_script[2].button.SetActive(true);
            }
        }
    }

    //Collect gold reward and destroy note
    public void collect(int reference)
    {
        // Every slot pays the same reward_gold into the shared gold total.
        settings.gold += reward_gold;
        notif_count--;
        notif_label.text = notif_count + "";
        if(notif_count == 0)
        {
            notif_go.SetActive(false);
        }

        //Google Analytics
        GoogleAnalytics.Client.SendEventHit("Collect", "gold", "value", 100);

        // The animation and sound play at once, while change_task delays the slot swap.
        all_gold_jump[reference].play_animation();
        AudioSource.PlayClipAtPoint(gold_audio, Vector3.zero);
        // The string overload passes reference as the coroutine's single argument.
        StartCoroutine("change_task", reference);
    }

    //Replace a collected task
    IEnumerator change_task(int reference)
    {
        // Hides the slot element at once, then its button after one second; the element reappears
        // at the end with its new task.
        all_task_script[reference].go.SetActive(false);
        yield return new WaitForSeconds(1.0f);
        all_task_script[reference].button.SetActive(false);

        if (reference == 0)
        {
            // While pos_task is 0 to 19 the next task comes from first_order. For example, with
            // the default pos_task of 3 the first collection gives play_laser and the next gives
            // visit_pet_store, whichever slot was collected.
            if (pos_task <= 19)
            {
                task_1 = (int)first_order[pos_task];
            }
            else
            {
                task_1 = give_me_task(task_1);
            }
            PlayerPrefs.SetInt("valided_task_1", 0);
        }
        else if (reference == 1)
        {
            if (pos_task <= 19)
            {
                task_2 = (int)first_order[pos_task];
            }
            else
            {
                task_2 = give_me_task(task_2);
            }
            PlayerPrefs.SetInt("valided_task_2", 0);
        }
        else if (reference == 2)
        {
            if (pos_task <= 19)
            {
                task_3 = (int)first_order[pos_task];
            }
            else
            {
                task_3 = give_me_task(task_3);
            }
            PlayerPrefs.SetInt("valided_task_3", 0);
        }
        // pos_task advances on every collection, so all three slots share one position in the
        // fixed order.
        pos_task++;
        // All three slot ids and the position are saved together, so the next Awake restores the
        // same state.
        PlayerPrefs.SetInt("task_1", task_1);
        PlayerPrefs.SetInt("task_2", task_2);
        PlayerPrefs.SetInt("task_3", task_3);
        PlayerPrefs.SetInt("pos_task", pos_task);

        // Clears the in-memory flag to match the saved 0 written above.
        valided_task[reference] = 0;
        all_task_script[reference].go.SetActive(true);
        // Relabels all three slots, not only the replaced one.
        define_task();
    }

    //Give me task
    public int give_me_task(int t)
    {
        // Starts equal to t so the loop runs at least once; each rejected draw is reset to t to
        // keep looping.
        int temp = t;
        while (temp == t)
        {
            // The integer overload excludes the upper bound, giving ids 0 to 34, one per list_task
            // member.
            temp = Random.Range(0, 35);
            // Rejects ids that are not repeatable and any id already in a slot. Since t is
            // normally one of the slot ids, the result differs from all three current tasks. The
            // loop has no attempt limit.
            if(!can_repeat[temp] || temp == task_1 || temp == task_2 || temp == task_3)
            {
                temp = t;
            }
        }
        return temp;
    }

    public void Toggle_panel()
    {
        // Saves first_time as 0 so the arrow stays hidden in later sessions; the field itself
        // stays 1 until the next Awake.
        if(first_time == 1)
        {
            arrow.SetActive(false);
            PlayerPrefs.SetInt("first_time", 0);
        }
        tweenScale.Toggle();
    }

	// Update is called once per frame
	void Update () {
        // Pressing A passes every task to valid_task, which flags each slot whose task is in the
        // list.
        if (Input.GetKeyDown("a"))
        {
            valid_task(list_task.wool_1_star);
            valid_task(list_task.wool_2_star);
            valid_task(list_task.wool_3_star);
            valid_task(list_task.laser_1_star);
            valid_task(list_task.laser_2_star);
            valid_task(list_task.laser_3_star);
            valid_task(list_task.cat_tree_1_star);
            valid_task(list_task.cat_tree_2_star);
            valid_task(list_task.cat_tree_3_star);
            valid_task(list_task.kibble_1_star);
            valid_task(list_task.kibble_2_star);
            valid_task(list_task.kibble_3_star);
            valid_task(list_task.litter_1_star);
            valid_task(list_task.litter_2_star);
            valid_task(list_task.litter_3_star);
            valid_task(list_task.full_happy);
            valid_task(list_task.full_food);
            valid_task(list_task.full_poop);
            valid_task(list_task.full_clean);
            valid_task(list_task.visit_pet_store);
            valid_task(list_task.visit_outfit);
            valid_task(list_task.buy_kibble);
            valid_task(list_task.buy_ball_wool);
            valid_task(list_task.buy_ball_wool);
            valid_task(list_task.buy_laser);
            valid_task(list_task.buy_litter);
            valid_task(list_task.buy_hat);
            valid_task(list_task.slots_machine_12);
            valid_task(list_task.pet_cat);
            valid_task(list_task.take_picture);
            valid_task(list_task.play_mirror);
            valid_task(list_task.play_laser);
            valid_task(list_task.dream_run_10000);
            valid_task(list_task.bells_dream_10000);
            valid_task(list_task.use_all_soap);
            valid_task(list_task.play_dreams);
        }
	}
}
