using UnityEngine;

/// <summary>
/// An emerald gift: Create_emerald makes one appear at a place, and a tap on it gives one emerald.
/// The scene's copy holds the gift prefab that Create_emerald clones.
/// </summary>
public class EmeraldGiftScript : MonoBehaviour
{
    public GameObject prefab_gift;

    private static EmeraldGiftScript spawner;
    private GameSettingsScript settings;

    void Awake()
    {
        settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();
        if (prefab_gift)
        {
            spawner = this;
        }
    }

    public static void Create_emerald(Vector3 position)
    {
        Instantiate(spawner.prefab_gift, position, Quaternion.identity);
    }

    void Update()
    {
        RaycastHit hit;
        if (!prefab_gift && Input.GetButtonDown("Fire1") && !CameraInterfaceScript.raycast_touch_interface()
            && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 200f, 1 << gameObject.layer) && hit.transform == transform)
        {
            settings.emerald += 1;
            Destroy(gameObject);
        }
    }
}
