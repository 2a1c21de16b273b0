/*
 * Toggles a scaled panel when a tap hits layer 31 and misses the interface. It plays a rewarded
 * video ad whose Finished result adds 2 emeralds to the shared settings.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class VungleScript : MonoBehaviour
{
	public GameObject go_vungle;
	
	GameSettingsScript settings;
	TweenScale tweenScale;
	int startVungle;
	bool can_play = true;
	
	void Awake ()
	{
		tweenScale = GetComponent<TweenScale> ();
	    settings = GameObject.Find ("_GameSettings").GetComponent<GameSettingsScript>();
	}
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetButtonDown ("Fire1"))
			Tap ();
	}
	
	public void Tap ()
	{
		
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		// Only layer 31 within 200 units is hit-tested, and the interface check runs first so taps
		// on the interface leave the panel alone.
		if (!CameraInterfaceScript.raycast_touch_interface () && Physics.Raycast (ray, out hit, 200, 1 << 31)) {
			Toggle ();
			
			GoogleAnalytics.Client.SendEventHit ("Vungle","Open", "etape", 1);
		}
	}
	
	public void Toggle ()
	{
		tweenScale.Toggle ();
	}
	
	
	public void play_ads ()
	{
		
		if (can_play && Advertisement.IsReady ("rewardedVideo")) {
			
			GoogleAnalytics.Client.SendEventHit ("Vungle", "Play", "etape", 1);
			
			
			// can_play is cleared before Show and restored by Available_play 0.5 s later, so rapid
			// presses start at most one Show per half second.
			can_play = false;
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show ("rewardedVideo", options);
			Invoke ("Available_play",0.5f);
		}
	}
	
	void Available_play ()
	{
		can_play = true;
	}
	
	private void HandleShowResult (ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			settings.emerald +=2;
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}
}
