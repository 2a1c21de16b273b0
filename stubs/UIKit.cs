// Small working replacement for the game's UI kit, written from the game's calls: widgets (label,
// sprite, slider, button), the scale, position and alpha tweens that open and close the panels,
// NGUITools and UICamera's touch-on-interface flag. Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1f;
}

public class UISlider : MonoBehaviour
{
    float _value;
    public float value { get { return _value; } set { _value = Mathf.Clamp01(value); } }
}

public class UIButton : MonoBehaviour { }

/// <summary>Moves its factor from 0 (from) to 1 (to) over duration seconds in the direction last played,
/// writes the value each frame, and disables itself at the end, or in the ping-pong style turns back.</summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, PingPong }
    public Style style = Style.Once;
    public float duration = 0.3f;
    protected float factor;
    float direction = 1f;

    public void PlayForward() { Play(1f); }
    public void PlayReverse() { Play(-1f); }
    public void Toggle() { Play(factor > 0f ? -1f : 1f); }

    void Play(float dir)
    {
        direction = dir;
        enabled = true;
        Update();
    }

    public void ResetToBeginning()
    {
        factor = direction > 0f ? 0f : 1f;
        Apply();
    }

    void Update()
    {
        factor = Mathf.Clamp01(factor + direction * Time.deltaTime / Mathf.Max(duration, 1e-4f));
        Apply();
        if ((direction > 0f && factor >= 1f) || (direction < 0f && factor <= 0f))
        {
            if (style == Style.PingPong) direction = -direction;
            else enabled = false;
        }
    }

    protected abstract void Apply();
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.zero, to = Vector3.one;
    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
    protected override void Apply() { value = Vector3.Lerp(from, to, factor); }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
    protected override void Apply() { value = Vector3.Lerp(from, to, factor); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    public float value
    {
        get { UIWidget w = GetComponent<UIWidget>(); return w ? w.alpha : Mathf.Lerp(from, to, factor); }
        set { UIWidget w = GetComponent<UIWidget>(); if (w) w.alpha = value; }
    }
    protected override void Apply() { value = Mathf.Lerp(from, to, factor); }
}

public static class NGUITools
{
    /// <summary>Activates or deactivates an object together with all its children.</summary>
    public static void SetActive(GameObject go, bool state)
    {
        if (!go) return;
        if (state) foreach (Transform child in go.transform) SetActive(child.gameObject, true);
        go.SetActive(state);
    }

    public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
}

public static class UICamera
{
    /// <summary>True while the current touch is on the interface (set by whoever delivers the touch).</summary>
    public static bool isOverUI;
}
