/*
 * Base for projectile movers: Awake caches the BoxCollider2D, and UpdateRayCastOrigins places a
 * left and a right ray origin at the vertical centre of the collider shrunk by skinWidth. Awake
 * and Start are virtual so subclasses can extend them.
 */
using UnityEngine;

[RequireComponent(typeof (BoxCollider2D))]
public class ProjectileRayCastInfo : MonoBehaviour
{
    public const float skinWidth = .1f;

    [HideInInspector]
    public BoxCollider2D collider;
    [HideInInspector]
    public ProjectileRaycastOrigins raycastOrigins;
    public LayerMask collisionMask;


    #region RayCastOrigins Stuct
    public struct ProjectileRaycastOrigins {
        public Vector2 left, right;
    }
    #endregion
 

    public virtual void Awake() {
        collider = GetComponent<BoxCollider2D>();
    }

    public virtual void Start() {  }

    #region UpdateRayCastOrigins
    public void UpdateRayCastOrigins() {
        Bounds bounds = collider.bounds;
        bounds.Expand (skinWidth * -1);//Expands with negative value, so the bounds decreases with the total value of skinWidth

        // For example, a collider 1 wide centred on x 0 gives origins at x -0.45 and 0.45.
        raycastOrigins.left  = new Vector2(bounds.min.x, bounds.center.y);
        raycastOrigins.right = new Vector2(bounds.max.x, bounds.center.y);
    }
    #endregion
}
