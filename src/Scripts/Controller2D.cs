/*
 * Moves a box-shaped character by a requested per-step velocity. Raycasts shrink that velocity so
 * the body stops at walls, floors and ceilings and follows climbable slopes. Move is the entry
 * point: it refreshes ray origins from the inherited RayCastInfo and clears collisions, then runs
 * the horizontal pass before the vertical pass, because the vertical rays are shifted by the
 * already corrected x movement. Results stay in the public collisions struct for callers to read
 * after Move. Hits on certain layers also toggle levers, fire jump-platform animations or let the
 * body pass.
 */
using UnityEngine;

public class Controller2D : RayCastInfo
{
    private Transform myTransform;
    /// <summary>
    /// Set when a falling ray lands on layer 15, and within this class only Start clears it. While
    /// it is true, the vertical pass no longer clamps velocity.y.
    /// </summary>
    public bool onJumpPlatform { get; set; }
    public bool reversedMovement { get; set; }
    /// <summary>
    /// Slope limits are in degrees between the hit normal and straight up: slopes up to 80 can be
    /// climbed, and descending applies below 75.
    /// </summary>
    private float maxClimbAngle = 80;
    private float maxDenscendAngle = 75;

    public CollisionInfo collisions;

    /// <summary>
    /// Shared scratch result reused by every raycast in this class, so it only holds the latest
    /// hit.
    /// </summary>
    private RaycastHit2D raycastHit;

    public bool showDebugLines = true;
    public bool doVertical = true;

    public override void Start()
    {
        base.Start();
        myTransform = this.transform;
        onJumpPlatform = false;
        reversedMovement = false;
    }

    public void Move(Vector2 velocity, bool standingOnPlatform = false)
    {
        // Mirrors horizontal input before any collision test, so (0.1, -0.2) becomes (-0.1, -0.2).
        if (reversedMovement)
        {
            velocity.x *= -1;
        }
        UpdateRayCastOrigins();
        // Reset copies the previous slopeAngle into slopeAngleOld before zeroing it, so the last
        // step's slope stays readable during this one.
        collisions.Reset();
        collisions.VelocityOld = velocity;

        // Each pass runs only for a non-zero component, so a zero axis keeps the flags that the
        // reset cleared.
        if (velocity.x != 0)
        {
            HorizontalCollisions(ref velocity);
        }
        if (velocity.y != 0)
        {
            VerticalCollisions(ref velocity);
        }

        // Lets a caller standing on a platform count as grounded even when the vertical rays found
        // nothing.
        if (standingOnPlatform)
        {
            collisions.below = true;
        }

        myTransform.Translate(velocity);
    }

    /// <summary>
    /// check for direct obstructions in the way
    /// </summary>
    /// <param name="velocity"></param>
    private void PerformBackCheck(ref Vector2 velocity)
    {
        float directionX = Mathf.Sign(velocity.x);
        float rayLength = 0.4f;
        // Moving right casts from the bottom-left corner and moving left from the bottom-right, so
        // the 0.4 ray runs along the body's lower edge in the direction of travel, raised 0.1
        // above the bottom.
        Vector2 rayOrigin = (directionX == 1) ? raycastOrigins.bottomLeft : raycastOrigins.bottomRight;
        rayOrigin.y += 0.1f;

        if(directionX == -1)
            rayOrigin.x += 0.05f;
        else
            rayOrigin.x += -0.1f; // adjust for not snapping onto a hevier colider which causes a jitter

        raycastHit = Physics2D.Raycast(rayOrigin, Vector2.right * directionX, rayLength, hCollisionMask);

        if(raycastHit)
        {                  
            // A hit reverses velocity.x: moving right with a hit at distance d gives -(d -
            // skinWidth).
            velocity.x = (raycastHit.distance -skinWidth) * -directionX;            
        }
        Debug.DrawLine(rayOrigin, new Vector2(rayOrigin.x + rayLength, rayOrigin.y), Color.red);
    }

    private void HorizontalCollisions(ref Vector2 velocity)
    {
        // Direction and length are read before the back check, so the rays below keep the original
        // direction and length even if that check changed velocity.x.
        float directionX = Mathf.Sign(velocity.x);
        // Reaches this step's full horizontal travel plus skinWidth, the same margin that is
        // subtracted when a hit clamps the move.
        float rayLength = Mathf.Abs(velocity.x) + skinWidth;

        PerformBackCheck(ref velocity);

        Vector2 rayOrigin = directionX == -1 ? raycastOrigins.bottomLeft : raycastOrigins.bottomRight;

        // Rays step up from the bottom corner by horizontalRaySpacing, and the loop ends at the
        // first ray that hits anything, so only that hit shapes the result.
        for (int i = 0; i < horizontalRayCount; ++i)
        {
            raycastHit = Physics2D.Raycast(rayOrigin, Vector2.right * directionX, rayLength,hCollisionMask);
            if(showDebugLines)
                Debug.DrawRay(rayOrigin, Vector2.right * directionX, Color.white);

            if (raycastHit)
            {
                TestForLever(raycastHit);
                // A layer 13 hit stops the loop without clamping velocity or setting side flags,
                // so the body keeps its full horizontal move.
                if (raycastHit.collider.gameObject.layer == 13)
                {
                    break;
                }
                // Zero distance means the ray began inside a collider, and movement is left
                // unchanged.
                if (raycastHit.distance == 0)                
                    break;                

                float slopeAngle = Vector2.Angle(raycastHit.normal, Vector2.up);
                // Only the lowest ray can start a climb. For example, a 30 degree slope turns
                // velocity (0.1, 0) into about (0.087, 0.05) in ClimbeSlope.
                if (i == 0 && slopeAngle <= maxClimbAngle)
                    ClimbeSlope(ref velocity, slopeAngle);

                // Stops the body skinWidth short of the hit when no climb began, for example on a
                // wall steeper than 80 degrees or while rising faster than the slope would lift.
                if (!collisions.climbingSlope || slopeAngle > maxClimbAngle)
                {
                    velocity.x = (raycastHit.distance - skinWidth) * directionX;
                    rayLength = raycastHit.distance;

                    if (collisions.climbingSlope)
                    {
                        //if we are climbing a stepper slope let's correct the velocity
                        //needed to create a smooth player movement during up/down movement
                        velocity.y = Mathf.Tan(collisions.slopeAngle * Mathf.Deg2Rad) * Mathf.Abs(velocity.x);
                    }

                    collisions.left = directionX == -1;
                    collisions.right = directionX == 1;
                }

                break;
            }

            rayOrigin += Vector2.up * horizontalRaySpacing;
        }
    }

    private void ClimbeSlope(ref Vector2 velocity, float slopeAngle)
    {
        // Keeps the distance moved along the slope equal to the requested horizontal distance,
        // split into rise (sine) and run (cosine).
        float moveDistance = Mathf.Abs(velocity.x);
        float climbVelocityY = Mathf.Sin(slopeAngle * Mathf.Deg2Rad) * moveDistance;

        // If the body is already rising faster than the slope rise, as in a jump, the climb is
        // skipped and no flags are set.
        if (velocity.y < climbVelocityY)
        {
            velocity.y = climbVelocityY;
            velocity.x = Mathf.Cos(slopeAngle * Mathf.Deg2Rad) * moveDistance * Mathf.Sign(velocity.x);
            collisions.below = true;
            collisions.climbingSlope = true;
            collisions.slopeAngle = slopeAngle;
        }
    }

    /// <summary>
    /// The way slopes are entered from the highest part.
    /// The Player can move down x-axis, while he is checking if he has entered new slope 
    /// so that it can move along with the slope.
    /// </summary>
    /// <param name="velocity"></param>
    private void DescendSlope(ref Vector2 velocity)
    {
        float directionX = Mathf.Sign(velocity.x);

        // Casts from the trailing bottom corner (bottomRight when moving left), which is the one
        // still over the higher part of a downward slope.
        Vector2 rayOrigin = directionX == -1 ? raycastOrigins.bottomRight : raycastOrigins.bottomLeft;

        //We are going check under the player for new slopes that we may enter
        raycastHit = Physics2D.Raycast(rayOrigin, -Vector2.up,  float.PositiveInfinity, vCollisionMask);

        if (raycastHit)// only if we have detected an obstacle.
        { 
            float slopeAngle = Vector2.Angle(raycastHit.normal, Vector2.up);

            //validate we are descending and that the angle is not 0 or the max climb angle
            if (slopeAngle != 0 && slopeAngle < maxDenscendAngle)
            {
                // The slope only counts as downhill when its normal leans the same way as the
                // direction of travel.
                if (Mathf.Sign(raycastHit.normal.x) == directionX)
                {
                    // Descends only if the ground lies within the drop the slope makes over this
                    // step. At 45 degrees and |x| 0.1, the hit must be at most 0.1 + skinWidth
                    // below.
                    if (raycastHit.distance - skinWidth <= Mathf.Tan(slopeAngle * Mathf.Deg2Rad) * Mathf.Abs(velocity.x))
                    {
                        float movementDistance = Mathf.Abs(velocity.x);
                        float descentVelocityY = Mathf.Sin(slopeAngle * Mathf.Deg2Rad) * movementDistance;
                        velocity.x = Mathf.Cos(slopeAngle * Mathf.Deg2Rad) * movementDistance * Mathf.Sign(velocity.x);
                        // Subtracts rather than sets, so downward velocity the body already has is
                        // kept on top of the slope descent.
                        velocity.y -= descentVelocityY;
                        collisions.slopeAngle = slopeAngle;
                        collisions.descendingSlope = true;
                        collisions.below = true;
                    }
                }

            }
        }
    }
    private void VerticalCollisions(ref Vector2 velocity)
    {
        float directionY = Mathf.Sign(velocity.y);
        float rayLength = Mathf.Abs(velocity.y) + skinWidth;

        for (int i = 0; i < verticalRayCount; ++i)
        {

            // Every vertical ray starts from the left end of the bottom edge (falling) or top edge
            // (rising) and steps right by verticalRaySpacing.
            Vector2 rayOrigin = (directionY == -1) ? raycastOrigins.bottomLeft : raycastOrigins.topLeft;
            // Adding velocity.x casts from where the body will be after the horizontal move, which
            // is why Move runs this pass second.
            rayOrigin += Vector2.right * (verticalRaySpacing * i + velocity.x);

            raycastHit = Physics2D.Raycast(rayOrigin, Vector2.up * directionY, rayLength, vCollisionMask);
            if(showDebugLines)
                Debug.DrawRay(rayOrigin, Vector2.up * directionY, Color.red);            

            if (raycastHit)
            {
                // A falling hit on layer 15 zeroes y, sets onJumpPlatform and fires the platform's
                // hasJumped trigger. Because y is now zero, later rays in this step no longer meet
                // the velocity.y < 0 test.
                if (raycastHit.collider.gameObject.layer == 15 && velocity.y < 0)
                {
                    onJumpPlatform = true;
                    velocity.y = 0;
                    raycastHit.collider.gameObject.GetComponent<Animator>().SetTrigger("hasJumped");
                }
                else
                {
                    //ignore through platforms that can be dropped trough
                    if (raycastHit.collider.CompareTag("Through") && directionY == 1 || raycastHit.distance == 0)
                    {
                        continue;
                    }

                    // Rising into layer 13 ends the pass without clamping, so the body moves
                    // upward through it.
                    if (raycastHit.collider.gameObject.layer == 13 && velocity.y > 0)
                    {
                        break;
                    }                 

                    // Once onJumpPlatform is set, hits no longer shorten velocity.y.
                    if (!onJumpPlatform)
                    {
                        velocity.y = (raycastHit.distance - skinWidth) * directionY;
                        rayLength = raycastHit.distance;
                    }
                    // The first blocking ray sets exactly one of above or below and ends the pass.
                    collisions.below = directionY == -1;
                    collisions.above = directionY == 1;
                    break;

                }

            }
        }
    }

    /// <summary>
    /// Calls SwitchActive on the hit object's LeverScript when it is on layer 12.
    /// HorizontalCollisions calls this for the first hit of every step, so it repeats on each step
    /// the ray keeps touching the lever.
    /// </summary>
    bool TestForLever(RaycastHit2D hit)
    {
        if (hit.collider.gameObject.layer == 12)// switch layer
        {
            hit.transform.GetComponent<LeverScript>().SwitchActive();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same pattern as TestForLever, but for layer 10: it calls PickedUp on the hit object's
    /// PickupScript.
    /// </summary>
    bool TestForPickup(RaycastHit2D hit)
    {
        if (hit.collider.gameObject.layer == 10)// pickup layer
        {
            hit.transform.GetComponent<PickupScript>().PickedUp();
            return true;
        }
        return false;
    }

    #region CollisionInfo

    /// <summary>
    /// Per-step contact summary, filled by the passes above and read by callers after Move.
    /// </summary>
    public struct CollisionInfo
    {
        public bool above, below, left, right, climbingSlope, descendingSlope;
        public float slopeAngle, slopeAngleOld;

        /// <summary>
        /// Holds the velocity requested for the current step before collisions changed it. Reset
        /// leaves it alone, and Move overwrites it.
        /// </summary>
        public Vector2 VelocityOld;

        public void Reset()
        {
            above = below = false;
            left = right = false;
            climbingSlope = false;
            descendingSlope = false;
            slopeAngleOld = slopeAngle;
            slopeAngle = 0;
        }
    }

    #endregion
}
