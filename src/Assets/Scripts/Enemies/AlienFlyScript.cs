/*
 * Flying enemy that travels a waypoint path anchored at its starting position and pauses waitTime
 * at each point. Each Update stores, in the inherited velocity field, the displacement to this
 * frame's path position; the inherited FixedUpdate hands that to the controller. Non-cyclic paths
 * are reversed at their end, and the fly mirrors its transform. On death it spawns an explosion
 * and plays a sound, Squid types also throw two eyes, and the object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(EnemyController2D))]
public class AlienFlyScript : BaseEnemyScript
{
    /// <summary>
    /// These are offsets from the object's position at Start. They are converted once into
    /// globalWayPoints, so moving the object later does not move the path.
    /// </summary>
    public Vector2[] localWayPoints;
    public Vector2[] globalWayPoints;
    private int fromWayPointIndex;
    private float percentBetweenWaypoint, nextMoveTime;
    public float waitTime;
    /// <summary>
    /// Fine tunes the speed in relation to the waypoint's vectors 
    /// </summary>
    [Range(0, 2)]
    public float easeAmount;
    public bool cyclic, animated = true;
    public Transform eye;

    public override void Start()
    {
        base.Start();
        if (!animated)
            anim = null;
        // The sprite lives on the first child, replacing the renderer base.Start looked up on this
        // object. SetupRenderer re-caches its material for hit flashing.
        spriteRenderer = myTransform.GetChild(0).GetComponent<SpriteRenderer>();
        SetupRenderer();
        staticFacing = false;
        viewLength = 6f;
        baseMoveSpeed = moveSpeed;
        timeToShoot = 1.5f;
        // CalculatePlatformMovement takes indexes modulo this length, so the array must not be
        // empty once the level starts.
        globalWayPoints = new Vector2[localWayPoints.Length];
        for (int i = 0; i < localWayPoints.Length; i++)
        {
            globalWayPoints[i] = localWayPoints[i] + (Vector2)myTransform.position;
        }
        SetFacingDirection(moveDirection);
    }

    private void Update()
    {
        if (LevelScript.instance.levelStarted)
            velocity = CalculatePlatformMovement();
    }

    //function that ensures that the platform moves along the point path
    private Vector2 CalculatePlatformMovement()
    {
        // Returns zero displacement during the wait after reaching a point, so the fly hovers
        // there.
        if (Time.time < nextMoveTime)
        {
            return Vector2.zero;
        }

        // In cyclic mode the index passes the last point after the increment below; the modulo
        // wraps it to the first.
        fromWayPointIndex %= globalWayPoints.Length;
        int toWayPointIndex = (fromWayPointIndex + 1) % globalWayPoints.Length;
        float distanceBetweenWaypoints = Vector2.Distance(globalWayPoints[fromWayPointIndex], globalWayPoints[toWayPointIndex]);
        // Progress grows by distance travelled over segment length. At speed 2 on a 4-unit
        // segment, 0.5 s adds 0.25.
        percentBetweenWaypoint += Time.deltaTime * moveSpeed / distanceBetweenWaypoints;
        float easedPercentBetweenWaypoint = percentBetweenWaypoint;
        if (easeAmount > 0)
        {
            // Clamping happens only when easing, since Ease expects 0 to 1. Unclamped progress
            // past 1 still lands on the point because Vector2.Lerp clamps its t.
            percentBetweenWaypoint = Mathf.Clamp01(percentBetweenWaypoint);
            easedPercentBetweenWaypoint = Ease(percentBetweenWaypoint);
        }
        Vector2 newPos = Vector2.Lerp(globalWayPoints[fromWayPointIndex], globalWayPoints[toWayPointIndex], easedPercentBetweenWaypoint);
        if (percentBetweenWaypoint >= 1)
        {
            percentBetweenWaypoint = 0;
            fromWayPointIndex++;
            // With points A, B, C, arriving at C makes the index 2. It is reset to 0 and the array
            // becomes C, B, A, so the fly retraces its path.
            if (!cyclic && fromWayPointIndex >= globalWayPoints.Length - 1)
            {
                fromWayPointIndex = 0;
                // Facing flips on every reversal, whatever direction the next segment actually
                // runs.
                SetFacingDirection(faceDirection == Direction.left ? Direction.right : Direction.left);
                System.Array.Reverse(globalWayPoints);
            }
            nextMoveTime = Time.time + waitTime;
        }

        // Returns a displacement from the current position, not a speed.
        return newPos - (Vector2)myTransform.position;
    }

    /// <summary>
    /// Computes x^a/(x^a+(1-x)^a) with a = easeAmount+1. With easeAmount 0 it returns x. With
    /// easeAmount 1 and x 0.25 it gives 0.0625/(0.0625+0.5625) = 0.1, a slow start and end.
    /// </summary>
    private float Ease(float x)
    {
        float a = easeAmount + 1;
        return Mathf.Pow(x, a) / (Mathf.Pow(x, a) + Mathf.Pow(1 - x, a));
    }

    public override void SetMoveDirection(Direction direction)
    {
        base.SetMoveDirection(direction);
    }

    /// <summary>
    /// Die for movable platforms flip along x axis to face direction
    /// </summary>
    public override void SetFacingDirection(Direction direction, bool useScaling = false)
    {
        // Always mirrors through localScale, so the child sprite flips along with the transform.
        base.SetFacingDirection(direction, true);
    }

    /// <summary>
    /// Stops the fly, fires two shots 0.1 s apart and resumes moving after 0.5 s more. readyToShoot
    /// is re-armed 1.5 s after that.
    /// </summary>
    private IEnumerator Shoot()
    {
        moveSpeed = 0;
        yield return new WaitForSeconds(.25f);
        FireGun();
        yield return new WaitForSeconds(.1f);
        FireGun();
        yield return new WaitForSeconds(.5f);
        moveSpeed = baseMoveSpeed;
        yield return new WaitForSeconds(1.5f);
        readyToShoot = true;
    }

    private void FireGun()
    {
        base.FireGun();
    }

    protected override void Die()
    {
        base.Die();
        Instantiate(deathExplosion, myTransform.position, Quaternion.identity);
        SoundManagerScript.instance.PlayFlySplat();
        // Each eye gets a random direction with x in -1..1 and upward y in 0.1..1. That direction
        // is scaled by an integer from 100 to 199, since the integer Range excludes its maximum.
        // The eye prefab needs a Rigidbody2D.
        if (baseEnemyType == BaseEnemyTypes.Squid)
        {
            Rigidbody2D rb;
            Transform trans = Instantiate(eye, myTransform.position, Quaternion.identity);
            rb = trans.GetComponent<Rigidbody2D>();
            rb.AddForce(new Vector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(0.1f, 1f)) * UnityEngine.Random.Range(100, 200));
            trans = Instantiate(eye, myTransform.position, Quaternion.identity);
            rb = trans.GetComponent<Rigidbody2D>();
            rb.AddForce(new Vector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(0.1f, 1f)) * UnityEngine.Random.Range(100, 200));
        }
        Destroy(gameObject);
    }

    public override void ResetGameobject()
    {
        base.ResetGameobject();
    }

    public void AnimDisableSpeed()
    {
        moveSpeed = 0;
    }

    public void AnimEnableSpeed()
    {
        moveSpeed = baseMoveSpeed;
    }

    /// <summary>
    /// Health is checked after base.GetHit subtracts the damage. A new flash starts only if none is
    /// running.
    /// </summary>
    public override void GetHit(short damage, Direction direction)
    {
        base.GetHit(damage, direction);
        if (health <= 0)
        {
            Die();
        }
        else if (!hasBeenHit)
        {
            StartCoroutine(Flashing());
        }
    }

    /// <summary>
    /// In edit mode it draws offsets from the current position. In play mode it draws the stored
    /// global points, which reflect any reversal.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (localWayPoints != null)
        {
            Gizmos.color = Color.blue;
            float size = .3f;

            for (int i = 0; i < localWayPoints.Length; i++)
            {
                Vector2 globalWayPointPos = (Application.isPlaying) ? globalWayPoints[i] : localWayPoints[i] + (Vector2)transform.position;
                Gizmos.DrawLine(globalWayPointPos - Vector2.up * size, globalWayPointPos + Vector2.up * size);
                Gizmos.DrawLine(globalWayPointPos - Vector2.left * size, globalWayPointPos + Vector2.left * size);
            }
        }
    }
}
