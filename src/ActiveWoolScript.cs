/*
 * Caches one BallScript per wool object. When launch is called, it activates the object matching
 * the settings' wool value and passes it the given kitten. Both lookups happen in Awake, which
 * must run before launch.
 */
using UnityEngine;

public class ActiveWoolScript : MonoBehaviour {
	public GameObject[] all_items;
	public BallScript[] all_scripts;
	private GameSettingsScript settings;

	void Awake()
	{
		// The array is rebuilt to the length of all_items, so slot i holds the BallScript of
		// object i.
		all_scripts = new BallScript[all_items.Length];
		for (int i = 0; i < all_scripts.Length; i++) {
			all_scripts [i] = all_items [i].GetComponent<BallScript> ();
		}
		settings = GameObject.Find ("_GameSettings").GetComponent<GameSettingsScript> ();
	}

	// Use this for initialization
	void Start () {	
	
	}

	public void launch(KittenControllerScript kitten)
	{
		// Values 0, 1, 2, 11, 12 and 13 select slots 0 to 5; for example, 12 activates slot 4 and
		// its script.
		if (settings.get_item_active (GameSettingsScript.items.wool) == 0) {
			all_items [0].SetActive (true);
			all_scripts [0].define_kitten (kitten);
		} else if (settings.get_item_active (GameSettingsScript.items.wool) == 1) {
			all_items [1].SetActive (true);
			all_scripts [1].define_kitten (kitten);
		} else if (settings.get_item_active (GameSettingsScript.items.wool) == 2) {
			all_items [2].SetActive (true);
			all_scripts [2].define_kitten (kitten);
		} else if (settings.get_item_active (GameSettingsScript.items.wool) == 11) {
			all_items [3].SetActive (true);
			all_scripts [3].define_kitten (kitten);
		} else if (settings.get_item_active (GameSettingsScript.items.wool) == 12) {
			all_items [4].SetActive (true);
			all_scripts [4].define_kitten (kitten);
		} else if (settings.get_item_active (GameSettingsScript.items.wool) == 13) {
			all_items [5].SetActive (true);
			all_scripts [5].define_kitten (kitten);
		}
	}
}
