using UnityEngine;

/// <summary>
/// Creates the saved kittens when the home scene loads, and the adopted one after adoption.
/// prefab_kitten holds one prefab per kind of kitten, the kind saved in GameSettingsScript.my_kittens.
/// </summary>
public class GenerateKittenScript : MonoBehaviour
{
    public static int kitten_count = 0;
    public static int kitten_1_reference = 0;
    public static int kitten_2_reference = 1;
    public static KittenControllerScript first_kitten;
    public static KittenControllerScript second_kitten;

    public GameObject[] prefab_kitten;
    public Vector3 second_kitten_offset = new Vector3(1.5f, 0f, 0f);

    private GameSettingsScript settings;

    void Awake()
    {
        settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();
        kitten_count = 0;
        for (int i = 0; i < settings.kitten_count && i < 2; i++)
        {
            create_kitten(settings.my_kittens[i], transform.position + second_kitten_offset * i, transform.rotation);
        }
    }

    /// <summary>
    /// The adopted kitten appears where its candidate stood.
    /// </summary>
    public void generate_first_kitten(Vector3 position, Quaternion rotation, int kind)
    {
        create_kitten(kind, position, rotation);
    }

    private void create_kitten(int kind, Vector3 position, Quaternion rotation)
    {
        GameObject kitten = (GameObject)Instantiate(prefab_kitten[kind], position, rotation);
        KittenControllerScript controller = kitten.GetComponent<KittenControllerScript>();
        kitten.GetComponent<KittenCustomizeScript>().reference = kitten_count;
        if (kitten_count == 0)
        {
            first_kitten = controller;
            GameSettingsScript.first_kitten = controller;
        }
        else
        {
            second_kitten = controller;
            GameSettingsScript.second_kitten = controller;
            controller.other_kitten = first_kitten;
            first_kitten.other_kitten = controller;
        }
        kitten_count++;
    }
}
