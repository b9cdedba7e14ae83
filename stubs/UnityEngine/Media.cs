// Stand-in for the Unity engine (not Unity's code): sound, animation, screen, input, UI and scenes,
// written from how src/ and the start call them. Sounds and animations are printed lines.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    /// <summary>
    /// Sounds and animation triggers only print a line, and SetFloat has an empty body, unlike
    /// Unity, which plays audio and sets animator parameters.
    /// </summary>
    public class AudioClip : Object {
        public float length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1, spatialBlend;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public void Play() => Console.WriteLine($"sound {clip?.name} at {transform.position} volume {volume:0.##}");
    }

    public class AudioListener : Behaviour {
        public static float volume = 1;
    }

    public class Camera : Behaviour { }

    public class Light : Behaviour {
        public float intensity = 1;
    }

    public class Animator : Behaviour {
        public void SetTrigger(string name) => Console.WriteLine($"anim {gameObject.name} {name}");
        public void SetFloat(string name, float value) { }
    }

    public class UnityEvent {
        Action listeners;
        public void AddListener(Action call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }

    public class UnityEvent<T> {
        Action<T> listeners;
        public void AddListener(Action<T> call) => listeners += call;
        public void Invoke(T value) => listeners?.Invoke(value);
    }

    public enum KeyCode { None, A, D, E, I, O, P, S, U, W, Space, Escape, LeftShift, LeftAlt, Mouse0, Mouse1 }

    public static class Input {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
        internal static float mouseX, mouseY;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key) || down.Contains(key);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);

        /// <summary>
        /// Keys give -1, 0 or 1 at once, and any other axis name reads as the vertical axis. Unity
        /// eases its default axes and throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axisName switch {
            "Mouse X" => mouseX,
            "Mouse Y" => mouseY,
            "Horizontal" => (GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.A) ? 1 : 0),
            _ => (GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.S) ? 1 : 0)
        };
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Screen {
        public static bool fullScreen;
    }

    public static class Application {
        public static void Quit() {
            Console.WriteLine("quit");
            Engine.quit = true;
        }
    }
}

namespace UnityEngine.Audio {
    public class AudioMixerGroup { }
}

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text = "";
    }

    public class Image : Behaviour {
        public Color color = Color.white;
    }

    public class Button : Behaviour {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Behaviour {
        public float value;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
    }
}

namespace UnityEngine.SceneManagement {
    public enum LoadSceneMode { Single, Additive }

    public struct Scene {
        public string name;
        public bool isLoaded => Engine.loaded.Contains(name);
    }

    public static class SceneManager {
        /// <summary>
        /// The mode is ignored and the builder runs at once, so Single leaves other scenes loaded,
        /// unlike in Unity.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.Load(sceneName);
        public static Scene GetSceneByName(string name) => new Scene { name = name };
        public static void SetActiveScene(Scene scene) => Engine.active = scene.name;

        public static void UnloadSceneAsync(string sceneName) {
            Engine.loaded.Remove(sceneName);
            foreach (GameObject o in Engine.objects.Where(o => o.scene == sceneName).ToList()) Object.Destroy(o);
        }
    }
}
