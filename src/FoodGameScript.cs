/*
 * Runs a kibble-tossing minigame around a bowl. Awake builds a pool of 20 inactive croquette
 * objects. Start_game resets counters, stars and slider, shows the first croquette and starts
 * sliding the camera toward the bowl. Refresh_croquette_left advances through the pool as
 * croquettes are used, and Add_score counts hits and fills the star slider. When none are left,
 * check_score either opens a countdown where Buy_croquette can add two more, or calls Game_Over.
 * Update drives the camera lerp and the countdown fill. Game_Over and back_button restore the
 * surrounding UI and the static isPlaying flag.
 */
using UnityEngine;
using System.Collections;
public class FoodGameScript : MonoBehaviour
{
    public Transform cameraPos;
    /// <summary>
    /// Set true in Start_game and false in Game_Over and back_button; being static, it is shared by
    /// every instance and readable without a reference.
    /// </summary>
    public static bool isPlaying = false;
    public CameraFollowScript cameraFollow;
    public Transform bowlPos;
    public GameObject panel_foodgame, inside_panel_foodgame;
    public UILabel labelCroquetteLeft, labelCroquetteScore;
    public ParticleSystem croquetteParticles;
    public GameObject prefabCroquette;
    public UISprite[] all_sprite_stars;
    public ParticleSystem[] all_particles;
    public UISlider sliderScore;
    public BowlScript bowlScript;
    public GameObject panel_timer;
    public UISprite circle_timer;
    public StarsScript[] all_stars;
    public PanelBotScript panel_bot;
    public GameObject panel_top;
    public GameObject panel_tutorial;
    public GameObject arrow_teach;
    public GameObject[] all_progress_bar;
    public UISlider[] all_slider;
    public UISprite[] sprite_croquette;
    public PanelNoMoneyScript panelNoMoney;
    private GameSettingsScript settings;
    /// <summary>
    /// Target shown as "score/max" and compared in check_score; equals the starting croquette count
    /// except on level 0, where it is 3.
    /// </summary>
    private int max_croquettes;
    private GameObject progress_bar;
    private int game_level;
    /// <summary>
    /// Update lerps toward gamePos while moveCam is set, else toward defaultPosCamera while
    /// moveBack is set; the start and end methods always set them as an opposite pair.
    /// </summary>
    private bool moveCam, moveBack;
    private Vector3 gamePos;
    private Vector3 defaultPosCamera;
    private int nbr_croquette;
    private int score_croquette;
    /// <summary>
    /// Pool of 20 croquettes created in Awake; posCroquettes indexes the one currently shown and
    /// advances by one per use, so a round can show at most 20, bought ones included.
    /// </summary>
    private GameObject[] tabCroquettes;
    private int posCroquettes;
    /// <summary>
    /// Captured from the first fresh instance in Awake; Start_game puts every pooled croquette back
    /// to this pose.
    /// </summary>
    private Vector3 defaultPosCroquettes;
    private Quaternion defaultRotCroquettes;

    /// <summary>
    /// Used as the Lerp factor per second: at 1 and 60 fps each frame covers about 1/60 of the
    /// remaining gap, so the camera eases in and only approaches its target.
    /// </summary>
    public float speedLerd = 1f;
    /// <summary>
    /// Set when the countdown panel opens; Update measures elapsed time from it.
    /// </summary>
    private float startTime;
    void Awake()
    {
        // Needs a scene object named "_GameSettings" carrying GameSettingsScript.
        settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();
        
		int it = settings.get_item_active(GameSettingsScript.items.food);

        if (it == 6)
        {
            game_level = 0;
        }
		else if (it == 7)
        {
            game_level = 1;
        }
        else if (it == 8)
        {
            game_level = 2;
        }
		else if (it == 9)
        {
            game_level = 3;
        }

		game_level = 2;

        // Each pooled croquette gets the kind matching game_level, and the two HUD icons get the
        // matching sprite name; all start inactive until Start_game shows one.
        tabCroquettes = new GameObject[20];
        for (int i = 0; i < tabCroquettes.Length; i++)
        {
            tabCroquettes[i] = (GameObject)Instantiate(prefabCroquette);
            if (game_level == 0)
            {
                tabCroquettes[i].GetComponent<CroquetteScript>().typeOfCroquette = CroquetteScript.kind.triangle;
                Name_sprite_icon_croquette("croquette_icon");
            }
            else if (game_level == 1)
            {
                tabCroquettes[i].GetComponent<CroquetteScript>().typeOfCroquette = CroquetteScript.kind.circle;
                Name_sprite_icon_croquette("croquette_circle");
            }
            else if (game_level == 2)
            {
                tabCroquettes[i].GetComponent<CroquetteScript>().typeOfCroquette = CroquetteScript.kind.fish;
                Name_sprite_icon_croquette("croquette_fish");
            }
            else if (game_level == 3)
            {
                tabCroquettes[i].GetComponent<CroquetteScript>().typeOfCroquette = CroquetteScript.kind.gold_fish;
                Name_sprite_icon_croquette("croquette_gold");
            }
            tabCroquettes[i].SetActive(false);
        }
        defaultPosCroquettes = tabCroquettes[0].transform.position;
        defaultRotCroquettes = tabCroquettes[0].transform.rotation;
    }
    /// <summary>
    /// Writes the first two entries of sprite_croquette, so that array needs at least two.
    /// </summary>
    void Name_sprite_icon_croquette(string str)
    {
        sprite_croquette[0].spriteName = str;
        sprite_croquette[1].spriteName = str;
    }
    void Start()
    {
    }

    void Update()
    {
        if (moveCam)
        {
            cameraPos.position = Vector3.Lerp(cameraPos.position, gamePos, speedLerd * Time.deltaTime);
        }
        else if (moveBack)
        {
            cameraPos.position = Vector3.Lerp(cameraPos.position, defaultPosCamera, speedLerd * Time.deltaTime);
        }

        if (panel_timer.activeInHierarchy)
        {
            // Fill falls linearly from 1 to 0 over 1/0.35 ≈ 2.86 seconds; Mathf.Lerp clamps t to
            // [0,1], so fillAmount lands exactly on 0 and the equality test below can fire.
            circle_timer.fillAmount = Mathf.Lerp(1, 0, 0.35f * (Time.time - startTime));
            if (circle_timer.fillAmount == 0)
            {
                // Hiding the panel first makes this branch run only once per countdown.
                panel_timer.SetActive(false);
                Game_Over();
            }
        }
    }

    /// <summary>
    /// Per used croquette: advance the pool index, drop the count and show the next one while both
    /// allow it. Example on a 12-croquette round: first call gives posCroquettes 1, nbr_croquette
    /// 11 and shows pool slot 1.
    /// </summary>
    public void Refresh_croquette_left()
    {
        posCroquettes++;
        nbr_croquette--;
        if (posCroquettes < tabCroquettes.Length && nbr_croquette > 0)
        {
            tabCroquettes[posCroquettes].SetActive(true);
        }
        labelCroquetteLeft.text = "x" + nbr_croquette;
        if (nbr_croquette == 0)
        {
            // Evaluation waits two seconds, so a hit registered by Add_score within that delay
            // still counts.
            StartCoroutine("check_score");
        }
        // Any use cancels the pending tutorial arrow and hides it if already shown.
        StopCoroutine("late_teach");
        if (arrow_teach.activeInHierarchy == true)
        {
            arrow_teach.SetActive(false);
        }
    }

    /// <summary>
    /// Below target, opens the countdown that Buy_croquette can interrupt; at or above target, ends
    /// the round at once.
    /// </summary>
    IEnumerator check_score()
    {
        yield return new WaitForSeconds(2);
        if (score_croquette < max_croquettes)
        {
            startTime = Time.time;
            panel_timer.SetActive(true);
        }
        else
            Game_Over();

    }

    public void Add_score()
    {
        // Random.Range with ints returns 0..99, so values 93..99 pass: a 7 in 100 chance of an
        // emerald per hit.
        if (Random.Range(0, 100) > 92)
        {
            EmeraldGiftScript.Create_emerald(bowlScript.transform.position);
        }
        // Slider steps per level: 0.34 reaches 1 after 3 hits (1.02); 0.17 reaches 0.5 after 3 and
        // 1 after 6; 0.12 passes 0.33 after 3 (0.36), 0.66 after 6 (0.72) and 1 after 9 (1.08).
        // The sprite-name check grants each star at most once per round, and Start_game resets the
        // sprites.
        if (game_level == 0)
        {
            sliderScore.value += 0.34f;
            if (sliderScore.value >= 1 && all_sprite_stars[0].spriteName != "star_full")
            {
                Debug.Log("GIVE ONE STAR");
                all_particles[0].Play();
                all_sprite_stars[0].spriteName = "star_full";
                settings.star += 1;
                TaskScript.valid_task(TaskScript.list_task.kibble_1_star);
            }
        }
        else if (game_level == 1)
        {
            sliderScore.value += 0.17f;
            if (sliderScore.value >= 0.5f && all_sprite_stars[0].spriteName != "star_full")
            {
                all_particles[0].Play();
                all_sprite_stars[0].spriteName = "star_full";
                settings.star += 1;
                TaskScript.valid_task(TaskScript.list_task.kibble_1_star);
            }
            if (sliderScore.value >= 1 && all_sprite_stars[1].spriteName != "star_full")
            {
                all_particles[1].Play();
                all_sprite_stars[1].spriteName = "star_full";
                settings.star += 1;
                TaskScript.valid_task(TaskScript.list_task.kibble_2_star);
            }
        }
        else if (game_level == 2 || game_level == 3)
        {
            sliderScore.value += 0.12f;
            if (sliderScore.value >= 0.33f && all_sprite_stars[0].spriteName != "star_full")
            {
                all_particles[0].Play();
                all_sprite_stars[0].spriteName = "star_full";
                settings.star += 1;
                TaskScript.valid_task(TaskScript.list_task.kibble_1_star);
            }
            if (sliderScore.value >= 0.66f && all_sprite_stars[1].spriteName != "star_full")
            {
                all_particles[1].Play();
                all_sprite_stars[1].spriteName = "star_full";
                settings.star += 1;
                TaskScript.valid_task(TaskScript.list_task.kibble_2_star);
            }
            if (sliderScore.value >= 1 && all_sprite_stars[2].spriteName != "star_full")
            {
                all_particles[2].Play();
                all_sprite_stars[2].spriteName = "star_full";
                settings.star++;
                TaskScript.valid_task(TaskScript.list_task.kibble_3_star);
            }
        }
        croquetteParticles.Play();
        score_croquette++;
        labelCroquetteScore.text = "" + score_croquette + "/" + max_croquettes;
        // Bowl behaviour is switched on from the second hit onward.
        if (score_croquette >= 2)
        {
            bowlScript.enabled = true;
        }
    }

    /// <summary>
    /// Costs 2 emeralds for 2 more croquettes; posCroquettes already points at the next unused
    /// slot, so that one is shown unless the pool of 20 is used up. Without 2 emeralds, the in-app
    /// panel opens and the round ends.
    /// </summary>
    public void Buy_croquette()
    {
        if (settings.emerald >= 2)
        {
            settings.emerald -= 2;
            panel_timer.SetActive(false);
            nbr_croquette += 2;
            if (posCroquettes < tabCroquettes.Length && nbr_croquette > 0)
            {
                tabCroquettes[posCroquettes].SetActive(true);
            }
            labelCroquetteLeft.text = "x" + nbr_croquette;

            GoogleAnalytics.Client.SendEventHit("Emerald", "timer", "food", 2);
        }
        else
        {
			panel_bot.in_app_panel_toggle();
            Game_Over();
            panel_timer.SetActive(false);
        }
    }

    /// <summary>
    /// Arrays all_progress_bar and all_slider need an entry at the game_level index; the pool from
    /// Awake must already exist.
    /// </summary>
    public void Start_game()
    {
        isPlaying = true;
        posCroquettes = 0;
        score_croquette = 0;
        progress_bar = all_progress_bar[game_level];
        sliderScore = all_slider[game_level];
        if (game_level == 0)
        {
            nbr_croquette = 6;
            all_stars[0].gameObject.SetActive(true);
            all_stars[1].gameObject.SetActive(false);
            all_stars[2].gameObject.SetActive(false);
        }
        else if (game_level == 1)
        {
            nbr_croquette = 9;
            all_stars[0].gameObject.SetActive(true);
            all_stars[1].gameObject.SetActive(true);
            all_stars[2].gameObject.SetActive(false);
        }
        else if (game_level == 2 || game_level == 3)
        {
            nbr_croquette = 12;
            all_stars[0].gameObject.SetActive(true);
            all_stars[1].gameObject.SetActive(true);
            all_stars[2].gameObject.SetActive(true);
        }
        // Level 0 gives 6 croquettes but a target of 3; other levels target every croquette.
        max_croquettes = nbr_croquette;
        if (game_level == 0)
        {
            max_croquettes = 3;
        }
        labelCroquetteScore.text = "" + score_croquette + "/" + max_croquettes;
        labelCroquetteLeft.text = "x" + nbr_croquette;
        for (int i = 0; i < tabCroquettes.Length; i++)
        {
            tabCroquettes[i].SetActive(false);
            tabCroquettes[i].transform.position = defaultPosCroquettes;
            tabCroquettes[i].transform.rotation = defaultRotCroquettes;
        }
        all_sprite_stars[0].spriteName = "star_empty";
        all_sprite_stars[1].spriteName = "star_empty";
        all_sprite_stars[2].spriteName = "star_empty";
        sliderScore.value = 0;
        tabCroquettes[posCroquettes].SetActive(true);
        moveCam = true;
        moveBack = false;
        NGUITools.SetActive(panel_bot.gameObject, false);
        NGUITools.SetActive(panel_top, false);
        NGUITools.SetActive(panel_tutorial, false);
        NGUITools.SetActive(panel_foodgame, true);
        NGUITools.SetActive(inside_panel_foodgame, true);
        NGUITools.SetActive(progress_bar, true);
        // Camera origin is recorded here for the return trip; gamePos keeps height and depth and
        // only slides x to the bowl.
        defaultPosCamera = cameraPos.position;
        gamePos = new Vector3(bowlPos.position.x, cameraPos.position.y, cameraPos.position.z);
        cameraFollow.follow = false;
        // Tutorial arrow appears after 5 seconds unless a croquette use or back_button stops it
        // first.
        StartCoroutine("late_teach");
    }

    IEnumerator late_teach()
    {
        yield return new WaitForSeconds(5);
        arrow_teach.SetActive(true);
    }

    /// <summary>
    /// Ends a finished round: restores panels, sends the camera back, then shows or hides end stars
    /// and sends a result event. On levels 2 and 3, stars show at 2, 4 and 6 hits while the events
    /// use 3, 6 and 9; with 5 hits, stars 0 and 1 activate, star 2 hides and "1 star" is sent.
    /// </summary>
    void Game_Over()
    {
        isPlaying = false;
        bowlScript.reset();
        moveBack = true;
        moveCam = false;
        NGUITools.SetActive(panel_bot.gameObject, true);
        NGUITools.SetActive(panel_top, true);
        NGUITools.SetActive(panel_tutorial, true);
        NGUITools.SetActive(inside_panel_foodgame, false);
        NGUITools.SetActive(progress_bar, false);

        Debug.Log("END GAME");

        panel_bot.Game_food_finish();

        if (game_level == 0)
        {
            if (score_croquette >= 3)
            {
                all_stars[0].activate();
                GoogleAnalytics.Client.SendEventHit("Games", "food", "1 star", 1);
            }
            if (score_croquette < 3)
            {
                GoogleAnalytics.Client.SendEventHit("Games", "food", "0 star", 1);
                all_stars[0].Hide();
            }
        }
        else if (game_level == 1)
        {
            if (score_croquette >= 3)
            {
                all_stars[0].activate();
            }
            if (score_croquette >= 6)
            {
                all_stars[1].activate();
            }
            if (score_croquette >= 6)
            {
                GoogleAnalytics.Client.SendEventHit("Games", "food", "2 stars", 1);
            }
            else if (score_croquette >= 3)
            {
                GoogleAnalytics.Client.SendEventHit("Games", "food", "1 star", 1);
            }
            if (score_croquette < 6)
            {
                if (score_croquette < 3)
                {
                    all_stars[0].Hide();
                    GoogleAnalytics.Client.SendEventHit("Games", "food", "0 star", 1);
                }
                if (score_croquette < 6)
                {
                    all_stars[1].Hide();
                }
            }
        }
        else if (game_level == 2 || game_level == 3)
        {
            if (score_croquette >= 2)
            {
                all_stars[0].activate();
            }
            if (score_croquette >= 4)
            {
                all_stars[1].activate();
            }
            if (score_croquette >= 6)
            {
                all_stars[2].activate();
            }
            // Nine or more hits unlock the food achievement, only when the flag checked here is
            // false.
            if (score_croquette >= 9)
            {
                if (!PanelInAppScript.amazon)
                    GoogleServiceScript.valid_achievement(GoogleServiceScript.achievements.food);
                
                GoogleAnalytics.Client.SendEventHit("Games", "food", "3 stars", 1);
            }
            else if (score_croquette >= 6)
            {
                GoogleAnalytics.Client.SendEventHit("Games", "food", "2 stars", 1);
            }
            else if (score_croquette >= 3)
            {
                GoogleAnalytics.Client.SendEventHit("Games", "food", "1 star", 1);
            }
            if (score_croquette < 6)
            {
                if (score_croquette < 3)
                {
                    all_stars[0].Hide();
                    GoogleAnalytics.Client.SendEventHit("Games", "food", "0 star", 1);
                }
                if (score_croquette < 4)
                {
                    all_stars[1].Hide();
                }
                all_stars[2].Hide();
            }
        }

    }
    /// <summary>
    /// Abandons the round: unlike Game_Over it hides all of panel_foodgame, calls Cancel_game,
    /// gives no stars, and stops both coroutines and the countdown so no delayed Game_Over can
    /// fire.
    /// </summary>
    public void back_button()
    {

        isPlaying = false;
        bowlScript.reset();
        moveBack = true;
        moveCam = false;
        NGUITools.SetActive(panel_bot.gameObject, true);
        NGUITools.SetActive(panel_top, true);
        NGUITools.SetActive(panel_tutorial, true);
        NGUITools.SetActive(panel_foodgame, false);

        panel_bot.Cancel_game();
        StopCoroutine("late_teach");
        if (arrow_teach.activeInHierarchy == true)
        {
            arrow_teach.SetActive(false);
        }

        StopCoroutine("check_score");
        panel_timer.SetActive(false);
    }
}
