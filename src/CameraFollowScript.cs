/*
 * Drives the camera each LateUpdate. While follow is set, it allows pinch zoom, turns smoothly
 * toward target, and animates the field of view toward 10 or 60 after zoom_in or zoom_out. A pinch
 * cancels both zooms. Otherwise it blocks pinch zoom and eases back to 60 and a 15 degree downward
 * tilt.
 */
using UnityEngine;

public class CameraFollowScript : MonoBehaviour 
{
    public bool follow = true;
	
	public Transform target;
	public float damping = 6.0f;
    public bool zoomin = false;
    public bool zoomout = false;
    public float zoomSpeed = 5;
	void Awake () 
    {
	}
	void Start () 
    {
	}
	void Update () 
    {

	}
    private float perspectiveZoomSpeed = 2f;
    private bool touch = false;
    public void unzoom()
    {

        GetComponent<Camera>().fieldOfView = 60;
    }
	void LateUpdate () 
    {
        if (follow)
        {
            if (!PinchZoomScript.allowZoom)
                PinchZoomScript.allowZoom = true;
            // target must be assigned whenever follow is on.
            Quaternion rotation = Quaternion.LookRotation(target.position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
            if (zoomin)
            {
                // Lerp closes a fixed share of the gap each frame and never quite arrives, so
                // zooming stops at 11 (and at 59 when zooming out). At zoomSpeed 2.5 and 0.02 s
                // per frame, 60 moves to 57.5.
                GetComponent<Camera>().fieldOfView = Mathf.Lerp(
                    GetComponent<Camera>().fieldOfView, 10, Time.deltaTime * zoomSpeed);
                if (GetComponent<Camera>().fieldOfView < 11)
                {
                    zoomin = false;
                }
            }
            if (zoomout)
            {
                GetComponent<Camera>().fieldOfView = Mathf.Lerp(
                    GetComponent<Camera>().fieldOfView, 60, Time.deltaTime * zoomSpeed);
                if (GetComponent<Camera>().fieldOfView > 59)
                {
                    zoomout = false;
                }
            }
            // The interact flag is consumed here, so each pinch cancels a running zoom once.
            if (PinchZoomScript.interact)
            {
                zoomin = false;
                zoomout = false;
                PinchZoomScript.interact = false;
            }
        }
        else
        {
            if (PinchZoomScript.allowZoom)
                PinchZoomScript.allowZoom = false;
            if (GetComponent<Camera>().fieldOfView != 60)
            {
                GetComponent<Camera>().fieldOfView =
                        Mathf.Lerp(GetComponent<Camera>().fieldOfView, 60,
                                perspectiveZoomSpeed * Time.deltaTime);
            }
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(15, 0, 0), Time.deltaTime * damping);
        }
	}
    public void zoom_in()
    {
        zoomSpeed = 2.5f;
        zoomin = true;
        zoomout = false;
    }
    public void zoom_out()
    {
        zoomSpeed = 0.5f;
        zoomin = false;

        zoomout = true;
    }
    public void follow_sleep()
    {
        GetComponent<Camera>().fieldOfView = 10;
    }
}
