// Stand-in for the Unity engine (UnityEngine physics): colliders, raycasts against their boxes, a flat ground at y = 0 for CharacterController and Rigidbody (which rests on its collider).
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger;
        internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = new Vector3(1, 1, 1); }

        internal static Vector3 CapsuleSize(int direction, float radius, float height)
        {
            float d = 2 * radius, h = Math.Max(height, d);
            return new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = CapsuleSize(direction, radius, height); }
    }

    public enum CollisionFlags { None = 0, Above = 2, Below = 4 }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f, slopeLimit = 45f;
        public bool detectCollisions = true;
        public bool isGrounded { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }
        float fallSpeed;

        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = CapsuleSize(1, radius, height); }

        /// <summary>
        /// Only a flat ground at y = 0 stops the move in this stub; Unity's CharacterController
        /// also collides with other colliders, slides along them and honours slopeLimit, none of
        /// which happens here.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            if (!enabled) return CollisionFlags.None;
            Vector3 p = transform.position + motion;
            float bottom = p.y + (center.y - Math.Max(height, 2 * radius) / 2) * transform.lossyScale.y;
            collisionFlags = CollisionFlags.None;
            if (bottom < 0 || (bottom <= 1e-4f && motion.y <= 0))
            {
                p.y -= bottom;
                collisionFlags = CollisionFlags.Below;
            }
            transform.position = p;
            isGrounded = collisionFlags == CollisionFlags.Below;
            return collisionFlags;
        }

        public bool SimpleMove(Vector3 speed)
        {
            if (isGrounded) fallSpeed = 0;
            fallSpeed += Physics.Gravity * Time.deltaTime;
            Move(new Vector3(speed.x, fallSpeed, speed.z) * Time.deltaTime);
            return isGrounded;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;

        /// <summary>
        /// Unlike Unity's Rigidbody, this stub ignores mass, drag, rotation and every other
        /// collider: it only falls under gravity and stops dead, velocity zeroed, once its
        /// collider's bottom reaches y = 0.
        /// </summary>
        internal override void EngineFixedUpdate()
        {
            if (isKinematic) return;
            float dt = Time.fixedDeltaTime;
            velocity.y += Physics.Gravity * dt;
            Vector3 p = transform.position + velocity * dt;
            // It comes to rest with the bottom of its collider on the ground.
            float rest = 0;
            if (GetComponent<Collider>() is Collider c) { c.LocalBox(out Vector3 center, out Vector3 size); rest = (size.y / 2 - center.y) * transform.lossyScale.y; }
            if (p.y <= rest) { p.y = rest; velocity = Vector3.zero; }
            transform.position = p;
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public Collider collider;
        public Transform transform => collider == null ? null : collider.transform;
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
        public ContactPoint(Vector3 point, Vector3 normal) { this.point = point; this.normal = normal; }
    }

    public class Collision
    {
        public Collider collider { get; }
        public ContactPoint[] contacts { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Collision(Collider collider, params ContactPoint[] contacts) { this.collider = collider; this.contacts = contacts; }
    }

    public static class Physics
    {
        internal const float Gravity = -9.81f;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = ~(1 << 2))
        {
            hitInfo = default;
            float len = direction.magnitude, best = maxDistance;
            if (len < 1e-8f) return false;
            Vector3 dir = direction / len;
            bool found = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                // Every collider, capsules and character controllers included, is tested as its
                // box, where Unity tests the real shape, so a ray passing near a capsule's rounded
                // end hits here but can miss in Unity.
                if (HitBox(c, origin, dir, best, out float t, out Vector3 normal))
                {
                    best = t;
                    found = true;
                    hitInfo = new RaycastHit { point = origin + dir * t, normal = normal, collider = c };
                }
            }
            return found;
        }

        static float At(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

        // Slab test in the collider's rotated frame; the box is its local center/size scaled by lossyScale. A ray starting inside misses.
        static bool HitBox(Collider c, Vector3 origin, Vector3 dir, float maxDistance, out float tHit, out Vector3 normal)
        {
            tHit = 0; normal = Vector3.zero;
            Transform tr = c.transform;
            c.LocalBox(out Vector3 center, out Vector3 size);
            Vector3 sc = tr.lossyScale;
            Quaternion inv = Quaternion.Inverse(tr.rotation);
            Vector3 o = inv * (origin - tr.position), d = inv * dir;
            float tMin = 0, tMax = maxDistance, sign = 0;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float s = At(sc, i), oi = At(o, i) - At(center, i) * s, di = At(d, i), h = Math.Abs(At(size, i) * s) / 2;
                if (Math.Abs(di) < 1e-8f)
                {
                    if (Math.Abs(oi) > h) return false;
                    continue;
                }
                float t1 = (-h - oi) / di, t2 = (h - oi) / di, side = -1;
                if (t1 > t2) { (t1, t2) = (t2, t1); side = 1; }
                if (t1 > tMin) { tMin = t1; axis = i; sign = side; }
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return false;
            }
            if (axis < 0) return false;
            tHit = tMin;
            normal = tr.rotation * new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
            return true;
        }
    }
}
