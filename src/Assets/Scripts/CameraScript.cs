/*
 * Makes an orthographic camera follow the player's camFollow transform using a focus box that the
 * target's collider bounds push around. Each LateUpdate updates that box, adds a smoothed
 * horizontal look-ahead toward the last direction the box moved, and damps the vertical follow.
 * Limits inset from the level boundary collider stop the box from following the target near the
 * level edges. The camera depends on MainScript.instance.player existing by Start, and on the
 * follow point carrying a BoxCollider2D.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    private Transform target;

    public float verticalOffset;
    private float calculatedHorizontalOffset;
    public float horizontalOffset;
    public float lookAheadDistX;
    public float lookSmoothTimeX;
    public float verticalSmoothTime;
    public Vector2 focusAreaSize;
    public Vector2 focusPosition;
    FocusArea focusArea;

    private Transform myTransform;

    private float currentLookAheadX, targetLookAheadX, lookAheadDirectionX, smoothLookVelocity, smoothVelocityY;
    private bool edgedLeft, edgedRight, edgedBottom, edgedUp, updateCameraPosition = true;
    private Bounds cameraBounds;
    private float leftDistance, camDeltaPos;

    public BoxCollider2D levelBoundaryCollider;

    private void Awake()
    {
        myTransform = transform;
    }

    void Start()
    {
        // The follow point is read once here. Its BoxCollider2D bounds are fetched again every
        // LateUpdate.
        target = MainScript.instance.player.camFollow;

        Bounds targetBounds = target.GetComponent<BoxCollider2D>().bounds;
        focusArea = new FocusArea(targetBounds, focusAreaSize, levelBoundaryCollider.bounds);

        edgedLeft = edgedRight = edgedBottom = edgedUp = false;
    }

    /// <summary>
    /// Width is height times the screen aspect. For example, orthographicSize 5 on a 1920×1080
    /// screen gives height 10 and width about 17.78, centred on the camera with zero depth.
    /// </summary>
    public Bounds OrthographicBounds(Camera camera)
    {
        float screenAspect = (float)Screen.width / (float)Screen.height;
        float cameraHeight = camera.orthographicSize * 2;
        float dist = cameraHeight * screenAspect;
        Bounds bounds = new Bounds(
            camera.transform.position,
            new Vector3(dist, cameraHeight, 0));
        return bounds;
    }

    /// <summary>
    /// Same size as OrthographicBounds but without a centre; it is only used to size the gizmo
    /// cube.
    /// </summary>
    public Vector2 VectorOrthographicBounds(Camera camera)
    {
        float screenAspect = (float)Screen.width / (float)Screen.height;
        float cameraHeight = camera.orthographicSize * 2;
        float dist = cameraHeight * screenAspect;
        Vector2 bounds = new Vector2(dist, cameraHeight);
        return bounds;
    }

    /// <summary>
    /// Runs in LateUpdate so it reads the target after this frame's movement.
    /// </summary>
    void LateUpdate()
    {
        cameraBounds = OrthographicBounds(GetComponent<Camera>());
        // Horizontal pushing happens only while neither horizontal edge flag is set, and vertical
        // pushing only while edgedBottom is clear. The last argument arrives in FocusArea.Update
        // as grounded.
        focusArea.Update(target.GetComponent<BoxCollider2D>().bounds, !edgedLeft && !edgedRight, !edgedBottom, !MainScript.instance.player.inAir());
        focusPosition = focusArea.center + Vector2.up * verticalOffset;

        // Only the sign of the box's shift is used, and it is kept when the shift is zero. A
        // standing player therefore keeps the look-ahead on the side they last moved toward.
        if (focusArea.velocity.x != 0)
        {
            lookAheadDirectionX = Mathf.Sign(focusArea.velocity.x);
        }
        targetLookAheadX = lookAheadDirectionX * lookAheadDistX;

        // SmoothDamp eases the offset toward ±lookAheadDistX over roughly lookSmoothTimeX seconds.
        // It carries its rate between frames in smoothLookVelocity.
        currentLookAheadX = Mathf.SmoothDamp(currentLookAheadX, targetLookAheadX, ref smoothLookVelocity, lookSmoothTimeX);

        // Damps from the camera's current height rather than the box's, so a sudden vertical move
        // of the box reaches the camera gradually.
        focusPosition.y = Mathf.SmoothDamp(myTransform.position.y, focusPosition.y, ref smoothVelocityY, verticalSmoothTime);

        focusPosition += Vector2.right * currentLookAheadX;

        if (MainScript.instance.player.direction == Direction.right)
            camDeltaPos = 1.5f;
        else if (MainScript.instance.player.direction == Direction.left)
            camDeltaPos = -1.5f;
        else
            camDeltaPos = 0;

        // Keeps the camera at z -10, behind the 2D scene plane.
        myTransform.position = (Vector3)focusPosition + Vector3.forward * -10;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = new Color(1.25f, 0.25f, 0.25f, 0.5f);
        Gizmos.DrawCube(transform.position, VectorOrthographicBounds(GetComponent<Camera>()));
    }

    /// <summary>
    /// Box around the target that moves only when the target's bounds cross one of its edges, and
    /// then by exactly the overlap. Because it is a struct, calling Update on the field changes the
    /// field itself; a local copy would change only the copy.
    /// </summary>
    struct FocusArea
    {
        public Vector2 center, velocity;
        public float left, right;
        public float top, bottom;
        public float maxLeft, maxBottom, maxRight, maxTop;

        /// <summary>
        /// The box is centred horizontally on the target, starts at the target's feet and reaches
        /// size.y upward. With centre x 10, min y 2 and size (3,5), this gives left 8.5, right
        /// 11.5, bottom 2, top 7 and centre (10,4.5). The limits sit 5.5 in from each side, 4.5
        /// above the level bottom and 4 below its top.
        /// </summary>
        public FocusArea(Bounds targetBounds, Vector2 size, Bounds levelBounds)
        {
            left = targetBounds.center.x - size.x / 2;
            right = targetBounds.center.x + size.x / 2;
            bottom = targetBounds.min.y;
            top = targetBounds.min.y + size.y;

            velocity = Vector2.zero;
            center = new Vector2((left + right) / 2, (top + bottom) / 2);

            maxLeft = levelBounds.min.x + 5.5f;
            maxBottom = levelBounds.min.y + 4.5f;
            maxRight = levelBounds.max.x - 5.5f;
            maxTop = levelBounds.max.y - 4f;
        }

        public void Update(Bounds targetBounds, bool processHorizontal, bool processVertical, bool grounded)
        {
            float shiftX = 0;
            if (processHorizontal)
            {
                // A shift happens only while the target's edge is still inside the limit. With
                // left 8.5, target min.x 8.2 and maxLeft 2, shiftX is -0.3. Past maxLeft or
                // maxRight the box stays put.
                if (targetBounds.min.x < left && targetBounds.min.x > maxLeft)
                {
                    shiftX = targetBounds.min.x - left;
                }
                else if (targetBounds.max.x > right && targetBounds.max.x < maxRight)
                {
                    shiftX = targetBounds.max.x - right;
                }
                right += shiftX;
                left += shiftX;
            }

            float shiftY = 0;
            if (processVertical)
            {
                if (targetBounds.min.y < bottom && targetBounds.min.y > maxBottom)
                {
                    shiftY = targetBounds.min.y - bottom;
                    // The vertical shift is capped at 1 unit per call, so after a large drop or
                    // jump the box catches up over several frames.
                    shiftY = Mathf.Clamp(shiftY, -1, 1);
                }
                else if (targetBounds.max.y > top && targetBounds.max.y < maxTop)
                {
                    shiftY = targetBounds.max.y - top;
                    shiftY = Mathf.Clamp(shiftY, -1, 1);
                }
                top += shiftY;
                bottom += shiftY;
            }

            center = new Vector2((left + right) / 2, (top + bottom) / 2);
            // Velocity is this call's shift in units per call, not per second.
            velocity = new Vector2(shiftX, shiftY);
        }
    }
}
