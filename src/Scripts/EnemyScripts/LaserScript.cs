/*
 * A fixed-facing enemy that fires on a cycle and can be switched by an optional lever. When the
 * base class raises objectMayNowFire, FixedUpdate triggers the shoot animation and starts Shoot.
 * Shoot halts movement, fires after a quarter second, and restores speed and readyToShoot 1.5
 * seconds later. The lever's SwitchLever event calls SetActive, which ramps moveSpeed down to zero
 * or up to baseMoveSpeed over several frames. The handlingSwitch flag keeps a second ramp from
 * starting while one is running.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(EnemyController2D))]
public class LaserScript : BaseEnemyScript {
    public LeverScript lever;           // De hendel die deze laserscript activeerd/deactiveerd
    public bool active;                 // Laserstraal staat aan

    public Animator anim2;

    private bool handlingSwitch;        // Mag laser aangezet worden

    /// <summary>
    /// The hash is computed once so that each trigger call avoids a string lookup.
    /// </summary>
    int animTriggerHash = Animator.StringToHash("shoot");

    public override void Start() {
        base.Start();

        moveSpeed = 0.75f;
        baseMoveSpeed = moveSpeed;

        handlingSwitch = false;

        staticFacing = true;
        timeToShoot = 2f;

        SetMoveDirection(moveDirection);
        SetFacingDirection(faceDirection, false);

        if(lever != null) {
            lever.SwitchLever += SetActive;
        }

        // Later animation triggers go to the separately assigned anim2 animator instead of the one
        // the base class set up.
        anim = anim2;
    }

    public override void SetMoveDirection(Direction direction) {
        base.SetMoveDirection(direction);
    }

    public override void SetFacingDirection(Direction direction, bool useScaling = false) {
        // The passed direction is ignored, so facing always stays at faceDirection.
        base.SetFacingDirection(faceDirection, false);
    }

    public override void FixedUpdate() {
        base.FixedUpdate();

        if (objectMayNowFire) {
            anim.SetTrigger(animTriggerHash);
            StartCoroutine(Shoot());

            // Clearing the flag right away means each flag raised by the base class starts exactly
            // one Shoot coroutine.
            objectMayNowFire = false;
        }
    }
    /// <summary>
    /// Schiet na een bepaalde tijd een kogel van de planten
    /// </summary>
    IEnumerator Shoot() {
        moveSpeed = 0f;                     // Heeft de andere snelheid terwijl deze schiet
        // Aanted tijd
        yield return new WaitForSeconds(0.25f);

        // Fire Gun
        SoundManagerScript.instance.PlantShoot();
        FireGun();

        yield return new WaitForSeconds(1.5f);
        moveSpeed = baseMoveSpeed;
        readyToShoot = true;
    }

    private void FireGun() {
        base.FireGun();
    }

    public void Die() {
        base.Die();
    }

    public void ResetGameobject() {
        base.ResetGameobject();
    }

    // Kijkt of de laser mag bestaan/schieten
    void SetActive(bool _active) {
        // Lever events that arrive while a ramp is running are dropped, not queued.
        if (!handlingSwitch) {
            handlingSwitch = true;
            // A true value from the lever deactivates the laser, and false activates it.
            StartCoroutine(_active ? DeactivateLaser() : ActivateLaser());
        }
    }

    IEnumerator DeactivateLaser() {
        active = false;
        
        // Speed drops by one unit per second of frame time, so from 0.75 it reaches zero in about
        // 0.75 seconds. SetSpeed is called on every step.
        while(moveSpeed > 0) {
            moveSpeed -= Time.deltaTime;
            SetSpeed();

            yield return null;
        }

        // Clamps the last step's overshoot below zero.
        moveSpeed = 0f;
        SetSpeed();

        handlingSwitch = false;
    }



    IEnumerator ActivateLaser() {
        // The ramp from 0 to 0.75 takes about 0.75 seconds, and active becomes true only after
        // full speed is reached.
        while (moveSpeed < baseMoveSpeed) {
            moveSpeed += Time.deltaTime;
            SetSpeed();

            yield return null;
        }

        moveSpeed = baseMoveSpeed;
        SetSpeed();

        active = true;
        handlingSwitch = false;
    }

    void OnDrawGizmos() {
        if(faceDirection == Direction.left) {
            // In the editor, draws the viewLength range from the fire point on the side the laser
            // faces.
            Gizmos.DrawLine(fireLocationLeft.position, fireLocationLeft.position + new Vector3(-viewLength, 0f));
        } else {
            Gizmos.DrawLine(fireLocationRight.position, fireLocationRight.position + new Vector3(viewLength, 0f));
        }
    }
}
