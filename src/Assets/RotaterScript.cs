/*
 * Spins the object each physics step around transform.forward at rotateSpeed degrees per second.
 */
using UnityEngine;


public class RotaterScript : MonoBehaviour
{
	private Transform myTransform;
	public float	rotateSpeed = 10f;

	private void Awake ()
	{
		myTransform = transform;
	}

	private void FixedUpdate ()
	{
		myTransform.Rotate (transform.forward, Time.deltaTime * rotateSpeed);
	}
}
