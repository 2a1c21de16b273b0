/*
 * Runs a cosmetics shop for one or two kittens across five categories (helmets, jewels, necks,
 * glasses, eyes), with one item on show at a time. Awake loads the current day and the item
 * objects, and Refresh reads from PlayerPrefs what the selected kitten owns and wears. Each
 * Change_* method points the shared curr_* arrays and pos at one category, then calls
 * Check_available. Check_available shows an owned item as worn, a day-reached item with a gold
 * price, or a later item as locked. Buy pays in gold, or opens an emerald unlock panel when the
 * day has not been reached. Switching kitten reloads ownership and redraws the same category.
 */
using UnityEngine;
using System.Collections;

public class PanelShopNewScript : MonoBehaviour {

	public UILabel price_label;

	public GameObject unlocked;
	public GameObject button_buy;
	public GameObject locked;
	public UILabel day_locked;

	/// <summary>
	/// Supplies the item objects for every category in Awake and receives the selected kitten index
	/// in Select_first_kitten and Select_second_kitten.
	/// </summary>
	public KittenCustomizeScript kittenCusto;
	public GameObject multiple_kittens;
	public TweenPosition[] tweenPositionKittens;

	public UISprite[] sprite_side;

	public PanelInAppScript inApp;
	public PanelGoldsScript inAppGold;

	public PanelManagerScript panelManager;
	public TweenScale tweenScaleUnlock;
	public UILabel priceUnlock;

	public GameObject[] all_helmets;
	public int[] price_helmets;
	public int[] day_helmets;
	/// <summary>
	/// Owned flags for the selected kitten, indexed like all_helmets; the other bool_* arrays
	/// follow the same pattern and are filled by Refresh.
	/// </summary>
	bool[] bool_helmets;

	public GameObject[] all_jewels;
	public int[] price_jewels;
	public int[] day_jewels;
	bool[] bool_jewels;

	public GameObject[] all_necks;
	public int[] price_necks;
	public int[] day_necks;
	bool[] bool_necks;

	public GameObject[] all_glasses;
	public int[] price_glasses;
	public int[] day_glasses;
	bool[] bool_glasses;

	public GameObject[] all_eyes;
	public int[] price_eyes;
	public int[] day_eyes;
	bool[] bool_eyes;

	/// <summary>
	/// Emerald cost worked out by the last Buy call that fell through to the unlock panel;
	/// Buy_unlock spends this value, so it is 0 until such a call.
	/// </summary>
	int priceToUnlock;

	/// <summary>
	/// After a Change_* call these refer to the same arrays as the active category's all_*,
	/// price_*, bool_* and day_* fields, because arrays are reference types, so writing
	/// curr_bool[pos] also updates the matching bool_* array.
	/// </summary>
	public GameObject[] curr_items;
	public int[] curr_prices;
	public bool[] curr_bool;
	public int[] curr_available;

	/// <summary>
	/// Index of the shown item in curr_items; -1 means nothing is worn in that category, which only
	/// Previous_item produces.
	/// </summary>
	int pos;
	int curr_day;
	GameSettingsScript settings;

	/// <summary>
	/// The category in use decides which PlayerPrefs keys and which Change_* method the shared code
	/// paths use.
	/// </summary>
	enum stuff{helmet, neck, glass, jewel, eyes};
	stuff curr_stuff;
	/// <summary>
	/// 0 for the first kitten and 1 for the second; it is part of every ownership key and chooses
	/// the first_* or second_* selection.
	/// </summary>
	int curr_ref;

	/// <summary>
	/// Worn item index per kitten and category, mirrored in PlayerPrefs; -1 means none, and eyes
	/// default to 0 in Refresh instead.
	/// </summary>
	int first_kitten_helmet = -1;
	int second_kitten_helmet = -1;

	int first_kitten_jewel = -1;
	int second_kitten_jewel = -1;

	int first_kitten_glasse = -1;
	int second_kitten_glasse = -1;

	int first_kitten_neck = -1;
	int second_kitten_neck = -1;

	int first_kitten_eyes = -1;
	int second_kitten_eyes = -1;

	void Awake () {
		// Unlock checks compare this day number, 1 if nothing is saved, with the day_* entries.
		curr_day = PlayerPrefs.GetInt("nbr_day", 1);

		// These replace whatever was assigned to the all_* fields in the inspector, so the item
		// lists always come from kittenCusto.
		all_helmets = kittenCusto.new_stuff;
		all_jewels = kittenCusto.new_jewel;
		all_necks = kittenCusto.new_neck;
		all_glasses = kittenCusto.new_glasses;
		all_eyes = kittenCusto.new_eyes;

		settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();

		// Ownership arrays are sized to the item counts, so they must be created after the all_*
		// arrays are taken from kittenCusto.
		bool_helmets = new bool[all_helmets.Length];
		bool_jewels = new bool[all_jewels.Length];
		bool_glasses = new bool[all_glasses.Length];
		bool_necks = new bool[all_necks.Length];
		bool_eyes = new bool[all_eyes.Length];

		// With one kitten the selector is hidden; otherwise each side sprite shows that kitten's
		// head by its stored reference.
		if (settings.kitten_count == 1)
		{
			multiple_kittens.SetActive(false);
		}
		else
		{
			sprite_side[0].spriteName = "head_kitten_" + settings.my_kittens[GameSettingsScript.first_kitten.get_reference()];
			sprite_side[1].spriteName = "head_kitten_" + settings.my_kittens[GameSettingsScript.second_kitten.get_reference()];
		}
		// curr_ref is still 0 here, so the first kitten's data is loaded.
		Refresh();
	}

	/// <summary>
	/// Rebuilds every ownership flag for curr_ref from keys of the form "all_helmet_" + index +
	/// "_ref_" + curr_ref, where a stored 1 means owned, then reloads both kittens' worn items.
	/// </summary>
	void Refresh()
	{
		int store_one = 0;
		for (int i = 0; i < bool_helmets.Length; i++)
		{
			store_one = PlayerPrefs.GetInt("all_helmet_" + i + "_ref_" + curr_ref, 0);
			if (store_one == 1)
			{
				bool_helmets[i] = true;
			}
			else
			{
				bool_helmets[i] = false;
			}
		}
		store_one = 0;
		for (int i = 0; i < bool_jewels.Length; i++)
		{
			store_one = PlayerPrefs.GetInt("all_jewel_" + i + "_ref_" + curr_ref, 0);
			if (store_one == 1)
			{
				bool_jewels[i] = true;
			}
			else
			{
				bool_jewels[i] = false;
			}
		}
		store_one = 0;
		for (int i = 0; i < bool_glasses.Length; i++)
		{
			store_one = PlayerPrefs.GetInt("all_glasse_" + i + "_ref_" + curr_ref, 0);
			if (store_one == 1)
			{
				bool_glasses[i] = true;
			}
			else
			{
				bool_glasses[i] = false;
			}
		}
		store_one = 0;
		for (int i = 0; i < bool_necks.Length; i++)
		{
			store_one = PlayerPrefs.GetInt("all_neck_" + i + "_ref_" + curr_ref, 0);
			if (store_one == 1)
			{
				bool_necks[i] = true;
			}
			else
			{
				bool_necks[i] = false;
			}
		}
		store_one = 0;
		for (int i = 0; i < bool_eyes.Length; i++)
		{
			store_one = PlayerPrefs.GetInt("all_eyes_" + i + "_ref_" + curr_ref, 0);
			if (store_one == 1)
			{
				bool_eyes[i] = true;
			}
			else
			{
				bool_eyes[i] = false;
			}
		}
		// Eye option 0 always counts as owned, so a kitten always has eyes to show.
		bool_eyes[0] = true;
		
		first_kitten_helmet = PlayerPrefs.GetInt("first_kitten_helmet", -1);
		first_kitten_jewel  = PlayerPrefs.GetInt("first_kitten_jewel", -1);
		first_kitten_glasse = PlayerPrefs.GetInt("first_kitten_glasse", -1);
		first_kitten_neck   = PlayerPrefs.GetInt("first_kitten_neck", -1);
		first_kitten_eyes   = PlayerPrefs.GetInt("first_kitten_eyes", 0);
		
		second_kitten_helmet = PlayerPrefs.GetInt("second_kitten_helmet", -1);
		second_kitten_jewel  = PlayerPrefs.GetInt("second_kitten_jewel", -1);
		second_kitten_glasse = PlayerPrefs.GetInt("second_kitten_glasse", -1);
		second_kitten_neck   = PlayerPrefs.GetInt("second_kitten_neck", -1);
		second_kitten_eyes   = PlayerPrefs.GetInt("second_kitten_eyes", 0);
	}

	void Start()
	{
		// Opens the shop on the helmet category 0.1 seconds after start, not right away.
		Invoke("Change_helmet", 0.1f);
	}

	void Update () {
	}

	/// <summary>
	/// Advances one item and stops at the last; from -1 it moves to item 0. The new item is
	/// checked, which also equips it if it is owned.
	/// </summary>
	public void Next_item()
	{
		if (pos >= 0)
			curr_items[pos].SetActive(false);
		pos++;

		if (pos >= curr_items.Length)
		{
			pos = curr_items.Length-1;
		}

		curr_items[pos].SetActive(true);

		Check_available();
	}

	/// <summary>
	/// Steps back one item. For every category except eyes, going past item 0 gives -1, which hides
	/// all items in that category and saves -1 as the worn item for the current kitten. Eyes stop
	/// at item 0 instead.
	/// </summary>
	public void Previous_item()
	{
		if (pos >= 0)
		curr_items[pos].SetActive(false);
		pos--;

		if (pos < 0 && curr_stuff != stuff.eyes)
		{
			pos = -1;
			if (curr_stuff == stuff.helmet)
			{
				Hide_all(all_helmets);
			}
			if (curr_stuff == stuff.jewel)
			{
				Hide_all(all_jewels);
			}
			if (curr_stuff == stuff.glass)
			{
				Hide_all(all_glasses);
			}
			if (curr_stuff == stuff.neck)
			{
				Hide_all(all_necks);
			}
			if (curr_stuff == stuff.eyes)
			{
				Hide_all(all_eyes);
			}
		}
		else if (pos < 0 && curr_stuff == stuff.eyes)
		{
			pos = 0;
		}

		// Clears the locked, buy and unlocked markers before the new state is shown.
		Hide_all();
		if (pos >= 0)
		{
			curr_items[pos].SetActive(true);
			Check_available();
		}
		else if (pos == -1)
		{
			if (curr_stuff == stuff.helmet)
			{
				if (curr_ref == 0)
					PlayerPrefs.SetInt("first_kitten_helmet", -1);
				else
					PlayerPrefs.SetInt("second_kitten_helmet", -1);
			}
			else if (curr_stuff == stuff.jewel)
			{
				if (curr_ref == 0)
					PlayerPrefs.SetInt("first_kitten_jewel", -1);
				else
					PlayerPrefs.SetInt("second_kitten_jewel", -1);
			}
			else if (curr_stuff == stuff.glass)
			{
				if (curr_ref == 0)
					PlayerPrefs.SetInt("first_kitten_glasse", -1);
				else
					PlayerPrefs.SetInt("second_kitten_glasse", -1);
			}
			else if (curr_stuff == stuff.neck)
			{
				if (curr_ref == 0)
					PlayerPrefs.SetInt("first_kitten_neck", -1);
				else
					PlayerPrefs.SetInt("second_kitten_neck", -1);
			}
			else if (curr_stuff == stuff.eyes)
			{
				if (curr_ref == 0)
					PlayerPrefs.SetInt("first_kitten_eyes", -1);
				else
					PlayerPrefs.SetInt("second_kitten_eyes", -1);
			}
		}
	}

	/// <summary>
	/// Decides the shop state of curr_items[pos]. An owned item is also recorded as worn in the
	/// field and in PlayerPrefs, so just browsing onto it equips it.
	/// </summary>
	void Check_available()
	{
		Hide_all();
		// The first test passes when the day is reached or the item is already owned; the owned
		// case is checked first inside.
		if (curr_day >= curr_available[pos] || curr_bool[pos])
		{
			if (curr_bool[pos])
			{
				if (curr_stuff == stuff.helmet)
				{
					if (curr_ref == 0)
					{
						first_kitten_helmet = pos;
						PlayerPrefs.SetInt("first_kitten_helmet", pos);
					}
					else
					{
						second_kitten_helmet = pos;
						PlayerPrefs.SetInt("second_kitten_helmet", pos);
					}
				}
				else if (curr_stuff == stuff.jewel)
				{
					if (curr_ref == 0)
						first_kitten_jewel = pos;
					else
						second_kitten_jewel = pos;

					if (curr_ref == 0)
						PlayerPrefs.SetInt("first_kitten_jewel", pos);
					else
						PlayerPrefs.SetInt("second_kitten_jewel", pos);
				}
				else if (curr_stuff == stuff.glass)
				{
					if (curr_ref == 0)
						first_kitten_glasse = pos;
					else
						second_kitten_glasse = pos;

					if (curr_ref == 0)
						PlayerPrefs.SetInt("first_kitten_glasse", pos);
					else
						PlayerPrefs.SetInt("second_kitten_glasse", pos);
				}
				else if (curr_stuff == stuff.neck)
				{
					if (curr_ref == 0)
						first_kitten_neck = pos;
					else
						second_kitten_neck = pos;

					if (curr_ref == 0)
						PlayerPrefs.SetInt("first_kitten_neck", pos);
					else
						PlayerPrefs.SetInt("second_kitten_neck", pos);
				}
				else if (curr_stuff == stuff.eyes)
				{
					if (curr_ref == 0)
						first_kitten_eyes = pos;
					else
						second_kitten_eyes = pos;
					
					if (curr_ref == 0)
						PlayerPrefs.SetInt("first_kitten_eyes", pos);
					else
						PlayerPrefs.SetInt("second_kitten_eyes", pos);
				}
				unlocked.SetActive(true);
			}
			else
			{
				button_buy.SetActive(true);
				price_label.text = "" + curr_prices[pos];
			}
		}
		else
		{
			// Not yet available: the lock, the unlock day from the localized Day string, and the
			// price are shown, and the buy button stays active so Buy can offer the emerald
			// unlock.
			locked.SetActive(true);
			button_buy.SetActive(true);
			day_locked.text = LanguageScript.get_string((int)Lang.Day) + " " + curr_available[pos];
			price_label.text = "" + curr_prices[pos];
		}
	}

	/// <summary>
	/// Resets the three state markers; the overload with an array hides item objects instead.
	/// </summary>
	void Hide_all()
	{
		locked.SetActive(false);
		button_buy.SetActive(false);
		unlocked.SetActive(false);
	}

	/// <summary>
	/// With force_buy false, the item must have its day reached and not be owned, and then needs
	/// enough gold, which is subtracted. With force_buy true, both checks and the gold cost are
	/// skipped. Any other call sets priceToUnlock and opens the unlock panel.
	/// </summary>
	public void Buy(bool force_buy)
	{
		// && binds tighter than ||, so this reads (day reached and not owned) or force_buy.
		if (curr_day >= curr_available[pos] && curr_bool[pos] == false || force_buy == true)
		{
			if (settings.gold >= curr_prices[pos] || force_buy == true)
			{
				if (force_buy == false)
				{
					settings.gold -= curr_prices[pos];

					GoogleAnalytics.Client.SendEventHit("UnlockStuff", "normal buy", "" + curr_items[pos].name, 1);
				}
				else GoogleAnalytics.Client.SendEventHit("UnlockStuff", "force buy", "" + curr_items[pos].name, 1);

				// Each category branch marks the item owned, saves it for curr_ref, makes it the
				// worn item, and calls its Change_* method to redraw the category with it
				// selected.
				if (curr_stuff == stuff.helmet)
				{
					GoogleAnalytics.Client.SendEventHit("New Stuff", "Helmet", "" + curr_items[pos].name, 1);

					bool_helmets[pos] = true;
					curr_bool[pos] = true;
					PlayerPrefs.SetInt("all_helmet_" + pos + "_ref_" + curr_ref, 1);
					
					if (curr_ref == 0)
					{
						first_kitten_helmet = pos;
					}
					else
					{
						second_kitten_helmet = pos;
					}
					
					if (curr_ref == 0)
						PlayerPrefs.SetInt("first_kitten_helmet", pos);
					else
						PlayerPrefs.SetInt("second_kitten_helmet", pos);
					
					Change_helmet();
				}
				else if (curr_stuff == stuff.jewel)
				{
					GoogleAnalytics.Client.SendEventHit("New Stuff", "Jewel", "" + curr_items[pos].name, 1);

					bool_jewels[pos] = true;
					curr_bool[pos] = true;
					PlayerPrefs.SetInt("all_jewel_" + pos + "_ref_" + curr_ref, 1);

					if (curr_ref == 0)
					{
						first_kitten_jewel = pos;
					}
					else
					{
						second_kitten_jewel = pos;
					}

					if (curr_ref == 0)
						PlayerPrefs.SetInt("first_kitten_jewel", pos);
					else
						PlayerPrefs.SetInt("second_kitten_jewel", pos);

					Change_jewel();
				}
				else if (curr_stuff == stuff.glass)
				{
					GoogleAnalytics.Client.SendEventHit("New Stuff", "Glass", "" + curr_items[pos].name, 1);

					bool_glasses[pos] = true;
					curr_bool[pos] = true;
					PlayerPrefs.SetInt("all_glasse_" + pos + "_ref_" + curr_ref, 1);

					if (curr_ref == 0)
					{
						first_kitten_glasse = pos;
					}
					else
					{
						second_kitten_glasse = pos;
					}

					if (curr_ref == 0)
						PlayerPrefs.SetInt("first_kitten_glasse", pos);
					else
						PlayerPrefs.SetInt("second_kitten_glasse", pos);

					Change_glasses();
				}
				else if (curr_stuff == stuff.neck)
				{
					GoogleAnalytics.Client.SendEventHit("New Stuff", "Neck", "" + curr_items[pos].name, 1);

					bool_necks[pos] = true;
					curr_bool[pos] = true;
					PlayerPrefs.SetInt("all_neck_" + pos + "_ref_" + curr_ref, 1);

					if (curr_ref == 0)
					{
						first_kitten_neck = pos;
					}
					else
					{
						second_kitten_neck = pos;
					}

					if (curr_ref == 0)
						PlayerPrefs.SetInt("first_kitten_neck", pos);
					else
						PlayerPrefs.SetInt("second_kitten_neck", pos);

					Change_neck();
				}
				else if (curr_stuff == stuff.eyes)
				{
					GoogleAnalytics.Client.SendEventHit("New Stuff", "Eyes", "" + curr_items[pos].name, 1);

					bool_eyes[pos] = true;
					curr_bool[pos] = true;
					PlayerPrefs.SetInt("all_eyes_" + pos + "_ref_" + curr_ref, 1);

					if (curr_ref == 0)
					{
						first_kitten_eyes = pos;
					}
					else
					{
						second_kitten_eyes = pos;
					}
					
					if (curr_ref == 0)
						PlayerPrefs.SetInt("first_kitten_eyes", pos);
					else
						PlayerPrefs.SetInt("second_kitten_eyes", pos);

					Change_eyes();
				}

				Hide_all();
				unlocked.SetActive(true);
			}
			else
			{
				// Not enough gold: the gold purchase panel opens and nothing changes.
				inAppGold.Toggle_panel();
			}
		}
		else
		{
			Debug.Log("curr_prices " + curr_prices[pos]);

			// The emerald cost comes from the gold price with integer math, for example price 900
			// gives 900 * 404 / 9000 = 363600 / 9000 = 40, with the fraction dropped.
			priceToUnlock = (curr_prices[pos] * 404) / 9000;

			priceUnlock.text = "" + priceToUnlock;
			Toggle_unlock();
		}
	}

	/// <summary>
	/// Pays priceToUnlock in emeralds, then runs Buy(true) on the same pos and closes the unlock
	/// panel; with too few emeralds it opens the in-app panel and nothing is bought.
	/// </summary>
	public void Buy_unlock()
	{
		if (settings.emerald >= priceToUnlock)
		{
			settings.emerald -= priceToUnlock;
			Buy(true);
			Toggle_unlock();
		}
		else
		{
			inApp.Toggle();
		}
	}

	/// <summary>
	/// Makes helmets the active category. pos comes back to the current kitten's worn helmet, or 0
	/// when none is saved, and that one item is the only one shown. The other Change_* methods do
	/// the same for their category.
	/// </summary>
	public void Change_helmet()
	{
		curr_stuff = stuff.helmet;
		curr_items = all_helmets;
		curr_prices = price_helmets;
		curr_bool = bool_helmets;
		curr_available = day_helmets;
		Hide_all(all_helmets);
		// curr_ref picks which kitten's saved index is used; a -1 for that kitten falls through to
		// item 0.
		if (first_kitten_helmet != -1 && curr_ref == 0)
		{
			pos = first_kitten_helmet;
		}
		else if (second_kitten_helmet != -1 && curr_ref == 1)
		{
			pos = second_kitten_helmet;
		}
		else
		{
			pos = 0;
		}
		all_helmets[pos].SetActive(true);
		Check_available();
	}

	public void Change_jewel()
	{
		curr_stuff = stuff.jewel;
		curr_items = all_jewels;
		curr_prices = price_jewels;
		curr_bool = bool_jewels;
		curr_available = day_jewels;
		Hide_all(all_jewels);
		if (first_kitten_jewel != -1 && curr_ref == 0)
		{
			pos = first_kitten_jewel;
		}
		else if (second_kitten_jewel != -1 && curr_ref == 1)
		{
			pos = second_kitten_jewel;
		}
		else
		{
			pos = 0;
		}
		curr_items[pos].SetActive(true);
		Check_available();
	}

	public void Change_glasses()
	{
		curr_stuff = stuff.glass;
		curr_items = all_glasses;
		curr_prices = price_glasses;
		curr_bool = bool_glasses;
		curr_available = day_glasses;
		Hide_all(all_glasses);
		if (first_kitten_glasse != -1 && curr_ref == 0)
		{
			pos = first_kitten_glasse;
		}
		else if (second_kitten_glasse != -1 && curr_ref == 1)
		{
			pos = second_kitten_glasse;
		}
		else
		{
			pos = 0;
		}
		curr_items[pos].SetActive(true);
		Check_available();
	}

	public void Change_neck()
	{
		curr_stuff = stuff.neck;
		curr_items = all_necks;
		curr_prices = price_necks;
		curr_bool = bool_necks;
		curr_available = day_necks;
		Hide_all(all_necks);
		if (first_kitten_neck != -1 && curr_ref == 0)
		{
			pos = first_kitten_neck;
		}
		else if (second_kitten_neck != -1 && curr_ref == 1)
		{
			pos = second_kitten_neck;
		}
		else
		{
			pos = 0;
		}
		curr_items[pos].SetActive(true);
		Check_available();
	}

	public void Change_eyes()
	{
		curr_stuff = stuff.eyes;
		curr_items = all_eyes;
		curr_prices = price_eyes;
		curr_bool = bool_eyes;
		curr_available = day_eyes;
		Hide_all(all_eyes);
		if (first_kitten_eyes != -1 && curr_ref == 0)
		{
			pos = first_kitten_eyes;
		}
		else if (second_kitten_eyes != -1 && curr_ref == 1)
		{
			pos = second_kitten_eyes;
		}
		else
		{
			pos = 0;
		}
		curr_items[pos].SetActive(true);
		Check_available();
	}

	/// <summary>
	/// Slides the first kitten's marker forward and the other back, tells kittenCusto which kitten
	/// is selected, and redraws the current category with that kitten's data.
	/// </summary>
	public void Select_first_kitten()
	{
		tweenPositionKittens[0].PlayForward();
		tweenPositionKittens[1].PlayReverse();
		curr_ref = 0;
		kittenCusto.reference = 0;
		kittenCusto.refresh();
		Show_last_category();
	}

	public void Select_second_kitten()
	{
		tweenPositionKittens[1].PlayForward();
		tweenPositionKittens[0].PlayReverse();
		curr_ref = 1;
		kittenCusto.reference = 1;
		kittenCusto.refresh();
		Show_last_category();
	}

	/// <summary>
	/// Refresh has to run first so the Change_* call reads the ownership and worn items of the
	/// newly selected kitten.
	/// </summary>
	void Show_last_category()
	{
		Refresh();
		if (curr_stuff == stuff.helmet)
		{
			Change_helmet();
		}
		else if (curr_stuff == stuff.jewel)
		{
			Change_jewel();
		}
		else if (curr_stuff == stuff.neck)
		{
			Change_neck();
		}
		else if (curr_stuff == stuff.eyes)
		{
			Change_eyes();
		}
		else if (curr_stuff == stuff.glass)
		{
			Change_glasses();
		}
	}

	/// <summary>
	/// Deactivates every item object in one category before a single one is shown again.
	/// </summary>
	void Hide_all(GameObject[] table)
	{
		foreach (GameObject item in table)
		{
			item.SetActive(false);
		}
	}

	/// <summary>
	/// A localScale.x above 0 is treated as open. The state is read before CloseAll, and the tween
	/// is then reversed to close or played forward to open.
	/// </summary>
	public void Toggle_unlock()
	{
		bool opened = false;
		if (tweenScaleUnlock.transform.localScale.x > 0)
		{
			opened = true;
		}

		if (panelManager)
		{
			panelManager.CloseAll();
		}
		if (opened)
		{
			tweenScaleUnlock.PlayReverse();
		}
		else
		{
			tweenScaleUnlock.PlayForward();
		}
	}

	/// <summary>
	/// loadGame is set once the coroutine starts, so repeated presses start only one fade and scene
	/// load.
	/// </summary>
	public void go_back_home()
	{
		if (!loadGame)
			StartCoroutine(return_house_cour());
	}

	bool loadGame;
	public FadingScript fadingScript;
	IEnumerator return_house_cour()
	{
		loadGame = true;
		// BeginFade returns the fade length, which the wait uses before the "level" scene is
		// loaded.
		float fadeTime = fadingScript.BeginFade(1); //Fading "IN"

		yield return new WaitForSeconds(fadeTime);

		Application.LoadLevel("level");
	}
}
