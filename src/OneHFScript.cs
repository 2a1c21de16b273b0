/*
 * Drives one reward row through three display states. unvalid shows only the emerald reward,
 * button_money adds the take button, and valid replaces both with the valid marker. Awake forces
 * unvalid, so every row starts that way. The take button plays a click and passes reference to
 * hfScript.take_money, while the two define methods fill the labels.
 */
using UnityEngine;

public class OneHFScript : MonoBehaviour 
{
	public enum state
	{
		unvalid,
		button_money,
		valid
	}
	
	public UILabel description;
    public UILabel emerald_label;
	public GameObject emerald;
	public GameObject valid;
	public GameObject button_take;
	public HFScript hfScript;
	public AudioClip audio_button;
	private state curr_state;
	/// <summary>
	/// Value passed unchanged to hfScript.take_money when this row's take button is pressed.
	/// </summary>
	public int reference;
	
	// Use this for initialization
	void Awake () 
	{
		change_state(state.unvalid);
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	public void change_state(state stt)
	{
		curr_state = stt;
		
		if(curr_state == state.unvalid)
		{
			NGUITools.SetActive(emerald, true);
            NGUITools.SetActive(button_take, false);
            NGUITools.SetActive(valid, false);
		}
		
		if(curr_state == state.button_money)
		{
            NGUITools.SetActive(button_take, true);
            NGUITools.SetActive(emerald, true);
            NGUITools.SetActive(valid, false);
		}
		
		if(curr_state == state.valid)
		{
            NGUITools.SetActive(valid, true);
            NGUITools.SetActive(button_take, false);
            NGUITools.SetActive(emerald, false);
		}
	}
	
	public void button_money()
	{
		AudioSource.PlayClipAtPoint(audio_button, Vector3.zero);
		hfScript.take_money(reference);
	}
	
	public void define_description(string str)
	{
		description.text = str;
	}
	
	public void define_reward(string str)
	{
		emerald_label.text = str;
	}

	// Update is called once per frame
	void Update () 
	{
	}
}
