using UnityEngine;


[RequireComponent(typeof(BoxCollider2D))]
public class EnemyRayCastInfo : MonoBehaviour
{
    public const float skinWidth = 0.02f;

    [HideInInspector] public BoxCollider2D collider;// used to get the hitbox of the player to calculate the sides of the player

    [HideInInspector] public EnemyRaycastOrigins raycastOrigins; // pinpointed origins of the rays
    public LayerMask collisionMask;
    

    // Use this for initialization
    public virtual void Awake()
    {
        collider = GetComponent<BoxCollider2D>();
    }

    public virtual void Start()
    {
    }

    /// <summary>
    /// Origins are cached world positions, so this must run before each probe. bounds is a copy, so
    /// Expand leaves the collider untouched.
    /// </summary>
    public void UpdateRayCastOrigins() // used to update player position every fram because the player moves each frame it needs some updating
    {
        Bounds bounds = collider.bounds; // get the hitbox of the character
        // Expand adds 0.25 to the total size, which is 0.125 per side. A 1×1 collider at the
        // origin gives left = (-0.625, 0).
        bounds.Expand(0.25f);
        // calculate the min max point on x and y
        raycastOrigins.left = new Vector2(bounds.min.x, bounds.center.y);
        raycastOrigins.right = new Vector2(bounds.max.x, bounds.center.y);
        raycastOrigins.up = new Vector2(bounds.center.x, bounds.max.y);
        raycastOrigins.down = new Vector2(bounds.center.x, bounds.min.y);

    }

    #region RayCastOrigins

    public struct EnemyRaycastOrigins
    {
        public Vector2 left, right, up, down;
    }

    #endregion

}
