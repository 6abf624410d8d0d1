// Stand-in for Unity's 2D physics queries: Physics2D.Raycast really casts against every active
// BoxCollider2D whose layer is in the mask, turned with its transform's z rotation.
using System;

namespace UnityEngine
{
    public class Collider2D : Component {}

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public Vector2 point;
        public Vector2 normal;

        public static implicit operator bool(RaycastHit2D a_Hit) { return a_Hit.collider != null; }
    }

    public static class Physics2D
    {
        /// <summary>The nearest hit; a ray that starts inside a box hits it at distance 0.</summary>
        public static RaycastHit2D Raycast(Vector2 a_Origin, Vector2 a_Direction, float a_Distance, int a_LayerMask)
        {
            Vector2 direction = a_Direction * (1 / a_Direction.magnitude);
            RaycastHit2D nearest = new RaycastHit2D();

            foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>())
            {
                if ((a_LayerMask & 1 << box.gameObject.layer) == 0)
                    continue;

                // In the box's own axes, the box spans -half to half.
                Vector2 axisX = box.transform.rotation * Vector3.right, axisY = box.transform.rotation * Vector3.up;
                Vector2 fromCenter = a_Origin - ((Vector2)box.transform.position + (Vector2)(box.transform.rotation * box.offset));
                float enter = 0, leave = a_Distance;
                Vector2 normal = -direction;
                bool missed = !slab(Vector2.Dot(fromCenter, axisX), Vector2.Dot(direction, axisX), box.size.x / 2, axisX, ref enter, ref leave, ref normal)
                           || !slab(Vector2.Dot(fromCenter, axisY), Vector2.Dot(direction, axisY), box.size.y / 2, axisY, ref enter, ref leave, ref normal);

                if (!missed && (nearest.collider == null || enter < nearest.distance))
                {
                    nearest = new RaycastHit2D { collider = box, distance = enter, point = a_Origin + direction * enter, normal = normal };
                }
            }
            return nearest;
        }

        /// <summary>Narrows [a_Enter, a_Leave] to where the ray is between one pair of faces.</summary>
        static bool slab(float a_Origin, float a_Direction, float a_Half, Vector2 a_Axis, ref float a_Enter, ref float a_Leave, ref Vector2 a_Normal)
        {
            if (Math.Abs(a_Direction) < 1e-6f)
                return Math.Abs(a_Origin) <= a_Half;

            float sign = Math.Sign(a_Direction);
            float near = (-sign * a_Half - a_Origin) / a_Direction, far = (sign * a_Half - a_Origin) / a_Direction;
            if (near > a_Enter)
            {
                a_Enter = near;
                a_Normal = a_Axis * -sign;
            }
            a_Leave = Math.Min(a_Leave, far);
            return a_Enter <= a_Leave;
        }
    }
}
