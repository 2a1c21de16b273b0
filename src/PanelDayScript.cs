/*
 * Keeps the day counter saved under the nbr_day PlayerPrefs key and plays the new-day
 * announcement. add_day advances and caps the count, saves it, refreshes the labels and unlockable
 * buttons, and shows the banner. stay_alive then slides the banner back after duration seconds and
 * hides it after another duration. enable_by_kitten stops OnEnable from hiding the banner while
 * that sequence runs.
 */
using UnityEngine;
using System.Collections;

public class PanelDayScript : MonoBehaviour 
{
	public UILabel label_top;
	public UILabel label_new;
	public TweenScale tweenScale;
	public TweenPosition tweenPosition;
	public GameObject all;
	public PanelNewDayScript panelNewDay;
	public PanelMapDayScript panelMapDay;
	public ButtonActivateScript griffoir_activate;
	public ButtonActivateScript mirror_activate;
	public ButtonActivateScript laser_activate;
	public PanelManagerScript panelManager;
	
	public static int MAX_DAY = 40;
	
	private int nbr_day = 1;
	public float duration = 2f;
	private bool enable_by_kitten;
	
	void Awake()
	{
		nbr_day = PlayerPrefs.GetInt("nbr_day", 1);
	}

	// Use this for initialization
	void Start () 
	{
		label_top.text = LanguageScript.get_string((int)Lang.Day) + " " + nbr_day;
	}
	
	void OnEnable()
	{
		if(!enable_by_kitten)
		{
			NGUITools.SetActive(all, false);
		}
	}
	
	public void add_day()
	{
		nbr_day++;
		panelMapDay.move_next_day(nbr_day);
		
		// Caps the count, e.g. advancing from day 40 gives 41, which is stored and shown as 40.
		if(nbr_day > MAX_DAY)
		{
			nbr_day = MAX_DAY;
		}
		
		// Reaching exactly day 10 validates the day entry in HFScript.
		if(nbr_day == 10)
		{
			HFScript.valid_hf(HFScript.list_hf.day);
		}
		
		PlayerPrefs.SetInt("nbr_day", nbr_day);
		
		label_top.text = LanguageScript.get_string((int)Lang.Day) + " " + nbr_day;
		label_new.text = LanguageScript.get_string((int)Lang.Day) + " " + nbr_day;
		
		NGUITools.SetActive(all, true);
		
		panelManager.CloseAll();
		tweenScale.PlayForward();
		tweenPosition.PlayForward();
		enable_by_kitten = true;
		StartCoroutine(stay_alive());
		griffoir_activate.refresh();
		mirror_activate.refresh();
		laser_activate.refresh();
	}
	
	IEnumerator stay_alive()
	{
		yield return new WaitForSeconds(duration);
		
		tweenPosition.PlayReverse();
		
		yield return new WaitForSeconds(duration);
		
		enable_by_kitten = false;
		NGUITools.SetActive(all, false);
	}
}
