using UnityEngine;

public class WollPanelGameScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// GetKey is true every frame while Escape is held, not just on the press.
		if (Input.GetKey(KeyCode.Escape))
		{
		    get_back_home();
		}	
	}
	
	public void get_back_home ()
	{
	Application.LoadLevel ("level");

	}
}
