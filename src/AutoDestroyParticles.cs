/*
 * Destroys its own game object once the attached particle system's duration has elapsed, counted
 * from Start.
 */
using UnityEngine;

public class AutoDestroyParticles : MonoBehaviour
{

    ParticleSystem ps;

    // Use this for initialization
    void Start()
    {
        ps = GetComponent<ParticleSystem>();
        Destroy(this.gameObject, ps.duration);
    }

    void Update()
    {

    }
}
