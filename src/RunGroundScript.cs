using UnityEngine;

/// <summary>
/// Ground of the run dream; tutorial_area holds while the run tutorial is still being shown.
/// </summary>
public class RunGroundScript : MonoBehaviour
{
    public bool tutorial_area = true;
}
