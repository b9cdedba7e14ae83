// Stand-in for the Unity engine (not Unity's code): objects, components, transforms and math,
// written from how src/ and the start call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    /// <summary>
    /// Objects, components, transforms and math keep Unity's names. Destroy here takes only a
    /// GameObject, unlike Unity's, which also takes a component or an asset.
    /// </summary>
    public class Object {
        string own;
        public virtual string name { get => own; set => own = value; }
        internal virtual bool Dead => false;
        static bool Gone(Object o) => o is null || o.Dead;
        public static implicit operator bool(Object o) => !Gone(o);
        public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : (object)a == b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(GameObject obj, float t = 0) {
            if (obj) Engine.doomed.Add((obj, Engine.time + t));
        }

        public static GameObject Instantiate(GameObject original) => Clone(original, null);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null) {
            GameObject c = Clone(original, parent);
            c.transform.position = position;
            c.transform.rotation = rotation;
            return c;
        }

        /// <summary>
        /// The clone keeps the original's name, where Unity appends (Clone), and its Awake waits
        /// for the next frame, where Unity runs it during Instantiate on an active object. Fields
        /// are copied as they are, so references still point at the original's targets, unlike
        /// Unity, which redirects references to objects inside the copied hierarchy.
        /// </summary>
        static GameObject Clone(GameObject o, Transform parent) {
            GameObject c = new GameObject(o.name) { tag = o.tag };
            c.SetActive(o.activeSelf);
            Transform t = c.transform, from = o.transform;
            if (parent is not null) t.SetParent(parent);
            t.localPosition = from.localPosition;
            t.localRotation = from.localRotation;
            t.localScale = from.localScale;
            foreach (Component k in o.comps.Where(k => k is not Transform)) {
                Component n = (Component)k.MemberwiseClone();
                n.gameObject = c;
                if (n is MonoBehaviour m) m.awoken = m.started = false;
                c.comps.Add(n);
            }
            foreach (Transform k in from.kids) Clone(k.gameObject, t);
            return c;
        }
    }

    public class GameObject : Object {
        internal List<Component> comps = new List<Component>();
        internal string scene = Engine.building ?? Engine.active;
        internal bool destroyed;
        bool active = true;
        /// <summary>
        /// Any string is accepted here, where Unity throws for a tag that is not defined.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name = "GameObject") {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        internal override bool Dead => destroyed;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool state) => active = state;

        public T AddComponent<T>() where T : Component, new() {
            T c = new T { gameObject = this };
            comps.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => comps.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.kids.Where(k => k.gameObject.activeSelf)
                .Select(k => k.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
    }

    public class Component : Object {
        public GameObject gameObject;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool Dead => gameObject.destroyed;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.jobs.Add(new Engine.Job { owner = this, method = methodName, due = Engine.time + time, repeat = repeatRate });

        public void CancelInvoke(string methodName) => Engine.jobs.RemoveAll(j => j.owner == this && j.method == methodName);

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Job { owner = this, routine = routine });

        public void StopAllCoroutines() => Engine.jobs.RemoveAll(j => j.owner == this && j.routine != null);
    }

    public class Transform : Component {
        internal List<Transform> kids = new List<Transform>();
        Transform up;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => up; set => SetParent(value); }
        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];

        /// <summary>
        /// Parent scale is ignored here; in Unity a parent's scale also scales the world positions
        /// of its children.
        /// </summary>
        public Vector3 position {
            get => up is null ? localPosition : up.position + up.rotation * localPosition;
            set => localPosition = up is null ? value : Quaternion.Inverse(up.rotation) * (value - up.position);
        }

        public Quaternion rotation {
            get => up is null ? localRotation : up.rotation * localRotation;
            set => localRotation = up is null ? value : Quaternion.Inverse(up.rotation) * value;
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public void SetParent(Transform p) {
            Vector3 pos = position;
            Quaternion rot = rotation;
            up?.kids.Remove(this);
            up = p;
            if (p is not null) {
                p.kids.Add(this);
                gameObject.scene = p.gameObject.scene;
            }
            position = pos;
            rotation = rot;
        }

        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);

        public void LookAt(Vector3 target) {
            Vector3 d = target - position;
            rotation = Quaternion.Euler(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * 57.29578f, MathF.Atan2(d.x, d.z) * 57.29578f, 0);
        }
    }

    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public static Vector2 ClampMagnitude(Vector2 v, float max) => v.magnitude > max ? v * (max / v.magnitude) : v;
        public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static float Magnitude(Vector3 v) => v.magnitude;
        internal float this[int i] {
            get => i == 0 ? x : i == 1 ? y : z;
            set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
        }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Quaternion {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Degrees; applied as z, then x, then y.
        public static Quaternion Euler(float x, float y, float z) {
            Quaternion Axis(float a, int i) {
                float h = a * MathF.PI / 360f, s = MathF.Sin(h);
                return new Quaternion(i == 0 ? s : 0, i == 1 ? s : 0, i == 2 ? s : 0, MathF.Cos(h));
            }
            return Axis(y, 1) * Axis(x, 0) * Axis(z, 2);
        }

        internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v) {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);
    }

    public static class Mathf {
        /// <summary>
        /// Math.Clamp throws when min is greater than max; Unity's Mathf.Clamp does not.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Random {
        internal static System.Random rng;
        public static int Range(int min, int max) => rng.Next(min, max);
        public static float Range(float a, float b) => a + (float)rng.NextDouble() * (b - a);
    }

    public static class Time {
        public static float timeScale = 1;
        /// <summary>
        /// Always 0.02 s times timeScale, even inside FixedUpdate. Unity reports the measured frame
        /// time, and fixedDeltaTime inside FixedUpdate.
        /// </summary>
        public static float deltaTime => Engine.step * timeScale;
    }

    public class WaitForSeconds {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class HideInInspector : Attribute { }
}
