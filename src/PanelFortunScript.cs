/*
 * Runs a prize wheel that costs five stars per spin. Go picks the winning slot up front. Update
 * then turns the wheel every frame until stop_wheel sets target, and snaps it to that slot's
 * angle. give_money then pays out and clears launch, stop and target so another spin can start.
 * go_back_home fades out and loads the level scene.
 */
using UnityEngine;
using System.Collections;

public class PanelFortunScript : MonoBehaviour {

	public Transform wheel;
	public bool launch,target;
	
	public float smooth = 1f;
	
	/// <summary>
	/// Final wheel angle for each prize slot, indexed by pos so it matches the payout branches in
	/// give_money.
	/// </summary>
	private Vector3[] all_result;

	Vector3 down = new Vector3(0,0,-1);
	
	private float speed = 10f;
	
	private int random,pos;

	GameSettingsScript settings;
	bool stop;
	private int startwheel,timeWheel = 60*60*23;

	public ParticleSystem emerald;

	public TweenScale noStarsTween;

	public PanelInAppScript tweenInApp;

	public FadingScript fadingScript;

	private PanelManagerScript panelManager;

	private bool loading;

	void Awake(){

		all_result = new Vector3[8];
		all_result[0] = new Vector3(0,0,-65f);
		all_result[1] = new Vector3(0,0,-115f);
		all_result[2] = new Vector3(0,0,-155f);
		all_result[3] = new Vector3(0,0,155f);
		all_result[4] = new Vector3(0,0,115f);
		all_result[5] = new Vector3(0,0,65f);
		all_result[6] = new Vector3(0,0,22f);
		all_result[7] = new Vector3(0,0,-25f);

		if(GameObject.Find("UI Root")){

			panelManager = GameObject.Find("UI Root").GetComponent<PanelManagerScript>();

		}

		settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(launch){
			if(!target){
	
				if(!stop){
					wheel.Rotate(new Vector3(0,0,-speed));
				}
			}else{
			
				wheel.rotation = Quaternion.Euler(all_result[pos]);
				
				if(!stop){
					// give_money sets stop before its first yield, so later frames in this branch
					// do not start a second payout.
					StartCoroutine(give_money());
				}
			}
		}
	}

	IEnumerator give_money(){

		stop = true;
		
		yield return new WaitForSeconds(0.5f);
		emerald.Play();
		
		Debug.Log(all_result[pos]);
		
		if(pos == 0){
			settings.gold+=100;
		}else if(pos == 1){
			settings.emerald+=2;
		}else if(pos == 2){
			settings.gold+=10;
		}else if(pos == 3){
			settings.emerald+=10;
		}else if(pos == 4){
			settings.gold+=10;
		}else if(pos == 5){
			settings.emerald+=25;
		}else if(pos == 6){
			settings.gold+=500;
		}else if(pos == 7){
			settings.emerald+=100;
		}

		launch = false;
		stop = false;
		target = false;
	
	
	}
	
	
	IEnumerator stop_wheel(){
		// The int overload of Random.Range excludes the upper bound, so a spin lasts 2 to 5 whole
		// seconds.
		yield return new WaitForSeconds(Random.Range(2,6));
		target = true;
	}

	public void Go(){

		if(settings.star >= 5){

			// While a spin or payout is under way the call does nothing and no stars are spent.
			if(!stop 
			   && !launch){
				settings.star-=5;

				GoogleAnalytics.Client.SendEventHit("Wheel","day "+PlayerPrefs.GetInt("nbr_day",1),"etape",1);

				stop = false;
				launch = true;
				target = false;

	
				StartCoroutine(stop_wheel());
	
				// Adding up the bands gives: slot 0 5%, slot 1 10%, slot 2 44.5%, slot 3 1%, slot
				// 4 34%, slot 5 1%, slot 6 4%, slot 7 0.5%.
				random = Random.Range(0,10000);
	
				if(random < 500){// 5%
					pos = 0;
				}else if(random < 1000){//5%
					pos = 1;
				}else if(random < 3000){ //20%
					pos = 2;
				}else if(random < 3100){ //1%
					pos = 3;
				}else if(random < 5000){ //19%
					pos = 4;
				}else if(random < 5100){ //1%
					pos = 5;
				}else if(random < 5500){ //4%
					pos = 6;
				}else if(random < 5550){ //0,5%
					pos = 7;
				}else if(random < 8000){ //24,5%
					pos = 2;
				}else if(random < 8500){ //5%
					pos = 1;
				}else{
					pos = 4; //15%
				}
			}


		}else{
			Toggle();

		}
	}

	public void Toggle(){


		
		bool opened = false;
		// A nonzero x scale counts as open, so the same call either closes or opens the panel.
		if(noStarsTween.transform.localScale.x > 0){
			
			opened = true;
			
		}
		
		if(panelManager){
			
			panelManager.CloseAll();
			
		}
		
		
		if(opened){
			noStarsTween.PlayReverse();
		}else{
			
			noStarsTween.PlayForward();
		}

	}

	public void Buy(){
		
		// Trades 15 emeralds for 50 stars, or opens the in-app panel when the player is short.
		if(settings.emerald >= 15){
			
			settings.emerald-=15;
			settings.star+=50;

		}else{
			
			tweenInApp.Toggle();
			
		}
		
	}


	public void go_back_home(){
		
		if(!loading){
			
			loading = true;
			
			StartCoroutine(launch_home());
			
		}
		
	}
	
	IEnumerator launch_home(){
		
		float fadeTime = fadingScript.BeginFade(1);
		
		yield return new WaitForSeconds(fadeTime);
		
		Application.LoadLevel("level");
		
	}

}
