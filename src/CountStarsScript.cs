using UnityEngine;

/// <summary>
/// Shows the stars the player owns.
/// </summary>
public class CountStarsScript : MonoBehaviour
{
    public UILabel label;

    public void Refresh()
    {
        label.text = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>().star + "";
    }
}
