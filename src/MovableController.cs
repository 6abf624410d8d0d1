/*
 * Moves a box-shaped body through 2D collision layers using rays cast from the sides of its box.
 * Awake computes segment boundaries, layer masks and ray origins. Each Update, checkCollisions
 * pushes the body out of overlaps and records, per direction, the nearest object, its layer, its
 * gap and whether it is touched. Each LateUpdate, processMovement compares these records with the
 * previous frame to raise enter and exit events, cuts the step at strong surfaces, applies gravity
 * and zeroes blocked velocity. Bottom enter and exit events attach the body to a MovablePlatform
 * and detach it.
 */
using UnityEngine;

public class MovableController : Movable {
    /// <summary>
    /// Raised by processMovement with the object and the side of the box that gained or lost
    /// contact.
    /// </summary>
    public delegate void MovableEvent(GameObject a_Object, Direction a_Direction);
    [HideInInspector] public MovableEvent OnEnterCollision;
    [HideInInspector] public MovableEvent OnExitCollision;

    /// <summary>
    /// Offsets from the box center, filled by BuildRays; the last four slots are corner rays that
    /// checkCollisions does not cast.
    /// </summary>
    protected Vector2[] m_RayOrigins;
    /// <summary>
    /// Casting orders over ray indexes: the left map is the identity, and the right map reverses
    /// the top and bottom segments so those rays run from the right edge inward.
    /// </summary>
    public int[] m_RayOriginsIndexesToRight;
    public int[] m_RayOriginsIndexesToLeft;
    protected Vector2[] m_RayDirections;

    [Space(1)]
    [Header("Raycasting settings")]
    [Space(1)]
    public SingleUnityLayer[] m_StrongCollisionLayers;
    public SingleUnityLayer[] m_OneWayCollisionLayers;

    [Range(2, 64)] public int m_HorizontalRayCount = 2;
    [Range(2, 64)] public int m_VerticalRayCount = 2;

    public Vector2 m_CollisionBoxCenter;
    public Vector2 m_CollisionBoxSize;
    /// <summary>
    /// Inset from each end of a side, where the first and last rays of that side sit.
    /// </summary>
    public float m_CollisionMargin;

    [HideInInspector] public bool m_StrongCollides = true;
    public bool m_AffectedByGravity = true;
    /// <summary>
    /// A side hit whose surface is more than this angle away from facing the ray counts as a slope,
    /// so the velocity is turned instead of the body being pushed back.
    /// </summary>
    public float m_SlopeAngleTolerance = 45f;

    //currently only supports up to PhysicsConstants.COLLISION_FRAMES_SAVED frames - 1
    protected bool[][] m_CollisionFlagsOld;

    public int m_strongCollisionLayerMask;
    public int m_oneWayCollisionLayerMask;
    public int m_extraCollisionLayerMask;

    public MovablePlatform m_OnObject;

    /// <summary>
    /// Per-direction records indexed by Direction value; the Old arrays keep the previous frame's
    /// values for processMovement to compare.
    /// </summary>
    public bool[] m_CollisionFlags = new bool[System.Enum.GetValues(typeof(Direction)).Length];
    public GameObject[] m_CollisionObjectsOld = new GameObject[System.Enum.GetValues(typeof(Direction)).Length];
    public GameObject[] m_CollisionObjects = new GameObject[System.Enum.GetValues(typeof(Direction)).Length];
    public float[] m_CollisionDistances = new float[System.Enum.GetValues(typeof(Direction)).Length];
    public float[] m_CollisionDistancesOld = new float[System.Enum.GetValues(typeof(Direction)).Length];
    //contains layer numbers, to mask from 0 to 31
    protected int[] m_CollisionLayers = new int[System.Enum.GetValues(typeof(Direction)).Length];
    //contains layer bit mask, to distinguish between type of layers
    private int[] m_collisionLayerMask = new int[System.Enum.GetValues(typeof(Direction)).Length];

    /// <summary>
    /// Exclusive end index of each direction's segment in the ray arrays, in the order top, right,
    /// bottom, left.
    /// </summary>
    private int[] m_RaysIndexes = new int[System.Enum.GetValues(typeof(Direction)).Length];

    [Space(1)]
    [Header("Other settings")]
    [Space(4)]
    public bool m_Debug;

    public override void Awake() {
        base.Awake();

        this.initialize();

        // Past frames' contact flags, newest at index 0, shifted by processMovement.
        m_CollisionFlagsOld = new bool[PhysicsConstants.COLLISION_FRAMES_SAVED][];

        for (int i = 0; i < PhysicsConstants.COLLISION_FRAMES_SAVED; ++i) {
            m_CollisionFlagsOld[i] = new bool[System.Enum.GetValues(typeof(Direction)).Length];
        }

        this.OnEnterCollision += this.processEnterCollision;
        this.OnExitCollision += this.processExitCollision;

        // Must follow initialize, which allocates m_RayOrigins and sets the boundaries used below.
        m_RayOriginsIndexesToRight = new int[m_RayOrigins.Length];
        m_RayOriginsIndexesToLeft = new int[m_RayOrigins.Length];

        BuildRays(ref m_RayOrigins, ref m_RayDirections);

        // Example with three vertical and two horizontal rays: boundaries are 3, 5, 8 and 10, so
        // the right map sends 0,1,2 to 2,1,0 and 5,6,7 to 7,6,5, leaving side and corner rays in
        // place.
        for (int i = 0; i < m_RayOriginsIndexesToRight.Length; i++) {
            m_RayOriginsIndexesToLeft[i] = i;

            if (i < m_RaysIndexes[0]) {
                m_RayOriginsIndexesToRight[i] = m_RaysIndexes[0] - i - 1;
            }
            else if (i >= m_RaysIndexes[1] && i < m_RaysIndexes[2]) {
                m_RayOriginsIndexesToRight[i] = m_RaysIndexes[1] + m_RaysIndexes[2] - i - 1;
            }
            else {
                m_RayOriginsIndexesToRight[i] = i;
            }
        }
    }

    protected virtual void initialize() {
        // Boundaries are cumulative: top rays end at V, right at V+H, bottom at 2V+H, left at
        // 2V+2H.
        m_RaysIndexes[0] = m_VerticalRayCount;
        m_RaysIndexes[1] = m_VerticalRayCount + m_HorizontalRayCount;
        m_RaysIndexes[2] = 2 * m_VerticalRayCount + m_HorizontalRayCount;
        m_RaysIndexes[3] = 2 * m_VerticalRayCount + 2 * m_HorizontalRayCount;

        // Four extra slots hold the corner rays BuildRays adds after the side rays.
        m_RayOrigins = new  Vector2[m_HorizontalRayCount * 2 + m_VerticalRayCount * 2 + 4];
        m_RayDirections = new Vector2[m_HorizontalRayCount * 2 + m_VerticalRayCount * 2 + 4];

        m_strongCollisionLayerMask = 0;
        m_oneWayCollisionLayerMask = 0;

        foreach (SingleUnityLayer layer in m_StrongCollisionLayers) {
            m_strongCollisionLayerMask |= layer.Mask;
        }
        foreach (SingleUnityLayer layer in m_OneWayCollisionLayers) {
            m_oneWayCollisionLayerMask |= layer.Mask;
        }

        m_collisionLayerMask[(int)Direction.TOP]    = m_strongCollisionLayerMask;
        m_collisionLayerMask[(int)Direction.RIGHT]  = m_strongCollisionLayerMask;
        m_collisionLayerMask[(int)Direction.BOTTOM] = m_strongCollisionLayerMask | m_oneWayCollisionLayerMask;
        m_collisionLayerMask[(int)Direction.LEFT]   = m_strongCollisionLayerMask;
    }

    protected virtual float GetGravity() {
        return m_AffectedByGravity && !m_Kinematic ? PhysicsConstants.GRAVITY : 0;
    }

    protected override void checkCollisions() {
        // Velocity at the start of the check; the loop may turn m_Velocity, but the one-way mask
        // below decides on this copy.
        Vector2 velocity = m_Velocity;

        m_Compensation = Vector2.zero;

        RaycastHit2D hit;
        RaycastHit2D onewayhit;

        // Zero or negative horizontal velocity uses the identity order.
        int[] raysIndexes = m_Velocity.x > 0 ? m_RayOriginsIndexesToRight : m_RayOriginsIndexesToLeft;
        // The slope stick below turns the velocity at most once a frame.
        bool stuckToSlope = false;

        for (int i = 0; i < raysIndexes.Length - 4; i++) {
            Vector2 rayOrigin = m_RayOrigins[raysIndexes[i]];
            Vector2 rayDirection = m_RayDirections[raysIndexes[i]];
            Vector2 colliderCenter = (Vector2)transform.position + m_CollisionBoxCenter;

            // Taken from the loop position, which matches the ray's side because the maps only
            // reorder within a segment; it is compared with and used as a Direction, so TOP,
            // RIGHT, BOTTOM and LEFT must number 0 to 3.
            int directionIndex = i < m_RaysIndexes[0] ? 0 :
                                 i < m_RaysIndexes[1] ? 1 :
                                 i < m_RaysIndexes[2] ? 2 : 3;

            // This frame's travel along the ray plus RAYCAST_DELTA; the outer cast starts this far
            // behind the box edge.
            float howMuchGoThrough = PhysicsConstants.RAYCAST_DELTA + Vector2.Dot(m_Velocity * Time.deltaTime, rayDirection);
            // Extent of the origin along its own ray: half the box height for top and bottom rays,
            // half the width for side rays.
            float distanceFromColliderCenterToRayOrigin = Vector3.Dot(rayOrigin, rayDirection);
            // The inner cast runs from PHYSICS_PRECISION past the center to PHYSICS_PRECISION
            // inside the edge and finds strong or extra colliders the box already overlaps. For a
            // top ray with box height 2 and precision 0.01 it covers y 0.01 to 0.99 from the
            // center.
            Vector3 insideStart         = colliderCenter + rayOrigin - (distanceFromColliderCenterToRayOrigin - PhysicsConstants.PHYSICS_PRECISION) * rayDirection;
            float insideStartToOutside  = distanceFromColliderCenterToRayOrigin - 2 * PhysicsConstants.PHYSICS_PRECISION;

            hit = Physics2D.Raycast(insideStart, rayDirection, insideStartToOutside, m_strongCollisionLayerMask | m_extraCollisionLayerMask);

            if (hit) {
                Vector2 hitVelocity = Vector2.zero;
                if (hit.collider.gameObject.GetComponentInParent<Movable>() != null) {
                    hitVelocity = hit.collider.gameObject.GetComponentInParent<Movable>().m_Velocity;
                }
                // An overlap with a Movable that moves perpendicular to this ray is ignored, and
                // the next ray of the segment is tried.
                if (hitVelocity.magnitude > 0 && Vector3.Dot(hitVelocity, rayDirection) == 0) {
                    continue;
                }

                if ((directionIndex == (int)Direction.RIGHT) || (directionIndex == (int)Direction.LEFT)) {
                    // Past the tolerance the overlap is not pushed out; the velocity is rotated by
                    // 90 minus the angle, counterclockwise for right rays and clockwise for left
                    // rays, and the next ray is tried.
                    float angle = MathUtils.Angle(-rayDirection, hit.normal);
                    if (angle > m_SlopeAngleTolerance) {
                        m_Velocity = Quaternion.AngleAxis(90f - angle, Vector3.forward * (directionIndex == (int)Direction.LEFT ? -1 : 1)) * m_Velocity;
                        continue;
                    }
                }

                // Pushes the box back until its edge meets the hit point: in the top-ray example,
                // a hit at distance 0.5 moves the body down 0.98 - 0.5 + 0.01 = 0.49, so the
                // obstacle ends up at y 1, the top edge.
                transform.position -= (Vector3)((insideStartToOutside - hit.distance + PhysicsConstants.PHYSICS_PRECISION) * rayDirection);

                m_CollisionObjects[directionIndex] = hit.collider.gameObject;
                m_CollisionLayers[directionIndex] = m_CollisionObjects[directionIndex].layer;
                m_CollisionDistances[directionIndex] = 0f;
                m_CollisionFlags[directionIndex] = true;

                // Jumps to the next segment, so the first ray that hits decides the whole side.
                i = m_RaysIndexes[directionIndex] - 1;
                continue;
            } else {
                /* This need to be kept since i want to cast from the opposite direction ( go back )*/
                onewayhit = Physics2D.Raycast(colliderCenter + rayOrigin - howMuchGoThrough * rayDirection, rayDirection, PhysicsConstants.RAYCAST_MAXDISTANCE, m_strongCollisionLayerMask
                                                                                                                            | m_extraCollisionLayerMask
                                                                                                                            | (velocity.y <= 0 && directionIndex == (int)Direction.BOTTOM ? m_oneWayCollisionLayerMask : 0));
                // The outer cast includes one-way layers only for bottom rays while the starting
                // vertical velocity is zero or downward, so a rising body passes through one-way
                // platforms.
                if (onewayhit.collider != null) { //not so expensive, because if we are distant from an object we don't check all other rays, because of the continue
                    m_CollisionObjects[directionIndex] = onewayhit.collider.gameObject;
                    m_CollisionLayers[directionIndex] = m_CollisionObjects[directionIndex].layer;
                    // Removing the start offset gives the gap from the box edge to the surface: a
                    // hit at 0.3 with an offset of 0.25 leaves 0.05. Side directions are unit
                    // vectors, so the magnitude is 1.
                    float realOnewayDistance = onewayhit.distance - howMuchGoThrough * rayDirection.magnitude;

                    m_CollisionDistances[directionIndex] = realOnewayDistance;

                    // Contact means this frame's travel along the ray reaches the surface within
                    // PHYSICS_PRECISION; travel 0.04 against a gap of 0.05 passes when the
                    // precision is at least 0.01. Side rays also need the surface to face the ray
                    // within the slope tolerance.
                    bool colliding = -PhysicsConstants.PHYSICS_PRECISION <= (Vector2.Dot(m_Velocity * Time.deltaTime, rayDirection) - m_CollisionDistances[directionIndex]) &&
                                     ( directionIndex == (int)Direction.TOP || directionIndex == (int)Direction.BOTTOM || Vector2.Angle(-rayDirection, onewayhit.normal) <= m_SlopeAngleTolerance);

                    /* Oneway bottom collision and horizontal movement (also very good code, makes the controller stick to "slope") */
                    if (directionIndex == (int)Direction.BOTTOM && !colliding && !stuckToSlope &&
                            m_CollisionFlagsOld[0][(int)Direction.BOTTOM] &&        //the character is touching the ground
                            m_Velocity.x != 0 &&                                    //it is moving in the horizontal axis
                            realOnewayDistance < 16f) {
                        Vector3 directionVectorOnAxisHorizontal = m_Velocity.x > 0 ? Vector3.right : Vector3.left;

                        // Only ground that falls away in the direction of travel has a normal
                        // leaning that way.
                        if (Vector2.Dot(onewayhit.normal, directionVectorOnAxisHorizontal) > 0) {
                            // Example: ground sloping down 30 degrees to the right has normal
                            // (0.5, 0.866), 60 degrees from right, so stickAngle is 30; ignoring
                            // the gravity step, the clockwise turn makes (v, 0) into (0.866v,
                            // -0.5v), along the slope.
                            float stickAngle = 90 - Vector3.Angle(directionVectorOnAxisHorizontal, onewayhit.normal);

                            if (stickAngle != 0) {
                                stuckToSlope = true;
                                m_Velocity.y -= Time.deltaTime * this.GetGravity();
                                m_Velocity = Quaternion.AngleAxis(stickAngle, Vector3.forward * (m_Velocity.x > 0 ? -1 : 1)) * m_Velocity;
                                Debug.DrawRay(transform.position, m_Velocity, Color.magenta, 1f);

                                // Casts this ray again with the turned velocity; the flag keeps the
                                // retry from turning it and adding gravity again.
                                i--;
                                continue;
                            }
                        }
                    }

                    // A non-touching hit still keeps its object, layer and gap, which
                    // processMovement uses to cut the step.
                    m_CollisionFlags[directionIndex] = colliding;

                    if (colliding) {
                        // As with an inner hit, the rest of this side's rays are skipped once one
                        // touches.
                        i = m_RaysIndexes[directionIndex] - 1;

                        if (m_Debug) {
                            Debug.DrawRay(colliderCenter + rayOrigin - howMuchGoThrough * rayDirection, rayDirection * onewayhit.distance, Color.red);
                        }
                    } else {
                        if (m_Debug) {
                            Debug.DrawRay(colliderCenter + rayOrigin - howMuchGoThrough * rayDirection, rayDirection * onewayhit.distance, Color.yellow);
                        }
                    }
                } else {
                    if (m_Debug) {
                        Debug.DrawRay(colliderCenter + rayOrigin - howMuchGoThrough * rayDirection, rayDirection * PhysicsConstants.RAYCAST_MAXDISTANCE, Color.blue);
                    }
                    // Nothing was hit within RAYCAST_MAXDISTANCE, so the side is cleared and its
                    // gap set to that maximum.
                    m_CollisionLayers[directionIndex] = 0;
                    m_CollisionFlags[directionIndex] = false;
                    m_CollisionObjects[directionIndex] = null;
                    m_CollisionDistances[directionIndex] = PhysicsConstants.RAYCAST_MAXDISTANCE;
                }
            }
        }
    }

    /// <summary>
    /// Tests the bit of the stored layer number; a side with no hit stores layer 0, so then bit 0
    /// of the mask decides.
    /// </summary>
    protected bool checkDirectionAgainstMask(int a_Mask, Direction a_Direction) {
        return !((a_Mask & 1 << m_CollisionLayers[(int) a_Direction]) == 0);
    }

    /// <summary>
    /// Counts both strong and one-way layers.
    /// </summary>
    protected bool checkIfLayerIsStrongCollision(Direction a_Direction) {
        return checkDirectionAgainstMask(m_strongCollisionLayerMask | m_oneWayCollisionLayerMask, a_Direction);
    }

    protected override void processMovement() {
        this.limitVelocity();

        // The step and the sign checks below use this copy, so the change applyGravity makes to
        // m_Velocity only shows in the next frame's step.
        Vector2 velocity = m_Velocity;
        Vector2 movement = velocity * Time.deltaTime;

        for (int i = 0; i < m_CollisionFlags.Length; i++) {
            // Events fire when contact on a side starts or stops, or continues against a different
            // object.
            if (m_CollisionFlagsOld[0][i] != m_CollisionFlags[i] || 
                (m_CollisionFlags[i] && m_CollisionObjects[i] != m_CollisionObjectsOld[i])) {
                if (!m_CollisionFlags[i]) {
                    if (OnExitCollision != null) {
                        OnExitCollision(m_CollisionObjectsOld[i], (Direction) i);
                    }
                } else {
                    // When contact starts or goes on with a different stored object, the previous
                    // object gets an exit first; it may be null or an object that was only in ray
                    // range.
                    if (m_CollisionObjects[i] != m_CollisionObjectsOld[i]) {
                        OnExitCollision(m_CollisionObjectsOld[i], (Direction) i);
                    }
                }
                if (m_CollisionFlags[i] && OnEnterCollision != null) {
                    // Enter is raised while moving up or level, or when the gap changed by at
                    // least 0.01 since last frame.
                    if ((m_Velocity.y >= 0) || Mathf.Abs(m_CollisionDistances[i] - m_CollisionDistancesOld[i]) >= 0.01f) {
                        OnEnterCollision(m_CollisionObjects[i], (Direction) i);
                    }
                }
            }

            // Shifts the flag history one frame older before slot 0 takes this frame's values.
            for (int j = PhysicsConstants.COLLISION_FRAMES_SAVED - 1; j > 0; j--) {
                m_CollisionFlagsOld[j][i] = m_CollisionFlagsOld[j-1][i];
            }

            m_CollisionFlagsOld[0][i] = m_CollisionFlags[i];
            m_CollisionDistancesOld[i] = m_CollisionDistances[i];
            m_CollisionObjectsOld[i] = m_CollisionObjects[i];
        }

        // A step that would reach a strong or one-way surface is cut to the recorded gap: moving
        // left 0.1 with a gap of 0.04 moves only 0.04.
        if (movement.x < 0 && m_CollisionDistances[(int)Direction.LEFT] <= -movement.x && checkIfLayerIsStrongCollision(Direction.LEFT) && m_StrongCollides) {
            movement.x = -m_CollisionDistances[(int)Direction.LEFT];
        }

        if (movement.x > 0 && m_CollisionDistances[(int)Direction.RIGHT]<= movement.x && checkIfLayerIsStrongCollision(Direction.RIGHT) && m_StrongCollides) {
            movement.x = m_CollisionDistances[(int)Direction.RIGHT];
        }

        if (movement.y < 0 && m_CollisionDistances[(int)Direction.BOTTOM] <= -movement.y && checkIfLayerIsStrongCollision(Direction.BOTTOM) && m_StrongCollides) {
            movement.y = -m_CollisionDistances[(int)Direction.BOTTOM];
        }

        if (movement.y > 0 && m_CollisionDistances[(int)Direction.TOP] <= movement.y && checkIfLayerIsStrongCollision(Direction.TOP) && m_StrongCollides) {
            movement.y = m_CollisionDistances[(int)Direction.TOP];
        }

        applyGravity();

        if (m_CollisionFlags[(int)Direction.LEFT] && velocity.x < 0 && checkIfLayerIsStrongCollision(Direction.LEFT) && m_StrongCollides) {
            m_Velocity.x = 0;
        }

        if (m_CollisionFlags[(int)Direction.RIGHT] && velocity.x > 0 && checkIfLayerIsStrongCollision(Direction.RIGHT) && m_StrongCollides) {
            m_Velocity.x = 0;
        }

        if (m_CollisionFlags[(int)Direction.TOP] && velocity.y > 0 && checkIfLayerIsStrongCollision(Direction.TOP) && m_StrongCollides) {
            m_Velocity.y = 0;
        }

        if (m_CollisionFlags[(int)Direction.BOTTOM] && checkIfLayerIsStrongCollision(Direction.BOTTOM) && m_StrongCollides) {
            // On a platform moving down, the body keeps that downward speed so it follows the
            // platform; otherwise vertical velocity stops.
            m_Velocity.y = m_OnObject != null && m_OnObject.m_Velocity.y < 0 ? m_OnObject.m_Velocity.y : 0;
        }

        // Moves in local space, so a body parented to a platform also moves with it, while
        // checkCollisions pushes out in world space.
        transform.localPosition += movement.x * Vector3.right;
        transform.localPosition += movement.y * Vector3.up;
    }

    /// <summary>
    /// Gravity acts only when the body neither touches ground nor rides a platform.
    /// </summary>
    protected virtual void applyGravity() {
        if (!m_CollisionFlags[(int) Direction.BOTTOM] && m_OnObject == null) {
            m_Velocity.y -= Time.deltaTime * this.GetGravity();
        }
    }

    /// <summary>
    /// Adds the ridden platform's velocity, which reaches the body through parenting and is not
    /// part of m_Velocity.
    /// </summary>
    public Vector2 GetComputedVelocity() {
        return m_Velocity + (m_OnObject != null ? m_OnObject.m_Velocity : Vector2.zero);
    }

    public void BuildRays(ref Vector2[] a_RayOrigins, ref Vector2[] a_RayDirections) {
        // Spreads each side's rays over its length minus the margin at both ends; counts must be
        // at least 2, as the Range attributes enforce in the inspector, or the divisor is zero.
        // Width 1, margin 0.1 and three vertical rays give spacing 0.4 and top origins at x -0.4,
        // 0 and 0.4.
        var raySpacingHorizontal = (m_CollisionBoxSize.y - m_CollisionMargin * 2) / (m_HorizontalRayCount - 1);
        var raySpacingVertical = (m_CollisionBoxSize.x - m_CollisionMargin * 2) / (m_VerticalRayCount - 1);

        int index = 0;

        {
            // Top and bottom rays step right from the left end; both side segments step upward
            // from the lower end.
            Vector2 currentDirectionalRayOrigin = (m_CollisionBoxSize.x / 2 - m_CollisionMargin) * Vector2.left + m_CollisionBoxSize.y / 2 * Vector2.up;

            for (int i = 0; i < m_VerticalRayCount; ++i) {
                a_RayOrigins[index] = currentDirectionalRayOrigin + Vector2.right * raySpacingVertical * i;
                a_RayDirections[index] = Vector2.up;

                ++index;
            }
        }
        {
            Vector2 currentDirectionalRayOrigin = m_CollisionBoxSize.x / 2 * Vector2.right + (m_CollisionBoxSize.y / 2 - m_CollisionMargin) * Vector2.down;

            for (int i = 0; i < m_HorizontalRayCount; ++i) {
                a_RayOrigins[index] = currentDirectionalRayOrigin + Vector2.up * raySpacingHorizontal * i;
                a_RayDirections[index] = Vector2.right;

                ++index;
            }
        }
        {
            Vector2 currentDirectionalRayOrigin = (m_CollisionBoxSize.x / 2 - m_CollisionMargin) * Vector2.left + m_CollisionBoxSize.y / 2 * Vector2.down;

            for (int i = 0; i < m_VerticalRayCount; ++i) {
                a_RayOrigins[index] = currentDirectionalRayOrigin + Vector2.right * raySpacingVertical * i;
                a_RayDirections[index] = Vector2.down;

                ++index;
            }
        }
        {
            Vector2 currentDirectionalRayOrigin = m_CollisionBoxSize.x / 2 * Vector2.left + (m_CollisionBoxSize.y / 2 - m_CollisionMargin) * Vector2.down;

            for (int i = 0; i < m_HorizontalRayCount; ++i) {
                a_RayOrigins[index] = currentDirectionalRayOrigin + Vector2.up * raySpacingHorizontal * i;
                a_RayDirections[index] = Vector2.left;

                ++index;
            }
        }

        // Corner rays sit on the box corners with unnormalized diagonal directions and fill the
        // four slots checkCollisions leaves out.
        a_RayOrigins[index] = m_CollisionBoxSize.x / 2 * Vector2.right + m_CollisionBoxSize.y / 2 * Vector2.up;
        a_RayDirections[index] = Vector2.up + Vector2.right;
        ++index;

        a_RayOrigins[index] = m_CollisionBoxSize.x / 2 * Vector2.right + m_CollisionBoxSize.y / 2 * Vector2.down;
        a_RayDirections[index] = Vector2.down + Vector2.right;
        ++index;

        a_RayOrigins[index] = m_CollisionBoxSize.x / 2 * Vector2.left + m_CollisionBoxSize.y / 2 * Vector2.down;
        a_RayDirections[index] = Vector2.down + Vector2.left;
        ++index;

        a_RayOrigins[index] = m_CollisionBoxSize.x / 2 * Vector2.left + m_CollisionBoxSize.y / 2 * Vector2.up;
        a_RayDirections[index] = Vector2.up + Vector2.left;
        ++index;
    }

    /// <summary>
    /// Only bottom contact attaches the body to a platform; other sides are ignored.
    /// </summary>
    protected virtual void processEnterCollision(GameObject a_Object, Direction a_Direction) {
        switch (a_Direction) {
        case Direction.BOTTOM:
            this.addOnObject(Direction.BOTTOM);
            break;
        }
    }

    protected virtual void processExitCollision(GameObject a_Object, Direction a_Direction) {
        switch (a_Direction) {
        case Direction.BOTTOM:
            this.removeOnObject();
            break;
        }
    }

    /// <summary>
    /// Looks for MovablePlatform on the touched object itself, not its parents; m_OnObject becomes
    /// null when it has none.
    /// </summary>
    protected void addOnObject(Direction a_Direction) {
        if (m_CollisionObjects[(int) a_Direction] != null) {
            m_OnObject = m_CollisionObjects[(int) a_Direction].GetComponent<MovablePlatform>();

            if (m_OnObject != null) {
                m_OnObject.AddOnTop(this);
            }
        }
    }

    /// <summary>
    /// Undoes the reparenting done by AddOnTop, then forgets the platform.
    /// </summary>
    protected void removeOnObject() {
        if (m_OnObject != null) {
            m_OnObject.RemoveOnTop(this);
            this.m_OnObject = null;
        }
    }

    /// <summary>
    /// True if the direction was touched in any saved frame.
    /// </summary>
    protected bool checkCollisionOldFlagsOnAllPastFrames(int direction) {
        bool result = false;

        for (int i = 0; i < PhysicsConstants.COLLISION_FRAMES_SAVED; ++i) {
            result = result || m_CollisionFlagsOld[i][direction];
        }

        return result;
    }
}
