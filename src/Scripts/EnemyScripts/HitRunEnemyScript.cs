/*
 * An enemy that, when hit but still alive, turns away from the hit and runs at speed 3 for two
 * seconds before dropping back to the speed it started with. GetHit drives this through SpeedUp,
 * which sets a shared deadline in speedTimer and starts ChasePlayer only when no burst is running.
 * Later hits during a burst just push the deadline back, so a single coroutine ends the burst.
 * Animation events can also zero or restore moveSpeed through AnimDisableSpeed and
 * AnimEnableSpeed.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(EnemyController2D))]
public class HitRunEnemyScript : BaseEnemyScript {
    public bool isChasing;
    private float speedTimer;

    public override void Start () {
        base.Start();

        staticFacing = false;

        viewLength = 4f;

        // Keeps the inspector speed so that the end of a burst and AnimEnableSpeed can restore it.
        baseMoveSpeed = moveSpeed;
        timeToShoot = 1.5f;

        SetMoveDirection(moveDirection);
        SetFacingDirection(moveDirection, false);

        isChasing = false;
    }

    public override void SetMoveDirection(Direction direction) {
        base.SetMoveDirection(direction);
    }

    public override void SetFacingDirection(Direction direction, bool useScaling = false) {
        base.SetFacingDirection(direction, false);
    }

    public override void FixedUpdate () {
        base.FixedUpdate();
    }

    protected override void Die() {
        base.Die();
    }

    public override void ResetGameobject()
    {
        base.ResetGameobject();
    }

    public void AnimDisableSpeed() {
        moveSpeed = 0f;
    }

    public void AnimEnableSpeed() {
        moveSpeed = baseMoveSpeed;
    }

    public override void GetHit(short damage, Direction direction) {
        base.GetHit(damage, direction);

        if (health <= 0) {
            if (baseEnemyType == BaseEnemyTypes.Beast) {
                SoundManagerScript.instance.PlayBeastDeath();
            }
            Die();
        } else {
            // The enemy turns to the opposite of the reported hit direction: a hit from the left
            // sends it right, and any other value sends it left.
            Direction newDirection = (direction == Direction.left) ? Direction.right : Direction.left;

            SpeedUp();
            SetMoveDirection(newDirection);
            SetFacingDirection(newDirection);

            if(!hasBeenHit) {
                StartCoroutine(Flashing());
            }
        }
    }
    // Versnelt de vijand op het moment dat deze hit is
    void SpeedUp() {
        // Each hit sets the end time two seconds from now, so a second hit one second in extends
        // the burst to three seconds in total.
        speedTimer = Time.time + 2;

        if(!isChasing) {
            StartCoroutine(ChasePlayer());
        }
        moveSpeed = 3f;
        isChasing = true;
    }
    // Na tijdsperiode gaat de vijand weer terug naar de normale snelheid
    IEnumerator ChasePlayer() {
        float currentTime = Time.time;

        // The deadline is read again every frame, so extensions made by later hits take effect
        // without restarting this loop.
        while(currentTime < speedTimer) {
            currentTime = Time.time;

            yield return null;
        }
        moveSpeed = baseMoveSpeed;
        isChasing = false;
    }
}
