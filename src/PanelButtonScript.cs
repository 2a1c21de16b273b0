using UnityEngine;

public class PanelButtonScript : MonoBehaviour {

	public PanelManagerScript panelManager;
	private TweenScale tweenScale;
	
	void Awake()
	{
		tweenScale = GetComponent<TweenScale>();
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void Toggle_panel()
	{
		bool up = false;
		
		// When this panel is open, the tap closes every panel and leaves it closed. When it is
		// closed, all other panels close first and then this one opens, so only one is ever open.
		if(tweenScale.transform.localScale.x > 0)
		{
			up = true;
		}
		
		panelManager.CloseAll();

		if(!up)
		{
			tweenScale.Toggle();
		}
	}
}
