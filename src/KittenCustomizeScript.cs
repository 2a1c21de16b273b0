using UnityEngine;

/// <summary>
/// Dresses the kitten model: reference is which kitten (0 first, 1 second). refresh shows the
/// items the outfit shop saved for it (-1 none) and its body material.
/// </summary>
public class KittenCustomizeScript : MonoBehaviour
{
    public int reference;
    public GameObject[] new_stuff;
    public GameObject[] new_jewel;
    public GameObject[] new_neck;
    public GameObject[] new_glasses;
    public GameObject[] new_eyes;
    public Renderer body_renderer;

    void Start()
    {
        refresh();
    }

    public void refresh()
    {
        string kitten = reference == 0 ? "first_kitten_" : "second_kitten_";
        show_item(new_stuff, PlayerPrefs.GetInt(kitten + "helmet", -1));
        show_item(new_jewel, PlayerPrefs.GetInt(kitten + "jewel", -1));
        show_item(new_neck, PlayerPrefs.GetInt(kitten + "neck", -1));
        show_item(new_glasses, PlayerPrefs.GetInt(kitten + "glasse", -1));
        show_item(new_eyes, PlayerPrefs.GetInt(kitten + "eyes", 0));
        body_renderer.material = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>().get_material_body(reference);
    }

    private void show_item(GameObject[] items, int worn)
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].SetActive(i == worn);
        }
    }
}
