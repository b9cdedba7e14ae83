// Stand-in for the Unity engine (not Unity's code): box physics, character controller, raycasts
// and a straight-walking navigation agent, written from how src/ calls them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    /// <summary>
    /// Unity's Rigidbody.constraints also freezes motion and Physics.gravity sets the pull; this
    /// stub's Step reads no constraints, uses a fixed 9.81 down, stops a blocked body dead and
    /// sends no OnCollisionExit or OnTriggerExit.
    /// </summary>
    [Flags] public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeRotation = 112 }
    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class Rigidbody : Component {
        public Vector3 velocity;
        public bool useGravity = true, isKinematic;
        public RigidbodyConstraints constraints;
    }

    public class Collider : Behaviour {
        public bool isTrigger;
        internal virtual Vector3 Size => Vector3.one;
        internal bool Live => enabled && gameObject.activeInHierarchy && !gameObject.destroyed;

        // Whether a box of this size centred at `at` (grown by `margin`) overlaps collider c.
        internal bool Overlaps(Vector3 at, Collider c, float margin = 0) {
            Vector3 p = c.transform.position, a = Size, b = c.Size;
            for (int i = 0; i < 3; i++) {
                if (MathF.Abs(at[i] - p[i]) >= (a[i] + b[i]) / 2 + margin) return false;
            }
            return true;
        }

        // The solid colliders of other objects that a move from `from` to `to` runs into.
        internal List<Collider> Blockers(Vector3 from, Vector3 to) => Physics.Live().Where(c =>
            !c.isTrigger && c.gameObject != gameObject && Overlaps(to, c) && !Overlaps(from, c)).ToList();
    }

    public class BoxCollider : Collider {
        public Vector3 size = Vector3.one;
        internal override Vector3 Size {
            get { Vector3 s = transform.localScale; return new Vector3(size.x * MathF.Abs(s.x), size.y * MathF.Abs(s.y), size.z * MathF.Abs(s.z)); }
        }
    }

    public class CharacterController : Collider {
        public bool isGrounded;
        public CollisionFlags collisionFlags;
        internal override Vector3 Size => new Vector3(1, 2, 1);

        /// <summary>
        /// Unity's Move returns the CollisionFlags and slides along what it hits; this stub returns
        /// nothing and moves each axis in turn either the whole way or not at all.
        /// </summary>
        public void Move(Vector3 motion) {
            isGrounded = false;
            collisionFlags = CollisionFlags.None;
            for (int i = 0; i < 3; i++) {
                Vector3 from = transform.position, to = from;
                to[i] += motion[i];
                if (motion[i] == 0) continue;
                if (Blockers(from, to).Count == 0) {
                    transform.position = to;
                } else if (i != 1) {
                    collisionFlags |= CollisionFlags.Sides;
                } else if (motion.y > 0) {
                    collisionFlags |= CollisionFlags.Above;
                } else {
                    collisionFlags |= CollisionFlags.Below;
                    isGrounded = true;
                }
            }
        }
    }

    public class Collision {
        public Transform transform;
        public Vector3 relativeVelocity;
    }

    public struct Ray {
        public Vector3 origin, direction;
        /// <summary>
        /// Unity's Ray constructor normalizes the direction; this one keeps it as given, so Raycast
        /// distances are counted in lengths of that vector.
        /// </summary>
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit {
        public Transform transform;
    }

    public static class Physics {
        internal static HashSet<(Rigidbody, Collider)> touching = new HashSet<(Rigidbody, Collider)>();
        internal static HashSet<(Collider, Collider)> inside = new HashSet<(Collider, Collider)>();

        internal static List<Collider> Live() => Engine.Components<Collider>().Where(c => c.Live).ToList();

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) {
            hit = default;
            float best = maxDistance;
            foreach (Collider c in Live()) {
                Vector3 p = c.transform.position, s = c.Size;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (int i = 0; i < 3; i++) {
                    float lo = p[i] - s[i] / 2 - ray.origin[i], hi = p[i] + s[i] / 2 - ray.origin[i], d = ray.direction[i];
                    if (d == 0) {
                        if (lo > 0 || hi < 0) far = -1;
                        continue;
                    }
                    near = MathF.Max(near, MathF.Min(lo / d, hi / d));
                    far = MathF.Min(far, MathF.Max(lo / d, hi / d));
                }
                if (near > 0 && near <= far && near <= best) {
                    best = near;
                    hit.transform = c.transform;
                }
            }
            return hit.transform is not null;
        }

        internal static void Step(float dt) {
            foreach (AI.NavMeshAgent agent in Engine.Active<AI.NavMeshAgent>()) agent.Walk(dt);
            foreach (Rigidbody rb in Engine.Components<Rigidbody>().Where(r => !r.isKinematic)) {
                if (rb.useGravity) rb.velocity.y -= 9.81f * dt;
                Transform t = rb.transform;
                Vector3 from = t.position, to = from + rb.velocity * dt;
                Collider me = rb.GetComponent<Collider>();
                if (me == null || !me.Live) {
                    t.position = to;
                    continue;
                }
                touching.RemoveWhere(p => p.Item1 == rb && (!p.Item2.Live || !me.Overlaps(from, p.Item2, 0.1f)));
                List<Collider> hits = me.Blockers(from, to);
                if (hits.Count == 0) {
                    t.position = to;
                    continue;
                }
                foreach (Collider c in hits) {
                    if (!touching.Add((rb, c))) continue;
                    Rigidbody other = c.GetComponent<Rigidbody>();
                    Vector3 relative = rb.velocity - (other == null ? Vector3.zero : other.velocity);
                    Engine.Send(rb.gameObject, "OnCollisionEnter", new Collision { transform = c.transform, relativeVelocity = relative });
                    Engine.Send(c.gameObject, "OnCollisionEnter", new Collision { transform = t, relativeVelocity = relative });
                }
                rb.velocity = Vector3.zero;
            }
            List<Collider> live = Live();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Collider trigger in live.Where(c => c.isTrigger)) {
                foreach (Collider c in live.Where(c => c.gameObject != trigger.gameObject && trigger.Overlaps(trigger.transform.position, c))) {
                    now.Add((trigger, c));
                    if (inside.Contains((trigger, c))) continue;
                    Engine.Send(trigger.gameObject, "OnTriggerEnter", c);
                    Engine.Send(c.gameObject, "OnTriggerEnter", trigger);
                }
            }
            inside = now;
        }
    }
}

namespace UnityEngine.AI {
    public class NavMeshAgent : Behaviour {
        public float speed = 3.5f;
        Vector3? destination;

        public void SetDestination(Vector3 target) => destination = target;

        internal void Walk(float dt) {
            // Unity's agent follows a baked NavMesh and accelerates; this one walks straight over
            // the flat plane at full speed, keeping its height.
            if (destination is not Vector3 target) return;
            Vector3 d = target - transform.position;
            d.y = 0;
            float left = d.magnitude;
            if (left > 0) transform.position += d * (MathF.Min(speed * dt, left) / left);
        }
    }
}
