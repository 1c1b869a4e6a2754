/*
 * Base for enemies. It caches components in Start, drives velocity from a direction, and patrols
 * through EnemyController2D, reversing away from obstacles. When the target is seen with a clear
 * line of sight, it arms a shot by setting objectMayNowFire. It sends animator triggers on
 * movement-state changes, records deaths with LevelScript, and flashes a hit material. Subclasses
 * override Start and call base.Start first, since it sets myTransform, controller and the renderer
 * data the rest relies on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseEnemyScript : MonoBehaviour
{
    public int health = 10;
    public float moveSpeed = .45f;
    /// <summary>
    /// baseMoveSpeed is set by subclasses so moveSpeed can be restored after being set to 0.
    /// </summary>
    protected float baseMoveSpeed, velocityXSmoothing, timeToShoot = .45f;
    public float viewLength = 7f;
    public Direction moveDirection, faceDirection;
    public LayerMask enemyMask;
    public Transform projectile, projectileLeft;
    public MovementState currentMovementState, previousMovementState;
    /// <summary>
    /// readyToShoot gates detection and is cleared once a shot is armed.
    /// </summary>
    protected bool running, staticFacing, readyToShoot, dead;
    protected Vector2 velocity;
    public bool hasWalkingAnim, hasShootingAnim, hasDieAnim, hasIdleAnim;
    protected EnemyController2D controller;
    protected BoxCollider2D collider;
    [HideInInspector]
    protected Animator anim;
    protected Transform myTransform;
    public Transform fireLocationRight, fireLocationLeft;

    protected int walkingHash = Animator.StringToHash("isWalking"),
    shootingHash = Animator.StringToHash("isShooting"),
        dieHash = Animator.StringToHash("isDying"),
            idleHash = Animator.StringToHash("isIdle");
    public EnemyTypes enemyType;
    public BaseEnemyTypes baseEnemyType;

    protected SpriteRenderer spriteRenderer;
    protected Material normalMaterial;
    public Material hitMaterial;
    public Transform deathExplosion;
    private bool hasRenderer;
    /// <summary>
    /// hasBeenHit is true while Flashing runs. objectMayNowFire is set when detection finds a clear
    /// line to the target.
    /// </summary>
    protected bool hasBeenHit, objectMayNowFire;

    public virtual void Start()
    {
        controller = GetComponent<EnemyController2D>();
        collider = GetComponent<BoxCollider2D>();
        // This can be null when the sprite sits on a child. SetupRenderer records that in
        // hasRenderer.
        spriteRenderer = GetComponent<SpriteRenderer>();
        SetupRenderer();
        myTransform = transform;
        // Runs after myTransform is set, because it may fall back to it.
        SetupFireLocation();
        readyToShoot = true;
        dead = false;


        // These debug checks only log; nothing is changed.
        if (MainScript.instance.DEBUGMODE && enemyMask > 0 && projectile == null)
        {
            Debug.LogError(gameObject.name + ": enemy mask set, but you forgot to enter a projectile");
        }

        if (MainScript.instance.DEBUGMODE && baseEnemyType == BaseEnemyTypes.Beast && GetComponent<HitRunEnemyScript>() == null)
        {
            Debug.LogError(gameObject.name + ": for this type you must have an HitRunEnemyScript on this enemy!");
        }
        else if (MainScript.instance.DEBUGMODE && baseEnemyType == BaseEnemyTypes.Fly && GetComponent<AlienFlyScript>() == null)
        {
            Debug.LogError(gameObject.name + ": for this type you must have an AlienFlyscript on this enemy!");
        }
        anim = GetComponent<Animator>();
        if (MainScript.instance.DEBUGMODE && anim == null)
        {
            Debug.Log(gameObject.name + " heeft geen animator");
        }
        // A single projectile prefab serves both directions when no left one is assigned.
        if (projectileLeft == null && projectile != null)
        {
            projectileLeft = projectile;
        }
    }

    protected void SetupRenderer()
    {
        hasRenderer = spriteRenderer != null;
        if (hasRenderer)
        {
            normalMaterial = spriteRenderer.material;
        }
    }

    private void SetupFireLocation()
    {
        // Only the right location is tested. If it is assigned, fireLocationLeft keeps its
        // Inspector value.
        if (fireLocationRight == null)
        {
            fireLocationRight = myTransform;
            fireLocationLeft = myTransform;
        }
    }

    /// <summary>
    /// Only the component on that direction's axis changes; the other keeps its value.
    /// </summary>
    public virtual void SetMoveDirection(Direction direction)
    {
        switch (direction)
        {
            case Direction.left:
                velocity.x = -moveSpeed;
                break;
            case Direction.right:
                velocity.x = moveSpeed;
                break;
            case Direction.down:
                velocity.y = -moveSpeed;
                break;
            case Direction.up:
                velocity.y = moveSpeed;
                break;
            default:
                break;
        }
        moveDirection = direction;
        SetFacingDirection(moveDirection);
    }

    /// <summary>
    /// Re-applies the current moveSpeed along the stored direction, for example after moveSpeed
    /// changed.
    /// </summary>
    public virtual void SetSpeed()
    {
        switch (moveDirection)
        {
            case Direction.left:
                velocity.x = -moveSpeed;
                break;
            case Direction.right:
                velocity.x = moveSpeed;
                break;
            case Direction.down:
                velocity.y = -moveSpeed;
                break;
            case Direction.up:
                velocity.y = moveSpeed;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Uses flipX when this object has a renderer and no scaling is asked for. Otherwise it mirrors
    /// localScale.x, keeping y and setting z to 1. Up and down change no visuals but are still
    /// stored.
    /// </summary>
    public virtual void SetFacingDirection(Direction direction, bool useScaling = false)
    {
        if (spriteRenderer != null && !useScaling)
        {
            spriteRenderer.flipX = direction == Direction.left;
        }
        else
        {
            switch (direction)
            {
                case Direction.left:
                    myTransform.localScale = new Vector3(-1, myTransform.localScale.y, 1);
                    break;
                case Direction.right:
                    myTransform.localScale = new Vector3(1, myTransform.localScale.y, 1);
                    break;
                case Direction.up:
                    break;
                case Direction.down:
                    break;
                default:
                    break;
            }
        }
        faceDirection = direction;
    }

    /// <summary>
    /// Moves away from the side the controller reports. An obstacle on the right makes the enemy
    /// move left, and an unlisted value keeps the current direction.
    /// </summary>
    private void SetNewDirection(Direction collisionDirection)
    {
        switch (collisionDirection)
        {
            case Direction.left:
                SetMoveDirection(Direction.right);
                break;
            case Direction.right:
                SetMoveDirection(Direction.left);
                break;
            case Direction.down:
                SetMoveDirection(Direction.up);
                break;
            case Direction.up:
                SetMoveDirection(Direction.down);
                break;
            default:
                break;
        }
    }

    public virtual void FixedUpdate()
    {
        // A moveSpeed of 0 pauses movement, bouncing and detection alike.
        if (!dead && moveSpeed > 0 && LevelScript.instance.levelStarted)
        {
            // The alienFly type skips bouncing and detection; its velocity comes from its own
            // script.
            if (enemyType != EnemyTypes.alienFly)
            {
                SetNewDirection(controller.CheckForObstacle(moveDirection));
                if (!MainScript.instance.player.dead && enemyType != EnemyTypes.leftRightNoShoot)
                {
                    // A non-negative value is the distance to a target found within viewLength in
                    // the facing direction.
                    float playerDistance = controller.EnemyDetected(faceDirection, enemyMask, viewLength);
                    if (playerDistance >= 0)
                        EnemyDetected(playerDistance);
                }
            }

            // FixedUpdate's Time.deltaTime is the fixed step, so velocity is in units per second
            // here.
            controller.Move(velocity * Time.deltaTime);

            // SetMovementState ignores repeats, so the walking trigger fires only on a change of
            // state.
            if (velocity.x != 0)
            {
                SetMovementState(MovementState.walking);
            }
        }
    }

    protected void FireGun()
    {
        if (!dead)
        {
            Transform projectileCreated;
            // A right-facing enemy uses projectile; any other facing, up and down included, uses
            // projectileLeft. The prefab needs a ProjectileScript.
            if (faceDirection == Direction.right)
                projectileCreated = Instantiate(projectile, fireLocationRight.position, Quaternion.identity);
            else
                projectileCreated = Instantiate(projectileLeft, fireLocationLeft.position, Quaternion.identity);
            projectileCreated.GetComponent<ProjectileScript>().SetDirection(faceDirection);
        }
    }

    private void EnemyDetected(float enemyDistance)
    {
        if (readyToShoot && !dead)
        {
            float distance = controller.HasObstacleInfront(faceDirection, viewLength);
            // A value of -1 means no obstacle ahead. Otherwise the shot is armed only if the
            // obstacle is farther than the target.
            if (distance == -1 || distance > enemyDistance)
            {
                readyToShoot = false;
                objectMayNowFire = true;
            }
        }
    }

    /// <summary>
    /// Triggers fire only on a change. With no animator, only the state is recorded.
    /// </summary>
    protected void SetMovementState(MovementState newMovementState)
    {
        if (currentMovementState != newMovementState)
        {
            currentMovementState = newMovementState;
            if (anim != null)
            {
                switch (currentMovementState)
                {
                    case MovementState.idle:
                        if (hasIdleAnim)
                            anim.SetTrigger(idleHash);
                        break;
                    case MovementState.die:
                        if (hasDieAnim)
                            anim.SetTrigger(dieHash);
                        break;
                    case MovementState.walking:
                        if (hasWalkingAnim)
                            anim.SetTrigger(walkingHash);
                        break;
                    case MovementState.shooting:
                        if (hasShootingAnim)
                            anim.SetTrigger(shootingHash);
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Handles shared bookkeeping: it disables the BoxCollider2D, stops motion, counts the kill and
    /// shows the score. Subclasses add effects or destroy the object.
    /// </summary>
    protected virtual void Die()
    {
        dead = true;
        collider.enabled = false;
        velocity = Vector2.zero;
        SetMovementState(MovementState.die);
        LevelScript.instance.enemyKilled++;
        LevelScript.instance.KillEnemyShowScore(baseEnemyType, myTransform.position);
    }

    public virtual void ResetGameobject()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Health is not clamped and can go negative; subclasses test for &lt;= 0.
    /// </summary>
    public virtual void GetHit(short damage, Direction direction)
    {
        health -= damage;
    }

    /// <summary>
    /// Five steps of 0.15 s show hit, normal, hit, normal, hit, then normal again, taking 0.75 s in
    /// all. Without a renderer it only clears hasBeenHit.
    /// </summary>
    protected IEnumerator Flashing()
    {
        if (hasRenderer)
        {
            hasBeenHit = true;
            bool hasFaded = false;
            for (int i = 1; i <= 5; i++)
            {
                spriteRenderer.material = (hasFaded) ? normalMaterial : hitMaterial;
                hasFaded = !hasFaded;
                yield return new WaitForSeconds(.15f);
            }
            spriteRenderer.material = normalMaterial;
        }
        hasBeenHit = false;
    }
}
