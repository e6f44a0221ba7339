// Stand-in for Unity (UnityEngine): 2D physics without dynamics. Queries answer from the axis-aligned boxes
// of enabled BoxCollider2D on active objects; contacts are not generated (a caller sends OnTriggerEnter2D
// and the like with GameObject.SendMessage). A ray does not report the collider it starts in.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public float edgeRadius;
        /// <summary>
        /// edgeRadius grows the box by the radius on every side, keeping square corners; Unity
        /// rounds the corners of an edge radius.
        /// </summary>
        internal Vector2 Min => (Vector2)transform.position + offset - size / 2 - Vector2.one * edgeRadius;
        internal Vector2 Max => (Vector2)transform.position + offset + size / 2 + Vector2.one * edgeRadius;
        internal bool Contains(Vector2 p) => p.x >= Min.x && p.x <= Max.x && p.y >= Min.y && p.y <= Max.y;
    }

    /// <summary>
    /// Queries here only look at BoxCollider2D, so a PolygonCollider2D is never hit; Unity's
    /// queries include it.
    /// </summary>
    public sealed class PolygonCollider2D : Collider2D { }

    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public sealed class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;
        public float rotation;
        public void MoveRotation(float angle)
        {
            rotation = angle;
            transform.rotation = Quaternion.Euler(0, 0, angle);
        }
    }

    public sealed class Collision2D
    {
        /// <summary>Host control: the contact a caller delivers, as the physics engine would.</summary>
        public Collision2D(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        static IEnumerable<BoxCollider2D> Boxes(int mask) => Engine.objects
            .Where(o => o.activeInHierarchy && (mask & (1 << o.layer)) != 0)
            .SelectMany(o => o.GetComponents<BoxCollider2D>()).Where(b => b.enabled);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var best = new RaycastHit2D();
            float bestT = float.PositiveInfinity;
            var d = direction / direction.magnitude;
            foreach (var box in Boxes(layerMask))
            {
                if (box.Contains(origin)) continue;
                float tMin = 0, tMax = distance;
                if (!Slab(origin.x, d.x, box.Min.x, box.Max.x, ref tMin, ref tMax) || !Slab(origin.y, d.y, box.Min.y, box.Max.y, ref tMin, ref tMax)) continue;
                if (tMin < bestT) { bestT = tMin; best = new RaycastHit2D { collider = box }; }
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
        {
            if (System.Math.Abs(d) < 1e-9f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) (t1, t2) = (t2, t1);
            tMin = System.Math.Max(tMin, t1);
            tMax = System.Math.Min(tMax, t2);
            return tMin <= tMax;
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers) =>
            Boxes(layerMask).Where(b => b.Contains(point)).ToArray<Collider2D>();
    }
}
