using UnityEngine;

/// <summary>
/// The coin that jumps out of a collected task note.
/// </summary>
public class GoldJumpTaskScript : MonoBehaviour
{
    public GameObject coin;
    public TweenPosition tweenPosition;

    public void play_animation()
    {
        coin.SetActive(true);
        tweenPosition.ResetToBeginning();
        tweenPosition.PlayForward();
    }
}
