using UnityEngine;

/// <summary>
/// On the main camera: turns the owner's touches into gestures for the kitten (a tap, a swipe
/// left, up or right) and raises OnTouch; holding the touch on a kitten that stays with its owner
/// counts as petting. The games leave here the gold they won and their item's power for the high
/// five that follows them.
/// </summary>
public class HandleTouchScript : MonoBehaviour
{
    public enum all_touch
    {
        tap,
        roll_left,
        go_up,
        roll_right
    }

    public delegate void TouchEvent();
    public static event TouchEvent OnTouch;
    public static all_touch curr_touch;
    public static int bonus_gold_game = 0;
    public int power_item = 1;

    /// <summary>
    /// Shorter moves than this, in pixels, are taps, unless held for pet_time seconds: petting.
    /// </summary>
    public float min_swipe = 60f;
    public float pet_time = 1f;

    private Vector3 start_touch;
    private float pet_start;
    private bool petted;

    void Update()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            start_touch = Input.mousePosition;
            pet_start = Time.time;
            petted = false;
        }
        if (Input.GetButton("Fire1") && !petted && Time.time - pet_start >= pet_time && touch_petted_kitten())
        {
            petted = true;
            TaskScript.valid_task(TaskScript.list_task.pet_cat);
            if (GameObject.Find("_Tutorial"))
            {
                GameObject.Find("_Tutorial").GetComponent<TutorialScript>().valid_step(1);
            }
        }
        if (Input.GetButtonUp("Fire1") && !CameraInterfaceScript.raycast_touch_interface())
        {
            Vector3 move = Input.mousePosition - start_touch;
            if (move.magnitude < min_swipe && Time.time - pet_start < pet_time)
            {
                curr_touch = all_touch.tap;
            }
            else if (move.magnitude < min_swipe)
            {
                return;
            }
            else if (Mathf.Abs(move.x) > Mathf.Abs(move.y))
            {
                curr_touch = move.x < 0 ? all_touch.roll_left : all_touch.roll_right;
            }
            else if (move.y > 0)
            {
                curr_touch = all_touch.go_up;
            }
            else
            {
                return;
            }
            if (OnTouch != null)
            {
                OnTouch();
            }
        }
    }

    private bool touch_petted_kitten()
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (CameraInterfaceScript.raycast_touch_interface() || !Physics.Raycast(ray, out hit, 200f, 1 << 9))
        {
            return false;
        }
        KittenControllerScript kitten = hit.transform.root.GetComponent<KittenControllerScript>();
        return kitten && kitten.curr_state == KittenControllerScript.state.master_on;
    }
}
