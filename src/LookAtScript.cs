using UnityEngine;

/// <summary>
/// An eye or head bone that turns toward target while active; reset recentres it on the camera,
/// idle_pos puts it back at rest.
/// </summary>
public class LookAtScript : MonoBehaviour
{
    public Vector3 target;
    public bool active;
    public Transform cam_transform;
    public float speed = 5f;

    private Quaternion rest_rotation;

    void Awake()
    {
        rest_rotation = transform.localRotation;
        if (!cam_transform)
        {
            cam_transform = Camera.main.transform;
        }
    }

    void LateUpdate()
    {
        if (active && target != transform.position)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target - transform.position), Time.deltaTime * speed);
        }
    }

    public void reset()
    {
        target = cam_transform.position;
    }

    public void idle_pos()
    {
        active = false;
        transform.localRotation = rest_rotation;
    }
}
