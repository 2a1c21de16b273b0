/*
 * Opens the no-money panel, the in-app gold panel or both, after closing the other panels. Each
 * entry point refreshes prices on the in-app panel found by the name "Panel_InApp". Whether this
 * panel is open is read from its scale before CloseAll runs.
 */
using UnityEngine;

public class PanelNoMoneyScript : MonoBehaviour {
    public TweenScale tweenScaleInApp;
    PanelInAppScript panelInApp;
    TweenScale tweenScale;
    PanelManagerScript panelManager;
	void Awake () {
        tweenScale = GetComponent<TweenScale>();
        if (GameObject.Find("UI Root"))
        {
            panelManager = GameObject.Find("UI Root").GetComponent<PanelManagerScript>();
        }
        if (GameObject.Find("Panel_InApp"))
        {
            panelInApp = GameObject.Find("Panel_InApp").GetComponent<PanelInAppScript>();
        }
	}

    /// <summary>
    /// Opens only this panel, and only if it was closed.
    /// </summary>
    public void toggle()
    {
        bool alreadyOpen = false;
        // open and activated
        if (transform.localScale.x > 0)
        {
            alreadyOpen = true;
        }
        // CloseAll is skipped when "UI Root" was not found during Awake.
        if (panelManager)
        {
            // Close all panel
            panelManager.CloseAll();
        }
        if(!alreadyOpen){
            tweenScale.Toggle();
        }
        panelInApp.RefreshPrice();
    }

    public void toggle_inapp()
    {
        bool alreadyOpen = false;
        // open and activated
        if (transform.localScale.x > 0)
        {
            alreadyOpen = true;
        }
        if (panelManager)
        {
            // Close all panel
            panelManager.CloseAll();
        }
        // The in-app tween is toggled only when this panel was closed, so both panels open
        // together.
        if (!alreadyOpen)
        {
            tweenScale.Toggle();

            // Lancer inap gold
            tweenScaleInApp.Toggle();
        }

        panelInApp.RefreshPrice();
        
    }

    /// <summary>
    /// Opens only the in-app panel. Whether it opens still depends on this panel's scale, not the
    /// in-app panel's.
    /// </summary>
    public void toggle_inapponly()
    {
        bool alreadyOpen = false;
        // open and activated
        if (transform.localScale.x > 0)
        {
            alreadyOpen = true;
        }
        
        if (panelManager)
        {
            // Close all panel
            panelManager.CloseAll();
        }
        if (!alreadyOpen)
        {
            // Lancer inap gold
            tweenScaleInApp.Toggle();
        }

        panelInApp.RefreshPrice();
    }
}
