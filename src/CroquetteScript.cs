using UnityEngine;
using System.Collections;

/// <summary>
/// A kibble of the food game. The player presses on it and flicks it: it flies to where the touch
/// was let go on the floor, and scores when it lands in the bowl.
/// </summary>
public class CroquetteScript : MonoBehaviour
{
    public enum kind
    {
        triangle,
        circle,
        fish,
        gold_fish
    }

    public kind typeOfCroquette;
    public float flight_time = 0.4f;

    private FoodGameScript foodGame;
    private Rigidbody my_rigidbody;
    private bool touch;
    private bool thrown;
    private bool scored;

    void Awake()
    {
        foodGame = GameObject.Find("MiniGames").GetComponent<FoodGameScript>();
        my_rigidbody = GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
        touch = false;
        thrown = false;
        scored = false;
        my_rigidbody.isKinematic = true;
        my_rigidbody.velocity = Vector3.zero;
    }

    void Update()
    {
        if (thrown || CameraInterfaceScript.raycast_touch_interface())
        {
            return;
        }
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Input.GetButtonDown("Fire1") && Physics.Raycast(ray, out hit, 200f, 1 << gameObject.layer) && hit.transform == transform)
        {
            touch = true;
        }
        if (Input.GetButtonUp("Fire1") && touch)
        {
            touch = false;
            if (Physics.Raycast(ray, out hit, 200f, 1 << 8))
            {
                throw_to(hit.point);
            }
        }
    }

    /// <summary>
    /// A flight of flight_time seconds that lands on target.
    /// </summary>
    private void throw_to(Vector3 target)
    {
        thrown = true;
        my_rigidbody.isKinematic = false;
        my_rigidbody.velocity = (target - transform.position) / flight_time - Physics.gravity * (0.5f * flight_time);
        foodGame.Refresh_croquette_left();
        StartCoroutine(hide_later());
    }

    void OnTriggerEnter(Collider other)
    {
        if (thrown && !scored && other.GetComponent<BowlScript>())
        {
            scored = true;
            foodGame.Add_score();
        }
    }

    IEnumerator hide_later()
    {
        yield return new WaitForSeconds(flight_time + 1f);
        gameObject.SetActive(false);
    }
}
