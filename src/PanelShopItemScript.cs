/*
 * Runs a shop panel where the player picks an item category, selects one item by index, and buys
 * it with gold or emeralds. A category method such as active_wool must run before select_item,
 * because it sets curr_item, which drives the stat icon and is passed to the settings object on
 * purchase. select_item stores the index and currency flag that buy_item later reads, and
 * check_item locks some items until a saved day count is reached. A purchase deducts the price,
 * activates the item, plays a sound, shows a confirmation tween for 1.5 seconds and sends an
 * analytics event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PanelShopItemScript : MonoBehaviour {


	/// <summary>
	/// Indexed by item reference, and priceItems uses the same index, so both arrays must cover
	/// every reference passed to select_item.
	/// </summary>
	public GameObject[] reference_go;
	public int[] priceItems;

	public GameObject[] panel_items;
	public UISprite spriteStat;
	public UILabel labelStat;
	public UILabel labelPrice;
	public UILabel labelBonusGold;
	public GameObject parentBuyButton;
	public GameObject parentStatsButton;

	public UISprite sprite_gold;

	public TweenScale tweenScaleNoMoney;
	public TweenPosition tweenPositionItemPurchasedPanel;

	public AudioClip caisse_sound;
	public FadingScript fadingScript;
	public GameObject[] all_button;
	public UILabel label_day;

	public PanelInAppScript panelInapp;
	public PanelInAppScript panelInappGold;

	private GameSettingsScript.items curr_item;
	/// <summary>
	/// Written by select_item and read by buy_item as the index into priceItems.
	/// </summary>
	private int last_reference;
	
	private GameSettingsScript settings;
	private bool emerald;
	/// <summary>
	/// Set once the leave-scene coroutine starts, so holding Escape across frames cannot start
	/// extra fades or loads.
	/// </summary>
	private bool loadGame;
	void Awake()
	{
		// GameObject.Find returns null when no object has this name, and the chained GetComponent
		// call then throws.
		settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update () {
	   if(Input.GetKey(KeyCode.Escape)) 
		{
			go_home();  
		}
		
	}
	/// <summary>
	/// em picks the currency: true prices the item in emeralds, false in gold; the same flag
	/// decides which balance buy_item checks.
	/// </summary>
	public void select_item(int reference, bool em)
	{
		emerald= em;
		if(!parentBuyButton.activeInHierarchy)
			NGUITools.SetActive(parentBuyButton, true);
		Debug.Log(reference);
		check_item(reference);
		if(!parentStatsButton.activeInHierarchy)
			parentStatsButton.SetActive(true);
		last_reference = reference;
		// Hides every preview object, then shows only the selected one.
		desactive_all_items();
		reference_go[reference].SetActive(true);
		// Both labels come from the same power value; for example, power 2 shows "++" and "+400",
		// and any value outside 1 to 3 shows "error".
		labelStat.text = int_to_plus(settings.get_power_item_ref(reference));
		labelBonusGold.text = int_to_gold(settings.get_power_item_ref(reference));
		labelPrice.text = priceItems[reference]+"";
		// The icon follows curr_item, so it is stale unless a category method ran first; wool and
		// laser share the mood icon.
		if(curr_item== GameSettingsScript.items.wool)
		{
			spriteStat.spriteName = "icon_mood";
		}
		else if(curr_item== GameSettingsScript.items.laser)
		{
			spriteStat.spriteName = "icon_mood";
		}
		else if(curr_item== GameSettingsScript.items.food)
		{
			spriteStat.spriteName = "icon_hunger";
		}
		else if(curr_item== GameSettingsScript.items.poop)
		{
			spriteStat.spriteName = "icon_poop_panel";
		}
		

		if(emerald)
			sprite_gold.spriteName = "gemmes";
		else
			sprite_gold.spriteName = "gold_piece";
	}
	/// <summary>
	/// The day count defaults to 1 when nothing is saved. For example, reference 2 on day 4 is
	/// locked and the label reads the localized day word plus 6. References without a branch are
	/// never locked.
	/// </summary>
	void check_item(int reference)
	{
		int day = PlayerPrefs.GetInt("nbr_day", 1);
		bool locked = true;
		if((reference == 1) && (day<3))
		{
			label_day.text = LanguageScript.get_string((int)Lang.Day)+" "+3;
		}
		else if((reference == 2) && (day<6))
		{
			label_day.text = LanguageScript.get_string((int)Lang.Day)+" "+6;
		}
		else if((reference == 3) && (day<2))
		{
			label_day.text = LanguageScript.get_string((int)Lang.Day)+" "+2;
		}
		else if((reference == 4) && (day<4))
		{
			label_day.text = LanguageScript.get_string((int)Lang.Day)+" "+4;
		}
		else if((reference == 14) && (day<8))
		{
			label_day.text = LanguageScript.get_string((int)Lang.Day)+" "+8;
		}
		else if((reference == 7) && (day<3))
		{
			label_day.text = LanguageScript.get_string((int)Lang.Day)+" "+3;
		}
		else if((reference == 8) && (day<7))
		{
			label_day.text = LanguageScript.get_string((int)Lang.Day)+" "+7;
		}
		else if((reference == 21) && (day<5))
		{
			label_day.text = LanguageScript.get_string((int)Lang.Day)+" "+5;
		}
		else if((reference == 22) && (day<9))
		{
			label_day.text = LanguageScript.get_string((int)Lang.Day)+" "+9;
		}
		else
			locked = false;
		// all_button[0] is shown only for unlocked items, and all_button[1] only for locked ones.
		if(locked)
		{
			all_button[0].SetActive(false);
			all_button[1].SetActive(true);
		}
		else
		{
			all_button[0].SetActive(true);
			all_button[1].SetActive(false);
		}



	}
	/// <summary>
	/// The gold and emerald branches are independent, and each accepts a balance equal to the
	/// price. When the balance is too low, the in-app panel matching the currency opens instead.
	/// </summary>
	public void buy_item()
	{
		if(!emerald && settings.gold>=priceItems[last_reference])
		{
			AudioSource.PlayClipAtPoint(caisse_sound, Vector3.zero);
			toggle_purchased();
			settings.gold -= priceItems[last_reference];

			// The item is activated under the current category with the selected index; both
			// buttons are then hidden until another item is selected.
			settings.set_item_active(curr_item,last_reference);
			NGUITools.SetActive(parentBuyButton, false);
			parentStatsButton.SetActive(false);
			Send_analytics(last_reference);
		}
		else if(!emerald)
		{
			panelInappGold.Toggle();
		}
		if(emerald && settings.emerald>=priceItems[last_reference])
		{
			AudioSource.PlayClipAtPoint(caisse_sound, Vector3.zero);
			toggle_purchased();
			settings.emerald -= priceItems[last_reference];
			
			settings.set_item_active(curr_item,last_reference);
			NGUITools.SetActive(parentBuyButton, false);
			parentStatsButton.SetActive(false);
			Send_analytics(last_reference);
		}
		else if(emerald)
		{
			panelInapp.Toggle();
		}
	}
	/// <summary>
	/// Each listed reference maps to one fixed event; emerald items report value 20 and others 1,
	/// and unlisted references send nothing.
	/// </summary>
	void Send_analytics(int reference)
	{
		if(reference == 0)
		{
			GoogleAnalytics.Client.SendEventHit("Achat", "stuff", "wool 1 star", 1);
		}
		else if(reference == 1)
		{
			GoogleAnalytics.Client.SendEventHit("Achat", "stuff", "wool 2 stars", 1);
		}
		else if(reference == 2)
		{
			GoogleAnalytics.Client.SendEventHit("Achat", "stuff", "wool 3 stars", 1);
		}
		else if(reference == 3)
		{
			GoogleAnalytics.Client.SendEventHit("Achat", "stuff", "laser 1 stars", 1);
		}
		else if(reference == 4)
		{
			GoogleAnalytics.Client.SendEventHit("Achat", "stuff", "laser 2 stars", 1);
		}
		else if(reference == 5)
		{
			GoogleAnalytics.Client.SendEventHit("Achat", "stuff", "laser 3 stars", 1);
		}
		else if(reference == 6)
		{
			GoogleAnalytics.Client.SendEventHit("Achat", "stuff", "food 1 star", 1);
		}
		else if(reference == 7)
		{
			GoogleAnalytics.Client.SendEventHit("Achat", "stuff", "food 2 stars", 1);
		}
		else if(reference == 8)
		{
			GoogleAnalytics.Client.SendEventHit("Achat", "stuff", "food 3 stars", 1);
		}
		else if(reference == 9)
		{
			GoogleAnalytics.Client.SendEventHit("Emerald", "Game", "food", 20);
		}
		else if(reference == 13)
		{
			GoogleAnalytics.Client.SendEventHit("Emerald", "Game", "wool", 20);
		}
		else if(reference == 16)
		{
			GoogleAnalytics.Client.SendEventHit("Emerald", "Game", "laser", 20);
		}
		else if(reference == 20)
		{
			GoogleAnalytics.Client.SendEventHit("Achat", "stuff", "poop 1 star", 1);
		}
		else if(reference == 21)
		{
			GoogleAnalytics.Client.SendEventHit("Achat", "stuff", "poop 2 stars", 1);
		}
		else if(reference == 22)
		{
			GoogleAnalytics.Client.SendEventHit("Achat", "stuff", "poop 3 stars", 1);
		}
		else if(reference == 23)
		{
			GoogleAnalytics.Client.SendEventHit("Emerald", "Game", "litier", 20);
		}
	}

	/// <summary>
	/// Stopping before starting restarts the timer, so a quick second purchase keeps the panel
	/// shown for a full 1.5 seconds after the latest buy. The string form of StopCoroutine stops
	/// only coroutines started by name.
	/// </summary>
	void toggle_purchased()
	{
		tweenPositionItemPurchasedPanel.PlayForward();
		StopCoroutine("toggle_back_item_purchased");
		StartCoroutine("toggle_back_item_purchased");
	}
	
	IEnumerator toggle_back_item_purchased()
	{
		yield return new WaitForSeconds(1.5f);
		tweenPositionItemPurchasedPanel.PlayReverse();
		
	}
	/// <summary>
	/// Maps item power 1, 2 or 3 to a gold bonus label.
	/// </summary>
	string int_to_gold(int power)
	{
		if(power==1)
		{
			return "+150";
		}
		else if(power==2)
		{
			return "+400";
		}
		else if(power==3)
		{
			return "+650";
		}
		else
			return "error";
	}
	string int_to_plus(int power)
	{
		if(power==1)
		{
			return "+";
		}
		else if(power==2)
		{
			return "++";
		}
		else if(power==3)
		{
			return "+++";
		}
		else
			return "error";
	}
	/// <summary>
	/// Each category method shows only its own panel and sets curr_item for the select_item and
	/// buy_item calls that follow.
	/// </summary>
	public void active_wool()
	{
		desactive_all_panel_items();
		panel_items[0].SetActive(true);
		curr_item =  GameSettingsScript.items.wool;
	}
	public void active_laser()
	{
		desactive_all_panel_items();
		panel_items[1].SetActive(true);
		curr_item =  GameSettingsScript.items.laser;
	}
	public void active_eat()
	{
		desactive_all_panel_items();
		panel_items[2].SetActive(true);
		curr_item =  GameSettingsScript.items.food;
	}
	public void active_poop()
	{
		desactive_all_panel_items();
		panel_items[3].SetActive(true);
		curr_item =  GameSettingsScript.items.poop;
	}
	
	void desactive_all_items()
	{
		// Only objects active in the hierarchy are switched off.
		foreach(GameObject go in reference_go)
		{
			if(go.activeInHierarchy)
				go.SetActive(false);
		}
	}
	void desactive_all_panel_items()
	{
		foreach(GameObject go in panel_items)
		{
			if(go.activeInHierarchy)
				go.SetActive(false);
		}
	}
	public void go_home()
	{
		if(!loadGame)
			StartCoroutine(return_house_cour());
	}
	/// <summary>
	/// BeginFade returns the fade duration, and the scene loads only after that wait so the fade
	/// can finish first.
	/// </summary>
	IEnumerator return_house_cour()
	{
		loadGame=true;
		float fadeTime = fadingScript.BeginFade(1);
		yield return new WaitForSeconds(fadeTime);
		Application.LoadLevel("level");
	}

}
