/*
 * Drives a walking enemy that pauses to shoot. Start sets a longer view length, records moveSpeed
 * as baseMoveSpeed, sets the shot interval and applies the starting direction. Each physics step
 * runs the base logic, and when objectMayNowFire is set it starts the Shoot coroutine. Shoot holds
 * the enemy still in the shooting state for 0.35 seconds, fires, resumes walking, and after
 * another 1.5 seconds sets readyToShoot.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[RequireComponent(typeof(EnemyController2D))]
public class EnemyScript : BaseEnemyScript
{
    public bool animated = true;

    public override void Start()
    {
        base.Start();

        // Drops the Animator reference when animated is off.
        if (!animated)
            anim = null;

        staticFacing = false;
        viewLength = 6; // we want to view further away ;
        baseMoveSpeed = moveSpeed;
        // Uses the same 1.5 seconds as the wait at the end of Shoot.
        timeToShoot = 1.5f;

        // Applies the inspector's starting direction to both movement and facing.
        SetMoveDirection(moveDirection);
        SetFacingDirection(moveDirection);

    }

    public override void SetMoveDirection(Direction direction)
    {
        base.SetMoveDirection(direction);
    }

    public override void SetFacingDirection(Direction direction, bool useScaling = false)
    {
        base.SetFacingDirection(direction, false);
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();

        if (objectMayNowFire)
        {
            StartCoroutine(Shoot());
            // Cleared right after starting Shoot so the next physics step cannot start a second
            // coroutine.
            objectMayNowFire = false;
        }
    }

    IEnumerator Shoot() // code for enemy javelin guy fire
    {
        moveSpeed = 0;
        SetMovementState(MovementState.shooting);
        yield return new WaitForSeconds(0.35f);
        FireGun();
        moveSpeed = baseMoveSpeed;
        SetMovementState(MovementState.walking);
        yield return new WaitForSeconds(1.5f); // time intervals between fire
        readyToShoot = true;       
    }

    private void FireGun()
    {
        base.FireGun();
    }

    protected override void Die()
    {
        base.Die();
        if (deathExplosion != null)
        {
            Instantiate(deathExplosion, myTransform.position, Quaternion.identity);
        }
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
        // Restores the speed captured in Start, so any other change made to moveSpeed in between
        // is overwritten.
        moveSpeed = baseMoveSpeed;
    }

    public override void GetHit(short damage, Direction direction)
    {
        base.GetHit(damage, direction);

        // Only Warrior types play the ouch sound, and they play it even on the killing hit.
        if (baseEnemyType == BaseEnemyTypes.Warrior)
            SoundManagerScript.instance.PlayOuch();

        if (health <= 0)
        {
            Die();
        }
        else
        {
            // A new flash only starts while hasBeenHit is false.
            if (!hasBeenHit)
            {
                StartCoroutine(Flashing());
            }
        }


    }

}
