/*
 * Counts water particles that hit layer 15 objects, each raising fur and lowering sleep and
 * hunger. At 70 hits it plays the shine effects, and once soap is gone it runs a one-time shake
 * that a coroutine resets after 1 s.
 */
using UnityEngine;
using System.Collections;

public class WaterParticlesScript : MonoBehaviour
{

	public ParticleSystem star;
	public ParticleSystem star_head;
	public int count = 0;
	
	public Animator kitten_animator;
	public KittenCustomizeScript kitten_custo;
	
	public KittenStatsScript kittenStats;
	bool shake;
	public TweenPosition tween_clean;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (count >= 70 && !star.isPlaying) {
			star.Play ();
			star_head.Play ();
			PlayerPrefs.SetInt ("shine" + kitten_custo.reference, 1);
		}
		if (count >= 70 && !shake && SoapScript.count == 0) {
			shake = true;
			kittenStats.take_new_reference ();
			kitten_animator.CrossFade ("shake", 0.3F);
			kitten_animator.SetBool ("shake", true);
			HFScript.valid_hf (HFScript.list_hf.go_shower);
			tween_clean.PlayForward ();
			StartCoroutine ("stop_shake");
			// Range(0, 100) yields 0–99, so only 91–99 pass, about a 9% chance of an emerald gift.
			if (Random.Range (0, 100) > 90) {
				EmeraldGiftScript.Create_emerald (new Vector3 (0, 0.2f, -7.5f));
			}
		}
	}
	
	public void Select_kitten ()
	{
		kittenStats.take_new_reference ();
	}
	
	void OnParticleCollision (GameObject other)
	{
		if (other.layer == 15) {
			kittenStats.my_fur += 200;
			kittenStats.my_sleep -= 10;
			kittenStats.my_hunger -= 10;
			kittenStats.my_poop += 2;
			// Deactivating the hit object keeps it from being counted again until something
			// reactivates it.
			other.SetActive (false); 
			count++;
		}
	}
	
	IEnumerator stop_shake ()
	{
		yield return new WaitForSeconds (1f);
		kitten_animator.SetBool ("shake", false);
	}
}
