// Stand-in for Unity's physics and cameras, plainly: every collider is a box (centre at its transform's
// position, size its world scale, turned with it); rays, rigidbody moves without gravity, collision and
// trigger messages. Not the real engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.prefab;

        /// <summary>The distance along the ray at which it enters this box, or null; a box holding the origin is not hit.</summary>
        internal (float t, Vector3 normal)? Enter(Vector3 origin, Vector3 dir)
        {
            var inv = Quaternion.Inverse(transform.rotation);
            Vector3 o = inv * (origin - transform.position), d = inv * dir, h = transform.lossyScale / 2;
            h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
            if (Math.Abs(o.x) <= h.x && Math.Abs(o.y) <= h.y && Math.Abs(o.z) <= h.z) return null;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-7f) { if (Math.Abs(o[i]) > h[i]) return null; continue; }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > near) { near = t1; axis = i; }
                far = Math.Min(far, t2);
            }
            if (near > far || near < 0) return null;
            var n = new Vector3(axis == 0 ? 1 : 0, axis == 1 ? 1 : 0, axis == 2 ? 1 : 0) * -Math.Sign(d[axis]);
            return (near, transform.rotation * n);
        }

        internal (Vector3 min, Vector3 max) Bounds()
        {
            var c = transform.position;
            var h = transform.lossyScale / 2;
            var r = transform.rotation;
            Vector3 e = Vector3.zero;
            foreach (var a in new[] { new Vector3(h.x, 0, 0), new Vector3(0, h.y, 0), new Vector3(0, 0, h.z) })
            {
                var v = r * a;
                e += new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
            }
            return (c - e, c + e);
        }

        internal bool Overlaps(Collider other)
        {
            var (a0, a1) = Bounds();
            var (b0, b1) = other.Bounds();
            return a0.x <= b1.x && b0.x <= a1.x && a0.y <= b1.y && b0.y <= a1.y && a0.z <= b1.z && b0.z <= a1.z;
        }
    }

    public class BoxCollider : Collider { }
    public class CapsuleCollider : Collider { }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
        /// <summary>Mass 1, as a force over one fixed step.</summary>
        public void AddForce(Vector3 force) => velocity += force * Engine.FrameStep;
    }

    /// <summary>
    /// Carries only the other object in this stub; Unity's Collision also gives the contact points,
    /// the relative velocity and the other collider.
    /// </summary>
    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) => Raycast(origin, direction, out hit, Mathf.Infinity);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) =>
            Cast(origin, direction, out hit, maxDistance, null);

        internal static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, GameObject skip)
        {
            hit = default;
            var dir = direction.normalized;
            float best = maxDistance;
            foreach (var g in Engine.objects)
                foreach (var c in g.components)
                    if (c is Collider col && g != skip && (skip == null || !col.isTrigger) && col.Live && col.Enter(origin, dir) is var (t, n) && t <= best)
                    {
                        best = t;
                        hit = new RaycastHit { point = origin + dir * t, normal = n, collider = col };
                    }
            return hit.collider != null;
        }

        /// <summary>One fixed step: rigidbodies move and stop at what they hit; triggers are entered and left.</summary>
        internal static void Step(float dt)
        {
            var bodies = Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null).ToList();
            foreach (var rb in bodies)
            {
                if (rb.isKinematic || rb.velocity.magnitude == 0 || !rb) continue;
                var move = rb.velocity * dt;
                if (Cast(rb.transform.position, move, out var hit, move.magnitude, rb.gameObject))
                {
                    // A body that hits something stops dead at the hit point in this stub, unlike
                    // Unity, which resolves the contact so a body can slide or bounce.
                    rb.transform.position = hit.point;
                    rb.velocity = Vector3.zero;
                    SendAll(rb.gameObject, "OnCollisionEnter", new Collision { gameObject = hit.collider.gameObject });
                    SendAll(hit.collider.gameObject, "OnCollisionEnter", new Collision { gameObject = rb.gameObject });
                }
                else rb.transform.position += move;
            }
            var triggers = Engine.objects.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.isTrigger && c.Live).ToList();
            foreach (var rb in bodies)
            {
                var own = rb.GetComponent<Collider>();
                if (own == null || !own.Live) continue;
                foreach (var tr in triggers)
                {
                    if (tr.gameObject == rb.gameObject) continue;
                    bool now = own.Overlaps(tr), was = touching.Contains((own, tr));
                    if (now == was) continue;
                    if (now) touching.Add((own, tr)); else touching.Remove((own, tr));
                    // Only enter and exit are sent in this stub, unlike Unity, which also sends
                    // OnTriggerStay on each physics step while the two overlap.
                    var message = now ? "OnTriggerEnter" : "OnTriggerExit";
                    SendAll(rb.gameObject, message, tr);
                    SendAll(tr.gameObject, message, own);
                }
            }
            touching.RemoveWhere(p => !p.Item1.Live || !p.Item2.Live);
        }

        static void SendAll(GameObject g, string message, object arg)
        {
            foreach (var m in g.components.OfType<MonoBehaviour>().ToArray())
                if (m.isActiveAndEnabled) m.Send(message, arg);
        }
    }

    public class Camera : Behaviour
    {
        public float[] layerCullDistances = new float[32];

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>The ray from the camera along its forward (the screen's centre, where the scripts look).</summary>
        public Ray ScreenPointToRay(Vector3 screenPoint) => new Ray(transform.position, transform.forward);
    }
}
