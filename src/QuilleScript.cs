using UnityEngine;

/// <summary>
/// A target of the laser game, knocked by the kitten once each time it is shown.
/// </summary>
public class QuilleScript : MonoBehaviour
{
    public LaserGameScript laser_game;
    public int reference;
    public ParticleSystem particle_explode;

    private bool touched;

    void OnEnable()
    {
        touched = false;
    }

    /// <summary>
    /// Sent by the kitten when it runs into the target.
    /// </summary>
    public void touch()
    {
        if (touched)
        {
            return;
        }
        touched = true;
        particle_explode.transform.position = transform.position;
        particle_explode.Play();
        laser_game.quille_touch(reference);
    }
}
