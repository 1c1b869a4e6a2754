/*
 * Spins the object every physics step about one of its own local axes, chosen in the Inspector, at
 * rotateSpeed degrees per second.
 */
using UnityEngine;

public class GemRotaterScript : MonoBehaviour {

    public enum Direction { up, forward, right };

    public Direction direction;

    public float rotateSpeed = 10f;

    // Use this for initialization
    void Start ()
    {
	
	}
	
	void FixedUpdate ()
    {
        // Inside FixedUpdate Time.deltaTime is the fixed step, so rotateSpeed 10 with a 0.02 s
        // step turns 0.2 degrees per call.
        switch (direction)
        {
            case Direction.up:
                transform.Rotate(Vector3.up, Time.deltaTime * rotateSpeed);
                break;
            case Direction.forward:
                transform.Rotate(Vector3.forward, Time.deltaTime * rotateSpeed);
                break;
            case Direction.right:
                transform.Rotate(Vector3.right, Time.deltaTime * rotateSpeed);
                break;
        }
	}
}
