/*
 * Paired edge portal: a "Player"-tagged collider that enters is moved to the partner's x, keeping
 * its y and z. The partner is disarmed so the arrival doesn't send the player straight back, and
 * it re-arms when the player leaves it.
 */
using UnityEngine;

public class BellTeleportScript : MonoBehaviour 
{
    public BellTeleportScript to;
    public bool active = true;

	void Start () 
    {
	}
	void Update () 
    {
	}
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (active)
            {
                to.active = false;
                Vector3 pos = to.transform.position;
                pos.z = other.transform.position.z;
                pos.y = other.transform.position.y;
                other.transform.position = pos;
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            active = true;
        }
    }
}
