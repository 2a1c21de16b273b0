/*
 * Lays out one section of bells and moves it upward after the kitten passes. Awake pools eight
 * bells as children and names the first one "first". reset_pos shows 8 - difficulty of them,
 * spaced evenly in y between -4.2 and 4.2, with random x. When the kitten leaves the trigger above
 * the section, new_pos waits 8 seconds, raises difficulty every third move up to 4, lifts the
 * section by 80 and lays it out again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BellGenerateBellScript : MonoBehaviour 
{
    public GameObject prefab_bell;
    public BellScript[] all_bell;
    public int difficulty = 0;
    private int pos_difficulty = 0;
    private bool can_move = true;
    private float offset = 0.84f;
    private float starting_pos = -4.2f;
    public bool first_one = false;
	void Awake () 
    {
        all_bell = new BellScript[8];
        for (int i = 0; i < all_bell.Length; i++)
        {
            GameObject go = Instantiate(prefab_bell) as GameObject;
            all_bell[i] = go.GetComponent<BellScript>();
            all_bell[i].gameObject.SetActive(false);
            if (i == 0)
                all_bell[i].gameObject.name = "first";
            go.transform.parent = transform;
        }
	}
	void Start () 
    {
        reset_pos();
	}

    void reset_pos()
    {
        float pos = starting_pos;
        // The 8.4 unit span is split over the gaps: difficulty 0 gives 8.4 / 7 = 1.2 for eight
        // bells, and difficulty 4 gives 8.4 / 3 = 2.8 for four.
        offset = ((starting_pos * -1) * 2) / (all_bell.Length - 1 - difficulty);
        for (int i = 0; i < all_bell.Length - difficulty; i++)
        {
            all_bell[i].gameObject.SetActive(true);
            float x = Random.Range(-5f, 5f);
            // With first_one set, the lowest bell is centered at x 0.
            if (i == 0 && first_one == true)
                all_bell[i].transform.localPosition = new Vector3(0, pos + (i * offset), 0);
            else
                all_bell[i].transform.localPosition = new Vector3(x, pos + (i * offset), 0);
        }
        for (int i = all_bell.Length - difficulty; i < all_bell.Length; i++)
            all_bell[i].gameObject.SetActive(false);
    }
    /// <summary>
    /// Reactivates all eight bells even when difficulty shows fewer; the next reset_pos hides the
    /// extra ones again.
    /// </summary>
    public void show_all()
    {
        Debug.Log("###");
        can_move = true;
        // The coroutine was started by name, so stopping it by name cancels a pending move.
        StopCoroutine("new_pos");
        foreach (BellScript bell in all_bell)
        {
            bell.gameObject.SetActive(true);
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "kitten" && can_move)
        {
            if (other.transform.position.y > transform.position.y)
            {
                Debug.Log("name" + gameObject.name);
                can_move = false;
                StartCoroutine("new_pos");
            }
        }
    }

    private IEnumerator new_pos()
    {
        yield return new WaitForSeconds(8);
        can_move = true;
        pos_difficulty++;
        // Difficulty rises on the 3rd, 6th, 9th and 12th move.
        if (pos_difficulty % 3 == 0)
        {
            difficulty++;
        }
        if (difficulty > 4)
            difficulty = 4;

        transform.position += new Vector3(0, 80, 0);
        reset_pos();
    }
}
