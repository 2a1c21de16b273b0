// Stand-in for the game engine's built-in components (UnityEngine): camera, colliders and a small
// physics step, rigid bodies, the character controller, the animator, particles, audio and
// renderers. Nothing is drawn or heard; only the state the scripts read and the messages they get.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float orthographicSize = 1f;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get
            {
                return Engine.All.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);
            }
        }

        float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
        float Aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// Always builds a perspective ray from the camera position and ignores rect and
        /// orthographicSize. Unity honours the viewport and the projection, and starts the ray on
        /// the near clip plane.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            float nx = 2f * p.x / Screen.width - 1f, ny = 2f * p.y / Screen.height - 1f;
            Vector3 dir = new Vector3(nx * TanHalf * Aspect, ny * TanHalf, 1f);
            return new Ray(transform.position, transform.rotation * dir);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float z = l.z == 0 ? 1e-5f : l.z;
            return new Vector3((l.x / (z * TanHalf * Aspect) + 1f) * 0.5f * Screen.width,
                (l.y / (z * TanHalf) + 1f) * 0.5f * Screen.height, l.z);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float d) { return origin + direction * d; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider ? collider.transform : null; } }
    }

    /// <summary>A collider is a box around its transform (a sphere is the box that holds it).</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody r = t.GetComponent<Rigidbody>();
                    if (r) return r;
                }
                return null;
            }
        }

        protected virtual Vector3 Extents { get { return Vector3.one * 0.5f; } }

        /// <summary>
        /// The box stays aligned to the world axes whatever the rotation, unlike Unity colliders,
        /// which turn with their transform.
        /// </summary>
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale;
            Vector3 e = Vector3.Scale(Extents, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            Vector3 c = transform.TransformPoint(center);
            min = c - e;
            max = c + e;
        }

        internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.prefab; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        protected override Vector3 Extents { get { return size * 0.5f; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        protected override Vector3 Extents { get { return Vector3.one * radius; } }
    }

    public class Collision
    {
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class ControllerColliderHit
    {
        public Collider collider;
        public Vector3 moveDirection;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;
        public bool useGravity = true;

        public void AddForce(Vector3 force) { velocity = velocity + force * (0.02f / mass); }
    }

    /// <summary>Moves its object, never below the floor height it started on, where it is grounded.</summary>
    public class CharacterController : Collider
    {
        public float radius = 0.3f, height = 0.6f;
        float? floor;
        public bool isGrounded { get; private set; }
        protected override Vector3 Extents { get { return new Vector3(radius, height * 0.5f, radius); } }

        /// <summary>
        /// Goes through other colliders and only reports those it ends up overlapping, where
        /// Unity's controller stops against them and slides along them. Nothing is returned, unlike
        /// Unity's CollisionFlags.
        /// </summary>
        public void Move(Vector3 motion)
        {
            if (floor == null) floor = transform.position.y;
            Vector3 p = transform.position + motion;
            isGrounded = p.y <= floor.Value + 1e-4f;
            if (isGrounded) p.y = floor.Value;
            transform.position = p;
            foreach (Collider other in Physics.Overlapping(this).Where(o => !o.isTrigger).ToList())
                gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = other, moveDirection = motion.normalized });
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        /// <summary>Share of its sliding speed a body resting on a static collider loses each second.</summary>
        const float friction = 1f;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() { touching = new HashSet<(Collider, Collider)>(); gravity = new Vector3(0, -9.81f, 0); }

        static List<Collider> Colliders()
        {
            return Engine.All.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live).ToList();
        }

        static bool Overlap(Collider a, Collider b)
        {
            a.Bounds(out Vector3 amin, out Vector3 amax);
            b.Bounds(out Vector3 bmin, out Vector3 bmax);
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        static bool Related(Collider a, Collider b) { return a.transform.root == b.transform.root && a.attachedRigidbody == b.attachedRigidbody; }

        internal static IEnumerable<Collider> Overlapping(Collider c)
        {
            return Colliders().Where(o => o != c && !Related(o, c) && Overlap(o, c));
        }

        /// <summary>Moves the bodies by their velocity and gravity, lands them with friction, then sends the contact and particle messages.</summary>
        internal static void Simulate()
        {
            float dt = Time.deltaTime;
            List<Collider> all = Colliders();
            foreach (Rigidbody body in Engine.All.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
            {
                if (body.isKinematic || body.destroyed) continue;
                if (body.useGravity) body.velocity = body.velocity + gravity * dt;
                float fall = -body.velocity.y * dt;
                body.transform.position = body.transform.position + body.velocity * dt;
                Collider own = body.GetComponent<Collider>();
                if (own == null || own.isTrigger || body.velocity.y > 0) continue;
                foreach (Collider other in all)
                {
                    if (other == own || other.isTrigger || Related(other, own) || !Overlap(own, other)) continue;
                    Rigidbody ob = other.attachedRigidbody;
                    if (ob != null && !ob.isKinematic) continue;
                    own.Bounds(out Vector3 min, out Vector3 max);
                    other.Bounds(out Vector3 omin, out Vector3 omax);
                    // Lands on a top it was above before this step, even when the step took its middle below it.
                    if (min.y < omax.y && (min.y + max.y) * 0.5f + Mathf.Max(0f, fall) > omax.y)
                    {
                        body.transform.position = body.transform.position + new Vector3(0, omax.y - min.y, 0);
                        body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z) * Mathf.Max(0f, 1f - friction * dt);
                    }
                }
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if (!Related(all[i], all[j]) && Overlap(all[i], all[j])) now.Add((all[i], all[j]));
            foreach ((Collider a, Collider b) in now)
            {
                if (touching.Contains((a, b))) continue;
                // Trigger and collision messages go to any overlapping pair here. Unity sends them
                // only when one of the two carries a Rigidbody, and for collisions that body must
                // be non-kinematic.
                if (a.isTrigger || b.isTrigger)
                {
                    SendAll(a, "OnTriggerEnter", b);
                    SendAll(b, "OnTriggerEnter", a);
                }
                else
                {
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra && rb && !ra.isKinematic && !rb.isKinematic)
                    {
                        // No impulse is solved: the slower body just takes the faster one's
                        // velocity. Unity splits the change between the bodies by mass and bounce.
                        if (ra.velocity.sqrMagnitude >= rb.velocity.sqrMagnitude) rb.velocity = ra.velocity; else ra.velocity = rb.velocity;
                    }
                    SendAll(a, "OnCollisionEnter", new Collision { collider = b });
                    SendAll(b, "OnCollisionEnter", new Collision { collider = a });
                }
            }
            foreach ((Collider a, Collider b) in touching)
                if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && a.Live && b.Live)
                {
                    SendAll(a, "OnTriggerExit", b);
                    SendAll(b, "OnTriggerExit", a);
                }
            touching = now;
            foreach (ParticleSystem ps in Engine.All.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<ParticleSystem>()).Where(p => p.isPlaying && p.reach > 0f).ToList())
                foreach (Collider c in all.Where(c => c.Live && c.gameObject.activeInHierarchy && !c.isTrigger))
                {
                    c.Bounds(out Vector3 min, out Vector3 max);
                    Vector3 at = ps.transform.position;
                    Vector3 near = new Vector3(Mathf.Clamp(at.x, min.x, max.x), Mathf.Clamp(at.y, min.y, max.y), Mathf.Clamp(at.z, min.z, max.z));
                    if ((near - at).magnitude <= ps.reach)
                        ps.gameObject.SendMessage("OnParticleCollision", c.gameObject);
                }
        }

        static void SendAll(Collider c, string message, object arg)
        {
            foreach (Component comp in c.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(comp, message, arg);
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit();
            float best = maxDistance;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.Bounds(out Vector3 min, out Vector3 max);
                // A ray that starts inside a box hits it at distance 0 here. Unity's Raycast does
                // not report colliders that contain the ray origin.
                if (Slab(ray, min, max, out float d) && d <= best)
                {
                    best = d;
                    hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
                }
            }
            return hit.collider != null;
        }

        static bool Slab(Ray r, Vector3 min, Vector3 max, out float t)
        {
            float t0 = 0f, t1 = float.MaxValue;
            float[] o = { r.origin.x, r.origin.y, r.origin.z }, d = { r.direction.x, r.direction.y, r.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) { t = 0; return false; }
                    continue;
                }
                float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
                if (a > b) { float s = a; a = b; b = s; }
                t0 = Math.Max(t0, a);
                t1 = Math.Min(t1, b);
                if (t0 > t1) { t = 0; return false; }
            }
            t = t0;
            return true;
        }
    }

    public class AnimationClip : Object { }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    /// <summary>Bool parameters and a current state: a bool set true makes its state current, set false
    /// goes back to "idle"; a state played by name goes back after its clip length to the state of the
    /// last bool still set true, else to "idle".</summary>
    public class Animator : Behaviour
    {
        /// <summary>The bools set true, the last set last.</summary>
        readonly List<string> bools = new List<string>();
        public Dictionary<string, float> clipLengths = new Dictionary<string, float>();
        string state = "idle";
        float playedAt = -1f;
        readonly float[] weights = new float[4];

        string Current
        {
            get
            {
                if (playedAt >= 0f && !GetBool(state))
                {
                    float length = clipLengths.TryGetValue(state, out float l) ? l : 1f;
                    if (Time.time - playedAt >= length) { state = bools.LastOrDefault() ?? "idle"; playedAt = -1f; }
                }
                return state;
            }
        }

        public bool GetBool(string name) { return bools.Contains(name); }
        public void SetBool(string name, bool value)
        {
            bools.Remove(name);
            if (value) { bools.Add(name); state = name; playedAt = -1f; }
            else if (Current == name) { state = "idle"; playedAt = -1f; }
        }
        /// <summary>
        /// layer and normalizedTime are ignored, where Unity starts the state on that layer at that
        /// point of its clip.
        /// </summary>
        public void Play(string name, int layer = 0, float normalizedTime = 0f) { state = name; playedAt = Time.time; }
        /// <summary>
        /// Switches at once, while Unity blends over the transition time.
        /// </summary>
        public void CrossFade(string name, float transition) { Play(name); }
        public void SetLayerWeight(int layer, float weight) { weights[layer] = weight; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = Current }; }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layer)
        {
            return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = Current } } };
        }
    }

    public class ParticleSystem : Component
    {
        /// <summary>How far its particles fly, set by the scene; while it plays they hit the colliders within that distance (0: none).</summary>
        public float reach;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Empty here, where Unity plays the clip from a temporary object at that position.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }
    }

    /// <summary>The game service's sign-in: nobody is signed in, so every report fails.</summary>
    public static class Social
    {
        public static void ReportProgress(string id, double progress, Action<bool> callback)
        {
            Engine.Print("ACHIEVEMENT " + id + " not reported: not signed in");
            callback(false);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }
}
