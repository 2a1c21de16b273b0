/*
 * Trigger zone for the run tutorial. When the kitten enters, a zone marked activate slows time to
 * a tenth and shows its arrow, while other zones restore normal speed and hide it. The last_one
 * zone also records the tutorial as done and removes the tutorial decor.
 */
using UnityEngine;

public class TutorialRunScript : MonoBehaviour {

    public GameObject arrow;
    public bool activate;
    public bool last_one;
    public GameObject tutorial_decor_tuto;
    public RunGroundScript groundTutorial;

    private GameSettingsScript settings;

    void Awake()
    {
        settings = GameObject.Find("_GameSettings").GetComponent<GameSettingsScript>();
        // On later runs, with tuto_run already 1, the last zone hides the decor as soon as it
        // loads.
        if(last_one && settings.tuto_run == 1)
        {
            tutorial_decor_tuto.SetActive(false);
        }
    }

	void OnTriggerEnter(Collider other)
    {
        if(other.tag == "kitten")
        {
            if (last_one)
            {
                settings.tuto_run = 1;
                groundTutorial.tutorial_area = false;
                tutorial_decor_tuto.SetActive(false);
            }
            if (activate)
            {
                // Time stays at 0.1 until the kitten reaches a zone without activate.
                Time.timeScale = 0.1f;
                NGUITools.SetActive(arrow, true);
            }
            else
            {
                Time.timeScale = 1.0f;
                NGUITools.SetActive(arrow, false);
            }
        }
    }
}
