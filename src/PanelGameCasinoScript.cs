/*
 * Runs a three-reel slot machine paid for with stars. Start_game decides the outcome up front in
 * define_line, filling line_items with three equal items for a win or a mismatched set for a loss.
 * Update scrolls each reel as two wrapping strips and, two seconds in, slows the reels one after
 * another. Each reel stops once check_items sees its chosen item lined up, and pos_reference snaps
 * its strips into place. When the third reel stops, Victory pays out on a win.
 */
using UnityEngine;
using System.Collections;

public class PanelGameCasinoScript : MonoBehaviour {

	public Transform[] transformItems;

	/// <summary>
	/// Three reels, each a pair of strips: 0 and 1, 2 and 3, 4 and 5.
	/// </summary>
	public Transform[] allItems;

	/// <summary>
	/// win marks a triple outcome from define_line; stop_items is the slowing phase that begins two
	/// seconds after a spin starts.
	/// </summary>
	bool win,stop_items;

	GameSettingsScript settings;

	public enum items
	{
		jeton,moustache,gold_low,hat,gold_high,food,emeraude_low,baseball,emeraude_high,poop
	};

	private FadingScript fadingScript;
	private bool loading;

	/// <summary>
	/// These let reels two and three begin slowing once the reel before them drops below 350.
	/// </summary>
	private bool launch_2;
	private bool launch_3;


	public float speed_2 = 10f;
	public float speed_1 = 10f;
	public float speed_3 = 10f;


	/// <summary>
	/// True while the reels are idle: Update does not scroll them and Start_game accepts a new
	/// spin.
	/// </summary>
	bool stop = true;

	public float speed_decrease = 1f;

	Vector3 vectorDown;

	items[] line_items;

	public AudioSource[] all_spin;
	public AudioClip valid_sound;
	
	public AudioClip applause_sound;
	public AudioClip victory_sound;

	public TweenScale panel_buy;

	public ParticleSystem artifice_particles;

	void Awake(){

		if(GameObject.Find("_GameSettings")){
			
			settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();
			
		}

		vectorDown = new Vector3(0,-1,0);
		fadingScript = GetComponent<FadingScript>();

		line_items = new items[3];

		played_star = PlayerPrefs.GetInt("played_star",0);

	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if(!stop){
			allItems[0].localPosition += vectorDown*speed_1*Time.deltaTime;
			
			if(allItems[0].localPosition.y < allItems[1].localPosition.y){
				// Keeps the partner strip exactly 660 units from the leading one, on whichever
				// side it already sits, so the pair tiles with no gap.
				allItems[1].localPosition = new Vector3(0,allItems[0].localPosition.y+660,0);
			}else if(allItems[0].localPosition.y > allItems[1].localPosition.y){
				allItems[1].localPosition = new Vector3(0,allItems[0].localPosition.y-660,0);
			}

			
			allItems[2].localPosition += vectorDown*speed_2*Time.deltaTime;
			if(allItems[2].localPosition.y < allItems[3].localPosition.y){
				allItems[3].localPosition = new Vector3(0,allItems[2].localPosition.y+660,0);
			}else if(allItems[2].localPosition.y > allItems[3].localPosition.y){
				allItems[3].localPosition = new Vector3(0,allItems[2].localPosition.y-660,0);
			}
			

			
			allItems[4].localPosition += vectorDown*speed_3*Time.deltaTime;
			if(allItems[4].localPosition.y < allItems[5].localPosition.y){
				allItems[5].localPosition = new Vector3(0,allItems[4].localPosition.y+660,0);
			}else if(allItems[4].localPosition.y > allItems[5].localPosition.y){
				allItems[5].localPosition = new Vector3(0,allItems[4].localPosition.y-660,0);
			}
			
			
			// A strip below -198 jumps to 1122; that jump of 1320 equals two strip lengths of 660,
			// so the pair keeps its spacing.
			check_out_screen(allItems[0]);
			check_out_screen(allItems[1]);
			check_out_screen(allItems[2]);
			check_out_screen(allItems[3]);
			check_out_screen(allItems[4]);
			check_out_screen(allItems[5]);
		}
	

		if(stop_items){
	
			if(speed_1 != 0){
	
				// Lerp eases toward 250 and never reaches zero, so only check_items ends the reel;
				// e.g. with speed_decrease 1 and a 0.02 s frame, 1500 becomes 1475.
				speed_1 = Mathf.Lerp(speed_1,250,Time.deltaTime*speed_decrease);
	
				// Below 350 the next reel may start slowing, and this reel checks every frame for
				// its target item.
				if(speed_1 < 350){
					launch_2 = true;

					check_items(line_items[0],0,1);
	
	
				}
	
			}else if(speed_1 == 0 ){
				
				
				// Once the reel has stopped, each strip snaps to a reference slot when it is
				// within range; -1 means no slot matched and the strip is left where it is.
				if(pos_reference(allItems[0].localPosition.y) != -1){
					allItems[0].localPosition = new Vector3(0,pos_reference(allItems[0].localPosition.y),0);
				}
	
				if(pos_reference(allItems[1].localPosition.y) != -1){
					allItems[1].localPosition = new Vector3(0,pos_reference(allItems[1].localPosition.y),0);
					
				}
	
			}


	
			if(launch_2){
	
				speed_2 = Mathf.Lerp(speed_2,250,Time.deltaTime*speed_decrease);
	
				if(speed_2 < 350){
					launch_3 = true;
					// Reel two is only checked after reel one has stopped, so the reels settle in
					// order one, two, three.
					if(speed_1 == 0){
						check_items(line_items[1],2,3);

					}
	
				}
	
			}

			if(speed_2 == 0){
				
				if(pos_reference(allItems[2].localPosition.y) != -1){
					allItems[2].localPosition = new Vector3(0,pos_reference(allItems[2].localPosition.y),0);
					
				}
				
				if(pos_reference(allItems[3].localPosition.y) != -1){
					allItems[3].localPosition = new Vector3(0,pos_reference(allItems[3].localPosition.y),0);
					
				}	
				launch_2 = false;
	
			}

	
			if(launch_3){
	
				speed_3 = Mathf.Lerp(speed_3,250,Time.deltaTime*speed_decrease);
	
				if(speed_3 < 350){

					if(speed_2 == 0){
						check_items(line_items[2],4,5);
					}

				}

			}

			if(speed_3 == 0){
				
				if(pos_reference(allItems[4].localPosition.y) != -1){
					allItems[4].localPosition = new Vector3(0,pos_reference(allItems[4].localPosition.y),0);
					
				}
				
				if(pos_reference(allItems[5].localPosition.y) != -1){
					allItems[5].localPosition = new Vector3(0,pos_reference(allItems[5].localPosition.y),0);
					
				}

				// The spin ends when reel three stops; clearing stop_items halts all slowing and
				// snapping until the next Start_game.
				launch_3 = false;
				stop_items = false;

				if(win){

					Victory();
					
					
				}

			}

		}

		if(Input.GetKey(KeyCode.Escape)){
			go_back_home();
		}
	
	}

	/// <summary>
	/// Pays out by the first slot's item, which for a win is the same in all three slots. The
	/// reward is currency, a star, or fixed numbers passed to set_item_active or to PlayerPrefs
	/// keys.
	/// </summary>
	public void Victory(){

		AudioSource.PlayClipAtPoint(victory_sound,Vector3.zero);

		artifice_particles.Play();

		if(line_items[0] == items.baseball){
			settings.set_item_active(GameSettingsScript.items.wool,2);
		}

		else if(line_items[0] == items.emeraude_high){

			settings.emerald+=50;

		}else if(line_items[0] == items.emeraude_low){
			
			settings.emerald+=3;
			
		}else if(line_items[0] == items.food){
			
			settings.set_item_active(GameSettingsScript.items.food,8);
			
		}else if(line_items[0] == items.gold_high){
			
			settings.gold += 7000;
			
		}else if(line_items[0] == items.gold_low){
			
			settings.gold += 500;
			
		}else if(line_items[0] == items.hat){
			
			PlayerPrefs.SetInt("all_stuff_"+10,1);
			
		}else if(line_items[0] == items.jeton){

			settings.star++;
			
		}else if(line_items[0] == items.moustache){
			
			PlayerPrefs.SetInt("all_stuff_"+17,1);
			
		}else if(line_items[0] == items.poop){
			
			settings.set_item_active(GameSettingsScript.items.poop,22);
			
		}


	}

	/// <summary>
	/// Snaps a strip position to the 66-unit grid from -66 to 528 when it lies inside a slot's
	/// window; e.g. 63 gives 66, and 100 gives -1.
	/// </summary>
	public int pos_reference(float curr_pos){

		if(curr_pos > -76 && curr_pos < -60){
			return -66;
		}else if(curr_pos > -10f && curr_pos < 6){
			return 0;
		}else if(curr_pos < 76f  && curr_pos > 60){
			return 66;
		}else if(curr_pos > 126  && curr_pos < 142){
			return 132;
		}else if(curr_pos > 192  && curr_pos < 208){
			return 198;
		}else if(curr_pos > 258  && curr_pos < 274){
			return 264;
		}else if(curr_pos > 324  && curr_pos < 340){
			return 330;
		}else if(curr_pos > 390  && curr_pos < 406){
			return 396;
		}else if(curr_pos > 456  && curr_pos < 472){
			return 462;
		}else if(curr_pos > 522  && curr_pos < 538){
			return 528;
		}

		return -1;
	}


	public void Start_game(){

		if(stop){

			// With no stars left, the buy panel opens instead of a spin.
			if(settings.star > 0){
				
				GoogleAnalytics.Client.SendEventHit("Stars","play","one",1);
				
				played_star++;
				// Every twelfth paid spin completes the task and resets the saved counter to zero.
				if(played_star >= 12){
					TaskScript.valid_task(TaskScript.list_task.slots_machine_12);
					
					played_star = 0;
					PlayerPrefs.SetInt("played_star",0);
				}else{
					PlayerPrefs.SetInt("played_star",played_star);
				}
	
				settings.star--;
	
				all_spin[0].Play();
				all_spin[1].Play();
				all_spin[2].Play();
	
				win = false;
				
				define_line();
				
	
				stop_items = false;
				launch_2 = false;
				launch_3 = false;
	
				// Each reel restarts at 1500, so the Lerp in Update has room to slow it toward
				// 250.
				speed_1 = 1500;
				speed_2 = 1500;
				speed_3 = 1500;
	
				StartCoroutine(stop_at());

			}else{

				panel_buy.PlayForward();
			}




		}


	}

	int played_star;

	void define_line(){

		int random = Random.Range(0,10000);

		// Checked first, so 1337 gives emeraude_high even though it lies inside the jeton band.
		if(random == 1337){

			triple_item(items.emeraude_high);

		}else if(random >= 0 && random <= 749){

			if(random >= 0 && random <= 249){
				triple_item(items.food);
			}else if(random >= 250 && random <= 499){
				triple_item(items.baseball);
			}else if(random >= 500 && random <= 749){
				triple_item(items.poop);

			}


		}else if(random >= 1000 && random <= 2500){
			triple_item(items.jeton); //15% 

		}else if(random >= 2500 && random <= 3000){
			triple_item(items.emeraude_low); // 5% 
			
		}else if(random >= 3000 && random <= 4000){
			triple_item(items.gold_low); // 10% 
			
		}else if(random >= 4000 && random <= 4100){
			triple_item(items.gold_high); // 1% 
			
		}else if(random >= 4100 && random <= 4200){
			triple_item(items.moustache); // 1% 
			
		}else if(random >= 4200 && random <= 4300){
			triple_item(items.hat); // 1% 
			
		}else if(random >= 4300 && random <= 4400){
			triple_item(items.emeraude_low); // 1% 
			
		}else{
			Loose_line();
		}



	}

	void Loose_line(){

		// The first two slots may match, but the third is redrawn until it differs from the first,
		// so a losing line never shows three equal items.
		line_items[0] = return_one_item();
		line_items[1] = return_one_item();

		items i = line_items[0];
		for (; i == line_items[0]; i = return_one_item()){}
		line_items[2] = i;

	}


	items return_one_item(){
		
		// Each of the ten items has a one-in-ten chance, and every value from 0 to 9 overwrites
		// tmp's starting value.
		int random = Random.Range(0,10);
		
		
		items tmp = items.baseball;
		
		if(random == 0){
			tmp = items.baseball;
		}
		if(random == 1){
			tmp = items.emeraude_high;
		}
		if(random == 2){
			tmp = items.emeraude_low;
		}
		if(random == 3){
			tmp = items.food;
			
		}if(random == 4){
			tmp = items.gold_high;
			
		}
		if(random == 5){
			tmp = items.gold_low;
		}
		if(random == 6){
			tmp = items.hat;
			
		}
		if(random == 7){
			tmp = items.jeton;
			
		}
		if(random == 8){
			
			tmp = items.moustache;
		}
		if(random == 9){
			tmp = items.poop;
			
		}

		return tmp;
		
	}

	void triple_item(items tmp){

		line_items[0] = tmp;
		line_items[1] = tmp;
		line_items[2] = tmp;

		win = true;
	}

	IEnumerator stop_at(){

		// Cleared before the wait so the reels start scrolling at full speed at once.
		stop = false;

		yield return new WaitForSeconds(2f);
		stop_items = true;


	}

	void check_out_screen(Transform items_t){

		if(items_t.localPosition.y < -198f){
			items_t.localPosition = new Vector3(0,1122f,0);
		}

	}


	/// <summary>
	/// Stops reel a/2 when either strip a or strip b lies in the roughly 12-unit window where item
	/// i lines up. At 300 units per second and a 0.016 s frame, a strip moves about 5 units per
	/// frame, so at that rate it does not skip the window.
	/// </summary>
	void check_items(items i, int a, int b){


		bool present = false;

		
		if(i == items.jeton){
			if(allItems[a].localPosition.y > -72f && allItems[a].localPosition.y < -60f 
			   || allItems[b].localPosition.y > -72f && allItems[b].localPosition.y < -60f){
				present = true;
				
			}
		}
		if(i == items.moustache){
			if(allItems[a].localPosition.y > -6f && allItems[a].localPosition.y < 6f
			   || allItems[b].localPosition.y > -6f && allItems[b].localPosition.y < 6f){
				present = true;
				
			}
		}
		if(i == items.gold_low){
			if(allItems[a].localPosition.y > 60f && allItems[a].localPosition.y < 72f
			   || allItems[b].localPosition.y > 60f && allItems[b].localPosition.y < 72f){
				present = true;
				
			}

		}if(i == items.hat){
			if(allItems[a].localPosition.y > 126f && allItems[a].localPosition.y < 138f
			   || allItems[b].localPosition.y > 126f && allItems[b].localPosition.y < 138f){
				present = true;
				
			}

		}if(i == items.gold_high){
			if(allItems[a].localPosition.y > 192f && allItems[a].localPosition.y < 204f
			   || allItems[b].localPosition.y > 192f && allItems[b].localPosition.y < 204f){
				present = true;
				
			}

		}
		if(i == items.food){
			if(allItems[a].localPosition.y > 258f && allItems[a].localPosition.y < 272f
				|| allItems[b].localPosition.y > 258f && allItems[b].localPosition.y < 272f){
				present = true;
					
			}
			
		}
		if(i == items.emeraude_low){
			if(allItems[a].localPosition.y > 324f && allItems[a].localPosition.y < 336f
			   || allItems[b].localPosition.y > 324f && allItems[b].localPosition.y < 336f){
				present = true;
					
			}
				
				
		}if(i == items.baseball){
			if(allItems[a].localPosition.y > 390f && allItems[a].localPosition.y < 402f
			   || allItems[b].localPosition.y > 390f && allItems[b].localPosition.y < 402f ){
				present = true;
	
			}
			
					
		}if(i == items.emeraude_high){
			if(allItems[a].localPosition.y > 456f && allItems[a].localPosition.y < 468f
			   || allItems[b].localPosition.y > 456f && allItems[b].localPosition.y < 468f){
				present = true;
				
			}
					
					
		}if(i == items.poop){
			if(allItems[a].localPosition.y > 523f && allItems[a].localPosition.y < 534f
			   || allItems[b].localPosition.y > 522f && allItems[b].localPosition.y < 534f){
				present = true;

			}

		}


		if(present){
			if(a == 0){
				speed_1 = 0;

				all_spin[0].Stop();

			}
			if(a == 2){
				speed_2 = 0;

				all_spin[1].Stop();
			}
			if(a == 4){
				speed_3 = 0;

				all_spin[2].Stop();
			}
				
			AudioSource.PlayClipAtPoint(valid_sound,Vector3.zero);



		}

		// Once all three reels are at zero the machine goes back to idle and accepts the next
		// spin.
		if(speed_1 == 0 && speed_2 == 0 && speed_3 == 0){
		
			stop = true;

		}

	}






	public void go_back_home(){
		
		// loading stays set, so holding Escape, which calls this every frame, starts only one
		// fade.
		if(!loading){
			
			loading = true;
			
			StartCoroutine(launch_home());
			
		}

	}
	
	IEnumerator launch_home(){
		
		// BeginFade returns how long the fade lasts, and the scene loads only after that wait.
		float fadeTime = fadingScript.BeginFade(1);
		
		yield return new WaitForSeconds(fadeTime);
		
		Application.LoadLevel("level");
		
	}

	public void Close_panel_buy(){
		panel_buy.PlayReverse();
	}

}
