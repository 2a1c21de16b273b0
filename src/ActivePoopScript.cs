/*
 * Sets the litter renderer's material when the scene starts, based on the poop value held in the
 * game settings.
 */
using UnityEngine;

public class ActivePoopScript : MonoBehaviour {
	public Material[] all_items;
	public Renderer litiere_renderer;
	private GameSettingsScript settings;

	void Awake()
	{
		settings = GameObject.Find ("_GameSettings").GetComponent<GameSettingsScript> ();
	}

	// Use this for initialization
	void Start () {	
		// Values 20 to 23 pick materials 0 to 3 in order, so 22 applies element 2; any other value
		// keeps the current material.
		if (settings.get_item_active (GameSettingsScript.items.poop) == 20)
			litiere_renderer.material = all_items [0];
		else if (settings.get_item_active (GameSettingsScript.items.poop) == 21)
			litiere_renderer.material = all_items [1];
		else if (settings.get_item_active (GameSettingsScript.items.poop) == 22)
			litiere_renderer.material = all_items [2];
		else if (settings.get_item_active (GameSettingsScript.items.poop) == 23)
			litiere_renderer.material = all_items [3];
	}
}
