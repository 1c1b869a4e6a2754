/*
 * Moves a platform and carries what stands on it, using the ray origins, spacing and skin width
 * from RayCastInfo. Start turns the local waypoints into fixed world positions once. Each Update
 * while active, it refreshes the ray origins and works out this frame's displacement, either along
 * the waypoint path with easing and pauses or as a rotation about the second waypoint. It then
 * casts rays upward to build the passenger list and drops that list if the player is in the air.
 * Passengers marked to go first are moved, then the platform is moved, then the remaining
 * passengers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// none skips both waypoint setup and movement. horizontal and vertical follow the same path code
/// and differ only in how passengers are detected. circular rotates about the second waypoint.
/// </summary>
public enum PlatformDirection
{
    none = 0,
    horizontal,
    vertical,
    circular
}

public class PlatformController : RayCastInfo
{

    /// <summary>
    /// Rebuilt from scratch by CalculatePassengerMovement every frame.
    /// </summary>
    List<PassengerMovement> passengerMovement = new List<PassengerMovement>();

    public LayerMask passengerMask;
    public bool showDebugLines = true;

    public float speed;

    public bool cyclic;

    public float waitTime;

    [Range(0, 2)]
    public float easeAmount;

    public Vector2[] localWayPoints;
    /// <summary>
    /// Filled in Start only when platformDirection is not none; the non-cyclic path reverses this
    /// array in place.
    /// </summary>
    public Vector2[] globalWayPoints;

    public PlatformDirection platformDirection;

    int fromWayPointIndex;
    /// <summary>
    /// Progress along the current leg, from 0 at currentWayPoint to 1 at the next waypoint.
    /// </summary>
    float percentBetweenWaypoint;
    /// <summary>
    /// A Time.time value; until it is reached the platform returns zero movement.
    /// </summary>
    float nextMoveTime;
    float angle;
    const float rotationSpeed = 1f;
    float rotationDiameter;
    public bool jolt;
    int currentWayPoint;

    RaycastHit2D raycastHit;

    Transform myTransform;


    Vector2 velocity;
    Vector2 newPos;


    Vector2 preJoltWp;

    Direction direction;
    /// <summary>
    /// Keeps any transform from being added twice in one frame when several rays hit it.
    /// </summary>
    HashSet<Transform> movedPassengers = new HashSet<Transform>();
	
	public bool active = true;

    public override void Start()
    {
       base.Start();

        myTransform = transform;
        
        if(platformDirection != PlatformDirection.none)
        {
            globalWayPoints = new Vector2[localWayPoints.Length];
            for (int i = 0; i < localWayPoints.Length; i++)
            {
                // Offsetting by the start position means moving the platform in the editor moves
                // its whole path; after Start the points stay fixed in world space.
                globalWayPoints[i] = localWayPoints[i] + new Vector2(myTransform.position.x, myTransform.position.y);
            }
            currentWayPoint = 0;


            if(platformDirection == PlatformDirection.circular && globalWayPoints.Length == 2)
            {

                // The distance between the two points; it is used only for the gizmo sphere.
                rotationDiameter = Vector3.Distance(globalWayPoints[0], globalWayPoints[1]);
            }
            
        }        
    }

    
	void Update () {

		if(active && platformDirection != PlatformDirection.none)
		{
			UpdateRayCastOrigins ();

			if (platformDirection != PlatformDirection.circular) {
				velocity = CalculatePlatformMovement ();
			} else if (platformDirection == PlatformDirection.circular) {

				velocity = CalculateCircularPlatformMovement ();
			}

			CalculatePassengerMovement (velocity);
			
			// This runs after the list is built, so a player in the air clears every entry found
			// this frame.
			checkPassengerOnPlatform ();

			// Passengers pushed by a rising platform move first so the platform does not move into
			// them; riders move after it.
			MovePassengers (true);
			// Translate works in local space, so the world-space displacement assumes the platform
			// is not rotated.
			myTransform.Translate (velocity);
			MovePassengers (false);		
		}

	}
	
	void checkPassengerOnPlatform()
	{
		// stop if she is jumping 
		if (MainScript.instance.player.inAir ()) {
			passengerMovement.Clear ();
		}
	}

    /// <summary>
    /// Rotates p about pivot by angle radians; for example, pivot (0,0), p (1,0) and angle π/2 give
    /// (0,1). The z of p is dropped on return.
    /// </summary>
    Vector2 rotate_point(Vector2 pivot, float angle, Vector3 p)
    {

        float s = Mathf.Sin(angle);
        float c = Mathf.Cos(angle);

        // translate point back to origin:
        p.x -= pivot.x;
        p.y -= pivot.y;

        // rotate point

        float xnew = p.x * c - p.y * s;
        float ynew = p.x * s + p.y * c;

        // translate point back:
        p.x = xnew + pivot.x;
        p.y = ynew + pivot.y;
        return p;
    }

    Vector2 CalculateCircularPlatformMovement()
    {
        // just rotation for now. 
        newPos = rotate_point(globalWayPoints[1], Time.deltaTime * speed, myTransform.position);
        
        return newPos - (Vector2)myTransform.position;
    }

    Vector2 CalculatePlatformMovement()
    {
        if (Time.time < nextMoveTime)
        {
            return Vector2.zero;
        }

        // The modulo keeps the index in range after the cyclic path increments past the end.
        currentWayPoint %= globalWayPoints.Length;
        int nextWayPoint = (currentWayPoint + 1) % globalWayPoints.Length;
        float distBetweenWayPoints = Vector2.Distance(globalWayPoints[currentWayPoint], globalWayPoints[nextWayPoint]);
        // For example, speed 2 with a leg 4 units long and deltaTime 0.02 adds 0.01 per frame, so
        // the leg takes 2 s.
        percentBetweenWaypoint += Time.deltaTime * speed / distBetweenWayPoints;
        float easedPercentBetweenWaypoint = percentBetweenWaypoint;
        if (easeAmount > 0)
        {
            // Clamping is needed before Ease, whose formula assumes x in 0–1. Without easing, Lerp
            // clamps its own t, so overshoot just holds at the end point.
            percentBetweenWaypoint = Mathf.Clamp01(percentBetweenWaypoint);
            easedPercentBetweenWaypoint = Ease(percentBetweenWaypoint);
        }
        newPos = Vector2.Lerp(globalWayPoints[currentWayPoint], globalWayPoints[nextWayPoint], easedPercentBetweenWaypoint);

        if (percentBetweenWaypoint >= 1f)
        {
            

            percentBetweenWaypoint = 0;
            currentWayPoint++;

            // A non-cyclic path ping-pongs. With A,B,C, the legs run A→B and then B→C, after which
            // the index reaches 2, the array becomes C,B,A and the index restarts at 0. A cyclic
            // path instead wraps through the modulo above, including a final leg back to the first
            // point.
            if(!cyclic && currentWayPoint >= globalWayPoints.Length - 1)
           {
                currentWayPoint = 0;
                System.Array.Reverse(globalWayPoints);
           }


            // Every waypoint reached starts a pause of waitTime seconds.
            nextMoveTime = Time.time + waitTime;
        }

        // The result is measured from where the platform actually is, so any drift is absorbed
        // into the next step.
        return newPos - (Vector2)myTransform.position;
    }

    IEnumerator JoltMe()
    {
        jolt = true;

        if (velocity.y < 0)
        {

            direction = Direction.down;

        }
        else if (velocity.y >= 0)
        {
            direction = Direction.up;
        }


        if (MainScript.instance.DEBUGMODE)
        {
            Debug.Log(direction);
        }


        yield return new WaitForSeconds(0.2f);

        jolt = false;
    }

    void MovePassengers(bool beforeMovePlatform)
    {
        foreach (PassengerMovement passenger in passengerMovement)
        {

            if (passenger.moveBeforePlatform == beforeMovePlatform)
            {
                // Each carried controller receives its own push and whether it counts as standing
                // on the platform.
                passenger.controller.Move(passenger.velocity, passenger.standingOnPlatform);
            }
        }
    }

    float Ease(float x)
    {
        // With a = easeAmount + 1, x^a / (x^a + (1−x)^a) maps 0 to 0, 0.5 to 0.5 and 1 to 1. For
        // example, easeAmount 1 and x 0.25 give 0.0625 / (0.0625 + 0.5625) = 0.1.
        float a = easeAmount + 1;

        return Mathf.Pow(x, a) / (Mathf.Pow(x, a) + Mathf.Pow(1 - x, a));
    }

    void CalculatePassengerMovement(Vector2 velocity)
    {
        // Mathf.Sign returns 1 for zero, so a vertical platform that is paused counts as moving
        // up.
        float directionX = Mathf.Sign(velocity.x);
        float directionY = Mathf.Sign(velocity.y);

        movedPassengers.Clear();
        passengerMovement.Clear();

		// A rising platform casts rays of |velocity.y| plus skin width from its top edge, so it
		// catches passengers it is about to reach.
		if(platformDirection == PlatformDirection.vertical && directionY == 1)
        {
            float rayLength = Mathf.Abs(velocity.y) + skinWidth;

            for (int i = 0; i < verticalRayCount; i++)
            {
                Vector2 rayOrigin = (directionY == -1)?raycastOrigins.topLeft:raycastOrigins.topLeft; 
                rayOrigin += Vector2.right * (verticalRaySpacing * i);

                raycastHit = Physics2D.Raycast(rayOrigin, Vector2.up * directionY, rayLength, passengerMask);

                if (MainScript.instance.DEBUGMODE)
                {
                    Debug.DrawRay(rayOrigin, Vector2.up * directionY, Color.yellow);
                }

                // The isFalling test reads the main player's state, whichever transform the ray
                // hit.
                if (raycastHit && !movedPassengers.Contains(raycastHit.transform) 
					           && MainScript.instance.player.isFalling())
                {
                    movedPassengers.Add(raycastHit.transform);

                    float pushX = (directionY == 1) ? velocity.x : 0;
                    // The push closes the gap and then adds the rise. For example, velocity.y 0.1,
                    // hit distance 0.05 and skinWidth 0.015 give pushY 0.1 − 0.035 = 0.065.
                    float pushY = velocity.y - (raycastHit.distance - skinWidth) * directionY;

                    // Anything on passengerMask must carry a Controller2D, because MovePassengers
                    // calls Move on it.
                    passengerMovement.Add(new PassengerMovement(raycastHit.transform.GetComponent<Controller2D>(), new Vector2(pushX, pushY), directionY == 1, true));
                }
            }
        }

        // && binds tighter than ||, so this covers a vertical platform moving down or a horizontal
        // platform in any direction.
        if (platformDirection == PlatformDirection.vertical && directionY == -1 || platformDirection == PlatformDirection.horizontal)
        {
            // The short 0.04 rays only catch passengers resting on the top; they ride with the
            // full velocity after the platform moves.
            float rayLength = 0.04f;

            for (int i = 0; i < verticalRayCount; i++)
            {
                Vector2 rayOrigin = raycastOrigins.topLeft + Vector2.right * (verticalRaySpacing * i);

                raycastHit = Physics2D.Raycast(rayOrigin, Vector2.up, rayLength, passengerMask);

                if (MainScript.instance.DEBUGMODE)
                {
                    Debug.DrawRay(rayOrigin, Vector2.up * directionY, Color.red);
                }

				if (raycastHit && !movedPassengers.Contains(raycastHit.transform) 
					           && MainScript.instance.player.isFalling())
                {
                    movedPassengers.Add(raycastHit.transform);
                    float pushX = velocity.x ;
                    float pushY = velocity.y;

                    passengerMovement.Add(new PassengerMovement(raycastHit.transform.GetComponent<Controller2D>(), new Vector2(pushX, pushY),true,false));
                }
            }
        }


        // Circular platforms detect passengers the same way, but also mark the player as
        // onPlatform; nothing in this class sets it back to false.
        if (platformDirection == PlatformDirection.circular)
        {
			// hack :/ need to up direction since player is stopped and up
            float rayLength = 0.04f; 

            for (int i = 0; i < verticalRayCount; i++)
            {
                Vector2 rayOrigin = raycastOrigins.topLeft + Vector2.right * (verticalRaySpacing * i);

                raycastHit = Physics2D.Raycast(rayOrigin, Vector2.up, rayLength, passengerMask);

                if (MainScript.instance.DEBUGMODE)
                {
                    Debug.DrawRay(rayOrigin, Vector2.up * directionY, Color.red);
                }

				if (raycastHit && !movedPassengers.Contains(raycastHit.transform) 
					           && MainScript.instance.player.isFalling())
                {
					MainScript.instance.player.onPlatform = true;
					movedPassengers.Add(raycastHit.transform);
				
					
					float pushX = velocity.x;
                    float pushY = velocity.y;

                    passengerMovement.Add(new PassengerMovement(raycastHit.transform.GetComponent<Controller2D>(), new Vector2(pushX, pushY), true, false));
                }
            }
        }

    }

    void OnDrawGizmos()
    {
        if(platformDirection != PlatformDirection.none)
        {
            if (localWayPoints != null && localWayPoints.Length > 0)
            {
                Gizmos.color = Color.blue;
                float size = 0.3f;
                for (int i = 0; i < localWayPoints.Length; i++)
                {
                    // In play mode the markers show the fixed world waypoints; in the editor they
                    // follow the transform as it is moved.
                    Vector2 worldPos = (Application.isPlaying) ? globalWayPoints[i] : localWayPoints[i] + new Vector2(transform.position.x, transform.position.y);
                    Gizmos.DrawLine(worldPos - Vector2.up * size, worldPos + Vector2.up * size);
                    Gizmos.DrawLine(worldPos - Vector2.left * size, worldPos + Vector2.left * size);
                }
            }

            if(platformDirection == PlatformDirection.circular && globalWayPoints.Length == 2)
            {
                Gizmos.color = new Color(0, 0, 1, 0.5f);
                // The sphere is centred 0.4 above the pivot, with a radius one unit larger than
                // the distance between the two waypoints.
                Gizmos.DrawSphere(globalWayPoints[1]+ new Vector2(0,0.4f), rotationDiameter + 1);
            }
        }

    }

    /// <summary>
    /// One carried passenger for this frame: who to move, by how much, whether it stands on the
    /// platform, and whether it moves before the platform.
    /// </summary>
    struct PassengerMovement
    {
        public Controller2D controller;
        public Vector2 velocity;
        public bool standingOnPlatform;
        public bool moveBeforePlatform;

        public PassengerMovement(Controller2D _controller, Vector2 _velocity, bool _standingOnPlatform, bool _moveBeforePlatform)
        {
            controller = _controller;
            velocity = _velocity;
            standingOnPlatform = _standingOnPlatform;
            moveBeforePlatform = _moveBeforePlatform;
        }
    }
}
