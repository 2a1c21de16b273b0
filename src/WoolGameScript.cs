/*
 * Runs a timed minigame in which wool balls are thrown one at a time and clearing a level adds
 * progress toward up to three stars. Start_game resets counters and shows the play panels. Each
 * cast uses one ball, and each Next_level refills the stock, raises the progress bar and awards
 * any star whose threshold it crosses. Once the stock hits zero, late_panel_timer waits 4 seconds
 * and then shows a countdown that Update drains. If it empties, Game_over runs late_end once,
 * which restores the menu panels and reports the stars. buy_wool or Add_tin_can_down can interrupt
 * that path.
 */
using UnityEngine;
using System.Collections;

public class WoolGameScript : MonoBehaviour {
		public PanelBotScript panel_bot;
		public GameObject panel_top;
		public GameObject panel_tutorial;
		public GameObject panel_wool;
		public GameObject[] all_progress;
		public UISlider[] all_slider;
		public UISprite[] all_sprite_stars;
		public ParticleSystem[] all_particles;
		public StarsScript[] all_stars;
		public AudioClip star_sound;
		public AudioClip applause_sound;
		public GameObject inside_panel;
		public GameObject prefab_wool;
		public GameObject ground;
		public GameObject[] all_level;
		public float speed_slider = 2f;
		public UILabel label_nbr_wool;
		public UILabel label_nbr_gold;
		public GameObject panel_timer;
		public UISprite circle_timer;
		public PanelNoMoneyScript panelNoMoney;
		public UILabel level_wool;
		public TweenAlpha tweenAlphaLevel;
		/// <summary>
		/// Denominator suffix for the wool counter label, kept in step with each refill so the
		/// label reads as remaining over the last refill size.
		/// </summary>
		private string max_wool;
		private int gold_win;
		private UISlider progress_bar;
		private GameSettingsScript settings;
		private bool isPlaying;
		private bool end;
		/// <summary>
		/// Fixed pool of four ball instances made in Awake and reused for the whole session instead
		/// of being instantiated per throw.
		/// </summary>
		private GameObject[] all_wool;
		/// <summary>
		/// Index of the ball that refresh_wool re-shows next. It is 0 only before the first cast of
		/// a game; afterwards cast cycles it through 1 to 3.
		/// </summary>
		private int pos_wool;
		private int level_game;
		private int wool_left;
		private int count_wool;
		private int game_level = 2;
		private float startTime;
		private KittenControllerScript kitten_script;
		private BallScript ballScript;
		private Transform ballTransform;

		/// <summary>
		/// Builds the ball pool hidden under this object and caches the BallScript and Transform of
		/// ball 0, which cast later hands to the kitten.
		/// </summary>
		void Awake () {
				settings = GameObject.Find ("_GameSettings").GetComponent<GameSettingsScript> ();
				all_wool = new GameObject[4];
				for (int i = 0; i < all_wool.Length; i++) {
						all_wool[i] = Instantiate (prefab_wool) as GameObject;
						all_wool[i].transform.parent = transform;
						all_wool[i].SetActive (false);
						if (i == 0) {
								ballScript = all_wool[i].GetComponent <BallScript>();
								ballTransform = all_wool[i].transform;
						}
				}
		}

		void Start () {
				
		}

		void Update () {
				// The countdown only advances while a game is running and the timer panel is
				// visible, so hiding the panel in buy_wool or button_back stops it.
				if (isPlaying && panel_timer.activeInHierarchy) {
						// Mathf.Lerp clamps its factor to 0..1, so the fill falls from 1 to
						// exactly 0 after 1 / 0.35, about 2.86 seconds from startTime. This makes
						// the equality test below reachable.
						circle_timer.fillAmount = Mathf.Lerp (1, 0, 0.35f*(Time.time-startTime));
						if (circle_timer.fillAmount == 0) {
								panel_timer.SetActive (false);
								Game_over ();
						}
				}
		}

		public void Pre_start () {
				
		}

		/// <summary>
		/// Resets all per-game state and stores the kitten that cast will link to ball 0. It must
		/// run before cast or Next_level, which rely on progress_bar and kitten_script set here.
		/// </summary>
		public void Start_game (KittenControllerScript kitten) {
				kitten_script = kitten;
				isPlaying = true;
				end = false;
				pos_wool = 0;
				count_wool = 0;
				gold_win = 0;
				all_wool[pos_wool].SetActive (true);
				// level
				if (settings.get_item_active (GameSettingsScript.items.wool) == 0) {
						game_level = 0;
				} 
				if (settings.get_item_active (GameSettingsScript.items.wool) == 1) {
						game_level = 1;
				} 
				if (settings.get_item_active (GameSettingsScript.items.wool) == 2) {
						game_level = 2;
				} 
				if (settings.get_item_active (GameSettingsScript.items.wool) == 13) {
						game_level = 2;
				}
				game_level = 2;
				// game_level selects which progress bar, slider and star set are used for the rest
				// of the game, and the step size in Next_level.
				all_progress [game_level].SetActive (true);
				progress_bar = all_slider [game_level];
				progress_bar.value = 0;
				all_stars [0].gameObject.SetActive (true);
				all_stars [1].gameObject.SetActive (true);
				all_stars [2].gameObject.SetActive (true);

				NGUITools.SetActive (inside_panel, true);
				NGUITools.SetActive (panel_wool, true);
				NGUITools.SetActive (panel_bot.gameObject, false);
				NGUITools.SetActive (panel_top, false);
				NGUITools.SetActive (panel_tutorial, false);
				
				all_sprite_stars [0].spriteName = "star_empty";
				all_sprite_stars [1].spriteName = "star_empty";
				all_sprite_stars [2].spriteName = "star_empty";
				ground.SetActive (true);
				level_game = 0;
				all_level [level_game].SetActive (true);
				// A new game opens with four balls; later refills in Next_level give three or two.
				wool_left = 4;
				max_wool = "/4";
				label_nbr_wool.text = wool_left + max_wool;
				if (game_level == 0) {
						all_stars [0].gameObject.SetActive (true);
						all_stars [1].gameObject.SetActive (false);
						all_stars [2].gameObject.SetActive (false);
				} else if (game_level == 1) {
						all_stars [0].gameObject.SetActive (true);
						all_stars [1].gameObject.SetActive (true);
						all_stars [2].gameObject.SetActive (false);
				} else if (game_level == 2 || game_level ==3) {
						all_stars [0].gameObject.SetActive (true);
						all_stars [1].gameObject.SetActive (true);
						all_stars [2].gameObject.SetActive (true);
				}
				label_nbr_gold.text = 0 + ""; 
				label_nbr_wool.text = wool_left + max_wool;
				level_wool.text = "1/60";
				tweenAlphaLevel.PlayForward ();
		}

		/// <summary>
		/// The end flag makes repeated calls start late_end only once per game.
		/// </summary>
		void Game_over () { // call your kitten before end of timer!
				if (!end) {
						StartCoroutine ("late_end");
				}
				end = true;
		}

		/// <summary>
		/// Waits 1.5 seconds so the last throw can play out, then tears down the play scene and
		/// shows the result for each enabled star.
		/// </summary>
		IEnumerator late_end () {
				yield return new WaitForSeconds (1.5f);
				for (int i = 0; i < all_wool.Length; i++) {
						all_wool[i].SetActive (false);
				}
				for (int i = 0; i < all_level.Length; i++) {
						all_level[i].SetActive (false);
				}
				// Comment suffix 'destroy by himself' is kept as written.
				ballScript.can_disable = true; // = destroy by himself if hit borders.
				NGUITools.SetActive (inside_panel, false);
				NGUITools.SetActive (panel_bot.gameObject, true);
				NGUITools.SetActive (panel_top, true);

				panel_tutorial.SetActive (true);

				all_progress [game_level].SetActive (false);
				ground.SetActive (false);
				// Hands the gold earned this game, one per cleared level, to HandleTouchScript.
				HandleTouchScript.bonus_gold_game = gold_win;
				// A star counts as earned only if its sprite was switched to star_full in
				// Next_level. Enabled but unfilled stars are hidden instead.
				if (all_sprite_stars [0].enabled && all_sprite_stars [0].spriteName == "star_full") {
						GoogleAnalytics.Client.SendEventHit("Games", "wool", "1 star"  , 1);
						all_stars [0].activate ();
				} else if (all_sprite_stars [0].enabled) {
						GoogleAnalytics.Client.SendEventHit("Games", "wool", "0 star"  , 1);
						all_stars [0].Hide ();
				}
				if (all_sprite_stars [1].enabled && all_sprite_stars [1].spriteName == "star_full") {
						GoogleAnalytics.Client.SendEventHit("Games", "wool", "2 stars"  , 1);
						all_stars [1].activate ();
				} else if (all_sprite_stars [1].enabled) {
						all_stars [1].Hide ();
				}
				if (all_sprite_stars [2].enabled && all_sprite_stars [2].spriteName == "star_full") {
						if (!PanelInAppScript.amazon) {
								GoogleServiceScript.valid_achievement (GoogleServiceScript.achievements.ball_of_wool);
						}
						GoogleAnalytics.Client.SendEventHit("Games", "wool", "3 stars"  , 1);
						all_stars [2].activate ();
				} else if (all_sprite_stars [2].enabled) {
						all_stars [2].Hide ();
				}
		}

		/// <summary>
		/// Called when a level is cleared. It refills the ball stock, pays one gold, shows the next
		/// level and advances the star progress.
		/// </summary>
		public void Next_level () {
				// The refill size depends on progress before this call's increment. With the 0.1
				// step, the first three clears give 3 balls, and from the fourth clear on (value
				// 0.3 at the check) the refill is 2.
				if (progress_bar.value >= 0.33f) {
						wool_left = 2;
						max_wool = "/2";
						label_nbr_wool.text = wool_left + max_wool;
				} else {
						wool_left = 3;
						max_wool = "/3";
						label_nbr_wool.text = wool_left + max_wool;
				}
				gold_win++;
				label_nbr_gold.text = gold_win + ""; 
				StartCoroutine (refresh_wool ());
				level_game ++;
				level_wool.text = (level_game+1) + "/60";
				tweenAlphaLevel.ResetToBeginning ();
				tweenAlphaLevel.PlayForward ();
				int level_shown = level_game;
				// After the last prepared level, level indices are drawn at random from all_level,
				// while the label keeps counting past it.
				if (level_game >= all_level.Length) {
						level_shown = Random.Range (0, all_level.Length);
				}
				all_level[level_shown].SetActive (true);
				
				if (game_level == 0) {
						progress_bar.value += 0.2f;
						if (progress_bar.value >= 1 && all_sprite_stars [0].spriteName != "star_full") {
								all_particles[0].Play ();
								all_sprite_stars [0].spriteName = "star_full";
								AudioSource.PlayClipAtPoint (star_sound , Vector3.zero);
								settings.star += 1;
								TaskScript.valid_task (TaskScript.list_task.wool_1_star);
						}
				}
				if (game_level == 1) {
						progress_bar.value += 0.14f;
						if (progress_bar.value >= 0.5f && all_sprite_stars [0].spriteName != "star_full") {
								all_particles[0].Play ();
								all_sprite_stars [0].spriteName = "star_full";
								AudioSource.PlayClipAtPoint (star_sound , Vector3.zero);
								settings.star += 1;
								TaskScript.valid_task (TaskScript.list_task.wool_1_star);
						}
						if (progress_bar.value >= 1 && all_sprite_stars [1].spriteName != "star_full") {
								all_particles[1].Play ();
								all_sprite_stars [1].spriteName = "star_full";
								AudioSource.PlayClipAtPoint (star_sound , Vector3.zero);
								settings.star += 1;
								TaskScript.valid_task (TaskScript.list_task.wool_2_star);
						}
				}
				// At 0.1 per clear, the fourth clear brings the bar to about 0.4 and fills star
				// one. The seventh clear (about 0.7) fills star two, and around the tenth clear
				// the bar is full and fills star three.
				if (game_level == 2 || game_level == 3) {
						progress_bar.value += 0.1f;
						// The star_full check awards each star, its sound, settings.star point and
						// task once per game. Start_game resets the sprites to star_empty.
						if (progress_bar.value >= 0.33f && all_sprite_stars [0].spriteName != "star_full") {
								all_particles[0].Play ();
								all_sprite_stars [0].spriteName = "star_full";
								AudioSource.PlayClipAtPoint (star_sound , Vector3.zero);
								settings.star += 1;
								TaskScript.valid_task (TaskScript.list_task.wool_1_star);
						}
						if (progress_bar.value >= 0.66f && all_sprite_stars [1].spriteName != "star_full") {
								all_particles[1].Play ();
								all_sprite_stars [1].spriteName = "star_full";
								AudioSource.PlayClipAtPoint (star_sound , Vector3.zero);
								settings.star += 1;
								TaskScript.valid_task (TaskScript.list_task.wool_2_star);
						}
						if (progress_bar.value >= 1 && all_sprite_stars [2].spriteName != "star_full") {
								all_particles[2].Play ();
								all_sprite_stars [2].spriteName = "star_full";
								AudioSource.PlayClipAtPoint (star_sound , Vector3.zero);
								settings.star ++;
								TaskScript.valid_task (TaskScript.list_task.wool_3_star);
						}
				}
				
		}

		/// <summary>
		/// Aborts the game from any point, hides every play object and panel including the timer,
		/// and lets panel_bot cancel the session. Clearing isPlaying stops both Update and cast.
		/// </summary>
		public void button_back () { // back to main panel.
				for (int i = 0; i < all_wool.Length; i++) {
						all_wool[i].SetActive (false);
				}
				for (int i = 0; i < all_level.Length; i++) {
						all_level[i].SetActive (false);
				}
				ground.SetActive (false);
				NGUITools.SetActive (inside_panel, false);
				NGUITools.SetActive (panel_bot.gameObject, true);
				NGUITools.SetActive (panel_top, true);
				NGUITools.SetActive (panel_tutorial, true);
				NGUITools.SetActive (panel_wool, false);
				NGUITools.SetActive (panel_timer, false);
				panel_bot.Cancel_game ();
				isPlaying = false;
		}

		/// <summary>
		/// Restarts the 4 second delay before the countdown, but only when no balls are left.
		/// </summary>
		public void Add_tin_can_down () { // call when to authorized x sec wool to "countdown"
				if (wool_left == 0) {
						// The coroutine is stopped and started by name because StopCoroutine with
						// a string only affects coroutines started with that same string.
						StopCoroutine ("late_panel_timer");
						StartCoroutine ("late_panel_timer");
				}
		}

		/// <summary>
		/// Spends 2 emeralds for two more balls. Hiding the timer halts the countdown in Update,
		/// and any later countdown needs a fresh late_panel_timer from cast. Without enough
		/// emeralds it opens the in-app panel instead.
		/// </summary>
		public void buy_wool () { // buy wool
				if (settings.emerald >= 2) {
						settings.emerald -= 2;
						panel_timer.SetActive (false);
						wool_left += 2;
						max_wool = "/2";
						label_nbr_wool.text = wool_left + max_wool;
						StartCoroutine (refresh_wool ());
						GoogleAnalytics.Client.SendEventHit("Emerald", "timer", "wool" , 2);
				} else {
						panel_bot.in_app_panel_toggle ();
				}
		}

		public void cast () {
				if (isPlaying) {
						// On the first throw of a game, ball 0 is linked to the kitten. Later
						// throws only cycle the other pool entries.
						if (pos_wool == 0) {
								kitten_script.wool_script = ballScript;
								kitten_script.wool = ballTransform;
								ballScript.Kitten_whool (kitten_script);
						}
						count_wool ++;
						pos_wool ++;
						// Wraps to 1, not 0, so the sequence after the first throw is 1, 2, 3, 1,
						// and so on.
						if (pos_wool >= all_wool.Length) {
								pos_wool = 1;
						}
						wool_left --;
						label_nbr_wool.text = wool_left + max_wool;
						if (wool_left > 0) {
								StartCoroutine (refresh_wool ());
						} else {
								// When the last ball is thrown and no countdown is showing, the
								// countdown is scheduled rather than started at once.
								if (!panel_timer.activeInHierarchy) {
										StopCoroutine ("late_panel_timer");
										StartCoroutine ("late_panel_timer");
								}
						}
				}
		}

		/// <summary>
		/// Shows the countdown 4 seconds later only if the game has not ended and no balls were
		/// added meanwhile. It sets startTime here so Update measures from the moment the panel
		/// appears.
		/// </summary>
		IEnumerator late_panel_timer () {
				yield return new WaitForSeconds (4f);
				if (!end && wool_left == 0) {
						startTime = Time.time;
						panel_timer.SetActive (true);
				}
		}

		/// <summary>
		/// Hides and re-shows the ball at pos_wool 0.1 seconds later. pos_wool is read again after
		/// the wait, so a cast within that window re-shows the newer index.
		/// </summary>
		IEnumerator refresh_wool () {
				all_wool[pos_wool].SetActive (false);
				yield return new WaitForSeconds (0.1f);
				all_wool[pos_wool].SetActive (true);
		}
}
