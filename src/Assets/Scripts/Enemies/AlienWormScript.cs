/*
 * Ground enemy whose movement, bouncing and player detection come from the base FixedUpdate. It
 * faces by flipping its sprite. It swaps colliders on death: a PolygonCollider2D while alive and a
 * BoxCollider2D afterward. Unlike the fly, it is not destroyed when it dies.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyController2D))]
public class AlienWormScript : BaseEnemyScript
{
    private BoxCollider2D deathCollider;
    private PolygonCollider2D aliveCollider;
    
    public bool animated = true;

    public override void Start()
    {
        base.Start();
        if (!animated)
            anim = null;
        staticFacing = false;
        viewLength = 6f;
        baseMoveSpeed = moveSpeed;
        timeToShoot = 1.5f;
        // Sets the starting velocity from moveSpeed along the direction configured in the
        // Inspector.
        SetMoveDirection(moveDirection);
        SetFacingDirection(moveDirection);
        deathCollider = GetComponent<BoxCollider2D>();
        aliveCollider = GetComponent<PolygonCollider2D>();
        deathCollider.enabled = false;
        aliveCollider.enabled = true;
    }

    public override void SetMoveDirection(Direction direction)
    {
        base.SetMoveDirection(direction);
    }

    public override void SetFacingDirection(Direction direction, bool useScaling = false)
    {
        // Always passes useScaling false, so with a renderer on this object facing uses flipX
        // instead of scale.
        base.SetFacingDirection(direction, false);
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    protected override void Die()
    {
        base.Die();
        if (deathExplosion != null)
            Instantiate(deathExplosion, myTransform.position, Quaternion.identity);
        // base.Die disables the collider field, which holds the same first BoxCollider2D fetched
        // here. That is why this must run after base.Die to leave the death collider on.
        deathCollider.enabled = true;
        aliveCollider.enabled = false;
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

    public override void GetHit(short damage, Direction direction)
    {
        base.GetHit(damage, direction);
        if (health <= 0)
        {
            // The sound plays before Die runs.
            SoundManagerScript.instance.PlayWormDeath();
            Die();
        }
        else if (!hasBeenHit)
        {
            StartCoroutine(Flashing());
        }
    }
}
