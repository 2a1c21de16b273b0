/*
 * Drives an in-app purchase panel. Toggle closes the other panels, then tweens this one open or
 * shut, and on opening fills the price labels from the store controller that Purchaser holds
 * statically. The buy methods pass product IDs to the assigned purchaser unless the amazon flag is
 * set. A one-time promo opens a store page and grants emeralds after a delay. Awake must run
 * before Toggle, because Toggle uses the tweenScale and panelManager that Awake caches.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using CompleteProject;

public class PanelInAppScript : MonoBehaviour 
{
	/// <summary>
	/// Static flags shared by every instance; the buy methods test amazon first, so it wins over
	/// google.
	/// </summary>
	public static bool amazon = false ;

	public static bool google = true;
	public static bool apple = false ;

	public enum value 
	{
		emerald_50,
		emerald_100,
		emerald_200,
		emerald_500,
		emerald_1000,
		emerald_2000,
	};

	public UILabel[] all_label;
	public Purchaser purchaser;
	private TweenScale tweenScale;
	private GameSettingsScript settings;
	private string language;
	private PanelManagerScript panelManager;
	private value sav_value;

	void Awake()
	{
		settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();
		tweenScale = GetComponent<TweenScale>();
		language = Application.systemLanguage.ToString();

		if(GameObject.Find("UI Root")){
			panelManager = GameObject.Find("UI Root").GetComponent<PanelManagerScript>();
		}
	}

	void Start () 
	{
		if (amazon == true) 
		{
		} 
		else if(google == true)
		{
		}	
	}

	void OnDisable()
	{
	}
	
	void OnDestroy()
	{
		if (amazon == true) 
		{
		} 
		else if(google == true)
		{
		}
	}

	public void OpenFightKub()
	{
		// FKPromo is set to 1 straight after the reward is scheduled, so repeated calls schedule
		// it only once per saved prefs.
		if(PlayerPrefs.GetInt("FKPromo", 0) == 0)
		{
			Invoke("LateRewards", 5);
			PlayerPrefs.SetInt("FKPromo", 1);
		}
		Application.OpenURL("market://details?id=com.examplestudio.fightkubmultiplayer&referrer=utm_source%3Ddailykitten%26utm_campaign%3DDdailykitten");
	}

	/// <summary>
	/// Invoked by OpenFightKub after 5 seconds; it adds to the settings object cached in Awake.
	/// </summary>
	public void LateRewards()
	{
		settings.emerald += 25;
	}

	void Update () 
	{
	
	}

	public void Toggle()
	{
		bool opened = false;

		// A positive x scale counts as open, so the closed state must have an x scale of zero or
		// less.
		if(transform.localScale.x > 0){
			opened = true;
		}

		// panelManager is null when no "UI Root" existed at Awake, and then this step is skipped.
		if(panelManager){
			panelManager.CloseAll();
		}

		if(opened){
			tweenScale.PlayReverse();
		} else {
			tweenScale.PlayForward();
			RefreshPrice();
		}

		GoogleAnalytics.Client.SendEventHit ("Panel", "in app", "toggle", 1);
	}

	public void RefreshPrice()
	{
		IStoreController controller = Purchaser.m_StoreController;
		IExtensionProvider extensions = Purchaser.m_StoreExtensionProvider;

		// Controller is null until Purchaser has initialized, and the labels then keep their old
		// text. Labels 0 to 4 map in order to the 50 to 1000 IDs, so all_label needs at least five
		// entries.
		if(controller != null)
		{
			// 50
			Product p = controller.products.WithID("50_emeralds");
			all_label[0].text = p.metadata.localizedPriceString;

			// 100
			p = controller.products.WithID("100_emerald");
			all_label[1].text = p.metadata.localizedPriceString;

			// 200
			p = controller.products.WithID("200_emerald");
			all_label[2].text = p.metadata.localizedPriceString;

			// 500
			p = controller.products.WithID("500_emerald");
			all_label[3].text = p.metadata.localizedPriceString;

			// 1000
			p = controller.products.WithID("1000_emerald");
			all_label[4].text = p.metadata.localizedPriceString;
		}
	}

	public void buy_promo()
	{
		// Only the google flag gates the promo, unlike the other buy methods.
		if(google){
			purchaser.BuyConsumable("promo_200");
		}
	}

	public void buy_50()
	{
		if(amazon){
		} else {
			purchaser.BuyConsumable("50_emeralds");
		}
	}

	public void buy_100()
	{
		if(amazon){
		} else {
			purchaser.BuyConsumable("100_emerald");
		}
	}

	public void buy_200()
	{
		if(amazon){
		} else {
			purchaser.BuyConsumable("200_emerald");
		}
	}

	public void buy_500()
	{
		if(amazon){
		} else {
			purchaser.BuyConsumable( "500_emerald" );
		}
	}

	public void buy_1000()
	{
		if(amazon){
		} else {
			purchaser.BuyConsumable("1000_emerald" );
		}
	}

	public void buy_2000()
	{
		if(amazon){
		} else {
			purchaser.BuyConsumable("1000_emerald" );
		}
	}

	public void buy_500_gold()
	{
		if(amazon){
		}else if(google){
		}
	}

	public void buy_1000_gold()
	{
		if(amazon){
		}else if(google){
		}
	}

	public void buy_2000_gold()
	{
		if(amazon){
		}else if(google){
		}
	}

	public void buy_5000_gold()
	{
		if(amazon){
		}else if(google){
		}
	}

	void OnEnable()
	{
	}
}
