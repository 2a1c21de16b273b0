/*
 * Declares a component whose Awake, OnEnable and OnDisable callbacks do nothing.
 */
using UnityEngine;

public class BagOfGoldScript : MonoBehaviour {

	private PanelGoldScript goldScript;

	void Awake()
	{
		
	}

	void OnEnable()
	{
	}

	void OnDisable()
	{
	}
}
