/*
 * Controls the kitten in the bell jumping game. Awake sets gravity and loads the last chosen
 * kitten. The first tap outside the interface launches the kitten upward. After that, tilt or the
 * arrow keys move it sideways, x wraps at the edges, and falling more than 5 units below the
 * camera ends the run. Touching a bell bounces it up again, and the "loose" trigger either
 * restarts the round for low scores or ends it. reset_game spends two emeralds to reload the
 * scene.
 */
using UnityEngine;
using System.Collections;

public class BellGameScript : MonoBehaviour 
{
    public Transform myCamera;
    public PanelScoreScript panel_score;
    public BellPanelGameScript panel_game;
    private Rigidbody my_rigidbody;
    private Transform my_transform;
    public float speed_move = 10.0f;
    public float starting_force = 400.0f;
    public float gravity = 9.0f;
    private Animator kitten_animator;
    public BellGenerateBellScript firstBellGenerate;
    private bool can_jump_start = true;
    private KittenCustomizeScript myCusto;
    private GameSettingsScript settings;
    public FadingScript fadingScript;
    private bool loadGame = false;
    public PanelInAppScript panelInApp;
    void Awake()
    {

		kitten_animator = GetComponent<Animator>();
        // Physics.gravity applies to every rigidbody, not only this one.
        Physics.gravity = new Vector3(0, -5, 0);
        settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();
        myCusto = GetComponent<KittenCustomizeScript>();
        myCusto.reference = settings.last_kitten_reference;
    }

    // Use this for initialization
    void Start () 
    {
        my_rigidbody = GetComponent<Rigidbody>();
        my_transform = transform;
        
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (can_jump_start && Input.GetButtonDown("Fire1") && !CameraInterfaceScript.raycast_touch_interface())
        {
            can_jump_start = false;
            my_rigidbody.AddForce(Vector3.up * starting_force);
            kitten_animator.SetBool("jump", true);
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            my_transform.position += Vector3.left * speed_move * Time.deltaTime;
            my_transform.rotation = Quaternion.Euler(new Vector3(0, -90, 0));
            
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            my_transform.position -= Vector3.left * speed_move * Time.deltaTime;
            my_transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
        }

        if (!can_jump_start)
        {
            // Wrapping to 7.1 rather than 7.2 puts the kitten just inside the other edge, so it
            // isn't wrapped back on the next frame.
            if (my_transform.position.x < -7.2f)
            {
                Vector3 new_vec = my_transform.position;
                new_vec.x = 7.1f;
                my_transform.position = new_vec;
            }
            else if (my_transform.position.x > 7.2f)
            {
                Vector3 new_vec = my_transform.position;
                new_vec.x = -7.1f;
                my_transform.position = new_vec;
            }

            Vector3 dir = Vector3.zero;
            dir.x = -Input.acceleration.x;
            dir.z = Input.acceleration.x;

            // Only dir.z drives movement, and it is scaled down when the vector is longer than 1.
            // For example, acceleration.x of 0.8 gives (-0.8, 0, 0.8), which normalizes to a z of
            // about 0.707. At speed 10 and 0.02 s per frame, that moves the kitten about 0.14
            // units right.
            if (dir.sqrMagnitude > 1)
                dir.Normalize();
            float pos = my_transform.position.y - myCamera.position.y;
            // call_end may run every frame while the kitten is below the camera; it acts only
            // while the game panel is active.
            if (pos < -5)
            {
                call_end();
            }
            if (dir.z > 0.1f)
            {
                my_transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
                
            }
            else if (dir.z < -0.1f)
            {
                my_transform.rotation = Quaternion.Euler(new Vector3(0, -90, 0));
            }
            my_transform.position -= Vector3.left * speed_move * Time.deltaTime * dir.z;
        }
        if (Input.GetKey(KeyCode.Escape))
        {
            go_home();
        }
	}

    public void reset_game()
    {
        // Each restart costs 2 emeralds; without enough, the in-app panel is toggled instead.
        if (settings.emerald >= 2)
        {
            settings.emerald -= 2;
            GoogleAnalytics.Client.SendEventHit("Emerald", "Dream", "bell", 2);

            Application.LoadLevel("jump_snow");
        }
        else
        {
            panelInApp.Toggle();
            
        }
    }

    public void go_home()
    {
        if (!loadGame)
            StartCoroutine(go_home_cour());
    }

    private IEnumerator go_home_cour()
    {
        loadGame = true;
        float fadeTime = fadingScript.BeginFade(1);
        yield return new WaitForSeconds(fadeTime);
        Application.LoadLevel("level");
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "loose" && !can_jump_start)
        {
            // Bells give 50 points each, so more than 250 means at least six bells. Up to that,
            // the bells are reshown, the score is cleared, the kitten is put back at the start,
            // and a tap is allowed again after 0.2 seconds.
            if (panel_game.get_score() > 250)
            {
                call_end();

            }
            else
            {
                firstBellGenerate.show_all();
                panel_game.set_score(0);
                transform.position = new Vector3(0, -2, -3);
                kitten_animator.SetBool("jump", false);
                StartCoroutine(late_allow_jump());
            }
        }
        if (other.tag == "bell")
        {
            kitten_animator.Play("jump_start");
            // Zeroing velocity first gives the same push whatever the fall speed.
            my_rigidbody.velocity = Vector3.zero;
            my_rigidbody.AddForce(Vector3.up * starting_force);
        }
    }
    IEnumerator late_allow_jump()
    {
        yield return new WaitForSeconds(0.2f);
        can_jump_start = true;

    }
    void call_end()
    {
        if (panel_game.gameObject.activeSelf)
        {
            NGUITools.SetActive(panel_game.gameObject, false);
            if (panel_game.my_nbr_score >= 10000)
            {
                TaskScript.valid_task(TaskScript.list_task.bells_dream_10000);
            }
            // The second value is the score divided by 125 with integer division: 1000 points give
            // 8.
            panel_score.aff(panel_game.my_nbr_score, panel_game.my_nbr_score / 125);
            GoogleAnalytics.Client.SendEventHit("Dream", "jump", "score", panel_game.my_nbr_score);
        }
    }
}
