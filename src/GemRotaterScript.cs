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
        switch (direction)
        {
            case Direction.up:
                transform.Rotate(transform.up, Time.deltaTime * rotateSpeed);
                break;
            case Direction.forward:
                transform.Rotate(transform.forward, Time.deltaTime * rotateSpeed);
                break;
            case Direction.right:
                transform.Rotate(transform.right, Time.deltaTime * rotateSpeed);
                break;
        }
	}
}
