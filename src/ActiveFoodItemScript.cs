/*
 * Shows one food object when the scene starts, chosen by the food value read from the settings
 * object that Awake finds by name.
 */
using UnityEngine;

public class ActiveFoodItemScript : MonoBehaviour {

	public GameObject[] all_items;
	private GameSettingsScript settings;

	void Awake()
	{
		settings = GameObject.Find ("_GameSettings").GetComponent<GameSettingsScript> ();
	}

	// Use this for initialization
	void Start () {	
		// Each settings value turns on one array slot; for example, 17 turns on element 3. Any
		// other value leaves every element as it was.
		if (settings.get_item_active (GameSettingsScript.items.food) == 6)
			all_items [0].SetActive (true);
		else if (settings.get_item_active (GameSettingsScript.items.food) == 7)
			all_items [1].SetActive (true);
		else if (settings.get_item_active (GameSettingsScript.items.food) == 8)
			all_items [2].SetActive (true);
		else if (settings.get_item_active (GameSettingsScript.items.food) == 17)
			all_items [3].SetActive (true);
		else if (settings.get_item_active (GameSettingsScript.items.food) == 18)
			all_items [4].SetActive (true);
		else if (settings.get_item_active (GameSettingsScript.items.food) == 19)
			all_items [5].SetActive (true);
	}
}
