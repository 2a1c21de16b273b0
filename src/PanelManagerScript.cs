using UnityEngine;

public class PanelManagerScript : MonoBehaviour {

	// Use this for initialization
    public TweenScale[] allTween;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Reverses the open panels only; a panel already at scale 0 would play its reverse from the
    /// wrong end.
    /// </summary>
    public void CloseAll(){
        foreach (TweenScale t in allTween)
        {
            // Close only if the panel is still open !
            if (t && t.transform.localScale.x > 0f)
            {
                t.PlayReverse();
            }          
        }
    }
}
