using UnityEngine;

public class PanelCloseScript : MonoBehaviour {
	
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
	
	public void close_GAME()
	{
		// Application.Quit has no effect in the editor.
		Application.Quit();
	}
	
	public void close_panel()
	{
		tweenScale.Toggle();
	}
}
