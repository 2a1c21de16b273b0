/*
 * Points the kitten's eyes at whatever the player touches and fades a purr sound in or out while
 * the kitten itself is touched. Update sends held input to current_touch, which aims every eye at
 * a hit on layer 8 and arms the purr on a hit on layer 9. Releasing the touch resets the eyes. The
 * eyes only switch on once a coroutine finds the camera in front of the kitten, and idle_pos stops
 * that polling along with every other coroutine on this component.
 */
using UnityEngine;

public class MoveHeadKittenScript : MonoBehaviour
{

    public LookAtScript[] all_lookat;
    public bool tutorial_kitten;

    private bool fade_in_purr;
    private bool fade_out_purr;

    private AudioSource sound_purr;

    private bool active;
    private KittenControllerScript kittenScript;

    private bool only_once_validate;

    void Awake()
    {
        sound_purr = GetComponent<AudioSource>();
        kittenScript = GetComponent<KittenControllerScript>();
    }

    void Start()
    {
        idle_pos();
        if (tutorial_kitten)
        {
            active_all();
        }
    }

    void Update()
    {
      
        // The touch branch only runs while the controller is in master_on. If the state leaves
        // master_on during a purr, the third branch hands over to the fade-out.
        if (Input.GetButton("Fire1") && kittenScript && kittenScript.curr_state == KittenControllerScript.state.master_on)
        {
            current_touch();
        }
        else if (Input.GetButtonUp("Fire1"))
        {
            foreach (LookAtScript eye in all_lookat)
            {
                eye.reset();
            }
        }
        else if (fade_in_purr && kittenScript.curr_state != KittenControllerScript.state.master_on)//then release touch
        {
            fade_in_purr = false;
            fade_out_purr = true;
        }

        //purr effect
        if (fade_out_purr)
        {
            stop_purr();
        }
        else if (fade_in_purr)
        {
            enable_purr();
        }
    }

    public void reset()
    {
        foreach (LookAtScript eye in all_lookat)
        {
            eye.reset();
        }
    }

    //par rapport a la position de la camera detect si kitten et front of him or not (to avoid weird head movment )
    private bool check_pos_camera()
    {
        // Reads the first eye's camera reference, so all_lookat needs at least one entry. A
        // positive local z means the camera is on the kitten's forward side.
        if (transform.InverseTransformPoint(all_lookat[0].cam_transform.position).z > 0)
        {
            return true;
        }

        return false;
    }

    public void active_all()
    {
        StartCoroutine("active_front");
    }

    /// <summary>
    /// Started by name so that idle_pos's StopAllCoroutines ends it. If the camera is not in front,
    /// it relaunches itself every 0.1 s until it is. The eyes are reset before activation so they
    /// start from centre.
    /// </summary>
    private System.Collections.IEnumerator active_front()
    {
        active = true;
        bool is_active = false;
        if (check_pos_camera())
        {
            is_active = true;
            //replace to center eye
            foreach (LookAtScript eye in all_lookat)
            {
                eye.reset();
            }
            //then active
            foreach (LookAtScript eye in all_lookat)
            {
                eye.active = true;
            }
        }
        yield return new WaitForSeconds(0.1f);
        if (!is_active)
        {
            StartCoroutine("active_front");
        }
    }

    public void idle_pos()
    {
        StopAllCoroutines();
        active = false;
        foreach (LookAtScript eye in all_lookat)
        {
            eye.idle_pos();
        }
    }

    public void look_at_object(Vector3 focus)
    {
        if (!active)
        {
            active_all();
        }

        Vector3 local = transform.InverseTransformPoint(focus);
        if (local.z > 0)
        {
            foreach (LookAtScript eye in all_lookat)
            {
                eye.target = focus;
            }
        }
        else
        {
            // idle_pos also stops the active_front coroutine started above and clears active, so
            // the next call begins activation again.
            idle_pos();
        }
    }

    void current_touch()
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Both raycasts reach at most 200 units and are skipped whenever the touch lands on the
        // interface.
        if (!CameraInterfaceScript.raycast_touch_interface() && Physics.Raycast(ray, out hit, 200, 1 << 8))
        {
            foreach (LookAtScript eye in all_lookat)
            {
                eye.target = hit.point;
            }
        }

        if (!CameraInterfaceScript.raycast_touch_interface() && Physics.Raycast(ray, out hit, 200, 1 << 9))
        {
            fade_out_purr = false;
            fade_in_purr = true;//enable sound purr
            // The timer restarts on each frame the kitten is touched, so the fade-out only begins
            // 1.5 s after the last touching frame.
            StopCoroutine("stop_purr_cour");
            StartCoroutine("stop_purr_cour");

            if (!sound_purr.isPlaying)
            {
                sound_purr.Play();
            }

        }
        else //stop purr
        {
            fade_in_purr = false;
            fade_out_purr = true;

            //validate hf
            if (!only_once_validate)
            {
                // The flag is per instance, so each kitten reports look_finger at most once.
                only_once_validate = true;
                HFScript.valid_hf(HFScript.list_hf.look_finger);
            }
        }
    }

    public void stop_now_purr()
    {
        fade_out_purr = true;
        fade_in_purr = false;
    }

    private System.Collections.IEnumerator stop_purr_cour()
    {
        yield return new WaitForSeconds(1.5f);
        fade_out_purr = true;
        fade_in_purr = false;
    }



    private void stop_purr()
    {
        if (sound_purr.volume > 0)
        {
            // Going from full volume 1 to 0 takes about 50 frames here, while enable_purr needs
            // about 200 frames to climb back, so fading out is four times faster.
            sound_purr.volume -= 0.02f;
        }
    }


    private void enable_purr()
    {
        if (sound_purr.volume < 1)
        {
            sound_purr.volume += 0.005f;
        }
    }

}
