using UnityEngine;

/// <summary>
/// A level of the wool game: its tin cans stand again each time it is shown, each can down is
/// reported, and the last one clears the level.
/// </summary>
public class LevelWoolScript : MonoBehaviour
{
    private TinCanScript[] all_tin;
    private Vector3[] start_pos;
    private int tin_left;
    private WoolGameScript woolGame;

    void Awake()
    {
        woolGame = GameObject.Find("Wool_game").GetComponent<WoolGameScript>();
        all_tin = GetComponentsInChildren<TinCanScript>(true);
        start_pos = new Vector3[all_tin.Length];
        for (int i = 0; i < all_tin.Length; i++)
        {
            start_pos[i] = all_tin[i].transform.localPosition;
        }
    }

    void OnEnable()
    {
        tin_left = all_tin.Length;
        for (int i = 0; i < all_tin.Length; i++)
        {
            all_tin[i].transform.localPosition = start_pos[i];
            all_tin[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
            all_tin[i].gameObject.SetActive(true);
        }
    }

    public void Remove_tin()
    {
        tin_left--;
        woolGame.Add_tin_can_down();
    }

    /// <summary>
    /// The next level comes a frame after the last can reported, once that can has hidden itself,
    /// so a level drawn again stands all its cans.
    /// </summary>
    void Update()
    {
        if (tin_left == 0)
        {
            gameObject.SetActive(false);
            woolGame.Next_level();
        }
    }
}
