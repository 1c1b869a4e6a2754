/*
 * Raycast sensing for enemies that move by whole directions rather than by velocities.
 * CheckForObstacle refreshes the edge points from EnemyRayCastInfo and clears collisions. It then
 * returns the given direction when that way is blocked by a nearby collider or, sideways, when no
 * ground lies under the leading edge, and Direction.none otherwise. HasObstacleInfront and
 * EnemyDetected return the distance to a collider ahead, or -1 when none is found. Move simply
 * translates by whatever the caller computed. Every cast writes into shared hit fields, so those
 * only hold the latest result.
 */
using UnityEngine;

public class EnemyController2D : EnemyRayCastInfo
{
    private Transform myTransform;
    private RaycastHit2D raycastHit;

    private RaycastHit2D enemyRayHit1, enemyRayHit2;
    private Vector2 rayOrigin1, rayOrigin2;

    public CollisionInfo collisions;
    public bool showDebugLines = true;
    /// <summary>
    /// Length of the downward ground probe at each side edge, in world units.
    /// </summary>
    public float enemyHeight = 1;

    public override void Start()
    {
        base.Start();
        myTransform = this.transform;
    }

    public Direction CheckForObstacle(Direction direction)
    {
        UpdateRayCastOrigins();
        // Reset sets direction to none, which is what gets returned when nothing blocks.
        collisions.Reset();

        if (direction == Direction.left || direction == Direction.right)
        {
            // Both checks can set the same direction, and either one alone is enough to report
            // that side as blocked.
            HorizontalCollisions(direction);
            EndOfHorizontalPathCheck(direction);
        }
        else if (direction == Direction.up || direction == Direction.down)
        {
            VerticalCollisions(direction);
        }

        // For example, walking right into a wall returns Direction.right, open floor ahead returns
        // Direction.none, and an input of Direction.none skips every check and returns none.
        return collisions.direction;
    }

    public void Move(Vector2 velocity)
    {
        myTransform.Translate(velocity);
    }   

    private void HorizontalCollisions(Direction direction)
    {
        float directionX = direction == Direction.left ? -1 : 1;
        // Fixed 0.25 reach, measured from edge points that UpdateRayCastOrigins places outside the
        // collider by expanding its bounds.
        float rayLength = 0.25f;

        Vector2 rayOrigin = (direction == Direction.left) ? raycastOrigins.left : raycastOrigins.right;
        
        raycastHit = Physics2D.Raycast(rayOrigin, Vector2.right * directionX, rayLength, collisionMask);
        if (MainScript.instance.DEBUGMODE)
            Debug.DrawRay(rayOrigin, Vector2.right * directionX * rayLength, Color.white);

        if (raycastHit)
        {
            collisions.direction = direction;
        }
    }

    private void EndOfHorizontalPathCheck(Direction direction)
    {
        //check if path is available to the left or the right of enemy 
        float rayLength = enemyHeight;

        Vector2 rayOrigin = (direction == Direction.left) ? raycastOrigins.left : raycastOrigins.right;
        raycastHit = Physics2D.Raycast(rayOrigin, Vector2.down, rayLength, collisionMask);
        // No floor within enemyHeight below the leading edge means a drop ahead, which is reported
        // as blocked just like a wall.
        if(raycastHit.collider == null )
        {
            collisions.direction = direction;
            if (MainScript.instance.DEBUGMODE)
                Debug.DrawRay(rayOrigin, Vector2.down * rayLength, Color.white);
        }
        // The green line is drawn every time, and the white one only when the ground is missing.
        if (MainScript.instance.DEBUGMODE)
            Debug.DrawRay(rayOrigin, Vector2.down * rayLength, Color.green);
    }

    private void VerticalCollisions(Direction direction)
    {
        float directionY = direction == Direction.up ? 1 : -1;
        // Uses a shorter 0.15 reach than the 0.25 sideways wall ray.
        float rayLength = 0.15f;

        Vector2 rayOrigin = (direction == Direction.up) ? raycastOrigins.up : raycastOrigins.down;
        raycastHit = Physics2D.Raycast(rayOrigin, Vector2.up * directionY, rayLength, collisionMask);
        if (MainScript.instance.DEBUGMODE)
            Debug.DrawRay(rayOrigin, Vector2.up * directionY * rayLength, Color.white);

        if (raycastHit)
        {
            collisions.direction = direction;
        }
    }

    /// <summary>
    /// Returns the distance to the nearest layer-9 collider ahead, or -1 when none lies within
    /// viewLength, since 1 &lt;&lt; 9 is the mask with only layer 9 set. Up and down are not probed
    /// and also return -1.
    /// </summary>
    public float HasObstacleInfront(Direction faceDirection, float viewLength)
    {
        switch (faceDirection)
        {
            case Direction.left:
                Vector2 raycastOrigin1 = raycastOrigins.left;
                enemyRayHit1 = Physics2D.Raycast(raycastOrigin1, Vector2.left, viewLength, 1 << 9);

                return enemyRayHit1.collider == null ? -1 : enemyRayHit1.distance;
            case Direction.right:

                raycastOrigin1 = raycastOrigins.right;
                enemyRayHit1 = Physics2D.Raycast(raycastOrigin1, Vector2.right, viewLength, 1 << 9);

                return enemyRayHit1.collider == null ? -1 : enemyRayHit1.distance;
            case Direction.up:
                break;
            case Direction.down:
                break;
        }

        return -1;
    }

    /// <summary>
    /// enemy spots the other enemy or player based on direction
    /// </summary>
    /// <param name="faceDirection">direction of enemy</param>
    /// <param name="mask"></param>
    /// <param name="viewLength"></param>
    /// <returns>distance between enemy and detection </returns>
    public float EnemyDetected(Direction faceDirection, LayerMask mask, float viewLength)
    {
        // LayerMask converts to its integer bits, so an empty mask skips every cast and returns
        // -1.
        if (mask > 0)
        {
            switch (faceDirection)
            {
                case Direction.left:
                    rayOrigin1 = raycastOrigins.left;
                    // Facing left uses two rays, 0.1 below and 0.1 above the side's centre.
                    rayOrigin1.y -= 0.1f;

                    rayOrigin2 = rayOrigin1;
                    rayOrigin2.y += 0.2f; //two raycast therefore it does not have to be this accurate

                    if (MainScript.instance.DEBUGMODE)
                    {
                        Debug.DrawRay(rayOrigin1, Vector2.left * viewLength, Color.magenta);
                        Debug.DrawRay(rayOrigin2, Vector2.left * viewLength, Color.white);
                    }

                    enemyRayHit1 = Physics2D.Raycast(rayOrigin1, Vector2.left, viewLength, mask);
                    // The first ray is checked first, and the second is only cast when the first
                    // misses, so the result is the distance from the first ray that hit in that
                    // order.
                    if (enemyRayHit1.collider != null)
                    {
                        return enemyRayHit1.distance;
                    }
                    else
                    {
                        enemyRayHit2 = Physics2D.Raycast(rayOrigin2, Vector2.left, viewLength, mask);

                        if (enemyRayHit2.collider != null)
                        {
                            return enemyRayHit2.distance;
                        }
                    }

                    break;
                case Direction.right:
                    rayOrigin1 = raycastOrigins.right;
                    // Facing right spreads its rays wider, at 0.2 below the top and 0.2 above the
                    // bottom of the expanded bounds. Bounds running from y 0 to 1 put the rays at
                    // 0.8 and 0.2.
                    rayOrigin1.y = raycastOrigins.up.y - 0.2f;

                    rayOrigin2 = raycastOrigins.right;
                    rayOrigin2.y = raycastOrigins.down.y + 0.2f; //two raycast therefore it does not have to be this accurate
                    if (MainScript.instance.DEBUGMODE)
                    {
                        Debug.DrawRay(rayOrigin1, Vector2.right * viewLength, Color.white);
                        Debug.DrawRay(rayOrigin2, Vector2.right * viewLength, Color.white);
                    }
                    enemyRayHit1 = Physics2D.Raycast(rayOrigin1, Vector2.right, viewLength, mask);
                    if (enemyRayHit1.collider != null)
                    {
                        return enemyRayHit1.distance;
                    }
                    else
                    {
                        enemyRayHit2 = Physics2D.Raycast(rayOrigin2, Vector2.right, viewLength, mask);
                        if (enemyRayHit2.collider != null)
                        {
                            return enemyRayHit2.distance;
                        }
                    }
                    break;

                case Direction.up:
                    // The vertical directions use a single centred ray each.
                    rayOrigin1 = raycastOrigins.up;
                   
                    if (MainScript.instance.DEBUGMODE)
                        Debug.DrawRay(rayOrigin1, Vector2.up * viewLength, Color.white);

                    enemyRayHit1 = Physics2D.Raycast(rayOrigin1, Vector2.up, viewLength, mask);
                    return enemyRayHit1.collider == null ? -1 : enemyRayHit1.distance;

                case Direction.down:
                    rayOrigin1 = raycastOrigins.down;

                    if (MainScript.instance.DEBUGMODE)
                        Debug.DrawRay(rayOrigin1, Vector2.down * viewLength, Color.white);

                    enemyRayHit1 = Physics2D.Raycast(rayOrigin1, Vector2.down, viewLength, mask);
                    return enemyRayHit1.collider == null ? -1 : enemyRayHit1.distance;
            }
        }

        // Reached for an empty mask, for a direction outside the four handled, or when both
        // sideways rays miss.
        return -1;
    }

    #region CollisionInfo

    /// <summary>
    /// Only direction is written by the checks in this class, while the four flags are cleared by
    /// Reset.
    /// </summary>
    public struct CollisionInfo
    {
        public bool left, right, up, down;
        public Direction direction;
        

        public void Reset()
        {
            left = right =  false;
            up = down = false;
            direction = Direction.none;
        }
    }

    #endregion
}
