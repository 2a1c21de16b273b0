using UnityEngine;

/// <summary>
/// The red dot of the laser game. Enabling it sends the kitten after it; it follows the touch on
/// the floor (layer 8) and gives each point to the kitten until disable_script ends it.
/// </summary>
public class LaserScript : MonoBehaviour
{
    public bool available;

    private KittenControllerScript kitten;

    public void define_kitten(KittenControllerScript kitten_script)
    {
        kitten = kitten_script;
    }

    void OnEnable()
    {
        available = true;
        if (kitten)
        {
            kitten.update_pos_laser(transform.position);
            kitten.go_play_laser();
        }
    }

    void Update()
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Input.GetButton("Fire1") && !CameraInterfaceScript.raycast_touch_interface() && Physics.Raycast(ray, out hit, 200f, 1 << 8))
        {
            transform.position = hit.point;
            kitten.update_pos_laser(hit.point);
        }
    }

    public void disable_script()
    {
        available = false;
        gameObject.SetActive(false);
    }
}
