using UnityEngine;


[RequireComponent(typeof(BoxCollider2D))]
public class RayCastInfo : MonoBehaviour
{
    public const float skinWidth = .015f;

    public int horizontalRayCount = 4; // rays sent sideways, spread over the height of the hitbox
    public int verticalRayCount = 4; // rays sent up or down, spread over the width of the hitbox

    [HideInInspector] public float horizontalRaySpacing;
    [HideInInspector] public float verticalRaySpacing;

    [HideInInspector] public BoxCollider2D collider; // the hitbox from which the rays are sent

    [HideInInspector] public RaycastOrigins raycastOrigins; // pinpointed origins of the rays
    public LayerMask hCollisionMask;
    public LayerMask vCollisionMask;

    public virtual void Awake()
    {
        collider = GetComponent<BoxCollider2D>();
    }

    public virtual void Start()
    {
        Bounds bounds = collider.bounds;
        bounds.Expand(skinWidth * -2);

        // spread the rays evenly over the sides of the hitbox
        horizontalRaySpacing = bounds.size.y / (horizontalRayCount - 1);
        verticalRaySpacing = bounds.size.x / (verticalRayCount - 1);
    }

    public void UpdateRayCastOrigins() // the object moves each frame, so the origins move with it
    {
        Bounds bounds = collider.bounds;
        bounds.Expand(skinWidth * -2); // the rays start just inside the hitbox

        raycastOrigins.bottomLeft = new Vector2(bounds.min.x, bounds.min.y);
        raycastOrigins.bottomRight = new Vector2(bounds.max.x, bounds.min.y);
        raycastOrigins.topLeft = new Vector2(bounds.min.x, bounds.max.y);
        raycastOrigins.topRight = new Vector2(bounds.max.x, bounds.max.y);
    }

    #region RayCastOrigins

    public struct RaycastOrigins
    {
        public Vector2 topLeft, topRight, bottomLeft, bottomRight;
    }

    #endregion

}
