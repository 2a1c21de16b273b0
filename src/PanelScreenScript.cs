/*
 * Closes a screen panel by hiding go_plane and deactivating this object through NGUITools.
 */
using UnityEngine;

public class PanelScreenScript : MonoBehaviour
{
    public GameObject go_plane;

    public void close_panel()
    {
        go_plane.SetActive(false);
        NGUITools.SetActive(this.gameObject, false);
    }
}
