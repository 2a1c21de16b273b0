using UnityEngine;

/// <summary>
/// Reports the games' achievements to the signed-in game service.
/// </summary>
public class GoogleServiceScript : MonoBehaviour
{
    public enum achievements
    {
        food,
        lasersight,
        ball_of_wool
    }

    public static void valid_achievement(achievements achievement)
    {
        Social.ReportProgress("achievement_" + achievement, 100.0, success =>
        {
            Debug.Log("achievement " + achievement + " reported: " + success);
        });
    }
}
