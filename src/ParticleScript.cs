/*
 * When killAtStart is set, destroys its own GameObject once the particle system's main duration
 * has passed.
 */
using UnityEngine;

public class ParticleScript : MonoBehaviour {

	public bool killAtStart = true;
	// Use this for initialization
	void Start ()
    {
        if (killAtStart)
        {
            Destroy(this.gameObject, this.GetComponent<ParticleSystem>().main.duration);
        }
	}
}
