/*
 * Holds a gold sprite reference; both public methods contain no statements.
 */
using UnityEngine;

public class PanelGoldScript : MonoBehaviour {


	public GameObject gold_sprite;

	public void disable_gold_sprite(){
	}

	public void enable_gold_sprite(){
	}
	
}
