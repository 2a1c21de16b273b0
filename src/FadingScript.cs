using UnityEngine;

/// <summary>
/// Full-screen fade over the scene. BeginFade(1) fades to black, BeginFade(-1) back in; a new
/// scene always starts by fading in.
/// </summary>
public class FadingScript : MonoBehaviour
{
    public UISprite fade_sprite;
    public float fade_time = 0.8f;

    private float alpha = 1f;
    private int fade_direction = -1;

    void Update()
    {
        alpha = Mathf.Clamp01(alpha + fade_direction * Time.deltaTime / fade_time);
        if (fade_sprite)
        {
            fade_sprite.alpha = alpha;
        }
    }

    /// <summary>
    /// Returns the seconds the fade takes, so the caller can load the next scene after it.
    /// </summary>
    public float BeginFade(int direction)
    {
        fade_direction = direction;
        return fade_time;
    }

    void OnLevelWasLoaded(int level)
    {
        BeginFade(-1);
    }
}
