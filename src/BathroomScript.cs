/*
 * Runs the washing game, where a soap tool and a shower tool are dragged over the kitten. Awake
 * pools 100 soap blobs. While the button is held, current_touch picks a tool (layer 16 for soap,
 * layer 17 for water) and moves the held tool to the layer 8 hit point. With soap held it drops
 * the next pooled blob on layer 9 hits; with water held it hides layer 15 objects and counts them
 * in water_script. Releasing the button puts both tools back at the positions saved in Awake and
 * stops their effects. Escape or return_house fades out and loads the "level" scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BathroomScript : MonoBehaviour 
{
	public GameObject prefab_soap;
    private GameObject[] all_soap;
	public Transform soap_3d;
    public Transform water_3d;
    public ParticleSystem water_particles;

    public WaterParticlesScript water_script;
    public ParticleSystem soapParticles;

    public ProgressBarScript progressBarScript;
    public ParticleSystem soapParticlesFinish;
    public AudioSource clip_shower;
    public FadingScript fadingScript;
    
    private int pos_soap;
    public float timer_soap = 0.1f;
    private bool soap_3d_follow;
    private bool water_3d_follow;
    private Vector3 save_soap_3d_pos;
    private Vector3 save_water_3d_pos;
    private bool loadGame = false;
    private bool can_touch = true;
	void Awake () 
    {
        all_soap = new GameObject[100];
        for (int i = 0; i < all_soap.Length; i++) 
        {
            all_soap[i] = Instantiate(prefab_soap) as GameObject;
            all_soap[i].SetActive(false);
        }
        save_soap_3d_pos = soap_3d.transform.position;
        save_water_3d_pos = water_3d.transform.position;
        progressBarScript.define_sprite("soap_icon");

    }
    // Use this for initialization
	void Start () 
    {

    }
    /// <summary>
    /// Hides every blob and restarts the pool at index 0. The progress bar keeps its value until
    /// the next blob is placed.
    /// </summary>
    public void reset()
    {
        for (int i = 0; i < all_soap.Length; i++)
        {
            all_soap[i].SetActive(false);
        }
        pos_soap = 0;
    }

	void Update () 
    {
        if (Input.GetButton("Fire1") && can_touch)
        {
            current_touch();
        }

        if (Input.GetKey(KeyCode.Escape))
        {
            return_house();
        }

        if (Input.GetButtonUp("Fire1"))
        {
            if (soap_3d_follow)
            {
                if (soapParticles.isPlaying)
                    soapParticles.Stop();

                soap_3d_follow = false;
                progressBarScript.gameObject.SetActive(false);
                soap_3d.transform.position = save_soap_3d_pos;

            }
            if (water_3d_follow)
            {
                clip_shower.Stop();

                water_3d_follow = false;
                if (water_particles.isPlaying)
                    water_particles.Stop();
                water_3d.position = save_water_3d_pos;
            }
        }
	}

    private void current_touch()
    {
        RaycastHit hit;

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit, 200, 1 << 9))
        {
            // Once all 100 blobs are placed, soap hits do nothing more.
            if (pos_soap < all_soap.Length)
            {
                if (soap_3d_follow)
                {
                    if (!soapParticles.isPlaying)
                        soapParticles.Play();
                    // can_touch blocks current_touch for timer_soap seconds, so at the default 0.1
                    // at most about ten blobs land per second.
                    can_touch = false;
                    StartCoroutine(wait_for_touch());
                    all_soap[pos_soap].SetActive(true);
                    all_soap[pos_soap].transform.position = hit.point;
                    // Parenting the blob to the hit object makes it follow that object as it
                    // moves.
                    all_soap[pos_soap].transform.parent = hit.transform;
                    pos_soap++;

                    // Fraction of blobs left: after 90 blobs it is (100 - 90) / 100 = 0.1, which
                    // meets the task threshold. Each later blob calls valid_task again.
                    progressBarScript.value = (all_soap.Length - pos_soap) / (all_soap.Length * 1.0f);
                    if (progressBarScript.value <= 0.1f)
                    {
                        TaskScript.valid_task(TaskScript.list_task.use_all_soap);
                    }
                    // True when pos_soap reaches 99, one blob before the pool runs out.
                    if (pos_soap + 1 == all_soap.Length)
                    {

                        soapParticlesFinish.Play();
                        StartCoroutine(stop_finish_particles());

                    }
                }

                else
                {
                    if (soapParticles.isPlaying)
                        soapParticles.Stop();
                }
            }
        }
        // Each tool can be picked only while the other isn't held.
        if (water_3d_follow == true && Physics.Raycast(ray, out hit, 200, 1 << 15))
        {
            water_script.count++;
            hit.transform.gameObject.SetActive(false);

        }
        if (water_3d_follow == false && Physics.Raycast(ray, out hit, 200, 1 << 16))
        {
            soap_3d_follow = true;
            progressBarScript.gameObject.SetActive(true);
        }
        if (soap_3d_follow == false && Physics.Raycast(ray, out hit, 200, 1 << 17))
        {
            if (!clip_shower.isPlaying)
                clip_shower.Play();
            water_3d_follow = true;
        }
        if (Physics.Raycast(ray, out hit, 200, 1 << 8))
        {
            if (soap_3d_follow)
                soap_3d.position = hit.point;
            if (water_3d_follow)
            {
                water_3d.position = hit.point;
                if (!water_particles.isPlaying)
                    water_particles.Play();
                Vector3 particle_pos = new Vector3(-0.127f, -0.12f, 0.457f);
                water_particles.transform.position = hit.point + particle_pos;
            }
        }
    }
    private IEnumerator stop_finish_particles()
    {
        yield return new WaitForSeconds(0.8f);
        soapParticlesFinish.Stop();
    }
    private IEnumerator wait_for_touch()
    {
        yield return new WaitForSeconds(timer_soap);
        can_touch = true;
    }
    public void return_house()
    {
        // loadGame makes repeated calls start only one fade and load.
        if (!loadGame)
            StartCoroutine(return_house_cour());
    }

    private IEnumerator return_house_cour()
    {
        loadGame = true;
        float fadeTime = fadingScript.BeginFade(1);
        yield return new WaitForSeconds(fadeTime);
        Application.LoadLevel("level");
    }
}
