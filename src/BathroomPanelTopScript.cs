/*
 * Top panel of the bathroom scene that chooses which kitten is shown for washing. With one kitten,
 * Start hides the multiple_cat selector and hides the kitten if its "sleep" preference is 1. With
 * any other count, it sets each side icon to the kitten's head or a sleep icon, and it moves to
 * the second kitten when the first is asleep. Both select methods set the customizer's reference
 * and toggle both tweens. They then either hide a sleeping kitten, or show it and reset the
 * bathroom, the water particles and the customization.
 */
using UnityEngine;

public class BathroomPanelTopScript : MonoBehaviour {

    public TweenPosition[] kitten_tween_pos;
    public UISprite[] sprite_side;
    private GameSettingsScript _settings;
    private KittenCustomizeScript kitten_custo;
    public GameObject multiple_cat;
    public BathroomScript batthroomScript;
    public GameObject kitten;
    public WaterParticlesScript waterParticlesScript;

	void Awake () 
    {
        _settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();
        kitten_custo = GameObject.Find("kitten").GetComponent<KittenCustomizeScript>();
	}

	void Start () 
    {
        if (_settings.kitten_count == 1)
        {
            if (PlayerPrefs.GetInt("sleep" + GameSettingsScript.first_kitten.get_reference(), 0) == 1)
            {
                kitten.SetActive(false);
            }
            multiple_cat.SetActive(false);
        }
        else
        {
            Debug.Log(_settings.kitten_count);
            if (PlayerPrefs.GetInt("sleep" + GameSettingsScript.first_kitten.get_reference(), 0) == 0)
                sprite_side[0].spriteName = "head_kitten_" + _settings.my_kittens[GameSettingsScript.first_kitten.get_reference()];
            else
            {
                sprite_side[0].spriteName = "icon_sleep";
                select_second_kitten();
            }
            
      
            if (PlayerPrefs.GetInt("sleep" + GameSettingsScript.second_kitten.get_reference(), 0) == 0)
                sprite_side[1].spriteName = "head_kitten_" + _settings.my_kittens[GameSettingsScript.second_kitten.get_reference()];
            else
                sprite_side[1].spriteName = "icon_sleep";
        }
	}
    public void select_first_kitten()
    {
        // Skipping a kitten that is already selected keeps the two tweens in step, since each
        // Toggle reverses them.
        if (kitten_custo.reference != GameSettingsScript.first_kitten.get_reference())
        {
            kitten_custo.reference = GameSettingsScript.first_kitten.get_reference();
            kitten_tween_pos[0].Toggle();
            kitten_tween_pos[1].Toggle();
            if (PlayerPrefs.GetInt("sleep" + GameSettingsScript.first_kitten.get_reference(), 0) == 1)
            {
                
                kitten.SetActive(false);
            }
            else
            {
                // Washing state is cleared only for an awake kitten; a sleeping one is just
                // hidden.
                waterParticlesScript.Select_kitten();
                kitten.SetActive(true);
                batthroomScript.reset();
                kitten_custo.refresh();

            }
        }
    }
    public void select_second_kitten()
    {
        // Needs exactly two kittens; with any other count the second kitten can't be chosen.
        if (_settings.kitten_count == 2 && kitten_custo.reference != GameSettingsScript.second_kitten.get_reference())
        {
            kitten_custo.reference = GameSettingsScript.second_kitten.get_reference();
            kitten_tween_pos[0].Toggle();
            kitten_tween_pos[1].Toggle();
            if (PlayerPrefs.GetInt("sleep" + GameSettingsScript.second_kitten.get_reference(), 0) == 1)
            {

                kitten.SetActive(false);
            }
            else
            {
                waterParticlesScript.Select_kitten();
                kitten.SetActive(true);
                batthroomScript.reset();
                kitten_custo.refresh();

            }

        }
    }
}
