/*
 * Drives one bullet: a DOTween tween raises moveSpeed from 0 to targetMoveSpeed over 0.5 s, and
 * each SetMoveSpeed call rewrites velocity.x with the sign of the current direction. Each physics
 * step passes the scaled velocity to ProjectileController2D.Move, which casts for hits and
 * translates. Killme, called by the controller or after the ReduceSpeed slowdown, spawns a spark
 * and destroys the object.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof (ProjectileController2D))]
public class ProjectileScript : MonoBehaviour
{
    private Vector2 velocity;
    private Direction direction;
    private float moveSpeed;
    private Transform myTransform;
    private ProjectileController2D controller;
    public float rotateSpeed;
    public Ease easeMethod;
    private Transform  childTransform;
    private SpriteRenderer childSprite;
    public Transform bulletSpark;

    public float   targetMoveSpeed = 15;
    public float   lifetime        = 0.5f;
    private void Awake() {
        controller = GetComponent<ProjectileController2D>();
        myTransform = transform;
        if (myTransform.childCount >= 1) {
            // Only the first child is used, for the sprite flip and the spin.
            childTransform = myTransform.GetChild(0);
            childSprite = childTransform.GetComponent<SpriteRenderer>();
        }
        lifetime += Time.time;
    }

    // Use this for initialization
    public void Start()
    {
        // The ease is set in the inspector; speed starts at 0, so the bullet accelerates away from
        // the gun.
        DOTween.To(SetMoveSpeed, 0, targetMoveSpeed, 0.5f).SetEase(easeMethod);
    }

    public void ReduceSpeed() {
        // Slows from the current speed to 0 over 1.1 s, then removes the bullet.
        DOTween.To(SetMoveSpeed, moveSpeed, 0, 1.1f).SetEase(Ease.OutQuad).OnComplete(Killme);
    }

    private void SetMoveSpeed(float value) {
        moveSpeed = value;
        // For example, a value of 7.5 while facing left gives velocity.x = -7.5.
        velocity.x = moveSpeed;
        if (direction == Direction.left) {
            velocity.x = -velocity.x;
        }
    }

        #region set bullet direction
    public void SetDirection(Direction aDirection){
        // Applies the current speed at once so the turn takes effect before the next tween update;
        // Direction.none leaves everything unchanged.
        if (aDirection == Direction.left) {
            direction = Direction.left;
            velocity.x = -moveSpeed;
            childSprite.flipX = true;
        }
        else if (aDirection == Direction.right){
            direction = Direction.right;
            velocity.x = moveSpeed;
            childSprite.flipX = false;
        }
    }
    #endregion

    private void FixedUpdate(){
        controller.Move (velocity * Time.deltaTime, direction);
        if (rotateSpeed > 0)
            childTransform.Rotate (Vector3.forward * Time.deltaTime * rotateSpeed);
    }

    public void Killme () {
        velocity.x = 0;
        if (bulletSpark != null) {
            if (direction == Direction.right) {
                // The spark is turned -90° for right and 90° for left; with no direction none is
                // spawned.
                Instantiate<Transform>(bulletSpark, myTransform.position, Quaternion.Euler (new Vector3 (0, 0, -90)));
            }
            else if (direction == Direction.left) {
                Instantiate<Transform> (bulletSpark, myTransform.position, Quaternion.Euler (new Vector3 (0, 0, 90)));
            }
        }
        Destroy(this.gameObject);  
    }
}
