using UnityEngine;

/// <summary>
/// One star of a game's result: activate shows it won, Hide takes it away.
/// </summary>
public class StarsScript : MonoBehaviour
{
    public UISprite sprite;
    public TweenScale tweenScale;

    public void activate()
    {
        gameObject.SetActive(true);
        sprite.spriteName = "star_full";
        tweenScale.ResetToBeginning();
        tweenScale.PlayForward();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
