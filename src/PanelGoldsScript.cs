/*
 * Runs a panel that trades emeralds for gold in five fixed bundles. Toggle_panel asks the panel
 * manager, if one exists, to close all panels, then opens or closes this one through its
 * TweenScale. Each buy method checks the emerald balance, then logs an analytics event, debits
 * emeralds, credits gold and plays a sound. When emeralds are short, it toggles the in-app
 * purchase panel instead.
 */
using UnityEngine;

public class PanelGoldsScript : MonoBehaviour {

	private PanelManagerScript panelManager;

	private TweenScale tweenScale;

	GameSettingsScript settings;

	PanelInAppScript panelInApp;
	public AudioClip clip;

	// Use this for initialization
	void Awake () {

		settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();

		tweenScale = GetComponent<TweenScale>();

		panelInApp = GameObject.Find("Panel_InApp").GetComponent<PanelInAppScript>();

		// The panel manager is optional; Toggle_panel skips CloseAll when it is missing.
		if(GameObject.Find("UI Root")){

			panelManager = GameObject.Find("UI Root").GetComponent<PanelManagerScript>();

		}
	}

	void Start () {
	
	}

	public void Toggle_panel(){
		
		bool opened = false;
		// The open state is read before CloseAll runs, so it reflects the panel as it was when
		// clicked.
		if(tweenScale.transform.localScale.x > 0){
			
			opened = true;
			
		}
		
		if(panelManager){
			
			panelManager.CloseAll();
			
		}
		

		
		
		if(opened){
			tweenScale.PlayReverse();
		}else{
			
			tweenScale.PlayForward();
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// Larger bundles give more gold per emerald: 500 for 15 is about 33 per emerald, while 14000
	/// for 300 is about 47.
	/// </summary>
	public void buy_500(){

		if(settings.emerald >= 15){

			// The analytics event carries the emerald cost as its value.
			GoogleAnalytics.Client.SendEventHit("Emerald","Gold","500",15);

			settings.emerald-=15;
			settings.gold+=500;

			AudioSource.PlayClipAtPoint(clip,Vector3.zero,.5f);
		}else{

			panelInApp.Toggle();

		}


	}

	public void buy_1400(){
		
		if(settings.emerald >= 30){
			
			GoogleAnalytics.Client.SendEventHit("Emerald","Gold","1400",30);
			
			settings.emerald-=30;
			settings.gold+=1400;

		AudioSource.PlayClipAtPoint(clip,Vector3.zero,.5f);
		}else{
			
			panelInApp.Toggle();
			
		}
		
		
	}


	public void buy_2500(){
		
		if(settings.emerald >= 60){
			
			GoogleAnalytics.Client.SendEventHit("Emerald","Gold","2500",60);
			
			settings.emerald-=60;
			settings.gold+=2500;

		AudioSource.PlayClipAtPoint(clip,Vector3.zero,.5f);
		}else{
			
			panelInApp.Toggle();
			
		}
		
		
	}

	public void buy_6500(){
		
		if(settings.emerald >= 150){
			
			GoogleAnalytics.Client.SendEventHit("Emerald","Gold","6500",150);
			
			settings.emerald-=150;
			settings.gold+=6500;

		AudioSource.PlayClipAtPoint(clip,Vector3.zero,.5f);
		}else{
			
			panelInApp.Toggle();
			
		}
		
		
	}

	public void buy_14000(){
		
		if(settings.emerald >= 300){
			
			GoogleAnalytics.Client.SendEventHit("Emerald","Gold","14000",300);
			
			settings.emerald-=300;
			settings.gold+=14000;

		AudioSource.PlayClipAtPoint(clip,Vector3.zero,.5f);
		}else{
			
			panelInApp.Toggle();
			
		}
		
		
	}

}
