using UnityEngine;

/// <summary>The wool game's balls, as the player sees them.</summary>
public static class Wool
{
    /// <summary>The name of the ball waiting at the throw spot.</summary>
    public static string Ready()
    {
        for (int i = 1; i <= 4; i++)
        {
            GameObject ball = Host.Find("wool_ball#" + i);
            if (ball && (ball.transform.position - new Vector3(2.8f, -0.71f, -1.03f)).magnitude < 0.1f) return "wool_ball#" + i;
        }
        return "wool_ball";
    }
}
