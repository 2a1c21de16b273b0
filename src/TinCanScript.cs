/*
 * Drives a tin can that falls under physics when enabled. On its first hit with the ground it
 * plays particles and a sound and may spawn an emerald. After a short delay it reports to the wool
 * level and deactivates itself. once limits this to one impact per activation and is reset on
 * disable, so Active can reuse the can.
 */
using UnityEngine;
using System.Collections;

public class TinCanScript : MonoBehaviour {

    public ParticleSystem particles;
    public LevelWoolScript levelWoolscript;

    private bool once = false;
    private GameObject myGameobject;
    private AudioSource myAudio;

	void Awake () {
        myGameobject = gameObject;
        myAudio = GetComponent<AudioSource>();
	}

    // Use this for initialization
    void Start() {
    }

    /// <summary>
    /// Shows the renderer again, since destroy hid it, and holds physics still for 0.1 seconds
    /// before gravity starts.
    /// </summary>
    void OnEnable() {
        GetComponent<Renderer>().enabled = true;
        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<Rigidbody>().isKinematic = true;
        StartCoroutine(late_enable());
    }

    IEnumerator late_enable()
    {
        yield return new WaitForSeconds(0.1f);
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().useGravity = true;
    }

    void OnDisable()
    {
        once = false;
    }

    public void Active()
    {
        myGameobject.SetActive(true);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnCollisionEnter(Collision collision)
    {
        // once stops later bounces from repeating the effects.
        if (collision.transform.tag == "ground" && !once)
        {
            once = true;
            particles.Play();
            StartCoroutine(destroy());
            Play_sound();
            // Range(0, 100) returns 0 to 99, so only 96 to 99 pass: a 4 in 100 chance.
            if (Random.Range(0, 100) > 95)
            {
                EmeraldGiftScript.Create_emerald(transform.position);
            }
        }
    }

    void Play_sound()
    {
        myAudio.Play();
    }

    IEnumerator destroy()
    {
        // Hides the can at once but keeps the object active for 0.7 seconds before Remove_tin and
        // deactivation; deactivating calls OnDisable, which resets once.
        GetComponent<Renderer>().enabled = false;
        yield return new WaitForSeconds(0.7f);
        levelWoolscript.Remove_tin();
        myGameobject.SetActive(false);
    }
}
