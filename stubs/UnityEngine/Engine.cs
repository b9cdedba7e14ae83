// Stand-in for the Unity engine, its one class of its own: the scene registry, the frame loop and
// the typed commands that stand in for the keyboard, the mouse and the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine {
    /// <summary>
    /// Frame stands for one Unity frame, in which FixedUpdate runs exactly once whenever timeScale
    /// is above zero. Unity instead runs FixedUpdate at its own fixed rate, zero or several times
    /// per frame.
    /// </summary>
    public static class Engine {
        internal class Job {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public float due, repeat;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Job> jobs = new List<Job>();
        internal static List<(GameObject, float)> doomed = new List<(GameObject, float)>();
        internal static HashSet<string> loaded = new HashSet<string>();
        static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string building, active;
        internal static float time;
        internal const float step = 0.02f; // the length of a frame, in seconds of game time
        public static bool quit;

        public static void Reset() {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            objects.Clear(); jobs.Clear(); doomed.Clear(); loaded.Clear(); builders.Clear();
            Physics.touching.Clear(); Physics.inside.Clear(); Input.down.Clear(); Input.held.Clear();
            building = active = null;
            time = 0;
            quit = false;
            Time.timeScale = 1;
            Random.rng = new System.Random(1);
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            AudioListener.volume = 1;
            Screen.fullScreen = false;
        }

        public static void Register(string scene, Action build) => builders[scene] = build;

        internal static void Load(string scene) {
            if (!builders.TryGetValue(scene, out Action build)) return;
            loaded.Add(scene);
            active ??= scene;
            building = scene;
            build();
            building = null;
        }

        // Calls the named message on a behaviour, or on every behaviour of an object, private ones too.
        internal static object Send(object to, string message, object arg = null) {
            if (to is GameObject o) {
                foreach (MonoBehaviour b in o.comps.OfType<MonoBehaviour>().ToList()) Send(b, message, arg);
                return null;
            }
            MethodInfo m = to.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m?.Invoke(to, m.GetParameters().Length == 0 ? null : new[] { arg });
        }

        internal static void Resume(Job job) {
            jobs.Remove(job);
            if (!job.routine.MoveNext()) return;
            // A yield other than WaitForSeconds is due at the current time. So a coroutine started
            // during Awake, Start or Update that yields null runs its next step later in the same
            // Frame, once time has advanced; Unity waits for the next frame.
            job.due = time + (job.routine.Current is WaitForSeconds w ? w.seconds : 0);
            jobs.Add(job);
        }

        // The components of every object active in the hierarchy.
        internal static List<T> Components<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.comps.OfType<T>()).ToList();

        internal static List<T> Active<T>() where T : Behaviour => Components<T>().Where(c => c.enabled).ToList();

        static bool Runs(MonoBehaviour b) => b.started && b.enabled && b.gameObject.activeInHierarchy && !b.gameObject.destroyed;

        public static void Frame() {
            List<MonoBehaviour> all = Components<MonoBehaviour>();
            foreach (MonoBehaviour b in all.Where(b => !b.awoken)) {
                b.awoken = true;
                Send(b, "Awake");
            }
            foreach (MonoBehaviour b in all.Where(b => b.enabled && !b.started)) {
                b.started = true;
                if (Send(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
            }
            if (Time.timeScale > 0) {
                foreach (MonoBehaviour b in all.Where(Runs)) Send(b, "FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            foreach (MonoBehaviour b in all.Where(Runs)) Send(b, "Update");
            time += Time.deltaTime;
            // Coroutines keep running here on an object that has been deactivated; Unity stops
            // them when the object is deactivated.
            foreach (Job j in jobs.Where(j => j.due <= time).ToList()) {
                if (!jobs.Contains(j)) continue;
                if (j.owner.gameObject.destroyed) {
                    jobs.Remove(j);
                } else if (j.routine != null) {
                    Resume(j);
                } else {
                    if (j.repeat < 0) jobs.Remove(j); else j.due += j.repeat;
                    Send(j.owner, j.method);
                }
            }
            Input.down.Clear();
            Input.mouseX = Input.mouseY = 0;
            foreach ((GameObject, float) d in doomed.Where(d => d.Item2 <= time).ToList()) {
                doomed.Remove(d);
                Kill(d.Item1);
            }
        }

        static void Kill(GameObject o) {
            if (o.destroyed) return;
            o.destroyed = true;
            foreach (Transform k in o.transform.kids.ToList()) Kill(k.gameObject);
            o.transform.parent?.kids.Remove(o.transform);
            objects.Remove(o);
        }

        static T Find<T>(string name) where T : Component =>
            objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

        static bool Number(string s, out float f) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);

        static bool Keys(string s, out KeyCode[] keys) {
            keys = s.Split('+').Select(k => Enum.TryParse(k, out KeyCode c) && Enum.IsDefined(c) ? c : KeyCode.None).ToArray();
            return !keys.Contains(KeyCode.None);
        }

        static void Wait(float seconds) {
            for (int i = 0; i < MathF.Round(seconds / step); i++) Frame();
        }

        public static void Command(string line) {
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float a = 0, b = 0;
            KeyCode[] keys = null;
            Button button = null;
            Slider slider = null;
            bool ok = w.Length > 0 && w[0] switch {
                "wait" => w.Length == 2 && Number(w[1], out a),
                "press" => w.Length == 2 && Keys(w[1], out keys),
                "hold" => w.Length == 3 && Keys(w[1], out keys) && Number(w[2], out a),
                "look" => w.Length == 3 && Number(w[1], out a) && Number(w[2], out b),
                "click" => w.Length == 2 && (button = Find<Button>(w[1])) != null,
                "slide" => w.Length == 3 && (slider = Find<Slider>(w[1])) != null && Number(w[2], out a),
                "show" => w.Length == 1,
                _ => false
            };
            if (!ok) {
                Console.WriteLine($"not understood: {line}");
                return;
            }
            switch (w[0]) {
                case "wait": Wait(a); break;
                case "press": Input.down.UnionWith(keys); Frame(); break;
                case "hold":
                    Input.down.UnionWith(keys);
                    Input.held.UnionWith(keys);
                    Wait(a);
                    Input.held.ExceptWith(keys);
                    break;
                case "look": Input.mouseX = a; Input.mouseY = b; Frame(); break;
                case "click": button.onClick.Invoke(); break;
                case "slide": slider.value = a; slider.onValueChanged.Invoke(a); break;
                default: Show(); break;
            }
        }

        public static void Run(TextReader input) {
            string line;
            while (!quit && (line = input.ReadLine()) != null) Command(line);
        }

        static string Path(Transform t) => t.parent is null ? t.name : Path(t.parent) + "/" + t.name;

        static void Show() {
            foreach (Camera c in Active<Camera>()) Console.WriteLine($"camera {Path(c.transform)}");
            Console.WriteLine($"cursor {Cursor.lockState} visible {Cursor.visible}");
            foreach (GameObject o in objects.Where(o => o.activeInHierarchy)) {
                string line = $"{Path(o.transform)} {o.transform.position}";
                if (o.GetComponent<Text>() is Text t) line += $" text \"{t.text}\"";
                else if (o.GetComponent<Image>() is Image i) line += $" alpha {i.color.a:0.##}";
                else if (o.GetComponent<Light>() is Light l) line += $" light {l.intensity:0.##}";
                Console.WriteLine(line);
            }
        }
    }
}
