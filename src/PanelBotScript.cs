/*
 * Bottom action panel of the pet scene. Its buttons spend the food, poop, wool and laser counters
 * in settings, start the matching mini-game, tell the chosen kitten to act and slide the panel
 * away. Every kitten action first goes through define_kitten, which picks the target and can
 * refuse. Scene changes all follow one pattern: a loading flag blocks repeat presses, and a
 * coroutine fades out through FadingScript, waits the returned time, then loads the level. The
 * panel also swaps the progress and games sub-views and opens the empty-stock and in-app popups.
 */
using UnityEngine;
using System.Collections;

public class PanelBotScript : MonoBehaviour 
{
	private PanelLockScript panelLockScript;
	public ActiveWoolScript wool;
	public LaserScript laser;
	public CameraFollowScript camera_follow;
	/// <summary>
	/// Index 0 is the normal action button and index 1 the sleep button. kitten_sleep,
	/// show_sleep_button and reset switch between them, so the array needs at least two entries.
	/// </summary>
	public GameObject[]  button_action;
	
	public PanelSleepScript panel_sleep;
	public UILabel nbrWoolLabel;
	public UILabel nbrLaserLabel;
	public UILabel nbrEatLabel;
	public UILabel nbrPoopLabel;
	public UILabel labelEmpty;
	public TweenScale tweenScaleEmpty;
	public bool up;
	public UILabel label_nbr_kitten;
	public GameObject button_settings;
	public TweenScale tweenScalePanelInApp;
	public TweenScale tweenScalePanelInAppGold;
	public TweenScale tweenPanelClose;
	public CountStarsScript count_stars;
	
	public GameObject all_progress;
	public GameObject all_games;
	public PanelManagerScript panelManager;
	public GameObject arrow_tuto;
	
	
	private WoolGameScript woolGameScript;
	private PoopGameScript poopGameScript;
	private FoodGameScript foodGameScript;
	private GriffoirGameScript griffoirGameScript;
	private LaserGameScript laserGameScript;
	private TweenPosition tween;
	private KittenControllerScript kitten_script;
	private GameSettingsScript settings;
	
	/// <summary>
	/// Kitten that last reported falling asleep. kitten_panel_sleep reads it, so kitten_sleep must
	/// run before that button is used.
	/// </summary>
	private KittenControllerScript last_kitten;

	/// <summary>
	/// Set when a scene-change coroutine starts. While it is true, the launch methods that change
	/// scene ignore further presses.
	/// </summary>
	private bool loading;
	
	private FadingScript fadingScript;
	
	/// <summary>
	/// The mini-game and lock scripts are found by exact GameObject name, so renaming any of those
	/// objects makes GetComponent fail here. Physics.gravity is a global setting that outlives
	/// scenes, so it is set back to standard downward gravity whenever this panel wakes.
	/// </summary>
	void Awake () 
	{
		settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();	
		foodGameScript =  GameObject.Find("MiniGames").GetComponent<FoodGameScript>();	
		poopGameScript =  GameObject.Find("Poop_game").GetComponent<PoopGameScript>();	
		griffoirGameScript =  GameObject.Find("Griffoir_game").GetComponent<GriffoirGameScript>();	
		laserGameScript =  GameObject.Find("Laser_game").GetComponent<LaserGameScript>();
		woolGameScript =  GameObject.Find("Wool_game").GetComponent<WoolGameScript>();
		panelLockScript =  GameObject.Find("Panel_lock").GetComponent<PanelLockScript>();
		tween = GetComponent<TweenPosition>();
		fadingScript = GetComponent<FadingScript>();
		Physics.gravity = new Vector3(0,-9.81f,0);
	}
	
	void Start () 
	{
		// Shows the kitten count out of two, e.g. a count of 1 displays "1/2".
		label_nbr_kitten.text = settings.kitten_count + "/2";
	}
	
	void Update () 
	{
		// L wipes every saved PlayerPrefs key, and Escape toggles the close panel.
		if(Input.GetKeyDown(KeyCode.L))
		{
			PlayerPrefs.DeleteAll();
		}
		
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            tweenPanelClose.Toggle();
        }
	}
	
	public void OnEnable()
	{
		count_stars.Refresh();
		nbrEatLabel.text =  "" + settings.nbr_food;
		nbrPoopLabel.text =  "" + settings.nbr_poop;
		
		// Each time the panel reappears, the counters are redrawn. If the games sub-view was left
		// open, it falls back to the progress view.
		if(all_games.activeInHierarchy)
		{
			all_progress.SetActive(true);
			all_games.SetActive(false);
		}
	}
	
	public void OnDisable()
	{
		if(arrow_tuto)
		{
			arrow_tuto.SetActive(false);
		}
	}
	
	public void toggle()
	{
		tween.Toggle();
	}
	
	public void toggle_panel()
	{
		tween.PlayReverse();
	}

	/// <summary>
	/// A selected kitten wins even if it is asleep. Otherwise the first kitten is used, then the
	/// second, each only if it is neither sleeping nor going to sleep. Returns false when none
	/// qualifies, and kitten_script then keeps its previous value, so callers must check the
	/// result.
	/// </summary>
	private bool define_kitten()
	{
		if(settings.kitten_selected)
		{
			kitten_script = settings.kitten_selected;
		} else if(GameSettingsScript.first_kitten.curr_state != KittenControllerScript.state.sleep
					&& GameSettingsScript.first_kitten.curr_state != KittenControllerScript.state.go_sleep)
		{
			kitten_script = GameSettingsScript.first_kitten;
		} else if(GameSettingsScript.second_kitten.curr_state != KittenControllerScript.state.sleep
					&& GameSettingsScript.second_kitten.curr_state != KittenControllerScript.state.go_sleep)
		{
			kitten_script = GameSettingsScript.second_kitten;
		} else
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Same as Cancel_game(0): forwards a win level of zero, then restores the default buttons.
	/// </summary>
	public void Cancel_game()
	{
		if(define_kitten())
		{
			kitten_script.cancel_game(0);
			reset();
		}
	}

	public void Cancel_game(int level_of_win)
	{
		
		Debug.Log("call: cancel_game - level_of_win: " + level_of_win);
		if(define_kitten())
		{
			kitten_script.cancel_game(level_of_win);
			reset();
		}
	}
	
	public void ask_pet_eat()
	{
		// The stock test comes first, so define_kitten runs only when food is left. With food but
		// no available kitten, neither branch runs and nothing is spent. With nbr_food at 0, other
		// panels close and the empty popup shows localized string 27.
		if(settings.nbr_food > 0 && define_kitten())
		{
			settings.nbr_food--;
			foodGameScript.Start_game();
			kitten_script.Action_eat_game();
			toggle_panel();
			GoogleAnalytics.Client.SendEventHit("Action", "eat", "ask", 1);
		} else if(settings.nbr_food <= 0)
		{
			labelEmpty.text = "" + LanguageScript.get_string(27);
			panelManager.CloseAll();
			tweenScaleEmpty.PlayForward();
		}
	}
	
	public void Game_food_finish()
	{
		if(define_kitten())
		{
			kitten_script.action_eat();
			toggle_panel();
		}
	}
	
	public void ask_pet_poop_game()
	{
		// Same shape as ask_pet_eat, using nbr_poop and string 28.
		if(settings.nbr_poop > 0 && define_kitten())
		{
			settings.nbr_poop--;
			poopGameScript.Pre_start();
			kitten_script.Action_poop_game();
			toggle_panel();
			GoogleAnalytics.Client.SendEventHit("Action", "poop", "ask", 1);
		} else if(settings.nbr_poop <= 0)
		{
			labelEmpty.text = LanguageScript.get_string(28);
			panelManager.CloseAll();
			tweenScaleEmpty.PlayForward();
		}
	}

	public void ask_pet_poop()
	{
		if(define_kitten())
		{
			kitten_script.action_poop();	
			toggle_panel();
		}
	}
	
	public void ask_pet_griffoir()
	{
		if(PlayerPrefs.GetInt("nbr_day", 1) < 0)
		{
			panelLockScript.define_item(3, PanelLockScript.items_lock.griffoir);
			return;
		}
		
		// Needs an object tagged kitten in the scene as well as an available kitten.
		if(GameObject.FindWithTag("kitten") && define_kitten())
		{
			griffoirGameScript.Pre_start();
			kitten_script.Start_game_griffoir();
			toggle_panel();
			GoogleAnalytics.Client.SendEventHit("Action", "griffoir", "ask", 1);
		}
	}
	
	public void stop_scrape()
	{
		if(GameObject.FindWithTag("kitten")  && define_kitten())
		{
			kitten_script.griffoir_game_over();
		}
	}
	
	public void ask_pet_scrape()
	{
		if(GameObject.FindWithTag("kitten")  && define_kitten())
		{
			kitten_script.kitten_scrape_now();
		}
	}
	
	public void kitten_sleep(KittenControllerScript kitten_controller)
	{
		// A non-zero local y means the panel is out of its resting position, so it is played back.
		// The action button then stays hidden until reset or show_sleep_button runs.
		if(transform.localPosition.y != 0)
		{
			toggle_panel();
		}
	
		last_kitten = kitten_controller;
		button_action[0].SetActive(false);
	}
	
	public void show_sleep_button()
	{
		button_action[0].SetActive(false);
		button_action[1].SetActive(true);
	}
	
	public void reset()
	{
		Debug.Log("RESET PANEL");
		button_action[0].SetActive(true);
		button_action[1].SetActive(false);
		all_games.SetActive(false);
	}
	
	/// <summary>
	/// Passes last_kitten and its time_to_sleep to the sleep panel.
	/// </summary>
	public void kitten_panel_sleep()
	{
		panel_sleep.toggle(last_kitten, last_kitten.time_to_sleep());
		GoogleAnalytics.Client.SendEventHit("Panel", "sleep", "interface", 1);
	}

	public void Show_games()
	{
			nbrWoolLabel.text =  "" + settings.nbr_wool;
			nbrLaserLabel.text =  "" + settings.nbr_laser;
			
			all_progress.SetActive(false);
			all_games.SetActive(true);
	}

	
	public void Hide_games()
	{
			all_progress.SetActive(true);
			all_games.SetActive(false);
	}
	
	public void ask_pet_mirror()
	{
		// Before day 10, the lock panel is shown with 10 as the unlock day and the mirror action
		// does not start.
		if(PlayerPrefs.GetInt("nbr_day", 1) < 10)
		{
			panelLockScript.define_item(10, PanelLockScript.items_lock.mirroir);
			return;
		}
		
		if(GameObject.FindWithTag("kitten") && define_kitten())
		{
			TaskScript.valid_task(TaskScript.list_task.play_mirror);
			kitten_script.action_mirror();
			toggle_panel();
			GoogleAnalytics.Client.SendEventHit("Action", "mirror", "ask", 1);
		}
	}
	
	public void ask_pet_sleep()
	{
		if(GameObject.FindWithTag("kitten") && define_kitten())
		{
			kitten_script.action_sleep();
			toggle_panel();
			GoogleAnalytics.Client.SendEventHit("Action", "sleep", "ask", 1);
		}
	}
	
	public void launch_laser_game()
	{
		if(PlayerPrefs.GetInt("nbr_day", 1) < 0)
		{
			panelLockScript.define_item(2, PanelLockScript.items_lock.laser);
			return;
		}
		
		// Spends one laser, hands the kitten to the laser, stops camera following and activates
		// the laser object. An empty stock shows string 29 instead.
		if(settings.nbr_laser > 0 && define_kitten())
		{
			settings.nbr_laser--;
			laserGameScript.Start_game();
			laser.define_kitten(kitten_script);
			
			camera_follow.follow = false;
			laser.gameObject.SetActive(true);
			
			toggle_panel();
			GoogleAnalytics.Client.SendEventHit("Action", "laser", "ask", 1);
		} else if(settings.nbr_laser <= 0)
		{
			labelEmpty.text = LanguageScript.get_string(29);
			panelManager.CloseAll();
			tweenScaleEmpty.PlayForward();
		}
	}
	
	public void launch_wool_game()
	{
		// Same pattern as the laser: spends one wool, stops camera following and starts the wool
		// game with the chosen kitten. An empty stock shows string 30.
		if(settings.nbr_wool > 0 && define_kitten())
		{
			settings.nbr_wool--;
			camera_follow.follow = false;
			woolGameScript.Start_game(kitten_script);
			toggle_panel();
			GoogleAnalytics.Client.SendEventHit("Action", "wool", "ask", 1);
		} else if(settings.nbr_wool <= 0)
		{
			labelEmpty.text = LanguageScript.get_string(30);
			panelManager.CloseAll();
			tweenScaleEmpty.PlayForward();
		}
	}
	
	public void launch_slot_machine()
	{
		if(!loading)
		{
			GoogleAnalytics.Client.SendEventHit("Scene", "slot machine", "view", 1);
			loading = true;
			StartCoroutine(launch_slot_machine_cour());
		}
	}
	
	/// <summary>
	/// BeginFade returns the fade length, so waiting that long loads the scene only once the fade
	/// has run.
	/// </summary>
	IEnumerator launch_slot_machine_cour()
	{
		float fadeTime = fadingScript.BeginFade(1);		
		yield return new WaitForSeconds(fadeTime);
		Application.LoadLevel("slot_machine_level_new");
	}
	
	public void launch_whool_game()
	{
	}
	
	public void launch_shop_new()
	{
		if(!loading)
		{
			loading = true;
			TaskScript.valid_task(TaskScript.list_task.visit_outfit);
			StartCoroutine(launch_shop_cour_new());
		}
	}
	
	IEnumerator launch_shop_cour_new()
	{
		float fadeTime = fadingScript.BeginFade(1);		
		yield return new WaitForSeconds(fadeTime);
		Application.LoadLevel("shop_new");
		GoogleAnalytics.Client.SendEventHit("Scene", "shop stuff", "view", 1);
	}
	
	public void launch_shop()
	{
		if(!loading)
		{
			loading = true;
			TaskScript.valid_task(TaskScript.list_task.visit_outfit);
			StartCoroutine(launch_shop_cour());
			GoogleAnalytics.Client.SendEventHit("Scene", "slot machine", "view", 1);
		}
	}	
	
	IEnumerator launch_shop_cour()
	{
		float fadeTime = fadingScript.BeginFade(1);		
		yield return new WaitForSeconds(fadeTime);
		Application.LoadLevel("shop");
		GoogleAnalytics.Client.SendEventHit("Scene", "shop stuff", "view", 1);
	}

	public void launch_shop_items()
	{
		if(!loading)
		{
			loading = true;
			StartCoroutine(launch_shop_items_cour());
			GoogleAnalytics.Client.SendEventHit("Scene", "shop food", "view", 1);
		}
	}
	
	IEnumerator launch_shop_items_cour()
	{
		float fadeTime = fadingScript.BeginFade(1);		
		yield return new WaitForSeconds(fadeTime);
		Application.LoadLevel("shop_items");
	}
	
	public void launch_bathroom()
	{
		if(!loading)
		{
			loading = true;
			StartCoroutine(launch_bathroom_cour());
			GoogleAnalytics.Client.SendEventHit("Scene", "bathroom", "view", 1);
		}
	}
	
	IEnumerator launch_bathroom_cour()
	{
		float fadeTime = fadingScript.BeginFade(1);		
		yield return new WaitForSeconds(fadeTime);
		Application.LoadLevel("bathroom");
	}
	
	public void close_empty_panel()
	{
		tweenScaleEmpty.PlayReverse();
	}
	
	public void launch_shop_kitten()
	{
		if(!loading)
		{
			StartCoroutine(go_kitten_shop_cour());
		}
	}
	
	/// <summary>
	/// loading is set inside the coroutine, but StartCoroutine runs the body up to its first yield
	/// immediately, so the flag is already true when launch_shop_kitten returns.
	/// </summary>
	IEnumerator go_kitten_shop_cour()
	{
		loading = true;
		float fadeTime = fadingScript.BeginFade(1);		
		yield return new WaitForSeconds(fadeTime);
		TaskScript.valid_task(TaskScript.list_task.visit_pet_store);
		GoogleAnalytics.Client.SendEventHit("Scene", "shop kitten", "view", 1);
		Application.LoadLevel("shop_kitten");
	}

	public void change_state_button_settings()
	{
	}
	
	public void in_app_panel_toggle()
	{
		bool up = false;
		
		// A scale above zero on x counts as showing. In that case only CloseAll runs. Otherwise
		// CloseAll runs first and Toggle then plays this popup.
		if(tweenScalePanelInApp.transform.localScale.x > 0)
		{
			up = true;
		}
		
		panelManager.CloseAll();

		if(!up)
		{
			tweenScalePanelInApp.Toggle();
		}
		
		GoogleAnalytics.Client.SendEventHit("Panel", "in app", "toggle", 1);
	}
	
	/// <summary>
	/// Same logic as in_app_panel_toggle, applied to the gold popup, and it sends the same
	/// analytics event.
	/// </summary>
	public void in_app_panel_gold_toggle()
	{
		bool up = false;
		
		if(tweenScalePanelInAppGold.transform.localScale.x > 0)
		{
			up = true;
		}
		
		panelManager.CloseAll();

		if(!up)
		{
			tweenScalePanelInAppGold.Toggle();
		}
		
		GoogleAnalytics.Client.SendEventHit("Panel", "in app", "toggle", 1);
	}
	
}
