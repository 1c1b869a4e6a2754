/*
 * Moves a menu bat sprite toward a destination transform at a steady speed. The destination is
 * moved to a random point on a screen edge at once and then every 6 seconds. Each bat gets a
 * random scale between 50 and 80 when it starts.
 */
using UnityEngine;
using System.Collections;

public class MenuBatScript : MonoBehaviour
{

    Direction direction;
    Transform myTransform;

	public Transform destination;
	public float speed;
	float scale;

    // Use this for initialization
    void Start ()
    {
		myTransform = transform;

        PickRandomDirection();
		StartCoroutine (SelectNewPosition());

		// The float version of Random.Range is used here, and z is kept at 1 so only the sprite's
		// x and y size change.
		scale = Random.Range (50f, 80f);
		myTransform.localScale = new Vector3 (scale,scale,1);
    }

	
	void FixedUpdate ()
	{
		
		// Normalizing gives a constant pace whatever the distance: speed 100 with a 0.02 s step
		// moves 2 local units per call.
		myTransform.localPosition += ((destination.localPosition - myTransform.localPosition).normalized * speed * Time.deltaTime);

	}

	float LookAt2D(Vector2 eye, Vector2 target){
		
			Vector2 direction = (target - eye).normalized;
			float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90;
		
		return angle;
	}

    IEnumerator SelectNewPosition()
    {
        while (true)
        {
            PickRandomDirection();
            // The loop picks a destination before its first wait, so the call made in Start is
            // replaced in the same frame.
            yield return new WaitForSeconds(6);
        }
    }

    void PickRandomDirection()
    {
        // The integer Random.Range excludes its upper bound, so this yields 1 to 4. Cases 1 and 2
        // put the destination at y -300 or 300 with x from -300 to 299. Cases 3 and 4 put it at x
        // 470 or -470 with y from -160 to 159. All four use z 10.
        switch (Random.Range(1, 5))
        {
            // move up
            case 1:
                direction = Direction.up;
                destination.localPosition = new Vector3(Random.Range(-300, 300), -300, 10);
                break;
            // move down
            case 2:
                direction = Direction.down;
                destination.localPosition = new Vector3(Random.Range(-300, 300), 300, 10);
                break;
            // move left
            case 3:
                direction = Direction.left;
                destination.localPosition = new Vector3(470, Random.Range(-160, 160), 10);
                break;
            // move right
            case 4:
                direction = Direction.right;
                destination.localPosition = new Vector3(-470, Random.Range(-160, 160), 10);
                break;

        }

        SetDestination();
    }


    void SetDestination()
    {

    }
}
