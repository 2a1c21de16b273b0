/*
 * Runs a timed laser mini-game in which waves of pins are spawned from a fixed pool, knocked down
 * for gold, and fill a progress slider that awards up to three stars. Start_game resets the state
 * and starts the clock. Update then calls add_quille for a new wave each time the previous wave
 * has fully disappeared, which add_one_quille signals by clearing can_add_quille and hide_quille
 * by setting it again. When time runs out the player may be offered extra time, paid for in
 * Buy_croquette. Game_over then runs late_end once, which resolves the stars and hands the result
 * to panel_bot.
 */
using UnityEngine;
using System.Collections;

public class LaserGameScript : MonoBehaviour
{

    public PanelBotScript panel_bot;
    public GameObject panel_top;
    public GameObject panel_tutorial;
    public GameObject panel_laser;
    /// <summary>
    /// Selects which progress bar and slider are used, how many star slots are shown, how many pins
    /// each wave spawns (game_level + 1), and how far each hit moves the slider.
    /// </summary>
    private int game_level = 1;

    public GameObject[] all_progress_bar;
    public UISlider[] all_slider;
    public UISprite[] all_sprite_stars;
    public ParticleSystem[] all_particles;
    public StarsScript[] all_stars;
    public AudioClip tap_sound;
    public AudioClip star_sound;
    public AudioClip applause_sound;

    public GameObject inside_panel;

    //Quille
    public GameObject prefab_quille;
    /// <summary>
    /// Pool of 14 pins built once in Awake and reused round-robin, so no pin is created or
    /// destroyed during play.
    /// </summary>
    private GameObject[] all_quille;
    private QuilleScript[] all_script_quille;
    /// <summary>
    /// Next pool slot to activate; it wraps from 13 back to 0.
    /// </summary>
    private int pos_quille;
    private int nbr_quille_down;
    /// <summary>
    /// Wave gate: cleared when a pin spawns and set again only when hide_quille finds every pooled
    /// pin inactive. It starts true so the first wave appears as soon as play begins.
    /// </summary>
    private bool can_add_quille = true;

    public LaserScript laserScript;
    public UILabel label_gold;
    public ParticleSystem particle_touch;

    //timer
    public ClockScript clock;
    public bool isPlaying;
    public GameObject panel_timer;
    public UISprite circle_timer;
    public PanelNoMoneyScript panelNoMoney;

    private UISlider mySlider;
    public UILabel level_quille;
    public TweenAlpha tweenLevel;
    /// <summary>
    /// Wave counter shown as "n/60"; nothing here compares it against 60.
    /// </summary>
    private int level_game;
    private int gold_win = 0;
    private GameSettingsScript settings;
    /// <summary>
    /// Makes Game_over run its end sequence once per game, even when several paths reach it.
    /// </summary>
    private bool finish;
    private float startTime;
    /// <summary>
    /// Stays false until CanLoose is called; while it is false, running out of time ends the game
    /// at once instead of offering extra time. Start_game does not clear it.
    /// </summary>
    private bool can_defeat;

    /// <summary>
    /// Each pool entry gets this game, its own index and the shared touch particle, so a knocked
    /// pin can report which slot to hide.
    /// </summary>
    private void Awake()
    {
        all_quille = new GameObject[14];
        all_script_quille = new QuilleScript[14];
        for (int i = 0; i < all_quille.Length; i++)
        {
            all_quille[i] = (GameObject)Instantiate(prefab_quille);
            all_quille[i].transform.parent = transform;
            all_script_quille[i] = all_quille[i].GetComponent<QuilleScript>();
            all_script_quille[i].laser_game = this;
            all_script_quille[i].reference = i;
            all_script_quille[i].particle_explode = particle_touch;
            all_quille[i].SetActive(false);
        }
        settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();
        int item_number = settings.get_item_active(GameSettingsScript.items.laser);
        if (item_number == 3)
        {
            game_level = 0;
        }
        else if (item_number == 4)
        {
            game_level = 1;
        }
        else if (item_number == 14)
        {
            game_level = 2;
        }
        else if (item_number == 16)
        {
            game_level = 2;
        }
        game_level = 2;
    }

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Hides the menu panels, then resets the counters, the gold label and the wave label. It sets
    /// the clock to 29 s, picks the bar and slider for game_level, empties all three star sprites
    /// and starts the clock.
    /// </summary>
    public void Start_game()
    {
        NGUITools.SetActive(panel_bot.gameObject, false);
        NGUITools.SetActive(panel_top, false);
        NGUITools.SetActive(panel_tutorial, false);
        finish = false;
        isPlaying = true;
        nbr_quille_down = 0;
        clock.myTime = 29f;
        gold_win = 0;
        label_gold.text = gold_win + "";
        //level quille
        level_game = 0;
        level_quille.text = level_game + "/60";
        tweenLevel.ResetToBeginning();
        tweenLevel.PlayForward();

        if (game_level == 0)
        {
            all_stars[0].gameObject.SetActive(true);
            all_stars[1].gameObject.SetActive(false);
            all_stars[2].gameObject.SetActive(false);
        }
        else if (game_level == 1)
        {
            all_stars[0].gameObject.SetActive(true);
            all_stars[1].gameObject.SetActive(true);
            all_stars[2].gameObject.SetActive(false);
        }
        else if (game_level == 2 || game_level == 3)
        {
            all_stars[0].gameObject.SetActive(true);
            all_stars[1].gameObject.SetActive(true);
            all_stars[2].gameObject.SetActive(true);
        }
        // game_level is used directly as an index, so these arrays need at least game_level + 1
        // entries.
        all_progress_bar[game_level].SetActive(true);
        mySlider = all_slider[game_level];
        mySlider.value = 0;
        NGUITools.SetActive(inside_panel, true);
        NGUITools.SetActive(panel_laser, true);
        all_sprite_stars[0].spriteName = "star_empty";
        all_sprite_stars[1].spriteName = "star_empty";
        all_sprite_stars[2].spriteName = "star_empty";
        clock.go_start();
    }

    public void CanLoose()
    {
        can_defeat = true;
    }

    /// <summary>
    /// Leaves mid-game: it restores the menu panels, stops the laser and reports a result of 0 to
    /// panel_bot.
    /// </summary>
    public void button_back()
    {
        NGUITools.SetActive(panel_laser, false);
        NGUITools.SetActive(inside_panel, false);
        NGUITools.SetActive(panel_bot.gameObject, true);
        NGUITools.SetActive(panel_top, true);
        NGUITools.SetActive(panel_tutorial, true);
        NGUITools.SetActive(panel_laser, false);
        isPlaying = false;
        laserScript.disable_script();
        panel_bot.Cancel_game(0);
    }

    // Update is called once per frame
    void Update()
    {
        if (isPlaying)
        {
            // No wave comes while the extra-time offer is shown.
            if (can_add_quille && !panel_timer.activeInHierarchy)
            {
                add_quille();
            }

            if (panel_timer.activeInHierarchy)
            {
                // Lerp clamps its factor to [0, 1], so the fill drops from 1 to 0 over 5 s at 0.2
                // per second; after 2.5 s it reads 0.5. At 0 the offer closes and the game ends.
                circle_timer.fillAmount = Mathf.Lerp(1, 0, .2f * (Time.time - startTime));
                if (circle_timer.fillAmount == 0)
                {
                    panel_timer.SetActive(false);
                    Game_over();
                }
            }
        }
    }

    /// <summary>
    /// Runs once per wave. The counter advances even when this wave ends up ending the game instead
    /// of spawning pins.
    /// </summary>
    private void add_quille()
    {
        level_game++;
        level_quille.text = level_game + "/60";
        tweenLevel.ResetToBeginning();
        tweenLevel.PlayForward();
        // On timeout, the extra-time offer appears only if the slider is not yet full and CanLoose
        // has been called. For example, a full slider or can_defeat still false goes straight to
        // Game_over.
        if (clock.get_time_left() <= 0 && !panel_timer.activeInHierarchy)
        {
            if (mySlider.value < 1 && can_defeat)
            {
                startTime = Time.time;
                panel_timer.SetActive(true);
            }
            else
            {
                Game_over();
            }
        }
        else
        {
            // Every wave adds 2.5 s, so clearing waves quickly stretches the game beyond its first
            // 29 s.
            clock.myTime += 2.5f;
            if (game_level == 0)
            {
                add_one_quille();
            }
            else if (game_level == 1)
            {
                add_one_quille();
                add_one_quille();
            }
            else if (game_level == 2 || game_level == 3)
            {
                add_one_quille();
                add_one_quille();
                add_one_quille();
            }
        }
    }

    /// <summary>
    /// Activates the next pool slot and closes the wave gate until the whole pool is inactive
    /// again.
    /// </summary>
    private void add_one_quille()
    {
        all_quille[pos_quille].SetActive(true);
        // The height is fixed at -0.5; x is drawn from [-1.45, 7.2] and z from [-4.6, 0.65] in
        // local space.
        all_quille[pos_quille].transform.localPosition = new Vector3(Random.Range(-1.45f, 7.2f), -.5f, Random.Range(-4.6f, .65f));
        can_add_quille = false;
        pos_quille++;
        if (pos_quille >= all_quille.Length)
        {
            pos_quille = 0;
        }
    }

    /// <summary>
    /// reference is the pool index given in Awake. Each hit adds one gold and queues the pin to
    /// vanish 0.5 s later.
    /// </summary>
    public void quille_touch(int reference)
    {
        nbr_quille_down++;
        StartCoroutine(hide_quille(reference));
        gold_win++;
        label_gold.text = gold_win + "";

        if (game_level == 0)
        {
            // 0.3 per hit gives 0.3, 0.6 and 0.9, so the single star fills on the 4th hit.
            mySlider.value += .3f;
            if (mySlider.value >= 1 && all_sprite_stars[0].spriteName != "star_full")
            {
                all_particles[0].Play();
                all_sprite_stars[0].spriteName = "star_full";
                AudioSource.PlayClipAtPoint(star_sound, Vector3.zero);
                settings.star += 1;
                TaskScript.valid_task(TaskScript.list_task.laser_1_star);
            }
        }
        else if (game_level == 1)
        {
            // 0.07 per hit: the first star at 0.5 comes on the 8th hit (0.56) and the second at 1
            // on the 15th.
            mySlider.value += .07f;
            if (mySlider.value >= .5f && all_sprite_stars[0].spriteName != "star_full")
            {
                all_particles[0].Play();
                all_sprite_stars[0].spriteName = "star_full";
                AudioSource.PlayClipAtPoint(star_sound, Vector3.zero);
                settings.star += 1;
                TaskScript.valid_task(TaskScript.list_task.laser_1_star);
            }
            if (mySlider.value >= 1 && all_sprite_stars[1].spriteName != "star_full")
            {
                all_particles[1].Play();
                all_sprite_stars[1].spriteName = "star_full";
                AudioSource.PlayClipAtPoint(star_sound, Vector3.zero);
                settings.star += 1;
                TaskScript.valid_task(TaskScript.list_task.laser_2_star);
            }
        }
        else if (game_level == 2 || game_level == 3)
        {
            // 0.04 per hit: the 9th hit (0.36) passes 0.33, the 17th (0.68) passes 0.66, and the
            // third star comes around the 25th, subject to float rounding.
            mySlider.value += .04f;
            if (mySlider.value >= .33F && all_sprite_stars[0].spriteName != "star_full")
            {
                all_particles[0].Play();
                all_sprite_stars[0].spriteName = "star_full";
                AudioSource.PlayClipAtPoint(star_sound, Vector3.zero);
                settings.star += 1;
                TaskScript.valid_task(TaskScript.list_task.laser_1_star);
            }
            if (mySlider.value >= .66F && all_sprite_stars[1].spriteName != "star_full")
            {
                all_particles[1].Play();
                all_sprite_stars[1].spriteName = "star_full";
                AudioSource.PlayClipAtPoint(star_sound, Vector3.zero);
                settings.star += 1;
                TaskScript.valid_task(TaskScript.list_task.laser_2_star);
            }
            if (mySlider.value >= 1 && all_sprite_stars[2].spriteName != "star_full")
            {
                all_particles[2].Play();
                all_sprite_stars[2].spriteName = "star_full";
                AudioSource.PlayClipAtPoint(star_sound, Vector3.zero);
                settings.star++;
                TaskScript.valid_task(TaskScript.list_task.laser_3_star);
                // Filling the third star ends the game at once; at levels 0 and 1 play continues
                // until time runs out.
                Game_over();
            }
        }
    }

    /// <summary>
    /// Extra-time purchase: for 2 emeralds it closes the offer and restarts the clock at 10 s, and
    /// Update resumes waves because the offer panel is no longer active. Without enough emeralds it
    /// opens the in-app panel and ends the game.
    /// </summary>
    public void Buy_croquette()
    {
        if (settings.emerald >= 2)
        {
            settings.emerald -= 2;
            panel_timer.SetActive(false);
            clock.myTime = 10;
            clock.go_start();
            GoogleAnalytics.Client.SendEventHit("Emerald", "timer", "laser", 2);
        }
        else
        {
            panel_bot.in_app_panel_toggle();
            panel_timer.SetActive(false);
            Game_over();
        }
    }

    private void Game_over()
    {
        Debug.Log("call: game over");
        HandleTouchScript.bonus_gold_game = gold_win;
        if (!finish)
        {
            isPlaying = false;
            finish = true;
            int level_of_win = 0;
            // The reported result is 1 whenever at least one pin was knocked down, whatever the
            // stars.
            if (nbr_quille_down > 0)
            {
                level_of_win = 1;
            }
            Debug.Log("level: " + level_of_win);
            StartCoroutine("late_end", level_of_win);
        }
    }

    /// <summary>
    /// Waits 1.5 s of scaled game time and then restores the menu panels and stops the laser. It
    /// then settles each enabled star slot, showing filled ones and hiding empty ones, and passes
    /// the result to panel_bot.
    /// </summary>
    IEnumerator late_end(int level_of_win)
    {
        yield return new WaitForSeconds(1.5f);
        NGUITools.SetActive(inside_panel, false);
        NGUITools.SetActive(panel_bot.gameObject, true);
        NGUITools.SetActive(panel_top, true);
        NGUITools.SetActive(panel_tutorial, true);
        laserScript.disable_script();

        all_progress_bar[game_level].SetActive(false);

        // A slot counts only while its sprite is enabled; a full sprite activates the star and
        // sends an analytics hit, while an empty one hides it.
        if (all_sprite_stars[0].enabled && all_sprite_stars[0].spriteName == "star_full")
        {
            GoogleAnalytics.Client.SendEventHit("Games", "laser", "1 star", 1);
            all_stars[0].activate();
        }
        else if (all_sprite_stars[0].enabled)
        {
            GoogleAnalytics.Client.SendEventHit("Games", "laser", "0 star", 1);
            all_stars[0].Hide();
        }

        if (all_sprite_stars[1].enabled && all_sprite_stars[1].spriteName == "star_full")
        {
            GoogleAnalytics.Client.SendEventHit("Games", "laser", "2 stars", 1);
            all_stars[1].activate();
        }
        else if (all_sprite_stars[1].enabled)
        {
            all_stars[1].Hide();
        }

        if (all_sprite_stars[2].enabled && all_sprite_stars[2].spriteName == "star_full")
        {
            // The achievement is only submitted when PanelInAppScript.amazon is false; the
            // analytics hit is sent either way.
            if (!PanelInAppScript.amazon)
            {
                GoogleServiceScript.valid_achievement(GoogleServiceScript.achievements.lasersight);
            }
            GoogleAnalytics.Client.SendEventHit("Games", "laser", "3 stars", 1);
            all_stars[2].activate();
        }
        else if (all_sprite_stars[2].enabled)
        {
            all_stars[2].Hide();
        }

        panel_bot.Cancel_game(level_of_win);
    }

    IEnumerator hide_quille(int reference)
    {
        yield return new WaitForSeconds(.5f);
        all_quille[reference].SetActive(false);
        // Rechecked after every hide, so the next wave waits until the last pin of the current
        // wave is gone.
        can_add_quille = check_all_quille_down();
    }

    /// <summary>
    /// Returns true only when every pooled pin is inactive; one active pin is enough to return
    /// false.
    /// </summary>
    private bool check_all_quille_down()
    {
        foreach (GameObject go in all_quille)
        {
            if (go.activeInHierarchy)
            {
                return false;
            }
        }
        return true;
    }


}
