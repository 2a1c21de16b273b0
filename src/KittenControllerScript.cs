/*
 * Drives one kitten. A state machine in Update moves it with a CharacterController toward the
 * point to_pos, and coroutines pick idle behaviours, run mini-game sequences and change its stats.
 * Idle behaviour comes from the change_state coroutine, which rolls random numbers to walk, sit,
 * couch or play a linked animation and then schedules itself again. Taps on the kitten select it
 * for the camera and call it to the owner, and HandleTouchScript gestures then move it through
 * poses in training. Public entry methods set to_pos and a go_* state, and Update runs the arrival
 * step once the kitten is close enough. The sleep start time and sleep flag are saved in
 * PlayerPrefs for each kitten reference, so a sleeping kitten keeps sleeping or wakes up on the
 * next launch.
 */
using UnityEngine;
using System.Collections;

public class KittenControllerScript : MonoBehaviour
{
    /// <summary>
    /// call_kitten reacts only when the tap raycast hits this transform.
    /// </summary>
    public Transform kittenCallTransform;
    /// <summary>
    /// Point the kitten runs to in call_cat. It is a position, not a Transform.
    /// </summary>
    public Vector3 master_transform;
    public Transform cameraTransform;
    CameraFollowScript _cameraFollow;
    MoveHeadKittenScript move_head;
    Animator kitten_animator;
    /// <summary>
    /// Public so the linked other_kitten can read it when choosing bed spots and when deciding
    /// whether this kitten may be selected.
    /// </summary>
    public state curr_state;
    /// <summary>
    /// Static, so one flag is shared by every kitten instance. While any kitten is with the owner,
    /// call_kitten ignores taps on all of them.
    /// </summary>
    static bool on_cam;
    public ParticleSystem sleepParticles;
    PanelSleepScript panel_sleep;
    bool master_on;
    /// <summary>
    /// Current movement target. kitten_walk steers toward it and check_magnitude tests arrival
    /// against it.
    /// </summary>
    Vector3 to_pos;
    KittenEmoteScript kitten_emote;
    private Vector3 moveDirection;
    CharacterController controller;
    /// <summary>
    /// Set after a linked idle animation (stretch, scratch, wash) so the next linked roll cannot
    /// repeat one. It is cleared whenever change_state takes a non-linked branch.
    /// </summary>
    public bool check_double_action;
    /// <summary>
    /// Roll from 0 to 99 that chooses the next idle behaviour in change_state. -1 means the kitten
    /// went to sleep and no further choice is made.
    /// </summary>
    public int tmp_action;
    /// <summary>
    /// Second roll from 0 to 99. Above 80 it turns the change_state cycle into a linked action that
    /// fits the current pose.
    /// </summary>
    public int action_in_action;
    Transform bowl_eat;
    bool training_stop;
    public HighFiveScript highFiveScript;
    public Transform wool;
    public BallScript wool_script;
    /// <summary>
    /// Set while the kitten chases the wool with no action running. An arrival triggers a new
    /// action only while this is true, so each approach gives at most one action.
    /// </summary>
    bool new_action_wool;
    /// <summary>
    /// True while a jump, kick or swat on the wool plays. Its coroutine clears it after the kitten
    /// starts running again.
    /// </summary>
    public bool action_wool;
    public Transform finger;
    /// <summary>
    /// True from the pounce on the laser dot until jump_on_laser finishes, so the kitten neither
    /// walks nor pounces again meanwhile.
    /// </summary>
    bool jump_laser;
    LaserScript laser_script;
    bool touch_laser;
    LaserGameScript laserGameScript;
    public Transform head_kitten;
    /// <summary>
    /// Awake overwrites the first three entries with the string form of their own hash codes, so
    /// the array needs at least three entries.
    /// </summary>
    public string[] nameHash;
    bool double_tap;
    /// <summary>
    /// State saved when the kitten stumbles. restor_last_state puts it back 2 seconds later.
    /// </summary>
    state save_state;
    /// <summary>
    /// Set at random by calcul_if_can_fall. kitten_walk uses it up on the next running or trotting
    /// frame to play a fall.
    /// </summary>
    public bool can_fall;
    /// <summary>
    /// Set by kitten_back_from_game. It keeps cancel_all_pos from stopping the high five, and it
    /// makes the next master_on frame start the high five animation.
    /// </summary>
    bool back_from_game;
    public float rate_change_state = 5.0f;
    public float move_speed = 5.0f;
    public float damping = 2.0f;
    public float jump_speed = 12.0f;
    public float gravity = 30.0f;
    public float perspectiveZoomSpeed = 2.0f;
    /// <summary>
    /// Update starts change_state whenever this is true. change_state sets it false at once, so
    /// only one such start happens until a walk ends.
    /// </summary>
    bool can_change_state = true;
    public bool can_call_cat = true;
    /// <summary>
    /// Lets kitten_walk move the kitten even when the animator is not yet in a trot, walk or run
    /// state, as during a chase after a pounce.
    /// </summary>
    bool allow_run = false;
    bool can_look_at = true;
    /// <summary>
    /// False while calcul_if_can_fall is waiting, so only one fall roll is pending at a time.
    /// </summary>
    bool calcul_fall = true;
    Camera myCamera;
    /// <summary>
    /// Sleep length in seconds: 60 * 90 = 5400, which is 90 minutes.
    /// </summary>
    public int timeSleep = (60 * 90);
    float timeWhenTouch;
    KittenCustomizeScript kittenCusto;
    /// <summary>
    /// Taken from KittenCustomizeScript. It is appended to the PlayerPrefs keys "sleep" and
    /// "startSleep" so each kitten keeps its own record, and kitten 0 alone advances the day on
    /// waking.
    /// </summary>
    int reference;
    ParticleSystem dustLitterParticles;
    public ParticleSystem peeParticles;
    public ParticleSystem pooParticles;
    /// <summary>
    /// True while a stand_up coroutine is pending, so Update does not start a second one each
    /// frame.
    /// </summary>
    bool master_on_wait;
    KittenStatsScript kittenStats;
    public float pushPower = 1.0F;
    int startSleep;
    public KittenControllerScript other_kitten;
    PanelBotScript panel_bot;
    PanelDayScript panelDay;
    GameObject _tweenMenuBot;
    HandleTouchScript handleTouch;
    GameSettingsScript settings;
    /// <summary>
    /// True until the saved "tutorial" value reaches 15. While set, arrivals and wake-ups report
    /// step numbers to tutorialScript, and stop_poop never plays the pee effect.
    /// </summary>
    bool sendInfoTuto;
    TutorialScript tutorialScript;
    /// <summary>
    /// Item power levels read from settings in Awake. Each level adds a fixed bonus to a stat gain,
    /// for example hunger += 3000 + 2000 * food_multi.
    /// </summary>
    int wool_multi;
    int laser_multi;
    int food_multi;
    int poop_multi;
    PanelPotionScript panelPotion;
    /// <summary>
    /// Three waypoints for go_look_eat, walked in order from 0 to 2.
    /// </summary>
    Vector3[] eat_vector;
    PoopGameScript poopGameScript;
    GriffoirGameScript griffoirGameScript;
    PanelInfoScript panelInfo;

    /// <summary>
    /// Kitten states. Each go_* state is a walk toward to_pos, and Update checks arrival for it
    /// every frame, so a new state must also get a block in Update if it moves.
    /// </summary>
    public enum state
    {
        idle_stand,
        idle_sit,
        idle_couch,
        master_call,
        master_on,
        walk,
        go_eat,
        look_eat,
        go_look_eat,
        eat,
        on_back,
        play_wool,
        play_laser,
        go_mirror,
        play_mirror,
        go_start_poop,
        go_poop,
        poop,
        go_start_scrape,
        go_scrape,
        scrape,
        go_sleep,
        sleep,
        wake_up
    }

    /// <summary>
    /// Caches components and scene objects. Objects guarded by GameObject.Find are optional, while
    /// _GameSettings and Panel_sleep are looked up without a check and so must exist.
    /// </summary>
    void Awake()
    {
        settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();
        move_head = GetComponent<MoveHeadKittenScript>();
        kitten_emote = GetComponent<KittenEmoteScript>();
        controller = GetComponent<CharacterController>();
        cameraTransform = Camera.main.transform;
        _cameraFollow = cameraTransform.GetComponent<CameraFollowScript>();

        if (GameObject.Find("Panel_potion"))
        {
            panelPotion = GameObject.Find("Panel_potion").GetComponent<PanelPotionScript>();
        }

        if (GameObject.Find("all_button_progress"))
        {
            panelInfo = GameObject.Find("all_button_progress").GetComponent<PanelInfoScript>();
        }

        if (GameObject.Find("Main Camera") && GameObject.Find("Main Camera").GetComponent<HandleTouchScript>())
        {
            handleTouch = GameObject.Find("Main Camera").GetComponent<HandleTouchScript>();
        }

        if (GameObject.Find("Laser_game"))
        {
            laserGameScript = GameObject.Find("Laser_game").GetComponent<LaserGameScript>();
        }

        if (GameObject.Find("dust_litter"))
        {
            dustLitterParticles = GameObject.Find("dust_litter").GetComponent<ParticleSystem>();
        }

        if (GameObject.Find("_Tutorial"))
        {
            tutorialScript = GameObject.Find("_Tutorial").GetComponent<TutorialScript>();
        }

        if (GameObject.Find("Poop_game"))
        {
            poopGameScript = GameObject.Find("Poop_game").GetComponent<PoopGameScript>();
        }


        if (GameObject.Find("Griffoir_game"))
        {
            griffoirGameScript = GameObject.Find("Griffoir_game").GetComponent<GriffoirGameScript>();
        }

        // Each string is replaced by its own GetHashCode value written as text.
        nameHash[0] = nameHash[0].GetHashCode().ToString();
        nameHash[1] = nameHash[1].GetHashCode().ToString();
        nameHash[2] = nameHash[2].GetHashCode().ToString();
        myCamera = Camera.main;
        kittenStats = GetComponent<KittenStatsScript>();
        panel_sleep = GameObject.Find("Panel_sleep").GetComponent<PanelSleepScript>();

        // Any saved tutorial value other than 15 turns on tutorial reporting.
        if (PlayerPrefs.GetInt("tutorial", 0) != 15)
        {
            sendInfoTuto = true;
        }
        if (GameObject.Find("Panel_bot"))
        {
            panel_bot = GameObject.Find("Panel_bot").GetComponent<PanelBotScript>();
        }

        wool_multi = settings.get_power_item(GameSettingsScript.items.wool);
        laser_multi = settings.get_power_item(GameSettingsScript.items.laser);
        poop_multi = settings.get_power_item(GameSettingsScript.items.poop);
        food_multi = settings.get_power_item(GameSettingsScript.items.food);

        // Waypoints for the eating approach: x goes 5, 7, 9 at a fixed height, with z swinging -2,
        // 1, -2.
        eat_vector = new Vector3[3];
        eat_vector[0] = new Vector3(5.0f, -0.9f, -2.0f);
        eat_vector[1] = new Vector3(7.0f, -0.9f, 1.0f);
        eat_vector[2] = new Vector3(9.0f, -0.9f, -2.0f);
}

    void OnDisable()
    {
        HandleTouchScript.OnTouch -= training;
    }


    /// <summary>
    /// Restores saved sleep. The first check wakes the kitten if the sleep has run out, and wake_up
    /// clears the "sleep" key, so the second check then sees 0 and the kitten starts in idle_stand.
    /// </summary>
    void Start()
    {
        if (GameObject.Find("Panel_day"))
        {
            panelDay = GameObject.Find("Panel_day").GetComponent<PanelDayScript>();
        }

        if (GameObject.Find("all_button_progress"))
        {
            _tweenMenuBot = GameObject.Find("all_button_progress");
        }
        kitten_animator = GetComponent<Animator>();
        on_cam = false;
        if (GetComponent<KittenCustomizeScript>())
        {
            kittenCusto = GetComponent<KittenCustomizeScript>();
            reference = kittenCusto.reference;
        }

        // Times are whole seconds counted from 2000-01-01 08:00 UTC. Update and time_to_sleep use
        // the same base, so stored and current values can be compared.
        System.DateTime epochStart = new System.DateTime(2000, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);
        int cur_time = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
        startSleep = PlayerPrefs.GetInt("startSleep" + reference, 0);
        if (PlayerPrefs.GetInt("sleep" + reference, 0) == 1)
        {
            // Example: with startSleep 1000, now 7000 and timeSleep 5400, 6000 seconds have
            // passed, which is more than 5400, so the kitten wakes.
            if (cur_time - startSleep > timeSleep)
            {
                wake_up();
                PlayerPrefs.SetInt("startSleep" + reference, 0);
            }
        }

        if (PlayerPrefs.GetInt("sleep" + reference, 0) == 1)
        {
            curr_state = state.sleep;
            can_change_state = false;
            kitten_emote.enabled = false;
            kitten_animator.SetLayerWeight(1, 0.0f);
            kitten_animator.SetLayerWeight(2, 0.0f);
            kitten_animator.SetBool("sleep", true);
            kitten_animator.CrossFade("sleep_side", 0.0f);

            // Bed spots match those in action_sleep. If the other kitten is already asleep this
            // one takes (2.81, 8), otherwise (1.57, 8.96). A kitten with no partner uses (2.1,
            // 8.5), and only that case points the camera at it.
            if (other_kitten)
            {
                if (other_kitten.curr_state == state.sleep || other_kitten.curr_state == state.go_sleep)
                {
                    transform.position = new Vector3(2.81f, -0.945f, 8f);
                }
                else
                {
                    transform.position = new Vector3(1.57f, -0.945f, 8.96f);
                }
            }
            else
            {
                transform.position = new Vector3(2.1f, -0.945f, 8.5f);
                ask_camera_to_follow();
                _cameraFollow.follow_sleep();
            }
            sleepParticles.Play();
        }
        else {
            curr_state = state.idle_stand;
        }
    }


    /// <summary>
    /// Blocks run in order within one frame, so a state set by one block can be handled by a later
    /// block in the same frame, as when go_mirror turns into play_mirror.
    /// </summary>
    void Update()
    {
        if (can_change_state)
        {
            StartCoroutine("change_state", 0);
        }

        if (Input.GetButtonDown("Fire1"))
        {
            timeWhenTouch = Time.timeSinceLevelLoad;
        }
        // A press and release less than 0.1 seconds apart counts as a tap on the kitten, so longer
        // drags do not call it.
        if (Input.GetButtonUp("Fire1"))
        {
            if (Time.timeSinceLevelLoad - timeWhenTouch < .1f)
            {
                call_kitten();
            }
            
        }
        
        // A random walk set by move ends within 0.2 units. Setting can_change_state then lets
        // Update start the next change_state cycle.
        if (curr_state == state.walk)
        {
            kitten_walk();
            if (check_magnitude(transform.position, to_pos, 0.2f))
            {
                can_change_state = true;
                cancel_all_pos();
                curr_state = state.idle_stand;
            }
        }

        if (Input.GetKeyDown(KeyCode.K))
        {
            Debug.Log("on_cam " + on_cam);
        }

        if (curr_state == state.go_start_scrape)
        {
            kitten_walk();
            // The scratching post uses a looser arrival radius of 0.76 and then hands control to
            // griffoirGameScript.
            if (check_magnitude(transform.position, to_pos, 0.76f)) {
                cancel_all_pos();
                curr_state = state.go_scrape;
                kitten_animator.SetBool("griffoir", true);
                kitten_animator.CrossFade("griffoir_wait", 0.3f);
                griffoirGameScript.Start_game();
            }
        }

        if (curr_state == state.go_scrape)
        {
            if (check_magnitude(transform.position, to_pos, 0.76f)) {
            }
        }

        if (curr_state == state.go_start_poop)
        {
            kitten_walk();
            if (check_magnitude(transform.position, to_pos, 0.2f))
            {
                cancel_all_pos();
                curr_state = state.poop;
                poopGameScript.Start_game();
                kitten_animator.CrossFade("poop", 0.3f);
                kitten_animator.SetBool("poop", true);
            }
        }

        // Litter box visit outside the mini-game: on arrival stop_poop runs the whole timed
        // sequence and restores the kitten.
        if (curr_state == state.go_poop)
        {
            kitten_walk();
            if (check_magnitude(transform.position, to_pos, 0.2f))
            {
                cancel_all_pos();
                curr_state = state.poop;
                kitten_animator.SetBool("scrape", true);
                kitten_animator.CrossFade("poop", 0.3f);
                StartCoroutine("stop_poop");
            }
        }

        if (curr_state == state.go_sleep)
        {
            kitten_walk();
            if (check_magnitude(transform.position, to_pos, 0.2f))
            {
                // Saves the sleep start in the shared time base and sets the sleep flag, so a
                // restart during sleep resumes it in Start.
                System.DateTime epochStart = new System.DateTime(2000, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);
                int cur_time = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
                PlayerPrefs.SetInt("dream_run", 1);
                PlayerPrefs.SetInt("dream_jump", 1);
                startSleep = cur_time;
                PlayerPrefs.SetInt("startSleep" + reference, startSleep);
                PlayerPrefs.SetInt("sleep" + reference, 1);
                if (_cameraFollow.target == head_kitten)
                {
                    panel_bot.show_sleep_button();
                }

                cancel_all_pos();
                curr_state = state.sleep;
                StartCoroutine("start_sleep");
                kitten_emote.enabled = false;
            }
        }

        if (curr_state == state.sleep)
        {
            // time_to_sleep goes to zero or below once timeSleep seconds have passed since
            // startSleep.
            if (time_to_sleep() <= 0)
            {
                wake_up();
            }
        }

        if (curr_state == state.go_mirror)
        {
            kitten_walk();
            if (check_magnitude(transform.position, to_pos, 0.2f))
            {
                _tweenMenuBot.SetActive(false);
                // Stat changes from the mirror are applied once, on arrival, before the animation.
                kittenStats.my_mood += 2000;
                kittenStats.my_fur -= 500;
                kittenStats.my_sleep -= 1500;
                kittenStats.my_hunger -= 1200;
                kittenStats.my_poop -= 100;
                cancel_all_pos();
                curr_state = state.play_mirror;
                kitten_animator.CrossFade("play_with_mirror", 0.3f);
            }
        }

        if (curr_state == state.play_mirror)
        {
            // Turns the kitten toward a yaw of 90 degrees while it plays. It leaves the state once
            // layer 0 is back in "idle".
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0.0f, 90.0f, 0.0f), Time.deltaTime * 5.0f);
            if (kitten_animator.GetCurrentAnimatorStateInfo(0).IsName("idle"))
            {
                _tweenMenuBot.SetActive(true);
                curr_state = state.idle_stand;
                can_call_cat = true;
                kitten_back_from_game();
            }
        }

        if (curr_state == state.go_look_eat)
        {
            // Walks through the three waypoints, each reached within 0.8 units. Head tracking
            // comes back at the second one, and the last one ends in look_eat.
            if (!check_magnitude(transform.position, to_pos, 0.8f))
            {
                kitten_walk();
            }
            else {
                // Exact Vector3 equality works here because to_pos is only ever assigned these
                // same array entries during this approach.
                if (to_pos == eat_vector[0])
                {
                    to_pos = eat_vector[1];
                } else if (to_pos == eat_vector[1])
                {
                    move_head.active_all();
                    to_pos = eat_vector[2];
                } else if (to_pos == eat_vector[2])
                {
                    curr_state = state.look_eat;
                    cancel_all_pos();
                    can_call_cat = true;
                }
            }
        }

        if (curr_state == state.go_eat)
        {
            if (!check_magnitude(transform.position, to_pos, 0.9f))
            {
                kitten_walk();
            }
            else {
                if (sendInfoTuto)
                {
                    tutorialScript.valid_step(3);
                }

                curr_state = state.eat;
                cancel_all_pos();
                kitten_animator.SetBool("eat", true);
                can_call_cat = true;
                StartCoroutine("change_state", Random.Range(6, 7));
                // Example: with food_multi 1, hunger rises by 3000 + 2000 = 5000.
                kittenStats.my_hunger += 3000 + (2000 * food_multi);
                kittenStats.my_poop -= 1500;
                kittenStats.my_sleep -= 1000;
                StartCoroutine("active_button_game", 6f);
            }
        }

        if (curr_state == state.play_wool)
        {
            // The ball is played with while wool_script reports it available. Once it does not,
            // the session ends here and the stats are applied once.
            if (wool_script.available)
            {
                play_with_wool();
            }
            else {
                if (sendInfoTuto)
                {
                    tutorialScript.valid_step(5);
                }
                handleTouch.power_item = wool_multi;
                kittenStats.my_mood += 1500 + (1000 * wool_multi);
                kittenStats.my_fur -= 1200;
                kittenStats.my_sleep -= 1500;
                kittenStats.my_hunger -= 1200;
                kittenStats.my_poop -= 200;
                wool.parent = null;

                move_head.reset();
                cancel_all_pos();
                // StopAllCoroutines cancels any jump, kick or swat coroutine still running before
                // change_state is started again 1 second later.
                StopAllCoroutines();
                kitten_animator.CrossFade("idle", 0.3f);
                StartCoroutine("change_state", 1);
                curr_state = state.idle_stand;
                can_call_cat = true;
                kitten_back_from_game();
            }
        }

        if (curr_state == state.play_laser)
        {
            if (laser_script.available)
            {
                play_with_laser();
            }
            else {
                move_head.reset();
                can_call_cat = true;
            }
        }

        // Clears the jump flag on landing so the jump animation does not repeat.
        if (controller.isGrounded)
        {
            if (kitten_animator.GetBool("jump"))
            {
                kitten_animator.SetBool("jump", false);
            }
        }

        if (curr_state == state.master_call)
        {
            kitten_walk();
            restore_zoom();
            // Reaching the owner turns on training. Removing the handler before adding it keeps
            // OnTouch from calling training twice when the kitten arrives more than once.
            if (check_magnitude(transform.position, to_pos, 0.2f))
            {
                if (sendInfoTuto)
                {
                    tutorialScript.valid_step(0);
                }
                can_call_cat = false;
                curr_state = state.master_on;
                damping = 0.5f;
                cancel_all_pos();
                kitten_emote.define_enable = true;
                kitten_animator.SetBool("master_on", true);
                master_on = true;
                training_stop = false;
                HandleTouchScript.OnTouch -= training;
                HandleTouchScript.OnTouch += training;
            }
        }

        // While the kitten is with the owner: holding Fire1 cancels the stand_up countdown, and
        // any frame without a pending countdown starts a new 6 second one. After 6 seconds with no
        // touch the kitten gets up. The kitten also turns to face the camera on the horizontal
        // plane.
        if (master_on)
        {
            restore_zoom();
            if (back_from_game)
            {
                back_from_game = false;
                kitten_animator.CrossFade("high_five_start", 0.3f);
            }

            // training_stop is set by stand_up once the kitten has started getting up, so later
            // touches no longer hold it.
            if (Input.GetButton("Fire1") && !training_stop)
            {
                kitten_animator.SetBool("lick", false);
                master_on_wait = false;
                StopCoroutine("stand_up");
            }

            if (!master_on_wait)
            {
                StartCoroutine("stand_up", 6f);
            }

            Vector3 direct_look = new Vector3(cameraTransform.position.x, transform.position.y, cameraTransform.position.z);
            Quaternion rot = Quaternion.LookRotation(direct_look - transform.position);
            if (transform.rotation != rot)
            {
                transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * 5.0f);
            }
        }

        // Jump sets an upward speed, and gravity lowers it every frame. kitten_walk overwrites
        // moveDirection on the ground, which resets y to 0.
        if (Input.GetButtonDown("Jump"))
        {
            kitten_animator.SetBool("jump", true);
            // we jumped
            // apply gravity manually for more tuning control
            moveDirection.y = jump_speed;
        }
        // Example: with gravity 30 and a 0.02 second frame, vertical speed falls by 0.6 per frame.
        // controller.Move then scales the velocity by the frame time.
        moveDirection.y -= gravity * Time.deltaTime;
        controller.Move(moveDirection * Time.deltaTime);

    }

    public void kitten_scrape_now()
    {
        if (curr_state == state.go_scrape)
        {
            // Plays "griffoir" on layer 0 with a normalized start time of 2.0, but only while the
            // kitten is in go_scrape.
            kitten_animator.Play("griffoir", 0, 2.0f);
        }
    }

    /// <summary>
    /// End of the scratching post game: applies the stats, shows the bottom menu, clears animator
    /// flags and sends the kitten back to the owner for a high five.
    /// </summary>
    public void griffoir_game_over()
    {
        _cameraFollow.zoom_out();
        _tweenMenuBot.SetActive(true);
        kittenStats.my_mood += 3000;
        kittenStats.my_fur += 100;
        kittenStats.my_sleep -= 1500;
        kittenStats.my_hunger -= 800;
        kittenStats.my_poop -= 200;
        cancel_all_action();
        cancel_all_pos();
        kitten_back_from_game();
    }

    /// <summary>
    /// Ends a mini-game. A positive level_of_win with the laser sends the kitten back for a high
    /// five, and also awards a bonus if the kitten never touched the dot. Any other outcome goes
    /// back to idle through change_state 0.3 seconds later.
    /// </summary>
    public void cancel_game(int level_of_win)
    {
        // Only the poop and scratching games zoomed the camera in, so only they zoom it out here.
        if(curr_state == state.poop || curr_state == state.go_scrape)
        {
            _cameraFollow.zoom_out();
        }
        cancel_all_action();
        cancel_all_pos();
        ask_camera_to_follow();
        can_call_cat = true;
        if (curr_state == state.play_laser)
        {
            TaskScript.valid_task(TaskScript.list_task.play_laser);
            handleTouch.power_item = laser_multi;
            kittenStats.my_mood += 1500 + (1000 * laser_multi);
            kittenStats.my_fur -= 1200;
            kittenStats.my_sleep -= 1500;
            kittenStats.my_hunger -= 1200;
            kittenStats.my_poop -= 200;
            if (level_of_win > 0)
            {
                if (!touch_laser)
                {
                    HFScript.valid_hf(HFScript.list_hf.no_laser);
                }
                kitten_back_from_game();
            }
            else {
                StartCoroutine("change_state", 0.3f);
            }
        }
        else {
            curr_state = state.idle_stand;
            StartCoroutine("change_state", 0.3f);
        }

    }

    /// <summary>
    /// Shows the bottom menu again after the given delay, for example 6 seconds after eating
    /// starts.
    /// </summary>
    IEnumerator active_button_game(float timer)
    {
        yield return new WaitForSeconds(timer);
        Debug.Log("active");
        _tweenMenuBot.SetActive(true);
    }

    /// <summary>
    /// Lerp moves the field of view part of the way to 60 each frame. Example: from 40 with speed 2
    /// and a 0.016 second frame, it moves 20 * 0.032 = 0.64 to 40.64, and each later step is
    /// smaller.
    /// </summary>
    void restore_zoom()
    {
        if (myCamera.fieldOfView != 60.0f)
        {
            myCamera.fieldOfView = Mathf.Lerp(myCamera.fieldOfView, 60.0f, perspectiveZoomSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// end_game waits for the play animation to finish and then calls the kitten to the owner,
    /// where master_on plays the high five because back_from_game is set.
    /// </summary>
    void kitten_back_from_game()
    {
        back_from_game = true;
        kitten_animator.SetBool("high_five", true);
        StartCoroutine(end_game());
    }
    /// <summary>
    /// Lowers the kitten in steps (sit after 0 s, couch after 0.8 s, sleep after 1.8 s) and starts
    /// the sleep particles 3.5 seconds later. Animator layers 1 and 2 are muted for the sleep pose.
    /// </summary>
    IEnumerator start_sleep()
    {
        kitten_animator.SetBool("sit", true);
        yield return new WaitForSeconds(.8f);
        kitten_animator.SetBool("couch", true);
        yield return new WaitForSeconds(1f);
        kitten_animator.SetLayerWeight(1, 0.0f);
        kitten_animator.SetLayerWeight(2, 0.0f);
        kitten_animator.SetBool("sleep", true);
        yield return new WaitForSeconds(3.5f);
        sleepParticles.Play();
    }

    /// <summary>
    /// Litter sequence of about 10 seconds. Random.Range(0, 2) gives 0 or 1, so outside the
    /// tutorial pee and poo each have half the chance. During the tutorial it is always poo. Dust
    /// plays after the effect stops, then the kitten walks off and its stats change.
    /// </summary>
    IEnumerator stop_poop()
    {
        yield return new WaitForSeconds(1f);
        int random = Random.Range(0, 2);
        if (!sendInfoTuto && random == 0)
        {
            peeParticles.Play();
        }
        else {
            pooParticles.Play();
        }
        yield return new WaitForSeconds(3.5f);
        if (!sendInfoTuto && random == 0)
        {
            peeParticles.Stop();
        } else
        {
            pooParticles.Stop();
        }
        yield return new WaitForSeconds(1f);
        dustLitterParticles.Play();
        yield return new WaitForSeconds(4.5f);
        if (sendInfoTuto)
        {
            tutorialScript.valid_step(4);
        }
        move();
        _tweenMenuBot.SetActive(true);
        can_call_cat = true;
        dustLitterParticles.Stop();
        kitten_animator.SetBool("scrape", false);
        kittenStats.my_poop += 4000 + (2000 * poop_multi);
        kittenStats.my_fur -= 2000;
    }

    /// <summary>
    /// After 10 seconds, ends the scratching animation, lets the kitten be called again and applies
    /// the scratching stats.
    /// </summary>
    IEnumerator stop_scrape()
    {
        yield return new WaitForSeconds(10);
        can_call_cat = true;
        kitten_animator.SetBool("griffoir", false);
        _tweenMenuBot.SetActive(true);
        kittenStats.my_mood += 300;
        kittenStats.my_fur += 1000;
        kittenStats.my_sleep -= 1500;
        kittenStats.my_hunger -= 800;
        kittenStats.my_poop -= 200;

    }

    /// <summary>
    /// Checks layer 0 every 0.2 seconds. While a wool animation plays it starts a fresh end_game,
    /// and once none plays it calls the kitten and stops.
    /// </summary>
    IEnumerator end_game()
    {
        bool cat_ready = false;
        if (!kitten_animator.GetCurrentAnimatorStateInfo(0).IsName("jump_with_wool"))
        {
            if (!kitten_animator.GetCurrentAnimatorStateInfo(0).IsName("hit_wool"))
            {
                if (!kitten_animator.GetCurrentAnimatorStateInfo(0).IsName("hit_back_foot"))
                {
                    Debug.Log("1");
                    call_cat();
                    cat_ready = true;

                }
            }
        }
        yield return new WaitForSeconds(.2f);
        if (!cat_ready)
        {
            StartCoroutine(end_game());
        }
    }

    /// <summary>
    /// OnTouch handler used while the kitten is with the owner. A tap lowers the pose one step
    /// (master_on to sit to couch). go_up raises it one step (on_back to couch to sit to
    /// master_on). roll_left from couch turns the kitten onto its back, and roll_right turns it
    /// back over.
    /// </summary>
    public void training()
    {
        if (HandleTouchScript.curr_touch == HandleTouchScript.all_touch.tap)
        {
            if (kitten_animator.GetBool("master_on"))
            {
                kitten_animator.SetBool("master_on", false);
                kitten_animator.SetBool("sit", true);
                move_head.active_all();
                kitten_emote.define_enable = true;
                curr_state = state.idle_sit;
            }
            else if (curr_state == state.idle_sit)
            {
                move_head.active_all();
                kitten_emote.define_enable = true;
                kitten_animator.SetBool("couch", true);
                curr_state = state.idle_couch;
            }
        }
        if (HandleTouchScript.curr_touch == HandleTouchScript.all_touch.roll_left)
        {
            if (curr_state == state.idle_couch)
            {
                move_head.idle_pos();
                kitten_emote.define_enable = false;
                kitten_animator.SetBool("on_back", true);
                curr_state = state.on_back;
            }
        }
        else if (HandleTouchScript.curr_touch == HandleTouchScript.all_touch.go_up)
        {
            if (curr_state == state.on_back)
            {
                kitten_animator.SetBool("on_back", false);
                kitten_emote.define_enable = true;
                curr_state = state.idle_couch;
            }
            else if (curr_state == state.idle_couch)
            {
                kitten_animator.SetBool("couch", false);
                curr_state = state.idle_sit;
            }
            else if (curr_state == state.idle_sit)
            {
                curr_state = state.master_on;
                kitten_animator.SetBool("sit", false);
                kitten_animator.SetBool("master_on", true);
                move_head.active_all();
                kitten_emote.define_enable = true;
            }
        }
        else if (HandleTouchScript.curr_touch == HandleTouchScript.all_touch.roll_right)
        {
            if (curr_state == state.on_back)
            {
                kitten_animator.SetBool("on_back", false);
                kitten_emote.define_enable = true;
                curr_state = state.idle_couch;
            }
        }
    }

    /// <summary>
    /// Waits the given time and then unwinds the poses that are set: on_back, then couch after 0.7
    /// s, then sit after a further 0.7 s. After 1 more second it clears on_cam and restarts
    /// change_state, whose master_on branch releases the kitten.
    /// </summary>
    IEnumerator stand_up(float time)
    {
        master_on_wait = true;
        yield return new WaitForSeconds(time);
        // The kitten can be called again 7 seconds after it starts getting up.
        StartCoroutine("can_call_cat_cour", 7f);
        training_stop = true;
        if (kitten_animator.GetBool("on_back"))
        {
            kitten_animator.SetBool("on_back", false);
        }
        yield return new WaitForSeconds(0.7f);
        if (kitten_animator.GetBool("couch"))
        {
            kitten_animator.SetBool("couch", false);
        }
        yield return new WaitForSeconds(0.7f);
        if (kitten_animator.GetBool("sit"))
        {
            kitten_animator.SetBool("sit", false);
        }
        yield return new WaitForSeconds(1f);
        on_cam = false;
        kitten_animator.SetBool("lick", false);
        StartCoroutine("change_state", 0f);
    }

    /// <summary>
    /// Stops every coroutine on this component, including pending change_state, stand_up and delay
    /// timers. Callers set the new state and animation first, so it is the last step of each action
    /// entry.
    /// </summary>
    void reset_cat_action()
    {
        moveDirection = Vector3.zero;
        StopAllCoroutines();
        StopCoroutine("change_state");
        StopCoroutine("stand_up");
    }

    /// <summary>
    /// First gets the kitten standing, with a delay that grows with how far it must rise: 0.5 s
    /// standing or sitting, 0.7 s couched, 1 s on its back, 0.1 s otherwise. Then
    /// cat_not_ready_wool starts the chase.
    /// </summary>
    public void go_play_wool()
    {
        if (curr_state != state.play_wool)
        {
            if (curr_state == state.idle_stand)
            {
                ask_for_stand();
                StartCoroutine("cat_not_ready_wool", .5f);
            }
            else if (curr_state == state.idle_couch)
            {
                ask_for_sit();
                StartCoroutine("cat_not_ready_wool", .7f);
            }
            else if (curr_state == state.idle_sit)
            {
                ask_for_stand();
                StartCoroutine("cat_not_ready_wool", .5f);
            }
            else if (curr_state == state.on_back)
            {
                ask_for_couch();
                StartCoroutine("cat_not_ready_wool", 1f);
            }
            else
            {
                StartCoroutine("cat_not_ready_wool", .1f);
            }
            // ask_for_stand and ask_for_sit would call the kitten to its owner before it is ready.
            StopCoroutine("call_cat_time");
        }
    }


    /// <summary>
    /// Leaves training, aims at the wool and runs. reset_cat_action comes after run so the running
    /// animation flags stay set.
    /// </summary>
    IEnumerator cat_not_ready_wool(float time)
    {
        yield return new WaitForSeconds(time);
        master_on = false;
        HandleTouchScript.OnTouch -= training;
        StopCoroutine("change_state");
        cancel_all_pos();
        action_wool = false;
        new_action_wool = false;
        curr_state = state.play_wool;

        to_pos = wool.position;
        run();
        reset_cat_action();
        move_head.idle_pos();
    }

    /// <summary>
    /// Gets the kitten standing with the same delays as go_play_wool and then starts the laser
    /// chase. It looks up the object named "laser" each time.
    /// </summary>
    public void go_play_laser()
    {
        if (curr_state != state.play_laser)
        {

            laser_script = GameObject.Find("laser").GetComponent<LaserScript>();
            if (curr_state == state.idle_stand)
            {
                ask_for_stand();
                StartCoroutine("cat_not_ready_laser", .5f);
            }
            else if (curr_state == state.idle_couch)
            {
                ask_for_sit();
                StartCoroutine("cat_not_ready_laser", .7f);
            }
            else if (curr_state == state.idle_sit)
            {
                ask_for_stand();
                StartCoroutine("cat_not_ready_laser", .5f);
            }
            else if (curr_state == state.on_back)
            {
                ask_for_couch();
                StartCoroutine("cat_not_ready_laser", 1f);
            }
            else
            {
                StartCoroutine("cat_not_ready_laser", .1f);
            }
            // ask_for_stand and ask_for_sit would call the kitten to its owner before it is ready.
            StopCoroutine("call_cat_time");
        }
    }

    /// <summary>
    /// Lets the laser object move the chase target while the kitten runs.
    /// </summary>
    public void update_pos_laser(Vector3 laser_pos)
    {
        to_pos = laser_pos;
    }

    IEnumerator cat_not_ready_laser(float time)
    {
        yield return new WaitForSeconds(time);
        master_on = false;
        move_head.idle_pos();
        StopCoroutine("change_state");
        cancel_all_pos();
        jump_laser = false;
        curr_state = state.play_laser;

        reset_cat_action();
        run();
    }

    /// <summary>
    /// Flattens the target to the kitten's height so arrival is measured on the ground plane.
    /// Within 0.4 units it pounces once, marks the dot as touched and tells the laser game.
    /// Otherwise it tracks the dot with its head and keeps walking.
    /// </summary>
    void play_with_laser()
    {
        Vector3 leveled = to_pos;
        leveled.y = transform.position.y;
        to_pos = leveled;
        if (check_magnitude(transform.position, to_pos, 0.4f) && !jump_laser)
        {
            move_head.idle_pos();
            jump_laser = true;
            cancel_all_pos();
            kitten_animator.CrossFade("catch_red_dot", 0.3f);
            StartCoroutine("jump_on_laser");
            touch_laser = true;
            
            laserGameScript.CanLoose();
        }
        else if (!jump_laser)
        {
            move_head.look_at_object(to_pos);
            kitten_walk();
        }
    }

    /// <summary>
    /// After the 0.8 second pounce the kitten starts running again. allow_run lets kitten_walk move
    /// it before the animator reaches "run", and jump_laser is cleared 0.1 seconds later.
    /// </summary>
    IEnumerator jump_on_laser()
    {
        yield return new WaitForSeconds(.8f);
        run();
        allow_run = true;
        kitten_animator.CrossFade("run", 0.1f);
        yield return new WaitForSeconds(.1f);
        jump_laser = false;
    }
    

    /// <summary>
    /// Steers toward the wool's ground position. Arriving within 0.4 units after a fresh approach
    /// picks an action from a roll of 0 to 99: below 20 the kitten jumps with the wool in its paw
    /// (20%), 20 to 49 it kicks it with a back foot (30%), and otherwise it swats it (50%).
    /// </summary>
    void play_with_wool()
    {
        Vector3 leveled = wool.position;
        leveled.y = transform.position.y;
        to_pos = leveled;
        if (!action_wool || allow_run)
        {
            kitten_walk();
            if(!action_wool)
            {
                new_action_wool = true;
            }
            if (can_look_at)
            {
                move_head.look_at_object(wool.position);
            }
        }

        if (check_magnitude(transform.position, to_pos, 0.4f) && new_action_wool)
        {
            move_head.idle_pos();
            new_action_wool = false;
            moveDirection = Vector3.zero;
            int tmp = Random.Range(0, 100);
            allow_run = false;
            can_look_at = false;
            StopCoroutine("can_look_at_focus");
            StartCoroutine("can_look_at_focus");
            action_wool = true;

            if (tmp < 20)
            {
                // A kinematic body parented to the finger bone follows the paw during the
                // animation. The local offset places it against the paw.
                wool.GetComponent<Rigidbody>().isKinematic = true;
                wool.parent = finger;
                wool.transform.localPosition = new Vector3(-0.08245569f, -0.07667606f, -0.189683f);
                wool.transform.localRotation = Quaternion.identity;
                
                kitten_animator.CrossFade("jump_with_wool", 0.3f);
                StartCoroutine("wait_jump_wool");
            }
            else if (tmp < 50)
            {
                wool.GetComponent<Rigidbody>().isKinematic = true;
                wool.parent = finger;
                wool.transform.localPosition = new Vector3(-0.0260925f, -0.2277048f, -0.189684f);
                wool.transform.localRotation = Quaternion.identity;
                kitten_animator.SetBool("hit_back_foot", true);
                kitten_animator.CrossFade("hit_back_foot", 0.3f);
                StartCoroutine("hit_back_foot");
            }
            else
            {
                kitten_animator.CrossFade("hit_wool", 0.3f);
                StartCoroutine(hit_wool());
            }
        }
    }

    /// <summary>
    /// Turns off head tracking of the wool for 2 seconds. The caller stops any running copy first,
    /// so each new action restarts the full 2 seconds.
    /// </summary>
    IEnumerator can_look_at_focus()
    {
        can_look_at = false;
        yield return new WaitForSeconds(2f);
        can_look_at = true;
    }

    /// <summary>
    /// Releases the wool after 2 seconds and pushes it away, blends from couch to sit, then runs
    /// after it about 0.6 seconds later.
    /// </summary>
    IEnumerator hit_back_foot()
    {
        yield return new WaitForSeconds(2f);
        wool.GetComponent<Rigidbody>().isKinematic = false;
        wool.parent = null;
        wool_script.move();
        kitten_animator.CrossFade("couch_to_sit", 0.3f);
        yield return new WaitForSeconds(0.3f);
        kitten_animator.SetBool("hit_back_foot", false);
        yield return new WaitForSeconds(0.3f);
        allow_run = true;
        kitten_animator.CrossFade("run", 0.2f);
        yield return new WaitForSeconds(.1f);
        action_wool = false;
    }

    IEnumerator hit_wool()
    {
        yield return new WaitForSeconds(0.6f);
        wool_script.move();
        allow_run = true;
        kitten_animator.CrossFade("run", 0.2f);
        yield return new WaitForSeconds(.1f);
        action_wool = false;
    }

    /// <summary>
    /// Drops the wool after 1 second, pushes it upward 0.1 seconds later, and sends it along the
    /// ground 1 second after that before the chase starts again.
    /// </summary>
    IEnumerator wait_jump_wool()
    {
        yield return new WaitForSeconds(1f);
        wool.GetComponent<Rigidbody>().isKinematic = false;
        wool.parent = null;
        yield return new WaitForSeconds(0.1f);
        wool_script.move_top();
        yield return new WaitForSeconds(1f);
        wool_script.move();
        allow_run = true;
        kitten_animator.CrossFade("run", 0.2f);
        yield return new WaitForSeconds(.1f);
        action_wool = false;
    }

    /// <summary>
    /// Handles a quick tap. The first tap on an unselected kitten only selects it: camera, potion
    /// panel, info panel and a 1 second double tap window. A tap inside that window, or on a kitten
    /// the camera already follows, acts according to its state. The raycast only hits layer 30, and
    /// taps on the interface are ignored.
    /// </summary>
    void call_kitten()
    {
        RaycastHit hit;
        Ray htRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (!CameraInterfaceScript.raycast_touch_interface() && Physics.Raycast(htRay, out hit, 200f, 1 << 30) && curr_state != state.play_mirror && curr_state != state.play_wool && curr_state != state.play_laser && curr_state != state.eat && !double_tap && _cameraFollow.target != head_kitten && hit.transform == kittenCallTransform && !on_cam && !FoodGameScript.isPlaying)
        {
            // With two kittens, selection is refused while the other kitten is in any state
            // besides walk, sleep, go_sleep and the idle poses.
            if (settings.kitten_count == 2)
            {
                if (other_kitten.curr_state != state.walk && other_kitten.curr_state != state.sleep && other_kitten.curr_state != state.go_sleep && other_kitten.curr_state != state.idle_couch && other_kitten.curr_state != state.idle_sit && other_kitten.curr_state != state.idle_stand && other_kitten.curr_state != state.on_back)
                {
                    Debug.Log("CHECk THIS");
                    return;
                }
            }
            double_tap = true;
            StartCoroutine(double_tap_cour());
            ask_camera_to_follow();

            panelPotion.KittenSelected(this);
            panelInfo.KittenSelected(this);
        }
        else if (!CameraInterfaceScript.raycast_touch_interface() && !on_cam && Physics.Raycast(htRay, out hit, 200f, 1 << 30) && hit.transform == kittenCallTransform && curr_state != state.play_mirror && curr_state != state.play_wool && curr_state != state.play_laser)
        {
            if (double_tap || _cameraFollow.target == head_kitten)
            {
                double_tap = false;
                Debug.Log("@@");
                if (can_call_cat)
                {
                    if (curr_state == state.walk)
                    {
                        call_cat();
                    }
                    else if (curr_state == state.idle_stand)
                    {
                        // A standing kitten goes straight to the owner only if layer 0 is playing
                        // the "idle" clip. Otherwise ask_for_stand first gets it out of its
                        // current animation.
                        if (kitten_animator.GetCurrentAnimatorClipInfo(0)[0].clip.name == "idle")
                        {
                            call_cat();
                        }
                        else
                        {
                            ask_for_stand();
                        }
                        move_head.active_all();
                    }
                    else if (curr_state == state.idle_couch)
                    {
                        ask_for_sit();
                        move_head.active_all();
                    }
                    else if (curr_state == state.idle_sit)
                    {
                        ask_for_stand();
                        move_head.active_all();
                    }
                    else if (curr_state == state.on_back)
                    {
                        ask_for_couch();
                    }
                    else if (curr_state == state.sleep)
                    {
                        // Tapping a sleeping kitten opens the sleep panel with the seconds of
                        // sleep left.
                        panel_sleep.toggle(this, time_to_sleep());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Seconds of sleep left. Example: startSleep 1000, now 4000 and timeSleep 5400 give 5400 -
    /// 3000 = 2400. The result is negative once the sleep has run out.
    /// </summary>
    public int time_to_sleep()
    {
        System.DateTime epochStart = new System.DateTime(2000, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);
        int cur_time = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
        return timeSleep - (cur_time - startSleep);
    }

    /// <summary>
    /// Fills the sleep stat to 10000, clears the saved sleep flag and plays kitten_wake_up. Kitten
    /// 0 alone advances the day, so two kittens count one day per wake.
    /// </summary>
    public void wake_up()
    {
        if (_cameraFollow.target == head_kitten)
        {
            panel_bot.reset();
        }

        if (reference == 0)
        {
            panelDay.add_day();
        }

        if (sendInfoTuto)
        {
            tutorialScript.valid_step(11);
        }

        kittenStats.my_sleep = 10000;
        curr_state = state.wake_up;
        PlayerPrefs.SetInt("sleep" + reference, 0);

        settings.wake_up_kitten(reference);

        StartCoroutine("kitten_wake_up");
    }

    /// <summary>
    /// After 3 seconds the kitten stretches, animator layers 1 and 2 come back at full weight,
    /// emotes are turned on again, and change_state resumes 1 second later.
    /// </summary>
    IEnumerator kitten_wake_up()
    {
        sleepParticles.Stop();
        cancel_all_pos();
        yield return new WaitForSeconds(3f);
        kitten_animator.CrossFade("stretch", 0.3f);
        StartCoroutine("change_state", 1);
        kitten_animator.SetLayerWeight(1, 1.0f);
        kitten_animator.SetLayerWeight(2, 1.0f);
        kitten_emote.enabled = true;
    }

    /// <summary>
    /// Points the camera at this kitten's head and registers it as the last kitten. A sleeping
    /// kitten also updates the bottom panel. When the camera switches from the other kitten while
    /// that one walks or sleeps, the panel is reset.
    /// </summary>
    public void ask_camera_to_follow()
    {
        if (curr_state == state.go_sleep)
        {
            panel_bot.kitten_sleep(this);
        }
        else if (curr_state == state.sleep)
        {
            panel_bot.kitten_sleep(this);
            panel_bot.show_sleep_button();
        } else if (_cameraFollow.target != head_kitten)
        {
            if(settings.kitten_count >= 2)
            {
                if (other_kitten.curr_state == state.walk || other_kitten.curr_state == state.sleep)
                {
                    panel_bot.reset();
                }
            }
        }
        settings.define_last_kitten(this);
        _cameraFollow.target = head_kitten;
        _cameraFollow.follow = true;
    }


    /// <summary>
    /// Closes the 1 second double tap window opened by call_kitten.
    /// </summary>
    IEnumerator double_tap_cour()
    {
        yield return new WaitForSeconds(1f);
        double_tap = false;
    }


    /// <summary>
    /// Sets the pose state and blends toward "run" so the kitten gets up, then calls it to the
    /// owner 0.3 seconds later.
    /// </summary>
    void ask_for_stand()
    {
        StopCoroutine("change_state");
        cancel_all_action();
        curr_state = state.idle_stand;
        cancel_all_pos();
        kitten_animator.CrossFade("run", 0.3f);
        StartCoroutine("call_cat_time", 0.3f);
    }

    void ask_for_sit()
    {
        StopCoroutine("change_state");
        cancel_all_action();
        curr_state = state.idle_sit;
        cancel_all_pos();
        kitten_animator.CrossFade("run", 0.3f);
        StartCoroutine("call_cat_time", 0.3f);
    }

    /// <summary>
    /// From on_back: blends to couch, moves to the sit step after 1 second, and calls the kitten at
    /// 1.3 seconds.
    /// </summary>
    void ask_for_couch()
    {
        StopCoroutine("change_state");
        cancel_all_action();
        curr_state = state.idle_sit;
        cancel_all_pos();
        kitten_animator.CrossFade("couch", 0.3f);
        StartCoroutine(late_crossfade(1f));
        StartCoroutine(call_cat_time(1.3f));
    }

    IEnumerator late_crossfade(float time)
    {
        yield return new WaitForSeconds(time);
        Debug.Log("late_crossfade");
        move_head.active_all();
        ask_for_sit();
    }

    IEnumerator call_cat_time(float time)
    {
        yield return new WaitForSeconds(time);
        call_cat();
    }

    /// <summary>
    /// Cancels every coroutine so no pending idle change or delay takes over, then marks a kitten
    /// as with the owner through on_cam and runs to master_transform. Update's master_call block
    /// ends the run.
    /// </summary>
    void call_cat()
    {
        StopCoroutine("change_state");
        StopAllCoroutines();
        Debug.Log("call_cat()");
        on_cam = true;
        move_head.active_all();
        to_pos = master_transform;
        curr_state = state.master_call;
        kitten_emote.define_enable = false;
        run();
    }

    /// <summary>
    /// Moves the kitten only while layer 0 plays trot, walk or run, or while allow_run is set, so
    /// it stays in place during transitions. It turns toward the target on the horizontal plane
    /// with a Slerp scaled by damping, and sets a forward speed of move_speed when grounded.
    /// </summary>
    void kitten_walk()
    {
        if (kitten_animator.GetCurrentAnimatorStateInfo(0).IsName("trot") || kitten_animator.GetCurrentAnimatorStateInfo(0).IsName("walk") || kitten_animator.GetCurrentAnimatorStateInfo(0).IsName("run") || allow_run)
        {
            Vector3 targ = new Vector3(to_pos.x, transform.position.y, to_pos.z);
            Quaternion rot = Quaternion.LookRotation(targ - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * damping);

            if (calcul_fall)
            {
                StartCoroutine(calcul_if_can_fall());
            }

            
            // While running or trotting, a pending fall turns into a stumble: movement stops, the
            // state is set to idle_stand so no arrival logic runs, and restor_last_state resumes
            // the previous state after 2 seconds.
            if (kitten_animator.GetBool("run") || kitten_animator.GetBool("trot"))
            {
                if (can_fall)
                {
                    can_fall = false;
                    save_state = curr_state;
                    moveDirection = Vector3.zero;
                    curr_state = state.idle_stand;
                    if (kitten_animator.GetBool("run"))
                    {
                        kitten_animator.CrossFade("fall", 0.3f);
                    }
                    if (kitten_animator.GetBool("trot"))
                    {
                        kitten_animator.CrossFade("fall_side", 0.3f);
                    }
                    StartCoroutine("restor_last_state");
                }
                else
                {
                    if (controller.isGrounded)
                    {
                        moveDirection = Vector3.forward;
                        moveDirection = transform.TransformDirection(moveDirection);
                        moveDirection *= move_speed;
                    }
                }
            }
            else
            {
                if (controller.isGrounded)
                {
                    moveDirection = Vector3.forward;
                    moveDirection = transform.TransformDirection(moveDirection);
                    moveDirection *= move_speed;
                }
            }
        }

        Debug.DrawLine(transform.position, to_pos, Color.yellow);
    }

    /// <summary>
    /// Rolls once per second. Random.Range(1, 100) gives 1 to 99, and values 1 to 4 allow a fall,
    /// so the chance is 4 in 99 per roll.
    /// </summary>
    IEnumerator calcul_if_can_fall()
    {
        calcul_fall = false;
        yield return new WaitForSeconds(1f);
        int tmp = Random.Range(1, 100);
        if(tmp < 5)
        {
            can_fall = true;
        }
        calcul_fall = true;
    }

    IEnumerator restor_last_state()
    {
        yield return new WaitForSeconds(2f);
        curr_state = save_state;
    }

    /// <summary>
    /// Chooses the next idle behaviour after the given delay. A kitten leaving the owner gets fixed
    /// rolls (40, 0) and so walks away. A sleep stat below 100 sends it to bed instead. Otherwise
    /// action_in_action above 80 gives a linked animation for the current pose, and if not,
    /// tmp_action below 70 walks (or sits or couches from lower poses), 70 to 79 stands and 80 to
    /// 99 sits. The linked animation bools are cleared 0.3 seconds later.
    /// </summary>
    IEnumerator change_state(float timer)
    {
        can_change_state = false;
        yield return new WaitForSeconds(timer);
        bool link_action = false;
        tmp_action = Random.Range(0, 100);
        action_in_action = Random.Range(0, 100);
        moveDirection = Vector3.zero;
        // With one kitten, on_cam is cleared as soon as it goes back to idle behaviour.
        if(on_cam && settings.kitten_count == 1)
        {
            on_cam = false;
        }
        if (master_on)
        {
            HandleTouchScript.OnTouch -= training;
            master_on = false;
            tmp_action = 40;
            action_in_action = 0;
        }
        if (kittenStats.my_sleep < 100)
        {
            action_sleep();
            tmp_action = -1;
        }
        if (action_in_action > 80 && tmp_action != -1)
        {
            link_action = true;
            // The linked sit branch scratches unless the last linked action already set
            // check_double_action, in which case the kitten couches.
            if (curr_state == state.idle_sit)
            {
                if (action_in_action > 75 && !check_double_action)
                {
                    scratch();
                    check_double_action = true;
                }
                else
                {
                    action_couch();
                }
            }
            else if (curr_state == state.idle_couch)
            {
                if (action_in_action > 90 && !check_double_action)
                {
                    wash();
                    check_double_action = true;
                }
                else {
                    curr_state = state.on_back;
                    kitten_animator.SetBool("on_back", true);
                }
            }
            else if (curr_state == state.idle_stand && !check_double_action)
            {
                strech();
                check_double_action = true;
            }
            // Integer Random.Range excludes its maximum, so the next cycle comes after 3 to 8
            // seconds.
            StartCoroutine("change_state", Random.Range(3, 9));
        }
        if (!link_action && tmp_action != -1)
        {
            check_double_action = false;
            if (tmp_action < 70)
            {
                if (curr_state != state.idle_couch && curr_state != state.on_back)
                {
                    move();
                }
                else if (curr_state != state.on_back)
                {
                    action_sit();
                }
                else
                {
                    action_couch();
                }
            }
            else if (tmp_action < 80)
            {
                action_stand();
            }
            else if (tmp_action < 100)
            {
                action_sit();
            }
        }
        yield return new WaitForSeconds(.3f);
        cancel_all_action();
    }

    /// <summary>
    /// Distance test that also turns sharply near the end. Running within 1 unit, or trotting or
    /// walking within 0.8, sets damping to 10. Example: running 0.9 from the target with a limit of
    /// 0.2 sets damping to 10 but returns false.
    /// </summary>
    bool check_magnitude(Vector3 a, Vector3 b, float less_than)
    {
        Vector3 c = a - b;
        float d = c.magnitude;
        if (kitten_animator.GetBool("run") && d < 1)
        {
            damping = 10f;
        }
        if(kitten_animator.GetBool("trot") || kitten_animator.GetBool("walk"))
        {
            if (d < 0.8)
            {
                damping = 10f;
            }
        }
        if (d < less_than)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sends the kitten to a bed spot chosen as in Start, trotting, after leaving training and
    /// stopping the idle loop. Nothing happens if it is already asleep. The go_sleep arrival in
    /// Update saves the sleep.
    /// </summary>
    public void action_sleep()
    {
        if (curr_state != state.sleep)
        {
            on_cam = false;
            if (_cameraFollow.target == head_kitten)
            {
                panel_bot.kitten_sleep(this);
            }
            master_on = false;
            HandleTouchScript.OnTouch -= training;
            StopCoroutine("change_state");
            cancel_all_pos();
            move_head.idle_pos();
            if (other_kitten)
            {
                if (other_kitten.curr_state == state.sleep || other_kitten.curr_state == state.go_sleep)
                {
                    to_pos = new Vector3(2.81f, transform.position.y, 8f);
                } else
                {
                    to_pos = new Vector3(1.57f, transform.position.y, 8.96f);
                }

            }
            else
            {
                to_pos = new Vector3(2.1f, transform.position.y, 8.5f);
            }
            can_call_cat = true;
            curr_state = state.go_sleep;
            cancel_all_pos();
            trot();
            reset_cat_action();
            ask_camera_to_follow();
        }
    }

    /// <summary>
    /// Entry for the scratching post mini-game: hides the menu, zooms in and runs to the post.
    /// Arrival in go_start_scrape starts griffoirGameScript.
    /// </summary>
    public void Start_game_griffoir()
    {
        on_cam = false;
        _tweenMenuBot.SetActive(false);
        master_on = false;
        StopCoroutine("change_state");
        cancel_all_pos();
        move_head.idle_pos();
        to_pos = new Vector3(6.38f, transform.position.y, 9.34f);
        curr_state = state.go_start_scrape;
        ask_camera_to_follow();
        _cameraFollow.zoom_in();
        run();
        reset_cat_action();
    }

    /// <summary>
    /// Runs to the same post as Start_game_griffoir, but in go_scrape, so no mini-game starts.
    /// </summary>
    public void action_griffoir()
    {
        on_cam = false;
        _tweenMenuBot.SetActive(false);
        master_on = false;
        StopCoroutine("change_state");
        cancel_all_pos();
        move_head.idle_pos();
        ask_camera_to_follow();
        to_pos = new Vector3(6.38f, transform.position.y, 9.34f);
        curr_state = state.go_scrape;
        cancel_all_pos();
        run();
        reset_cat_action();
    }

    /// <summary>
    /// Entry for the litter mini-game: zooms in and runs to the litter box. Arrival in
    /// go_start_poop starts poopGameScript.
    /// </summary>
    public void Action_poop_game()
    {
        on_cam = false;
        _tweenMenuBot.SetActive(false);
        master_on = false;
        StopCoroutine("change_state");
        cancel_all_pos();
        move_head.stop_now_purr();
        move_head.idle_pos();
        to_pos = new Vector3(11.3f, transform.position.y, 7.7f);
        curr_state = state.go_start_poop;
        ask_camera_to_follow();
        _cameraFollow.zoom_in();
        run();
        reset_cat_action();
    }

    /// <summary>
    /// Runs to the litter box in go_poop. Arrival plays the timed stop_poop sequence instead of the
    /// mini-game.
    /// </summary>
    public void action_poop()
    {
        on_cam = false;
        _tweenMenuBot.SetActive(false);
        master_on = false;
        HandleTouchScript.OnTouch -= training;
        StopCoroutine("change_state");
        cancel_all_pos();
        move_head.idle_pos();
        ask_camera_to_follow();
        to_pos = new Vector3(11.3f, transform.position.y, 7.7f);
        curr_state = state.go_poop;
        cancel_all_pos();
        run();
        reset_cat_action();
    }

    /// <summary>
    /// Runs to the mirror. Arrival in go_mirror hides the menu, applies the stats and plays the
    /// mirror animation until layer 0 returns to idle.
    /// </summary>
    public void action_mirror()
    {
        on_cam = false;
        master_on = false;
        HandleTouchScript.OnTouch -= training;
        StopCoroutine("change_state");
        cancel_all_pos();
        move_head.stop_now_purr();
        move_head.idle_pos();
        ask_camera_to_follow();
        to_pos = new Vector3(9.8f, transform.position.y, 1f);
        curr_state = state.go_mirror;
        cancel_all_pos();
        run();
        reset_cat_action();
    }

    void strech()
    {
        kitten_animator.SetBool("strech", true);
    }

    void scratch()
    {
        kitten_emote.hide_emote_time(4f);
        kitten_animator.SetBool("scratch", true);
    }

    void wash()
    {
        kitten_emote.hide_emote_time(4f);
        kitten_animator.SetBool("wash", true);
    }

    /// <summary>
    /// Each pose action sets its state and animator bool after cancel_all_pos clears the others,
    /// and schedules the next change_state in 3 to 5 seconds.
    /// </summary>
    void action_sit()
    {
        curr_state = state.idle_sit;
        cancel_all_pos();
        kitten_animator.SetBool("sit", true);
        StartCoroutine("change_state", Random.Range(3, 6));
    }

    void action_couch()
    {
        curr_state = state.idle_couch;
        cancel_all_pos();
        kitten_animator.SetBool("couch", true);
        StartCoroutine("change_state", Random.Range(3, 6));
    }

    void action_stand()
    {
        curr_state = state.idle_stand;
        cancel_all_pos();
        StartCoroutine("change_state", Random.Range(3, 6));
    }

    /// <summary>
    /// Entry for the eating game: runs through the eat_vector waypoints and ends in look_eat rather
    /// than eating.
    /// </summary>
    public void Action_eat_game()
    {
        on_cam = false;
        _tweenMenuBot.SetActive(false);
        master_on = false;
        StopCoroutine("change_state");
        cancel_all_pos();
        move_head.stop_now_purr();
        move_head.idle_pos();
        to_pos = eat_vector[0];
        curr_state = state.go_look_eat;
        run();
        reset_cat_action();
    }

    /// <summary>
    /// Runs to the food bowl. Arrival in go_eat starts eating, applies hunger and other stats, and
    /// shows the menu again after 6 seconds.
    /// </summary>
    public void action_eat()
    {
        on_cam = false;
        _tweenMenuBot.SetActive(false);
        master_on = false;
        HandleTouchScript.OnTouch -= training;
        StopCoroutine("change_state");
        cancel_all_pos();
        move_head.idle_pos();
        to_pos = new Vector3(10.5f, -0.9f, -3.89f);
        curr_state = state.go_eat;
        ask_camera_to_follow();
        run();
        reset_cat_action();
    }

    /// <summary>
    /// Picks random points on the floor (x from -3.8 to 11.5, z from -2.5 to 6) until one is at
    /// least 5 units away. Then it sets the kitten trotting there in the walk state. The loop
    /// assumes the area always has such a point.
    /// </summary>
    void move()
    {
        if (curr_state != state.master_call)
        {
            move_head.idle_pos();
        }
        Vector3 random_pos = transform.position;
        Vector3 tmp = transform.position - random_pos;
        while (tmp.magnitude < 5f)
        {
            random_pos = new Vector3(Random.Range(-3.8f, 11.5f), transform.position.y, Random.Range(6.0f, -2.5f));
            tmp = transform.position - random_pos;
        }
        to_pos = random_pos;
        curr_state = state.walk;
        int random = Random.Range(0, 2);
        random = 1;
        if (random == 0)
        {
            walk();
        }
        else if (random == 1)
        {
            trot();
        }
    }

    /// <summary>
    /// After a high five the kitten goes to sleep if its sleep stat is 100 or lower.
    /// </summary>
    public void kitten_high_five()
    {
        if(kittenStats.my_sleep <= 100) {
            action_sleep();
        }
    }

    /// <summary>
    /// Stops movement and clears every pose and action animator bool, so the bool set next by the
    /// caller is the only one active. During a return from a game the high five is kept.
    /// </summary>
    void cancel_all_pos()
    {
        allow_run = false;
        moveDirection = Vector3.zero;
        master_on = false;
        if (!back_from_game)
        {
            highFiveScript.stop_high_five();
            kitten_animator.SetBool("high_five", false);
        }
        kitten_animator.SetBool("walk", false);
        kitten_animator.SetBool("master_on", false);
        kitten_animator.SetBool("run", false);
        kitten_animator.SetBool("sit", false);
        kitten_animator.SetBool("couch", false);
        kitten_animator.SetBool("trot", false);
        kitten_animator.SetBool("eat", false);
        kitten_animator.SetBool("on_back", false);
        kitten_animator.SetBool("hit_back_foot", false);
        kitten_animator.SetBool("scrape", false);
        kitten_animator.SetBool("griffoir", false);
        kitten_animator.SetBool("eat", false);
        kitten_animator.SetBool("sleep", false);
        kitten_animator.SetBool("poop", false);
        kitten_animator.SetBool("strech", false);
        kitten_animator.SetBool("scratch", false);
        kitten_animator.SetBool("wash", false);
    }

    void cancel_all_action()
    {
        kitten_animator.SetBool("strech", false);
        kitten_animator.SetBool("scratch", false);
        kitten_animator.SetBool("wash", false);

    }

    /// <summary>
    /// walk, trot and run each clear the other flags first and set a speed and turn rate: 0.6 /
    /// 0.5, 1.6 / 1 and 5 / 4. check_magnitude raises the turn rate to 10 near the target.
    /// </summary>
    void walk()
    {
        cancel_all_pos();
        kitten_animator.SetBool("walk", true);
        move_speed = 0.6f;
        damping = 0.5f;
    }

    void trot()
    {
        cancel_all_pos();
        kitten_animator.SetBool("trot", true);
        move_speed = 1.6f;
        damping = 1f;
    }

    void run()
    {
        cancel_all_pos();
        kitten_animator.SetBool("run", true);
        move_speed = 5f;
        damping = 4f;
    }

    /// <summary>
    /// Lets the kitten be called again after the delay, for example 7 seconds after it leaves the
    /// owner in stand_up.
    /// </summary>
    IEnumerator can_call_cat_cour(float timer)
    {
        yield return new WaitForSeconds(timer);
        can_call_cat = true;
    }

    public int get_reference()
    {
        return reference;
    }

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Pushes objects tagged "quille" sideways with a force of 100 times the horizontal
        // direction of movement.
        Rigidbody body = hit.collider.attachedRigidbody;

        // only non-kinematic rigidbodies tagged "quille"
        if (body == null || body.isKinematic || body.tag != "quille")
            return;

        // We dont want to push objects below us
        if (hit.moveDirection.y < -0.3)
            return;

        // Calculate push direction from move direction,
        // we only push objects to the sides never up and down
        Vector3 pushDir = new Vector3(hit.moveDirection.x, 0, hit.moveDirection.z);

        // Apply the push
        body.AddForce(100 * pushDir);
        // BroadcastMessage calls a "touch" method on the pushed object and on its children.
        body.BroadcastMessage("touch");
    }
}
