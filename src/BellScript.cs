/*
 * A bell that is collected when a "kitten"-tagged collider touches it. It adds score, hides
 * itself, moves the shared "explode" particles to its position and plays its sound at the world
 * origin. Both shared objects are found by name in Awake.
 */
using UnityEngine;

public class BellScript : MonoBehaviour 
{
    public AudioClip clip;
    private ParticleSystem explode;
    private BellPanelGameScript panel_game;

	void Awake () 
    {
        explode = GameObject.Find("explode").GetComponent<ParticleSystem>();
        panel_game = GameObject.Find("Panel_game").GetComponent<BellPanelGameScript>();
	}
    void Start()
    {

    }
    void Update()
    {
	}
    
    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "kitten")
        {
            panel_game.add_score();
            gameObject.SetActive(false);
            explode.transform.position = transform.position;
            explode.Play();
            AudioSource.PlayClipAtPoint(clip, Vector3.zero);


        }
    }

	 
}
