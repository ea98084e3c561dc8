// Stand-in for the Unity engine (see README.md): axis-aligned box physics (rotation ignored), raycasts, 2D point tests and the camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public bool useGravity = true;
        /// <summary>
        /// Simulate in this stub never applies angularVelocity, so bodies never turn by it, unlike
        /// Unity, which rotates a body by its angular velocity each physics step.
        /// </summary>
        public Vector3 velocity, angularVelocity;
        internal Vector3 pending;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            float scale = mode == ForceMode.Force ? Time.fixedDeltaTime / mass : mode == ForceMode.Acceleration ? Time.fixedDeltaTime : mode == ForceMode.Impulse ? 1f / mass : 1f;
            pending += force * scale;
        }

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
    }

    public abstract class Collider : Behaviour
    {
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() != null) return t.GetComponent<Rigidbody>();
                return null;
            }
        }

        internal abstract void Box(out Vector3 min, out Vector3 max);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void Box(out Vector3 min, out Vector3 max)
        {
            Vector3 scale = transform.lossyScale, c = transform.position + Vector3.Scale(scale, center);
            Vector3 half = Vector3.Scale(scale, size) / 2f;
            half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            min = c - half;
            max = c + half;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point, normal;
        public float distance;
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static (Collider, Collider) Key(Collider a, Collider b)
        {
            return a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
        }

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (ignore) ignored.Add(Key(a, b));
            else ignored.Remove(Key(a, b));
        }

        static List<T> Live<T>() where T : Component
        {
            return Engine.SceneObjects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>())
                .Where(c => !(c is Behaviour b) || b.enabled).ToList();
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
        {
            hit = new RaycastHit();
            bool found = false;
            foreach (Collider c in Live<Collider>())
            {
                c.Box(out Vector3 min, out Vector3 max);
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                int axis = 0;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i];
                    if (Math.Abs(d) < 1e-9f)
                    {
                        if (o < min[i] || o > max[i]) far = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > near) { near = t1; axis = i; }
                    far = Math.Min(far, t2);
                }
                if (near < 0 || near > far || near > maxDistance || (found && near >= hit.distance)) continue;
                Vector3 normal = Vector3.zero;
                normal[axis] = -Math.Sign(ray.direction[axis]);
                hit = new RaycastHit { collider = c, distance = near, point = ray.GetPoint(near), normal = normal };
                found = true;
            }
            return found;
        }

        // One physics step: forces, gravity and velocity move each body; its colliders are pushed out of solid ones along the axis
        // they entered by, and entering a trigger or a solid sends OnTriggerEnter / OnCollisionEnter.
        internal static void Simulate()
        {
            // Only the Enter messages exist in this stub: no OnTriggerStay, OnTriggerExit,
            // OnCollisionStay or OnCollisionExit is ever sent, unlike Unity, which sends them
            // while colliders keep touching and when they part. Mass also plays no part in the
            // response: a moving body is pushed fully out and only loses its velocity into the
            // other box, with no friction, whereas Unity's solver applies the default material's
            // friction.
            var colliders = Live<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Rigidbody body in Live<Rigidbody>())
            {
                Vector3 before = body.transform.position;
                body.velocity += body.pending;
                body.pending = Vector3.zero;
                if (body.useGravity) body.velocity += gravity * Time.fixedDeltaTime;
                body.transform.position += body.velocity * Time.fixedDeltaTime;
                Vector3 moved = body.transform.position - before;
                foreach (Collider c in colliders.Where(c => c.attachedRigidbody == body))
                    foreach (Collider o in colliders)
                    {
                        var key = Key(c, o);
                        if (o.attachedRigidbody == body || ignored.Contains(key) || now.Contains(key) || !c || !o) continue;
                        c.Box(out Vector3 aMin, out Vector3 aMax);
                        o.Box(out Vector3 bMin, out Vector3 bMax);
                        bool trigger = c.isTrigger || o.isTrigger;
                        float slack = trigger ? 0f : 0.01f;
                        Vector3 depth = Vector3.zero, point = Vector3.zero;
                        bool overlap = true;
                        for (int i = 0; i < 3; i++)
                        {
                            depth[i] = Math.Min(aMax[i], bMax[i]) - Math.Max(aMin[i], bMin[i]);
                            point[i] = (Math.Min(aMax[i], bMax[i]) + Math.Max(aMin[i], bMin[i])) / 2f;
                            overlap &= depth[i] > -slack;
                        }
                        if (!overlap) continue;
                        now.Add(key);
                        bool entered = !touching.Contains(key);
                        if (trigger)
                        {
                            if (entered) Send(c, o, "OnTriggerEnter", null);
                            continue;
                        }
                        // The axis to push along: the shallowest of those on which the boxes were apart before this step.
                        int axis = -1;
                        for (int i = 0; i < 3; i++)
                        {
                            bool apart = Math.Min(aMax[i] - moved[i], bMax[i]) - Math.Max(aMin[i] - moved[i], bMin[i]) <= 1e-5f;
                            if (apart && (axis < 0 || depth[i] < depth[axis])) axis = i;
                        }
                        if (axis < 0) for (int i = 0; i < 3; i++) if (axis < 0 || depth[i] < depth[axis]) axis = i;
                        float side = aMin[axis] + aMax[axis] < bMin[axis] + bMax[axis] ? -1f : 1f;
                        if (depth.x > 0 && depth.y > 0 && depth.z > 0)
                        {
                            Vector3 p = body.transform.position, v = body.velocity;
                            p[axis] += side * depth[axis];
                            if (v[axis] * side < 0) v[axis] = 0f;
                            body.transform.position = p;
                            body.velocity = v;
                        }
                        if (!entered) continue;
                        Vector3 normal = Vector3.zero;
                        normal[axis] = side;
                        point[axis] = side > 0 ? bMax[axis] : bMin[axis];
                        Send(c, o, "OnCollisionEnter", new ContactPoint { point = point, normal = normal });
                    }
            }
            touching = now;
        }

        // Sends the message to the scripts of each collider's object and of its rigidbody's object, about the other collider.
        static void Send(Collider c, Collider o, string message, ContactPoint? contact)
        {
            foreach (var (self, other, sign) in new[] { (c, o, 1f), (o, c, -1f) })
            {
                object arg = other;
                if (contact.HasValue)
                    arg = new Collision { collider = other, contacts = new[] { new ContactPoint { point = contact.Value.point, normal = contact.Value.normal * sign } } };
                var targets = new List<GameObject> { self.gameObject };
                Rigidbody rb = self.attachedRigidbody;
                if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
                foreach (GameObject go in targets)
                    foreach (Component script in go.GetComponents<MonoBehaviour>()) Messages.Send(script, message, arg);
            }
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public abstract bool OverlapPoint(Vector2 point);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        public Vector2 offset;

        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 s = transform.lossyScale, c = transform.position;
            // The offset is added in world units here, unscaled and unrotated, unlike Unity, where
            // a 2D collider's offset is local to its transform.
            Vector2 d = point - new Vector2(c.x + offset.x, c.y + offset.y);
            return d.magnitude <= radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                return Engine.SceneObjects.Where(go => go.activeInHierarchy && go.tag == "MainCamera")
                    .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        // A screen point in pixels is a world x, y: the ray starts there at the camera's depth and looks along +z.
        public Ray ScreenPointToRay(Vector3 p)
        {
            // fieldOfView plays no part here, unlike Unity, whose perspective camera fans its rays
            // out through the view by that angle.
            return new Ray(new Vector3(p.x, p.y, transform.position.z), Vector3.forward);
        }
    }
}
