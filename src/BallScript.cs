/*
 * Lets the player flick a wool ball and lets other scripts nudge it. Until a throw happens after
 * each enable, Update turns a press that starts on a layer 12 collider into a drag measured
 * between layer 13 hit points. Releasing with enough forward z makes the rigidbody dynamic,
 * broadcasts "cast" to the Wool_game object and pushes the ball along the drag. OnEnable picks the
 * visible model from the wool item setting, and OnDisable makes the body kinematic again and stops
 * coroutines. move and move_top share a one second lockout, and Kitten_whool binds a kitten that
 * is told to play on collisions.
 */
using UnityEngine;
using System.Collections;


public class BallScript : MonoBehaviour 
{

    public ProgressBarScript progressBarScript;
    public AudioClip whoosh;
    public bool can_disable;
    public GameObject[] all_ball;
    private GameObject woolGame;
    private Vector3 reference;
    //Standard speed to move
    public float speed = 1;
    private KittenControllerScript kitten_script;
    
    //Whether the ball is available
    public bool available = true;
    
    //Whether the ball can move again
    private bool can_move = true;

    private float duration = 5.0f;
    private Vector3 start_touch;
    private Vector3 current_touch;
    private bool touch;
    private Rigidbody my_rigidbody;
    private float strength;
    private Vector3 default_pos;
    public CameraFollowScript cameraFollow;
    public GameObject tweenMenuBot;
    private float startTime;
    GameSettingsScript settings;
    private TweenPosition tweenPosition;

    /// <summary>
    /// Set after a throw so Update ignores input until OnEnable clears it, which allows one throw
    /// per activation.
    /// </summary>
    private bool once = false;
    private bool ball_for_kitten = false;
    private void Awake()
    {
        settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();
        woolGame = GameObject.Find("Wool_game");
        cameraFollow = Camera.main.GetComponent<CameraFollowScript>();
        tweenPosition = GetComponent<TweenPosition>();
        default_pos = transform.position;
        my_rigidbody = GetComponent<Rigidbody>();
        reference = new Vector3(2.8f, -0.71f, -1.03f);

    }
    // Use this for initialization
    void Start () 
    {
        strength = 2000.0f;
    }
    void OnEnable()
    {
        available = true;
        tweenPosition.PlayForward();
        once = false;
        can_disable = false;

        // Settings 0, 1 and 2 show all_ball[0] to [2], and 13 shows all_ball[3]. Any other value
        // shows none, and this method never hides a model that was shown earlier.
        if (settings.get_item_active(GameSettingsScript.items.wool) == 0)
		{
			all_ball[0].SetActive(true);
        }
		if (settings.get_item_active(GameSettingsScript.items.wool) == 1)
		{
			all_ball[1].SetActive(true);
		}
		if (settings.get_item_active(GameSettingsScript.items.wool) == 2)
		{
			all_ball[2].SetActive(true);
		}
		if (settings.get_item_active(GameSettingsScript.items.wool) == 13)
		{
			all_ball[3].SetActive(true);
		}
    }

    public void Kitten_whool(KittenControllerScript kitten)
    {
        define_kitten(kitten);
        ball_for_kitten = true;
    }
    void OnDisable()
    {
        available = false;
        can_disable = false;
        tweenPosition.ResetToBeginning();
        GetComponent<Rigidbody>().isKinematic = true;
        StopAllCoroutines();
    }
    // Update is called once per frame
    void Update () {
        if (!once)
        {
            if (Input.GetButton("Fire1"))
            {
                if (!touch)
                    touch_ball();
                else
                    get_position();

            }
            if (touch)
                Debug.DrawLine(start_touch, current_touch, Color.yellow);

            if (Input.GetButtonUp("Fire1") && touch)
            {
                Vector3 pos = current_touch - start_touch;
                // Only a drag more than 0.5 units forward on z throws. A shorter or backward
                // release leaves touch true, so the next press skips touch_ball and keeps the old
                // start_touch.
                if (pos.z > 0.5f)
                {

                    once = true;
                    my_rigidbody.isKinematic = false;
                    woolGame.BroadcastMessage("cast");
                    AudioSource.PlayClipAtPoint(whoosh, Vector3.zero);

                    start_touch = new Vector3(transform.position.x, start_touch.y, start_touch.z);
                    // Force is the unit drag direction times strength: a drag of (0, 0, 2) gives a
                    // force of (0, 0, 2000).
                    my_rigidbody.AddForce(pos.normalized * strength);

                    touch = false;
                }
            }
        }
    }

    //We need to define the kitten in our ball, before the kitten can use it
    public void define_kitten(KittenControllerScript kitten_s)
    {
        this.kitten_script = kitten_s;
    }
    
    private IEnumerator reset_pos()
    {
        yield return new WaitForSeconds(duration);
        can_disable = true;
    }

    private void touch_ball()
    {
        RaycastHit hit;

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // Presses that the interface check reports are ignored. Otherwise the press must hit a
        // layer 12 collider within 200 units, and if the layer 13 ray then misses, start_touch
        // keeps its old value.
        if (!CameraInterfaceScript.raycast_touch_interface())
            if (Physics.Raycast(ray, out hit, 200, 1 << 12))
                touch = true;

        if (touch)
        {
            if (Physics.Raycast(ray, out hit, 200, 1 << 13))
                start_touch = hit.point; 
        }
    }

    public void move()
    {
        if (can_move)
        {

            // When can_disable is set, the ball is sent back instead: it is unparented, hidden,
            // made kinematic and returned to the pose captured in Awake.
            if (can_disable)
            {
                can_move = true;
                transform.parent = null;
                gameObject.SetActive(false);
                available = false;
                my_rigidbody.isKinematic = true;
                transform.position = default_pos;
                transform.rotation = Quaternion.identity;
            }
            else if (enabled)
            {
                StartCoroutine("allow_move");
                
                // The random target has x in 1.5 to 3.5, y 0.5 and z in -1.03 to 0.5. direction /
                // distance is the unit vector to it, and velocity is zeroed first so the 800 push
                // replaces the current motion.
                reference = new Vector3(Random.Range(1.5f, 3.5f), 0.5f, Random.Range(-1.03f, 0.5f));

                Vector3 direction = reference - transform.position;
                float distance = direction.magnitude;

                GetComponent<Rigidbody>().velocity = Vector3.zero;
                GetComponent<Rigidbody>().AddForce((direction / distance) * 800);
            }
        }
    }

    public void move_top()
    {
        if (can_move)
        {
            StartCoroutine("allow_move");

            GetComponent<Rigidbody>().AddForce(Vector3.up * 300);
        }
    }

    /// <summary>
    /// Blocks move and move_top for one second after each accepted call, so calls made inside that
    /// second do nothing.
    /// </summary>
    private IEnumerator allow_move()
    {
        can_move = false;
        yield return new WaitForSeconds(1.0f);
        can_move = true;
    }

    private bool get_position()
    {
        RaycastHit hit;

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (!CameraInterfaceScript.raycast_touch_interface())
            if (Physics.Raycast(ray, out hit, 200, 1 << 13))
            {
                current_touch = hit.point;
                return true;
            }
        return false;
    }

    void OnTriggerEnter(Collider other)
    {
    }

    void OnCollisionEnter(Collision collider)
    {
        // ball_for_kitten is set only by Kitten_whool and is not cleared here, so after that every
        // collision calls go_play_wool.
        if (ball_for_kitten)
        {
            kitten_script.go_play_wool();
        }
    }
}
