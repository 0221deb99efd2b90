// A stand-in for the Unity engine: a plain physics step. Bodies move by their velocities and
// forces (no gravity); spheres and axis-aligned boxes overlap; triggers and collisions reach the
// scripts as messages, and bodies pass through each other. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public enum RigidbodyConstraints { None = 0, FreezePositionY = 4, FreezeRotationX = 16, FreezeRotationZ = 64, FreezeRotation = 112 }

    public class Rigidbody : Component
    {
        Vector3 acceleration;

        public float mass { get; set; } = 1;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        /// <summary>
        /// Only stored: Step never reads it, so frozen axes still move and turn here, unlike Unity.
        /// </summary>
        public RigidbodyConstraints constraints { get; set; }

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force)
                acceleration += force / mass;
            else if (mode == ForceMode.Acceleration)
                acceleration += force;
            else
                velocity += mode == ForceMode.Impulse ? force / mass : force;
        }

        /// <summary>A push away from the point, smaller with distance, none past the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            // upwardsModifier is ignored here, though Unity uses it to lift the push upwards, and
            // a zero radius does not give the full force at any distance as it does in Unity.
            Vector3 away = position - explosionPosition;
            if (away.magnitude <= explosionRadius)
                AddForce(away.normalized * explosionForce * (1 - away.magnitude / explosionRadius));
        }

        public void MoveRotation(Quaternion rot) { rotation = rot; }

        internal void Step(float dt)
        {
            velocity += acceleration * dt;
            acceleration = Vector3.zero;
            if (GetComponent<ConstantForce>() is ConstantForce constant && constant.enabled)
                angularVelocity += constant.torque / mass * dt;
            velocity *= 1f / (1f + drag * dt);
            angularVelocity *= 1f / (1f + angularDrag * dt);
            position += velocity * dt;
            float angle = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
            if (angle > 0)
                rotation = Quaternion.AngleAxis(angle, angularVelocity) * rotation;
        }
    }

    public abstract class Collider : Behaviour
    {
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t is object; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody body)
                        return body;
                return null;
            }
        }

        public abstract Bounds bounds { get; }

        internal Vector3 WorldCenter(Vector3 center) { return transform.TransformPoint(center); }

        internal abstract Vector3 ClosestPoint(Vector3 point);

        internal bool Overlaps(Collider other)
        {
            if (this is SphereCollider a && other is SphereCollider b)
                return Vector3.Distance(a.bounds.center, b.bounds.center) <= a.WorldRadius + b.WorldRadius;
            if (other is SphereCollider sphere)
                return Vector3.Distance(ClosestPoint(sphere.bounds.center), sphere.bounds.center) <= sphere.WorldRadius;
            if (this is SphereCollider)
                return other.Overlaps(this);
            Bounds p = bounds, q = other.bounds;
            return p.min.x <= q.max.x && q.min.x <= p.max.x && p.min.y <= q.max.y && q.min.y <= p.max.y
                && p.min.z <= q.max.z && q.min.z <= p.max.z;
        }

        // The distance along the ray to where it enters this shape, or -1 when it misses or starts
        // inside.
        internal abstract float RayDistance(Ray ray);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        public override Bounds bounds { get { return new Bounds(WorldCenter(center), Vector3.one * 2 * WorldRadius); } }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 c = bounds.center;
            Vector3 offset = point - c;
            return offset.magnitude <= WorldRadius ? point : c + offset.normalized * WorldRadius;
        }

        internal override float RayDistance(Ray ray)
        {
            Vector3 toCenter = bounds.center - ray.origin;
            float along = Vector3.Dot(toCenter, ray.direction);
            float missSquared = toCenter.sqrMagnitude - along * along;
            float r = WorldRadius;
            if (missSquared > r * r || toCenter.magnitude <= r)
                return -1;
            float half = Mathf.Sqrt(r * r - missSquared);
            return along - half >= 0 ? along - half : -1;
        }
    }

    /// <summary>Taken as an axis-aligned box of its scaled size; rotation is ignored.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.lossyScale);
                return new Bounds(WorldCenter(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            Bounds b = bounds;
            return new Vector3(Mathf.Clamp(point.x, b.min.x, b.max.x), Mathf.Clamp(point.y, b.min.y, b.max.y), Mathf.Clamp(point.z, b.min.z, b.max.z));
        }

        internal override float RayDistance(Ray ray)
        {
            Bounds b = bounds;
            float near = 0, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (System.Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                        return -1;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            return near <= far && near > 0 ? near : -1;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    /// <summary>Describes the other side of a collision.</summary>
    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public GameObject gameObject { get { return rigidbody ? rigidbody.gameObject : collider.gameObject; } }
        public Transform transform { get { return gameObject.transform; } }
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform
        {
            get { return collider.attachedRigidbody ? collider.attachedRigidbody.transform : collider.transform; }
        }
    }

    public static class Physics
    {
        // Overlapping pairs of the last step, by instance ids, with whether they were triggers.
        static Dictionary<long, bool> touching = new Dictionary<long, bool>();

        internal static void Clear() { touching = new Dictionary<long, bool>(); }

        static List<Collider> LiveColliders()
        {
            var result = new List<Collider>();
            foreach (GameObject go in Engine.AllObjects(true))
                foreach (Component c in go.components)
                    if (c is Collider collider && collider.enabled)
                        result.Add(collider);
            return result;
        }

        internal static void Step(float dt)
        {
            foreach (GameObject go in new List<GameObject>(Engine.AllObjects(true)))
                if (go.GetComponent<Rigidbody>() is Rigidbody body && !body.isKinematic)
                    body.Step(dt);

            List<Collider> colliders = LiveColliders();
            Rigidbody[] bodies = colliders.ConvertAll(c => c.attachedRigidbody).ToArray();
            var now = new Dictionary<long, bool>();
            var pairs = new Dictionary<long, Collider[]>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if ((ra is null && rb is null) || ReferenceEquals(ra, rb) || !a.Overlaps(b))
                        continue;
                    long key = Key(a, b);
                    now[key] = a.isTrigger || b.isTrigger;
                    pairs[key] = new[] { a, b };
                }
            foreach (KeyValuePair<long, Collider[]> pair in pairs)
            {
                Collider a = pair.Value[0], b = pair.Value[1];
                bool seen = touching.ContainsKey(pair.Key);
                if (now[pair.Key])
                {
                    string message = seen ? "OnTriggerStay" : "OnTriggerEnter";
                    Send(a, message, b);
                    Send(b, message, a);
                }
                else if (!seen)
                {
                    // Only OnCollisionEnter is sent in this stub, never OnCollisionStay or
                    // OnCollisionExit, which Unity sends while contact lasts and when it ends.
                    Send(a, "OnCollisionEnter", Describe(b, a));
                    Send(b, "OnCollisionEnter", Describe(a, b));
                }
            }
            var live = new Dictionary<int, Collider>();
            foreach (Collider c in colliders)
                live[c.GetInstanceID()] = c;
            foreach (KeyValuePair<long, bool> pair in touching)
                if (pair.Value && !now.ContainsKey(pair.Key)
                    && live.TryGetValue((int)(pair.Key >> 32), out Collider a) && live.TryGetValue((int)pair.Key, out Collider b)
                    && a.IsAlive && b.IsAlive)
                {
                    Send(a, "OnTriggerExit", b);
                    Send(b, "OnTriggerExit", a);
                }
            touching = now;
        }

        static long Key(Collider a, Collider b)
        {
            return ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
        }

        // To the scripts on the collider's object and on its Rigidbody's object.
        static void Send(Collider to, string message, object argument)
        {
            Engine.SendMessage(to.gameObject, message, argument);
            Rigidbody body = to.attachedRigidbody;
            if (body && body.gameObject != to.gameObject)
                Engine.SendMessage(body.gameObject, message, argument);
        }

        static Collision Describe(Collider other, Collider self)
        {
            Rigidbody otherBody = other.attachedRigidbody, selfBody = self.attachedRigidbody;
            Vector3 otherCenter = other.bounds.center, selfCenter = self.bounds.center;
            var contact = new ContactPoint
            {
                point = (other.ClosestPoint(selfCenter) + self.ClosestPoint(otherCenter)) * 0.5f,
                normal = (selfCenter - otherCenter).normalized
            };
            return new Collision
            {
                collider = other,
                rigidbody = otherBody,
                relativeVelocity = (otherBody ? otherBody.velocity : Vector3.zero) - (selfBody ? selfBody.velocity : Vector3.zero),
                contacts = new[] { contact }
            };
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            bool hit = false;
            foreach (Collider c in LiveColliders())
            {
                float distance = c.RayDistance(ray);
                if (distance >= 0 && distance <= nearest)
                {
                    nearest = distance;
                    hit = true;
                    hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(distance), distance = distance };
                }
            }
            return hit;
        }
    }
}
