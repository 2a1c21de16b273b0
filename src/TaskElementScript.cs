using UnityEngine;

/// <summary>
/// One task note of the task panel; reference is its slot in TaskScript.
/// </summary>
public class TaskElementScript : MonoBehaviour
{
    public UILabel description;
    public UILabel gold;
    public GameObject button;
    public GameObject go;
    public int reference;

    /// <summary>
    /// The take button of a done task.
    /// </summary>
    public void collect()
    {
        FindObjectOfType<TaskScript>().collect(reference);
    }
}
