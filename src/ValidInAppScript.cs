/*
 * Keeps a single instance alive across scene loads and turns a purchased product id into emeralds
 * on the shared settings object, sending an analytics event first.
 */
using UnityEngine;

public class ValidInAppScript : MonoBehaviour
{
	public UILabel labeldebug;
	
	static bool buy;
	static bool exist;
	
	GameSettingsScript settings;
	
	void Awake ()
	{
		// The static flag outlives scene loads, so the first instance is kept and any later copy
		// destroys itself.
		if (!exist) {
			exist = true;
			DontDestroyOnLoad (gameObject);
		} else
			Destroy (gameObject);
		settings = GameObject.Find ("_GameSettings").GetComponent<GameSettingsScript> ();
	}
	// Use this for initialization
	void Start ()
	{
	}
	
	public void Add_item (string value)
	{
		GoogleAnalytics.Client.SendEventHit ("Inapp",string.Empty+value, "etape", 2);
		
		// Each pack accepts two id spellings, and the amount added can exceed the number in the
		// id: the 100 pack adds 120, while 2000 adds 2000. Unknown ids add nothing.
		if (value == "50_emeralds" || value == "com.fenrevio.dailykitten.50") {
			settings.emerald += 50;
		} else if (value == "100_emerald" || value == "com.fenrevio.dailykitten.100") {
			settings.emerald += 120;
		} else if (value == "200_emerald" || value == "com.fenrevio.dailykitten.200") {
			settings.emerald += 250;
		} else if (value == "500_emerald" || value == "com.fenrevio.dailykitten.500") {
			settings.emerald += 650;
		} else if (value == "1000_emerald" || value == "com.fenrevio.dailykitten.1000") {
			settings.emerald += 1400;
		} else if (value == "2000_emerald" || value == "com.fenrevio.dailykitten.2000") {
			settings.emerald += 2000;
		} else if (value == "promo_200") {
			settings.emerald += 200;
		}
	}

	public void DebugLOL (string txtjson){
		labeldebug.text = "json : "+ txtjson;
	}
}
