using UnityEngine;

public class NotifDreamScript : MonoBehaviour {
	public GameObject notif;
	public UILabel label;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	void OnEnable()
	{
		// The badge shows the sum of both stored dream counts, for example 2 jump plus 3 run shows
		// "5"; when the sum is 0 the badge is left as it was and is not hidden.
		count = PlayerPrefs.GetInt("dream_jump", 0) + PlayerPrefs.GetInt("dream_run", 0);
		
		if(count > 0)
		{
			notif.SetActive(true);
			label.text = "" + count;
		}
	}
	
	private int count;
	
	// Update is called once per frame
	void Update ()
	{
	}
}
