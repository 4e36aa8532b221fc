// Stand-in for Unity's physics (PhysX): colliders as spheres and axis-aligned boxes, queried by
// Raycast, SphereCastNonAlloc, OverlapSphereNonAlloc and OverlapBoxNonAlloc; rigidbodies that move
// by their velocity each physics step (no gravity, no contacts).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider != null ? collider.transform : null;
    }

    public class Collider : Component
    {
        public bool enabled = true;

        /// <summary>Sphere colliders answer with a centre and radius; the others with a box.</summary>
        internal virtual bool IsSphere(out Vector3 centre, out float radius)
        {
            centre = transform.position;
            radius = 0;
            return false;
        }

        internal virtual void Box(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override bool IsSphere(out Vector3 centre, out float radius)
        {
            centre = transform.position + transform.rotation * center;
            radius = this.radius;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void Box(out Vector3 min, out Vector3 max)
        {
            Vector3 middle = transform.position + transform.rotation * center;
            // The box stays aligned to the world axes and only its centre turns with the
            // transform, unlike Unity's BoxCollider, which rotates with its object.
            min = middle - size / 2;
            max = middle + size / 2;
        }
    }

    /// <summary>An upright capsule, queried as its box.</summary>
    public class CharacterController : Collider
    {
        public Vector3 center = new Vector3(0, 1, 0);
        public float radius = 0.5f;
        public float height = 2f;

        /// <summary>
        /// Moves by the full motion with no collision or sliding and returns nothing, unlike
        /// Unity's Move, which stops at colliders and returns CollisionFlags.
        /// </summary>
        public void Move(Vector3 motion) => transform.position += motion;

        internal override void Box(out Vector3 min, out Vector3 max)
        {
            Vector3 middle = transform.position + center;
            Vector3 half = new Vector3(radius, height / 2, radius);
            min = middle - half;
            max = middle + half;
        }
    }

    /// <summary>
    /// Only two of Unity's four modes: Acceleration and VelocityChange are absent.
    /// </summary>
    public enum ForceMode
    {
        Force,
        Impulse,
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
        public Vector3 angularVelocity;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Mass is taken as 1 and isKinematic is not checked here, whereas Unity divides Force
            // and Impulse by the body's mass and ignores AddForce on a kinematic body.
            velocity += mode == ForceMode.Impulse ? force : force * Time.fixedDeltaTime;
        }
    }

    public static class Physics
    {
        static IEnumerable<Collider> Colliders(int layerMask)
        {
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
            }
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        /// <summary>The nearest hit; a collider the ray starts inside is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            bool found = false;
            foreach (Collider c in Colliders(layerMask))
            {
                if (Sweep(c, origin, dir, 0, out float distance, out bool startsInside) && !startsInside && distance <= maxDistance
                    && (!found || distance < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { collider = c, distance = distance, point = origin + dir * distance };
                }
            }
            return found;
        }

        /// <summary>Every collider the swept sphere touches, those it overlaps at the start included (distance 0).</summary>
        public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            Vector3 dir = direction.normalized;
            int count = 0;
            foreach (Collider c in Colliders(layerMask))
            {
                if (count >= results.Length) break;
                if (Sweep(c, origin, dir, radius, out float distance, out bool startsInside) && distance <= maxDistance)
                {
                    results[count++] = new RaycastHit { collider = c, distance = startsInside ? 0 : distance, point = startsInside ? Vector3.zero : origin + dir * distance };
                }
            }
            return count;
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = -1)
        {
            int count = 0;
            foreach (Collider c in Colliders(layerMask))
            {
                if (count < results.Length && Touches(c, position, radius)) results[count++] = c;
            }
            return count;
        }

        /// <summary>The box's orientation is ignored.</summary>
        public static int OverlapBoxNonAlloc(Vector3 center, Vector3 halfExtents, Collider[] results, Quaternion orientation, int mask = -1)
        {
            int count = 0;
            Vector3 min = center - halfExtents, max = center + halfExtents;
            foreach (Collider c in Colliders(mask))
            {
                bool overlaps;
                if (c.IsSphere(out Vector3 centre, out float r))
                {
                    overlaps = (Closest(centre, min, max) - centre).sqrMagnitude <= r * r;
                }
                else
                {
                    c.Box(out Vector3 cMin, out Vector3 cMax);
                    overlaps = cMin.x <= max.x && cMax.x >= min.x && cMin.y <= max.y && cMax.y >= min.y && cMin.z <= max.z && cMax.z >= min.z;
                }
                if (overlaps && count < results.Length) results[count++] = c;
            }
            return count;
        }

        static bool Touches(Collider c, Vector3 position, float radius)
        {
            if (c.IsSphere(out Vector3 centre, out float r))
            {
                return (centre - position).sqrMagnitude <= (r + radius) * (r + radius);
            }
            c.Box(out Vector3 min, out Vector3 max);
            return (Closest(position, min, max) - position).sqrMagnitude <= radius * radius;
        }

        static Vector3 Closest(Vector3 p, Vector3 min, Vector3 max) =>
            new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));

        /// <summary>Where a sphere of the given radius (0 for a ray) moving along dir first meets the collider.
        /// Boxes are grown by the radius.</summary>
        static bool Sweep(Collider c, Vector3 origin, Vector3 dir, float radius, out float distance, out bool startsInside)
        {
            distance = 0;
            startsInside = Touches(c, origin, radius);
            if (startsInside) return true;
            if (c.IsSphere(out Vector3 centre, out float r))
            {
                float reach = r + radius;
                Vector3 toCentre = centre - origin;
                float along = Vector3.Dot(toCentre, dir);
                float missSqr = toCentre.sqrMagnitude - along * along;
                if (along < 0 || missSqr > reach * reach) return false;
                distance = along - (float)Math.Sqrt(reach * reach - missSqr);
                return true;
            }
            c.Box(out Vector3 min, out Vector3 max);
            Vector3 grow = new Vector3(radius, radius, radius);
            min -= grow;
            max += grow;
            float enter = 0, exit = float.PositiveInfinity;
            float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            distance = enter;
            return enter <= exit;
        }
    }
}
