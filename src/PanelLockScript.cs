/*
 * Opens a panel showing an item that is still locked and the day it unlocks. define_item closes
 * the other panels through the manager on "UI Root", scales this one in, picks the icon for the
 * item and writes the localized day word followed by the number.
 */
using UnityEngine;

public class PanelLockScript : MonoBehaviour {

    public UILabel label_day;
    public UISprite sprite_img;
    public TweenScale tweenScale;
    public items_lock curr_item;
    PanelManagerScript panelManager;

    /// <summary>
    /// Three lockable items, each mapped to one icon in define_item.
    /// </summary>
    public enum items_lock
    {
        laser,
        griffoir,
        mirroir
    };

    void Awake()
    {
        if (GameObject.Find("UI Root"))
        {
            panelManager = GameObject.Find("UI Root").GetComponent<PanelManagerScript>();
        }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	public void define_item(int day, items_lock item){
        panelManager.CloseAll();
        tweenScale.PlayForward();
        if (item == items_lock.laser)
        {
            sprite_img.spriteName = "laser_icon";
        }else if (item == items_lock.griffoir)
        {
            sprite_img.spriteName = "icon_griffoir";
        }
        else if (item == items_lock.mirroir)
        {
            sprite_img.spriteName = "icon_mirror";
        }
        // For day 5 the label reads the localized "Day" string, a space and then 5.
        label_day.text = LanguageScript.get_string((int)Lang.Day) + " " + day;
    }
}
