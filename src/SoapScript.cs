using UnityEngine;

/// <summary>
/// A soap mark left on the kitten; count is the number of marks showing, so the bath knows when
/// every mark is rinsed.
/// </summary>
public class SoapScript : MonoBehaviour
{
    public static int count = 0;

    void OnEnable()
    {
        count++;
    }

    void OnDisable()
    {
        count--;
    }
}
