using UnityEngine;

/// <summary>
/// A bar with an icon: value is the bar's fill, from 0 to 1.
/// </summary>
public class ProgressBarScript : MonoBehaviour
{
    public UISprite icon;
    public UISlider slider;

    public float value
    {
        get { return slider.value; }
        set { slider.value = value; }
    }

    public void define_sprite(string sprite_name)
    {
        icon.spriteName = sprite_name;
    }
}
