// Stand-in for the game engine (UnityEngine): physics on axis-aligned boxes of live objects, for the
// rays, the capsule check and the character controller that the scripts use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // A box that sits at transform.position + center; rotation and scale are not applied.
    public class Collider : Component
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 min => transform.position + center - size / 2;
        internal Vector3 max => transform.position + center + size / 2;

        internal bool Holds(Vector3 point)
        {
            var (low, high) = (min, max);
            for (var i = 0; i < 3; i++)
                if (point[i] <= low[i] || point[i] >= high[i])
                    return false;
            return true;
        }

        internal bool Overlaps(Collider other)
        {
            const float touch = 0.001f;
            var (low, high, otherLow, otherHigh) = (min, max, other.min, other.max);
            for (var i = 0; i < 3; i++)
                if (low[i] >= otherHigh[i] - touch || high[i] <= otherLow[i] + touch)
                    return false;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public class ControllerColliderHit
    {
        public GameObject gameObject;
        public Collider collider;
    }

    [Flags]
    public enum CollisionFlags { None = 0, CollidedBelow = 4 }

    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }

        // Moves, then stands on the first box below its centre that its bottom would sink into; any
        // other box it then overlaps undoes the horizontal part and is reported to its behaviours.
        public CollisionFlags Move(Vector3 motion)
        {
            var start = transform.position;
            transform.position = start + motion;
            var middle = transform.position + center;
            var bottom = middle.y - size.y / 2;
            isGrounded = Physics.Raycast(middle, -Vector3.up, out var ground, float.PositiveInfinity, -1)
                && ground.point.y >= bottom - 0.01f;
            if (isGrounded)
                transform.position += Vector3.up * (ground.point.y - bottom);
            foreach (var box in Physics.Boxes(-1).Where(b => b != this && b != ground.collider && Overlaps(b)).ToList())
            {
                transform.position = new Vector3(start.x, transform.position.y, start.z);
                gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { gameObject = box.gameObject, collider = box });
            }
            velocity = Time.deltaTime > 0 ? (transform.position - start) / Time.deltaTime : Vector3.zero;
            return isGrounded ? CollisionFlags.CollidedBelow : CollisionFlags.None;
        }
    }

    public static class Physics
    {
        internal static IEnumerable<Collider> Boxes(int layerMask) => Frame.objects
            .Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
            .SelectMany(g => g.components).OfType<Collider>();

        // The nearest box in the mask within maxDistance; boxes that hold the origin are left out.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            var d = direction.normalized;
            foreach (var box in Boxes(layerMask))
                if (!box.Holds(origin) && Enter(origin, d, box.min, box.max, out var t) && t <= maxDistance
                    && (hitInfo.collider == null || t < hitInfo.distance))
                    hitInfo = new RaycastHit { point = origin + d * t, distance = t, collider = box };
            return hitInfo.collider != null;
        }

        // Whether a box in the mask, grown by radius, meets the segment from start to end.
        public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask)
        {
            var grow = new Vector3(radius, radius, radius);
            return Boxes(layerMask).Any(box => Enter(start, end - start, box.min - grow, box.max + grow, out var t) && t <= 1);
        }

        // Slab test: how far along direction (in its lengths) the ray enters the box; 0 from inside.
        static bool Enter(Vector3 origin, Vector3 direction, Vector3 min, Vector3 max, out float t)
        {
            t = 0;
            var exit = float.PositiveInfinity;
            for (var i = 0; i < 3; i++)
            {
                if (Math.Abs(direction[i]) < 1e-9f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i])
                        return false;
                    continue;
                }
                var a = (min[i] - origin[i]) / direction[i];
                var b = (max[i] - origin[i]) / direction[i];
                t = Math.Max(t, Math.Min(a, b));
                exit = Math.Min(exit, Math.Max(a, b));
            }
            return t <= exit;
        }
    }
}
