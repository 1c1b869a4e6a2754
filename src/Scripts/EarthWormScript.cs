using UnityEngine;

/// <summary>
/// earth worm script class object
/// </summary>
[RequireComponent(typeof(EnemyController2D))]
public class EarthWormScript : BaseEnemyScript
{
    private RaycastHit2D enemyRayHit1, enemyRayHit2;
    private Vector2 rayOrigin1, rayOrigin2;
    /// <summary>
    /// the sensors from where the worm is scouting out for enemies
    /// </summary>
    public Transform sensorLeft, sensorRight;
    /// <summary>
    /// check if the worm is biting
    /// </summary>
    private bool isBiting;
    /// <summary>
    /// worm is animated
    /// </summary>
    private bool animated = true;
    /// <summary>
    /// hash for bite action
    /// </summary>
    protected int biteHash = Animator.StringToHash("biteAnim");

    /// <summary>
    /// start the object
    /// </summary>
    public override void Start()
    {
        // The worm stays put: baseMoveSpeed is 0 and SetMoveDirection does nothing. anim is
        // replaced with this object's Animator after base.Start.
        base.Start();
        anim = this.GetComponent<Animator>();

        staticFacing = false;
        baseMoveSpeed = 0;
    }

    /// <summary>
    /// set move direction
    /// </summary>
    /// <param name="direction"></param>
    public override void SetMoveDirection(Direction direction)
    {
    }

    /// <summary>
    /// set face direction
    /// </summary>
    /// <param name="direction"></param>
    /// <param name="useScaling"></param>
    public override void SetFacingDirection(Direction direction, bool useScaling = false)
    {
        // useScaling is ignored and always passed as false.
        base.SetFacingDirection(direction, false);
    }

    public override void FixedUpdate()
    {
        // isBiting allows at most one bite trigger per 1.5 s. Invoke looks the method up by name,
        // so renaming ReadyToTakeABite stops the reset without an error at compile time.
        if (!isBiting)
        {
            if (DetectEnemy())
            {
                anim.SetTrigger(biteHash);
                isBiting = true;
                Invoke("ReadyToTakeABite", 1.5f);
            }
        }
    }

    /// <summary>
    /// ready to bite again
    /// </summary>
    private void ReadyToTakeABite()
    {
        isBiting = false;
    }

    /// <summary>
    /// detect enemy grooves
    /// </summary>
    /// <returns>true if enemy has been detected</returns>
    private bool DetectEnemy()
    {
        // A mask of 0 returns false without casting.
        if (enemyMask > 0)
        {            
            // Both sensors cast the same way for viewLength, so anything on enemyMask between
            // their two lines is detected.
            switch (faceDirection)
            {
                case Direction.right:
                    enemyRayHit1 = Physics2D.Raycast(sensorLeft.position, Vector2.right, viewLength, enemyMask);
                    enemyRayHit2 = Physics2D.Raycast(sensorRight.position, Vector2.right, viewLength, enemyMask);
                    if (MainScript.instance.DEBUGMODE)
                    {
                        Debug.DrawRay(sensorLeft.position, Vector2.right * viewLength, Color.magenta);
                        Debug.DrawRay(sensorRight.position, Vector2.right * viewLength, Color.magenta);
                    }
                    break;
                case Direction.left:
                    enemyRayHit1 = Physics2D.Raycast(sensorLeft.position, Vector2.left, viewLength, enemyMask);
                    enemyRayHit2 = Physics2D.Raycast(sensorRight.position, Vector2.left, viewLength, enemyMask);
                    if (MainScript.instance.DEBUGMODE)
                    {
                        Debug.DrawRay(sensorLeft.position, Vector2.left * viewLength, Color.magenta);
                        Debug.DrawRay(sensorRight.position, Vector2.left * viewLength, Color.magenta);
                    }
                    break;
                case Direction.up:
                    enemyRayHit1 = Physics2D.Raycast(sensorLeft.position, Vector2.up, viewLength, enemyMask);
                    enemyRayHit2 = Physics2D.Raycast(sensorRight.position, Vector2.up, viewLength, enemyMask);
                    if (MainScript.instance.DEBUGMODE)
                    {
                        Debug.DrawRay(sensorLeft.position, Vector2.up * viewLength, Color.magenta);
                        Debug.DrawRay(sensorRight.position, Vector2.up * viewLength, Color.magenta);
                    }
                    break;
                case Direction.down:
                    enemyRayHit1 = Physics2D.Raycast(sensorLeft.position, Vector2.down, viewLength, enemyMask);
                    enemyRayHit2 = Physics2D.Raycast(sensorRight.position, Vector2.down, viewLength, enemyMask);
                    if (MainScript.instance.DEBUGMODE)
                    {
                        Debug.DrawRay(sensorLeft.position, Vector2.down * viewLength, Color.magenta);
                        Debug.DrawRay(sensorRight.position, Vector2.down * viewLength, Color.magenta);
                    }
                    break;
            }

            // Either sensor alone is enough to start a bite.
            if (enemyRayHit1.collider != null || enemyRayHit2.collider != null)
            {
                return true;
            }

        }

        return false;
    }

    /// <summary>
    /// kill the object
    /// </summary>
    protected override void Die()
    {
        base.Die();
    }

    /// <summary>
    /// reset the object to original values
    /// </summary>
    public override void ResetGameobject()
    {
        base.ResetGameobject();
    }

    /// <summary>
    /// get hit by a projecetile
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="direction"></param>
    public override void GetHit(short damage, Direction direction)
    {
        base.GetHit(damage, direction);

        // The death sound plays before Die. Flashing starts only when hasBeenHit is false, so
        // repeated hits do not stack coroutines.
        if (health <= 0)
        {
            SoundManagerScript.instance.PlayWormDeath();
            Die();
        }
        else
        {
            if (!hasBeenHit)
            {
                StartCoroutine(Flashing());
            }
        }
    }
}
