using UnityEngine;

/// <summary>
/// Two-finger pinch zoom of the main camera's field of view, while allowZoom holds; interact
/// tells the camera that the player zoomed.
/// </summary>
public class PinchZoomScript : MonoBehaviour
{
    public static bool allowZoom;
    public static bool interact;
    public float zoomSpeed = 0.1f;

    private Camera myCamera;

    void Awake()
    {
        myCamera = GetComponent<Camera>();
    }

    void Update()
    {
        if (!allowZoom || Input.touchCount != 2)
        {
            return;
        }
        Touch first = Input.GetTouch(0);
        Touch second = Input.GetTouch(1);
        float before = (first.position - first.deltaPosition - (second.position - second.deltaPosition)).magnitude;
        float now = (first.position - second.position).magnitude;
        myCamera.fieldOfView = Mathf.Clamp(myCamera.fieldOfView + (before - now) * zoomSpeed, 10f, 60f);
        interact = true;
    }
}
