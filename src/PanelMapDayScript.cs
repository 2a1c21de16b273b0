/*
 * Animates the kitten head along a map of day markers when a day is added, then opens the new-day
 * panel. move_next_day scrolls the view for later days and sets the head above the previous day's
 * marker. It then starts add_day, which fades the map in, moves the head to the new day's marker,
 * fades the map out and calls panelNewDay.define_day. Toggle keeps the panel's scale matched to
 * its alpha tween, and Arrive either plays the jump or places the head on the saved day.
 */
using UnityEngine;
using System.Collections;

public class PanelMapDayScript : MonoBehaviour {

    // Use this for initialization
    public TweenPosition linear;
    public TweenPosition tweenJump;
    public PanelNewDayScript panelNewDay;
    public UISprite sprite_head;
    public Transform t_head;
    public Transform scrollViewTransform;
    public Transform[] all_day;
    /// <summary>
    /// One less than the day given to move_next_day. all_day[curr_day - 1] is the previous day's
    /// marker and all_day[curr_day] is the new day's.
    /// </summary>
    int curr_day=1;
    TweenAlpha tweenAlpha;
    GameSettingsScript settings;
    Transform myTransform;
	void Awake () {
        tweenAlpha = GetComponent<TweenAlpha>();
        settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();
        myTransform = transform;
	}

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    public void move_next_day(int day){
        // Day 20 scrolls to -303. Day 30 passes both checks, so the second one wins with -511, and
        // days up to 17 leave the scroll where it is.
        if(day>17){
            scrollViewTransform.localPosition = new Vector3(0,-303,0);
        }
        if(day>27){
            scrollViewTransform.localPosition = new Vector3(0,-511,0);
        }
        // Définir la tête
        sprite_head.spriteName = "head_kitten_" + settings.my_kittens[GameSettingsScript.first_kitten.get_reference()];

        GoogleAnalytics.Client.SendEventHit("Day", "add day 2.0", day + string.Empty, 1);

        // For day 3, curr_day is 2 and the head starts at all_day[1], so any day below 2 gives a
        // negative index.
        curr_day = day - 1;
        Vector3 tmp_from = all_day[curr_day - 1].transform.localPosition;
        // The head sits 45 units above a marker's position.
        tmp_from = new Vector3(tmp_from.x, tmp_from.y + 45, tmp_from.z);

        linear.from = tmp_from;
        // With from and to equal, the tween holds the head on the previous marker until add_day
        // moves it.
        linear.to = tmp_from;
        linear.ResetToBeginning();
        linear.PlayForward();

        StartCoroutine(add_day());
        tweenJump.PlayForward();
    }

    public void Toggle()
    {
        // Checked before the alpha tween flips. A fully visible panel is scaled to zero, and any
        // other is scaled to one so it can fade in.
        if (tweenAlpha.value == 1f)
        {
            myTransform.localScale = new Vector3(0, 0, 0);
        }
        else
        {
            myTransform.localScale = new Vector3(1, 1, 1);
        }
        tweenAlpha.Toggle();
    }

    IEnumerator add_day()
    {
        Toggle();

        yield return new WaitForSeconds(0.6f);
        
        // At or past MAX_DAY the head is not moved and no new-day panel opens.
        if (curr_day < PanelDayScript.MAX_DAY)
        {
            Vector3 tmp_from = all_day[curr_day-1].transform.localPosition;
            
            Vector3 tmp_to = all_day[curr_day].transform.localPosition;
            tmp_from = new Vector3(tmp_from.x, tmp_from.y + 45, tmp_from.z);
            tmp_to = new Vector3(tmp_to.x, tmp_to.y + 45, tmp_to.z);
            Debug.Log(all_day[curr_day].transform.localPosition);
            linear.from = tmp_from;
            linear.to = tmp_to;

            linear.ResetToBeginning();
            linear.PlayForward();
            
            //Aller à la prochaine carte
            yield return new WaitForSeconds(4.0f);

            // Fades out only if the map is still fully visible, so it is not flipped back on when
            // already fading.
            if (tweenAlpha.value == 1f)
            {
                Toggle();
            }
            yield return new WaitForSeconds(0.6f);
            // Show you have a new day
            panelNewDay.define_day(curr_day+1);
        }
    }

    public void Arrive()
    {
        if (tweenAlpha.value == 1f)
        {
            tweenJump.PlayForward();
        }
        else
        {
            // The map is not fully visible here, so the jump is stopped and the head is placed
            // above the marker for the saved "nbr_day"; a default of 1 uses all_day[0].
            tweenJump.enabled = false;

            // Set to last position 
            int day = PlayerPrefs.GetInt("nbr_day",1);
            
            Vector3 tmp_from = all_day[day - 1].transform.localPosition;
            tmp_from = new Vector3(tmp_from.x, tmp_from.y + 45, tmp_from.z);

            t_head.localPosition = tmp_from;
        }
    }
}
