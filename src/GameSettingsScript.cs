/*
 * Keeps player progress across scenes: the first instance survives loads and later copies are
 * destroyed. Awake reads item choices, counts, kitten data and game flags from PlayerPrefs, and
 * the gold, emerald and star currencies from ObscuredPrefs. Property setters write each change
 * straight back; the currency setters also clamp at zero, update on-screen labels found by name
 * and send an analytics event. RefreshMoney re-finds those labels after each scene load. Each of
 * four item kinds has an active reference, which indexes powerItems, and a remaining count.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;


public class GameSettingsScript : MonoBehaviour
{
    public Material[] cat_body_material;
    public Material[] cat_eyes_material;

    /// <summary>
    /// Static, so it survives scene loads and marks that a persistent instance already exists.
    /// </summary>
    private static bool exist = false;

    private int nbr_cat;

    public int[] my_kittens;

    private UILabel label_gold;
    private UILabel label_emerald;
    private UILabel label_star;
    /// <summary>
    /// Currency held as ObscuredInt from the anti-cheat library, which keeps the value encoded in
    /// memory.
    /// </summary>
    private ObscuredInt _gold = 0;
    private ObscuredInt _emerald = 0;
    private ObscuredInt _star = 0;

    /// <summary>
    /// Labels belong to the loaded scene, so they are looked up again, then each currency is
    /// assigned to itself to run its setter and refresh text; that also sends an event and saves
    /// each value.
    /// </summary>
    public void RefreshMoney()
    {
        if (GameObject.Find("label_gold"))
        {
            label_gold = GameObject.Find("label_gold").GetComponent<UILabel>();
        }

        if (GameObject.Find("label_emerald"))
        {
            label_emerald = GameObject.Find("label_emerald").GetComponent<UILabel>();
        }

        if (GameObject.Find("label_star"))
        {
            label_star = GameObject.Find("label_star").GetComponent<UILabel>();
        }

        gold = _gold;
        emerald = _emerald;
        star = _star;

        if (label_gold)
            print(label_gold.name + " " + gold);

    }
    /// <summary>
    /// Unity calls this after every scene load.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        RefreshMoney();
    }

    public enum items
    {
        wool = 0,
        laser = 1,
        food = 2,
        poop = 3
    }

    private int _nbr_wool;
    private int _nbr_laser;
    private int _nbr_food;
    private int _nbr_poop;
    private int _tuto_run;

    public int[] powerItems;
    private int wool_active;
    private int laser_active;
    private int food_active;
    private int poop_active;
    void Awake()
    {
        if (!exist)
        {
            exist = true;
            DontDestroyOnLoad(gameObject);
        }
        else
            Destroy(gameObject);
        // Screen stays on while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// activos los items en el store
        wool_active = PlayerPrefs.GetInt("wool_active", 0);
        laser_active = PlayerPrefs.GetInt("laser_active", 3);
        food_active = PlayerPrefs.GetInt("food_active", 6);
        poop_active = PlayerPrefs.GetInt("poop_active", 9);
        _nbr_wool = PlayerPrefs.GetInt("nbr_wool", 4);
        _nbr_laser = PlayerPrefs.GetInt("nbr_laser", 0);
        _nbr_food = PlayerPrefs.GetInt("nbr_food", 4);
        _nbr_poop = PlayerPrefs.GetInt("nbr_poop", 4);
        _nameFirstKitten = PlayerPrefs.GetString("_nameFirstKitten", string.Empty);
        _nameSecondKitten = PlayerPrefs.GetString("_nameSecondKitten", string.Empty);
        
        kitten_count = PlayerPrefs.GetInt("kitten_count", 0);
        // Three kitten slots; only the first two are read back, and nbr_cat is the next free slot
        // for add_cat.
        my_kittens = new int[3];
        my_kittens[0] = PlayerPrefs.GetInt("my_kittens_0", 0);
        my_kittens[1] = PlayerPrefs.GetInt("my_kittens_1", 0);
        nbr_cat = PlayerPrefs.GetInt("nbr_cat", 0);
        // New players start with 50 gold, 10 emeralds and 0 stars.
        _gold = ObscuredPrefs.GetInt("gold", 50);
        _emerald = ObscuredPrefs.GetInt("emerald", 10);
        _star = ObscuredPrefs.GetInt("star", 0);

        if (GameObject.Find("label_gold"))
        {
            label_gold = GameObject.Find("label_gold").GetComponent<UILabel>();
        }

        if (GameObject.Find("label_emerald"))
        {

            label_emerald = GameObject.Find("label_emerald").GetComponent<UILabel>();
        }

        if (GameObject.Find("label_star"))
        {
            label_star = GameObject.Find("label_star").GetComponent<UILabel>();
        }

        gold = _gold;
        emerald = _emerald;
        star = _star;

        // Six flags stored as "game0".."game5"; any nonzero value loads as true.
        game = new bool[6];
        for (int i = 0; i < game.Length; i++)
        {
            if (PlayerPrefs.GetInt("game" + i, 0) == 0)
            {
                game[i] = false;
            }
            else
            {
                game[i] = true;
            }

        }
        _tuto_run = PlayerPrefs.GetInt("tuto_run", 0);
    }

    /// <summary>
    /// Count properties save to PlayerPrefs on every set; disk flush happens in OnDestroy.
    /// </summary>
    public int nbr_wool
    {
        get { return _nbr_wool; }
        set
        {
            _nbr_wool = value;
            PlayerPrefs.SetInt("nbr_wool", _nbr_wool);
        }
    }

    public int nbr_laser
    {
        get { return _nbr_laser; }
        set
        {
            _nbr_laser = value;
            PlayerPrefs.SetInt("nbr_laser", _nbr_laser);
        }
    }

    public int nbr_food
    {
        get { return _nbr_food; }
        set
        {
            _nbr_food = value;
            PlayerPrefs.SetInt("nbr_food", _nbr_food);
        }
    }

    public int nbr_poop
    {
        get { return _nbr_poop; }
        set
        {
            _nbr_poop = value;
            PlayerPrefs.SetInt("nbr_poop", _nbr_poop);
        }
    }

    public int tuto_run
    {
        get { return _tuto_run; }
        set
        {
            _tuto_run = value;
            PlayerPrefs.SetInt("tuto_run", tuto_run);
        }
    }



    public bool[] game;
    public KittenControllerScript kitten_selected;
    public static KittenControllerScript first_kitten = null;
    public static KittenControllerScript second_kitten = null;
    public int kitten_count;

    public int last_kitten_reference;
    /// <summary>
    /// Remembers both the kitten and its reference number.
    /// </summary>
    public void define_last_kitten(KittenControllerScript ks)
    {
        last_kitten_reference = ks.get_reference();
        kitten_selected = ks;
    }
    /// <summary>
    /// Flushes pending PlayerPrefs writes to disk, also when a duplicate instance is destroyed.
    /// </summary>
    void OnDestroy()
    {
        PlayerPrefs.Save();

    }

    /// <summary>
    /// Unknown item values fall through to 0.
    /// </summary>
    public int get_item_active(GameSettingsScript.items item)
    {
        if (item == items.wool)
        {
            return wool_active;
        }
        else if (item == items.laser)
        {
            return laser_active;
        }
        else if (item == items.food)
        {
            return food_active;
        }
        else if (item == items.poop)
        {
            return poop_active;
        }
        return 0;
    }

    /// <summary>
    /// Once an item's active reference is its special value (wool 13, laser 16, food 9, poop 23),
    /// any other reference is ignored. Choosing the special value sets the count to 200; others
    /// reset it to 3 for wool and laser or 4 for food and poop. Example: food_active 6, reference 7
    /// gives 7 and 4; then 9 gives 200; a later 8 returns early.
    /// </summary>
    public void set_item_active(items item, int reference)
    {
        Debug.Log("" + item + " // " + reference);

        if (item == items.wool)
        {
            if (wool_active == 13 && reference != 13)
            {
                return;
            }
            wool_active = reference;
            nbr_wool =  3;
            if (reference == 13)
            {
                nbr_wool = 200;
            }
            Debug.Log("wool=" + wool_active);
            PlayerPrefs.SetInt("wool_active", wool_active);
            TaskScript.valid_task(TaskScript.list_task.buy_ball_wool);
        }
        else if (item == items.laser)
        {
            if (laser_active == 16 && reference != 16)
            {
                return;
            }
            laser_active = reference;
            nbr_laser = 3;
            if (reference == 16)
            {
                nbr_laser =200;

            }
            Debug.Log("laser_active=" + laser_active);
            PlayerPrefs.SetInt("laser_active", laser_active);
            TaskScript.valid_task(TaskScript.list_task.buy_laser);
        }
        else if (item == items.food)
        {
            if (food_active == 9 && reference != 9)
            {
                return;
            }
            food_active = reference;
            nbr_food = 4;
            if (reference == 9)
            {
                nbr_food = 200;

            }
            Debug.Log("food_active=" + food_active);
            PlayerPrefs.SetInt("food_active", food_active);
            TaskScript.valid_task(TaskScript.list_task.buy_kibble);
        }
        else if (item == items.poop)
        {
            if (poop_active == 23 && reference != 23)
            {
                return;
            }
            poop_active = reference;
            nbr_poop = 4;
            if (reference == 23)
            {
                nbr_poop = 200;

            }
            Debug.Log("poop_active=" + poop_active);
            PlayerPrefs.SetInt("poop_active", poop_active);
            TaskScript.valid_task(TaskScript.list_task.buy_litter);
        }


    }

    /// <summary>
    /// powerItems must be longer than every active reference it is indexed with; unknown items
    /// yield 1.
    /// </summary>
    public int get_power_item(items item)
    {
        if (item == items.wool)
        {
            return powerItems[wool_active];
        }
        else if (item == items.laser)
        {
            return powerItems[laser_active];
        }
        else if (item == items.food)
        {
            return powerItems[food_active];
        }
        else if (item == items.poop)
        {
            return powerItems[poop_active];
        }
        return 1;
    }

    public int get_power_item_ref(int refitem)
    {
        return powerItems[refitem];
    }

    private string _nameFirstKitten;
    private string _nameSecondKitten;

    public string nameFirstKitten
    {
        get { return _nameFirstKitten; }
        set
        {
            _nameFirstKitten = value;
            PlayerPrefs.SetString("_nameFirstKitten", _nameFirstKitten);
        }
    }
    public string nameSecondKitten
    {
        get { return _nameSecondKitten; }
        set
        {
            _nameSecondKitten = value;
            PlayerPrefs.SetString("_nameSecondKitten", _nameSecondKitten);
        }
    }

    /// <summary>
    /// Slot is kitten_reference + 3 * g, so kitten 1 with g 1 sets slot 4; other pairs change
    /// nothing.
    /// </summary>
    public void play_game(int kitten_reference, int g)
    {
        if (kitten_reference == 0 && g == 0)
        {
            put_true_table(0);
        }
        else if (kitten_reference == 0 && g == 1)
        {
            put_true_table(3);
        }
        else if (kitten_reference == 1 && g == 0)
        {
            put_true_table(1);
        }
        else if (kitten_reference == 1 && g == 1)
        {
            put_true_table(4);
        }
        else if (kitten_reference == 2 && g == 0)
        {
            put_true_table(2);
        }
        else if (kitten_reference == 2 && g == 1)
        {
            put_true_table(5);
        }
    }
    /// <summary>
    /// Clears both slots of one kitten, the reverse of play_game for that kitten.
    /// </summary>
    public void wake_up_kitten(int kitten_reference)
    {
        if (kitten_reference == 0)
        {
            put_false_table(3);
            put_false_table(0);
        }
        else if (kitten_reference == 1)
        {
            put_false_table(1);
            put_false_table(4);
        }
        else if (kitten_reference == 2)
        {
            put_false_table(2);
            put_false_table(5);
        }
    }
    private void put_true_table(int p)
    {
        game[p] = true;
        PlayerPrefs.SetInt("game" + p, 1);
    }
    private void put_false_table(int p)
    {
        game[p] = false;
        PlayerPrefs.SetInt("game" + p, 0);
    }

    /// <summary>
    /// Negative values clamp to 0, so 1 gold minus 2 stores 0; the label updates only if one was
    /// found.
    /// </summary>
    public int gold
    {
        get { return _gold; }
        set
        {
            _gold = value;
            if (_gold < 0)
                _gold = 0;
            if (label_gold)
            {
                label_gold.text = _gold.ToString();
            }
            GoogleAnalytics.Client.SendEventHit("Money", "gold", "new value", _gold);

            ObscuredPrefs.SetInt("gold", _gold);
        }
    }
    public int star
    {
        get { return _star; }
        set
        {
            _star = value;
            if (_star < 0){
                _star = 0;
            }
            if (label_star)
            {
                label_star.text = _star.ToString();
            }
            GoogleAnalytics.Client.SendEventHit("Money", "stars", "new value", _star);

            ObscuredPrefs.SetInt("star", _star);
        }
    }

    public int emerald
    {
        get { return _emerald; }
        set
        {
            _emerald = value;
            if (_emerald < 0)
                _emerald = 0;
            if (label_emerald)
            {
                label_emerald.text = _emerald.ToString();
            }
            GoogleAnalytics.Client.SendEventHit("Money", "emerald", "new value", _emerald);

            ObscuredPrefs.SetInt("emerald", _emerald);
        }
    }

    public void get_cat(int cat_number)
    {

    }
    /// <summary>
    /// Writes at index nbr_cat, so nbr_cat must be below 3, the length of my_kittens; the slot,
    /// nbr_cat and kitten_count are each saved.
    /// </summary>
    public void add_cat(int cat)
    {
        my_kittens[nbr_cat] = cat;
        PlayerPrefs.SetInt("my_kittens_" + nbr_cat, cat);
        nbr_cat++;
        PlayerPrefs.SetInt("nbr_cat", nbr_cat);
        kitten_count++;
        PlayerPrefs.SetInt("kitten_count", kitten_count);
        Debug.Log(kitten_count);
    }
    void OnDisable()
    {
    }

    /// <summary>
    /// pos picks a kitten slot, and the stored value in that slot indexes cat_body_material.
    /// </summary>
    public Material get_material_body(int pos)
    {
        return cat_body_material[my_kittens[pos]];
    }
}
