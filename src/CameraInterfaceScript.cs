using UnityEngine;

/// <summary>
/// Tells the 3-D scripts whether the current touch is on the interface, so a tap on a button
/// does not also reach the kitten or the floor behind it.
/// </summary>
public class CameraInterfaceScript : MonoBehaviour
{
    public static bool raycast_touch_interface()
    {
        return UICamera.isOverUI;
    }
}
