/*
 * Runs the first-launch tutorial for a virtual pet. The player first picks one of three
 * placeholder kittens by clicking it and then confirms the choice. After that, numbered steps are
 * shown in a speech bubble with an icon and a pointing arrow. Progress lives in PlayerPrefs under
 * "select_kitten" (0 until a kitten is adopted, then 1) and "tutorial" (the current step, 0 to
 * 15), so a reloaded scene resumes where the player left off. Public wrappers such as shop or
 * take_picture pass a step number to valid_step, which advances the stored step only when it
 * matches and then starts the next_step coroutine to show the new step after a delay. Some steps
 * validate themselves and so advance without input, and at step 15 the bubble is destroyed and the
 * component turns itself off.
 */
using System.Collections;
using UnityEngine;

public class TutorialScript : MonoBehaviour
{
    /// <summary>
    /// Placeholder kittens offered for adoption. kitten_selected indexes this array and head_kitten
    /// in parallel, so both need at least three entries because indices 0 to 2 are read.
    /// </summary>
    public GameObject[] all_kitten;
    public GameObject[] head_kitten;
    public CameraFollowScript cameraFollowScript;
    public UILabel text;
    public GameObject[] buttonSelect;
    public GameObject select_kitten_panel;
    /// <summary>
    /// Panels hidden while the player is still choosing a kitten and shown again once one is
    /// adopted.
    /// </summary>
    public GameObject[] othersPanel;
    public GenerateKittenScript generateKitten;

    /// <summary>
    /// Speech bubble holding the step text. Its scale tween's current x scale serves as the
    /// shown/hidden test in button_ok and toggle_current, and the bubble is destroyed when the
    /// tutorial ends.
    /// </summary>
    public GameObject myBubble;
    public UILabel label_bubble;
    public TweenScale tweenScaleBubble;
    public TweenPosition tweenPositionBubble;
    public TweenPosition tweenCompleted;
    public UISprite spriteInfo;

    public UIButton tweenPanelBot;

    public GameObject medal_name;
    public UILabel nameKitten;
    public GameObject unlock_laser;
    public GameObject button_learn;
    public GameObject hf_button;
    public GameObject button_yellow;

    public Transform arrow_tuto;
    /// <summary>
    /// Anchor objects the tutorial arrow is moved onto. Indices up to 11 are read, so the array
    /// needs at least twelve entries.
    /// </summary>
    public GameObject[] all_pos_arrow;
    public Color color_icon;
    /// <summary>
    /// Index 0 to 2 of the placeholder last clicked, read by valid_kitten when the choice is
    /// confirmed.
    /// </summary>
    int kitten_selected=0;
    public GameSettingsScript settings;

    Transform last_transform = null;
    /// <summary>
    /// True once a kitten has been adopted, in this session or an earlier one. While it is false,
    /// Update keeps polling for clicks on the placeholders.
    /// </summary>
    bool kitten_select;
    /// <summary>
    /// Only assigned when an object named UI Root exists in the scene.
    /// </summary>
    PanelManagerScript panelManager;
	// Use this for initialization
	void Awake () {
        if (GameObject.Find("UI Root"))
        {
            panelManager = GameObject.Find("UI Root").GetComponent<PanelManagerScript>();
        }
        settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();
        // A stored 0 means no kitten was adopted yet, so the selection panel and the three
        // placeholders are shown and every other panel is hidden. Otherwise the selection phase is
        // skipped entirely.
        if (PlayerPrefs.GetInt("select_kitten", 0) == 0)
        {
            foreach (GameObject kitten in all_kitten)
            {
                kitten.SetActive(true);
            }

            foreach (GameObject panel in othersPanel)
            {
                NGUITools.SetActive(panel, false);
            }
            NGUITools.SetActive(select_kitten_panel, true);
        }
        else
        {
            kitten_select = true;
            NGUITools.SetActive(select_kitten_panel, false);
        }

        // hf_button is hidden on every load and shown again only when the tutorial is over, either
        // just below or in close_new_item.
        NGUITools.SetActive(hf_button, false);

        //From there, we try to find if we have to do an action once the tuto is launch
        if (PlayerPrefs.GetInt("tutorial", 0) != 15 && PlayerPrefs.GetInt("select_kitten", 0) == 1)
        {
            // Resumes the tutorial only after adoption and before the last step. Before adoption,
            // valid_kitten starts it instead.
            StartCoroutine(next_step(1));
        }
        else if (PlayerPrefs.GetInt("tutorial", 0) == 15)
        {
            // At step 15 the tutorial is already over, so its UI is removed and the whole object
            // is deactivated, which also stops Update and any coroutine on it.
            NGUITools.DestroyImmediate(myBubble);
            NGUITools.SetActive(button_learn, false);
            NGUITools.SetActive(hf_button, true);
            this.gameObject.SetActive(false);
            this.enabled = false;
        }
    }

    void Start()
    {
        
    }

    //When the player press "ok"
    public void button_ok()
    {
        bool encours = false;
        // A scale above zero means the bubble is shown, and only then is it hidden. The other
        // panels are closed either way.
        if(tweenScaleBubble.transform.localScale.x >0)
        {
            encours = true;
        }
        panelManager.CloseAll();
        if (encours)
        {
            tweenPositionBubble.Toggle();
            tweenScaleBubble.Toggle();
            // Deactivation is delayed half a second, leaving time for the toggled tweens to run
            // first.
            Invoke("hide_bubble", 0.5f);
        }
    }

    void hide_bubble()
    {
        NGUITools.SetActive(myBubble, false);
    }

	void Update () {
	    // Fire1 is checked with GetButton, so select_kitten runs on every frame the button is
	    // held, not only on the frame it is pressed.
	    if(!kitten_select)
        {
            if (Input.GetButton("Fire1"))
            {
                select_kitten();
            }
	    }
	}

    //To select which kitten to adopt
    void select_kitten()
    {
        // Casts from the pointer up to 200 units against layer 18 only. The click is ignored when
        // CameraInterfaceScript reports that the interface itself was touched.
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (!CameraInterfaceScript.raycast_touch_interface() && Physics.Raycast(ray, out hit, 200f, (1 << 18)))
        {
            if (hit.transform.name == "kitten_tuto_001")
            {
                cameraFollowScript.target = head_kitten[0].transform;
            }
            else if (hit.transform.name == "kitten_tuto_002")
            {
                cameraFollowScript.target = head_kitten[1].transform;
            }
            else if (hit.transform.name == "kitten_tuto_003")
            {
                cameraFollowScript.target = head_kitten[2].transform;
            }
            // If the hit object has none of the three names, the camera target and kitten_selected
            // keep their earlier values, but following and the confirm buttons still turn on.
            cameraFollowScript.follow = true;
            active_button_select();
            if (hit.transform.name == "kitten_tuto_001")
            {
                kitten_selected = 0;
            }
            else if (hit.transform.name == "kitten_tuto_002")
            {
                kitten_selected = 1;
            }
            else if (hit.transform.name == "kitten_tuto_003")
            {
                kitten_selected = 2;
            }
        }
    }

    //When the user try to adopt a kitten (but didn't press yet "YES")
    void active_button_select()
    {
        // Shows the confirm buttons and swaps the prompt to string 20. desactive_button_select
        // undoes both with string 21 and also stops the camera follow.
        foreach(GameObject button in buttonSelect)
        {
            button.SetActive(true);
        }
        text.text = LanguageScript.get_string(20);
    }
    public void desactive_button_select()
    {
        cameraFollowScript.follow = false;
        foreach (GameObject button in buttonSelect)
        {
            button.SetActive(false);
        }
        text.text = LanguageScript.get_string(21);
    }

    //When the user choose to adopt
    public void valid_kitten()
    {
        // Setting kitten_select first stops Update from reacting to further clicks. Storing
        // select_kitten makes later sessions skip the choice.
        kitten_select = true;
        PlayerPrefs.SetInt("select_kitten", 1);
        NGUITools.SetActive(select_kitten_panel, false);
        settings.add_cat(kitten_selected);
        // The new kitten is spawned at the chosen placeholder's position and rotation, and only
        // afterwards are all placeholders hidden.
        generateKitten.generate_first_kitten(all_kitten[kitten_selected].transform.position, all_kitten[kitten_selected].transform.rotation, kitten_selected);
        foreach (GameObject kitten in all_kitten)
        {
            kitten.SetActive(false);
        }

        foreach (GameObject panel in othersPanel)
        {
            NGUITools.SetActive(panel, true);
        }
        // Starts the tutorial after one second at whatever step is stored, which is 0 on a first
        // run unless something has set it already.
        StartCoroutine(next_step(1));
        settings.RefreshMoney();
    }

    //Use when the player need help
    public void toggle_current()
    {
        bool encours = false;
        // This is the same visibility test as button_ok, but inverted: the bubble is brought back
        // only when its scale is zero, so the current step's text is shown again. Open panels are
        // closed in either case.
        if (tweenScaleBubble.transform.localScale.x > 0)
        {
            encours = true;
        }
        panelManager.CloseAll();
        if(!encours)
        {
            NGUITools.SetActive(myBubble, true);
            tweenScaleBubble.PlayForward();
            tweenPositionBubble.PlayForward();
        }
    }

    //This is the main function of the tutorial
    //Explain the core of the game
    IEnumerator next_step(float time)
    {

        //Security to prevent errors
        int curr_event = PlayerPrefs.GetInt("tutorial", 0);
        // A stored 2 or 7 is moved on to 3 or 8 and saved before any branch is chosen, so the
        // branch that runs is the one for 3 or 8.
        if(curr_event==2)
        {
            PlayerPrefs.SetInt("tutorial", 3);
            curr_event = 3;

        }
        if(curr_event==7)
        {
            PlayerPrefs.SetInt("tutorial", 8);
            curr_event = 8;

        }

        //STEP 0 to 2
        if (curr_event == 0)
        {
            // Unlike the other steps, the text is set before the wait rather than after it.
            label_bubble.text = LanguageScript.get_string(1);
            yield return new WaitForSeconds(time);
            NGUITools.SetActive(myBubble, true);
            tween_bubble();
        }
        else if (curr_event == 1)
        {
            yield return new WaitForSeconds(time);
            label_bubble.text = LanguageScript.get_string(2);
            NGUITools.SetActive(myBubble, true);
            tween_bubble();
        }
        else if (curr_event == 3)
        {
            yield return new WaitForSeconds(time);
            arrow_tuto.gameObject.SetActive(true);
            // Each arrow step places the arrow on one anchor and turns it with a z rotation of
            // -90, 0 or -180 degrees.
            arrow_tuto.transform.position = all_pos_arrow[0].transform.position;
            arrow_tuto.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
            label_bubble.text = LanguageScript.get_string(4);
            spriteInfo.spriteName = "icon_hunger";
            spriteInfo.color = color_icon;
            NGUITools.SetActive(button_yellow, false);
            NGUITools.SetActive(myBubble, true);
            tween_bubble();
        }
        else if (curr_event == 4)
        {
            yield return new WaitForSeconds(time);
            arrow_tuto.gameObject.SetActive(true);
            arrow_tuto.transform.position = all_pos_arrow[1].transform.position;
            arrow_tuto.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
            label_bubble.text = LanguageScript.get_string(5);
            spriteInfo.spriteName = "new_toilet";
            spriteInfo.color = color_icon;
            NGUITools.SetActive(myBubble, true);
            tween_bubble();
        }
        else if (curr_event == 5)
        {

            yield return new WaitForSeconds(time);
            arrow_tuto.gameObject.SetActive(true);
            arrow_tuto.transform.position = all_pos_arrow[3].transform.position;
            arrow_tuto.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
            label_bubble.text = LanguageScript.get_string(6);
            spriteInfo.spriteName = "icon_mood";
            spriteInfo.color = color_icon;
            NGUITools.SetActive(myBubble, true);
            tween_bubble();
        }
        else if (curr_event == 6)
        {
            yield return new WaitForSeconds(time);

            arrow_tuto.gameObject.SetActive(true);
            arrow_tuto.transform.position = all_pos_arrow[2].transform.position;
            arrow_tuto.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));

            label_bubble.text = LanguageScript.get_string(7);
            spriteInfo.spriteName = "icon_shower";
            spriteInfo.color = color_icon;
            NGUITools.SetActive(myBubble, true);
            // These tweens are played directly rather than through tween_bubble, so open panels
            // are not closed at this step.
            tweenScaleBubble.PlayForward();
            tweenPositionBubble.PlayForward();
        }
        //STEP 7 to 9
        else if (curr_event == 7)
        {
            yield return new WaitForSeconds(time);

            // The bottom panel button is switched off during steps 7 and 8 and switched back on
            // from step 9.
            tweenPanelBot.enabled = false;

            label_bubble.text = LanguageScript.get_string(8);
            spriteInfo.spriteName = "button_camera";
            spriteInfo.color = Color.white;
            NGUITools.SetActive(myBubble, true);
            tween_bubble();
        }

        else if (curr_event == 8)
        {
            yield return new WaitForSeconds(time);
            tweenPanelBot.enabled = false;
            // Step 8 puts the first kitten to sleep and then validates itself. valid_step(8)
            // stores 9 and shows step 9 three seconds later; that step validates itself too and
            // reaches step 10 after another three seconds.
            GameSettingsScript.first_kitten.action_sleep();
            label_bubble.text = LanguageScript.get_string(9);
            spriteInfo.spriteName = "icon_go_sleep";
            NGUITools.SetActive(myBubble, true);
            tween_bubble();
            valid_step(8);
        }
        else if (curr_event == 9)
        {
            yield return new WaitForSeconds(time);
            tweenPanelBot.enabled = true;
            label_bubble.text = LanguageScript.get_string(10);
            spriteInfo.spriteName = "zoom_icon";
            NGUITools.SetActive(myBubble, true);
            tween_bubble();
            valid_step(9);
        }

        //STEP 10 to 14
        else if (curr_event == 10)
        {
            yield return new WaitForSeconds(time);

            arrow_tuto.gameObject.SetActive(true);
            arrow_tuto.transform.position = all_pos_arrow[10].transform.position;
            arrow_tuto.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));

            tweenPanelBot.enabled = true;
            label_bubble.text = LanguageScript.get_string(11);
            spriteInfo.spriteName = "cat_run";
            NGUITools.SetActive(myBubble, true);
            tween_bubble();
        }
        else if (curr_event == 11)
        {
            yield return new WaitForSeconds(time);

            arrow_tuto.gameObject.SetActive(true);
            arrow_tuto.transform.position = all_pos_arrow[5].transform.position;
            arrow_tuto.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));

            tweenPanelBot.enabled = true;
            label_bubble.text = LanguageScript.get_string(12);
            spriteInfo.spriteName = "potion_exp";
            NGUITools.SetActive(myBubble, true);
            tween_bubble();
        }
        else if (curr_event == 12)
        {
            yield return new WaitForSeconds(time);

            arrow_tuto.gameObject.SetActive(true);
            arrow_tuto.transform.position = all_pos_arrow[9].transform.position;
            arrow_tuto.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -180));

            tweenPanelBot.enabled = true;
            label_bubble.text = LanguageScript.get_string(13);
            spriteInfo.spriteName = "button_shop_new";
            NGUITools.SetActive(myBubble, true);
            tween_bubble();
        }
        else if (curr_event == 13)
        {
            yield return new WaitForSeconds(time);

            tweenPanelBot.enabled = true;
            label_bubble.text = LanguageScript.get_string(14);
            spriteInfo.spriteName = "icon_mood";
            NGUITools.SetActive(myBubble, true);
            tween_bubble();
            // Step 13 validates itself, so step 14 follows six seconds later without player input.
            valid_step(13);
        }
        else if (curr_event == 14)
        {
            yield return new WaitForSeconds(time);

            tweenPanelBot.enabled = true;
            label_bubble.text = LanguageScript.get_string(15);
            // Step 14 shows the naming medal and stays open until name_kitten completes it.
            NGUITools.SetActive(medal_name, true);
            spriteInfo.spriteName = "icon_mood";
            NGUITools.SetActive(myBubble, true);
            tween_bubble();
        }
        else if (curr_event == 15)
        {
            yield return new WaitForSeconds(time);
            // Reaching step 15 ends the tutorial after the delay passed in.
            close_new_item();
        }
    }

    public void Change_arrow_wool()
    {
        int curr_event = PlayerPrefs.GetInt("tutorial", 0);
        // Acts only before step 6, pointing the arrow at anchor 4.
        if (curr_event < 6)
        {
            arrow_tuto.gameObject.SetActive(true);
            arrow_tuto.transform.position = all_pos_arrow[4].transform.position;
            arrow_tuto.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
        }
    }

    public void Change_arrow_sleep()
    {
        int curr_event = PlayerPrefs.GetInt("tutorial", 0);
        if(curr_event == 10)
        {
            // At step 10 the arrow alternates between two anchors. If it is anywhere other than
            // anchor 10 it moves there, and if it is already there it moves on to anchor 6.
            if (arrow_tuto.transform.position != all_pos_arrow[10].transform.position)
            {
                arrow_tuto.gameObject.SetActive(true);
                arrow_tuto.transform.position = all_pos_arrow[10].transform.position;
                arrow_tuto.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
            }
            else
            {
                arrow_tuto.gameObject.SetActive(true);
                arrow_tuto.transform.position = all_pos_arrow[6].transform.position;
                arrow_tuto.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
            }
        }
    }

    public void change_arrow_potion()
    {
        int curr_event = PlayerPrefs.GetInt("tutorial", 0);
        if (curr_event == 11)
        {
            // At step 11 the arrow goes to anchor 5 only when it is visible and somewhere else. If
            // it is hidden or already on anchor 5, it moves to anchor 7 instead.
            if (arrow_tuto.transform.position != all_pos_arrow[5].transform.position && arrow_tuto.gameObject.activeInHierarchy)
            {
                arrow_tuto.gameObject.SetActive(true);
                arrow_tuto.transform.position = all_pos_arrow[5].transform.position;
                arrow_tuto.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            }
            else
            {
                arrow_tuto.gameObject.SetActive(true);
                arrow_tuto.transform.position = all_pos_arrow[7].transform.position;
                arrow_tuto.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
            }
        }
    }

    public void change_arrow_shop()
    {
        int curr_event = PlayerPrefs.GetInt("tutorial", 0);
        if (curr_event == 12)
        {
            // This follows the same pattern as change_arrow_potion, but at step 12 with anchor 9
            // (rotation -180) and anchor 11 (rotation 0).
            if (arrow_tuto.transform.position != all_pos_arrow[9].transform.position && arrow_tuto.gameObject.activeInHierarchy)
            {
                arrow_tuto.gameObject.SetActive(true);
                arrow_tuto.transform.position = all_pos_arrow[9].transform.position;
                arrow_tuto.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -180));
            }
            else
            {
                arrow_tuto.gameObject.SetActive(true);
                arrow_tuto.transform.position = all_pos_arrow[11].transform.position;
                arrow_tuto.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            }
        }
    }
    public void Hide_arrow()
    {
        arrow_tuto.gameObject.SetActive(false);
    }

    public void button_bot_game()
    {
    }

    void tween_bubble()
    {
        // Closes every panel known to panelManager, then plays both bubble tweens forward. Most
        // steps show the bubble through this method.
        panelManager.CloseAll();
        tweenScaleBubble.PlayForward();
        tweenPositionBubble.PlayForward();
    }

    public void close_new_item()
    {
        // Unlike the step-15 path in Awake, this disables only the component: the GameObject stays
        // active, and Update stops running.
        NGUITools.DestroyImmediate(myBubble);
        NGUITools.SetActive(unlock_laser, false);
        NGUITools.SetActive(button_learn, false);
        NGUITools.SetActive(hf_button, true);
        this.enabled = false;
    }

    public void name_kitten()
    {
        NGUITools.SetActive(medal_name, false);
        // Copies the label text as the first kitten's name, then completes step 14. That leads to
        // step 15, and close_new_item runs after a one-second delay.
        settings.nameFirstKitten = nameKitten.text;
        valid_step(14);
    }
    public void shop()
    {
       valid_step(12);
    }
    public void play_dream()
    {
        int curr_event = PlayerPrefs.GetInt("tutorial", 0);
        // When the stored step is 9, one call completes both 9 and 10: valid_step(9) stores 10,
        // and the following valid_step(10) then matches and stores 11. At step 10, only the second
        // call acts.
        if (curr_event == 9)
        {
            valid_step(9);
        }
        valid_step(10);
    }
    public void take_picture()
    {
        valid_step(7);
    }
    public void watch_kitten()
    {
        valid_step(6);
    }
    public void show_needs()
    {
        valid_step(2);
    }

    public void valid_step(int step)
    {
        // Acts only when the stored step equals step, so repeated calls, or calls for a step other
        // than the current one, are ignored.
        int curr_event = PlayerPrefs.GetInt("tutorial", 0);
        if(curr_event == step)
        {
            // Sets the delay before the next step is shown, 1 second unless listed below. For
            // example, valid_step(4) at stored step 4 uses 3 seconds and stores 5. Three seconds
            // later, next_step shows string 6 with the mood icon and the arrow on anchor 3.
            float timer = 1;
            Debug.Log("VALID STEP " + step);
            if (curr_event == 1)
            {
                timer = 5;
            }
            else if (curr_event == 2)
            {
                timer = 5;
            }
            else if (curr_event == 4)
            {
                timer = 3;
            }
            else if (curr_event == 3)
            {
                timer = 7;
            }
            else if (curr_event == 5)
            {
                timer = 6;
            }
            else if (curr_event == 7)
            {
                timer = 7;
            }
            else if (curr_event == 8)
            {
                timer = 3;
            }
            else if (curr_event == 9)
            {
                timer = 3;
            }
            else if (curr_event == 11)
            {
                timer = 5;
            }
            else if (curr_event == 13)
            {
                timer = 6;
            }

            // Sends one analytics event per completed step. Steps 0 and 2 send none.
            if (curr_event == 1)
                GoogleAnalytics.Client.SendEventHit("TutoNew", "1 - caresser", "etape", 1);
            else if (curr_event == 3)
                GoogleAnalytics.Client.SendEventHit("TutoNew", "3 - faim", "etape", 1);
            else if (curr_event == 4)
                GoogleAnalytics.Client.SendEventHit("TutoNew", "4 - wc", "etape", 1);
            else if (curr_event == 5)
                GoogleAnalytics.Client.SendEventHit("TutoNew", "5 - pelote", "etape", 1);
            else if (curr_event == 6)
                GoogleAnalytics.Client.SendEventHit("TutoNew", "6 - douche", "etape", 1);
            else if (curr_event == 7)
                GoogleAnalytics.Client.SendEventHit("TutoNew", "7 - photo", "etape", 1);
            else if (curr_event == 8)
                GoogleAnalytics.Client.SendEventHit("TutoNew", "8 - Zzz", "etape", 1);
            else if (curr_event == 9)
                GoogleAnalytics.Client.SendEventHit("TutoNew", "9 - Zoom", "etape", 1);
            else if (curr_event == 10)
                GoogleAnalytics.Client.SendEventHit("TutoNew", "10 - dream", "etape", 1);
            else if (curr_event == 11)
                GoogleAnalytics.Client.SendEventHit("TutoNew", "11 - wake-up", "etape", 1);
            else if (curr_event == 12)
                GoogleAnalytics.Client.SendEventHit("TutoNew", "12 - magasin", "etape", 1);
            else if (curr_event == 13)
                GoogleAnalytics.Client.SendEventHit("TutoNew", "13 - end", "etape", 1);
            else if (curr_event == 14)
                GoogleAnalytics.Client.SendEventHit("TutoNew", "14 - Finish", "etape", 1);
            StartCoroutine(play_completed_animation());
            // The increment is saved before next_step starts, and next_step reads the stored step
            // before its first yield, so it shows the step just saved.
            curr_event++;
            PlayerPrefs.SetInt("tutorial", curr_event);
            StartCoroutine(next_step(timer));
        }
    }

    IEnumerator play_completed_animation()
    {
        // Plays the completion tween forward, holds it for two seconds, then plays it in reverse.
        // It runs alongside the next_step delay started right after it.
        tweenCompleted.PlayForward();
        yield return new WaitForSeconds(2);
        tweenCompleted.PlayReverse();
    }
}
