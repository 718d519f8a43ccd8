// Stand-in of the Unity engine, not the engine itself: only the types and members that the scripts
// call, doing their work plainly, and Engine, through which the host loads scenes and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        /// <summary>
        /// The object is marked dead at once, so it tests false and its components leave
        /// GetComponent right away. Unity destroys only after the current Update loop.
        /// </summary>
        public static void Destroy(Object o)
        {
            o.destroyed = true;
            if (o is Component c) c.gameObject.components.Remove(c);
            if (o is GameObject g)
            {
                g.components.ForEach(k => k.destroyed = true);
                foreach (var child in Engine.objects.Where(k => k.transform.parent == g.transform).ToList()) Destroy(child);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field: setting it sends no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled = true;
        internal bool Live => this && enabled && gameObject && gameObject.activeSelf;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);

        // The engine finds its messages by name, private methods too.
        internal void Send(string method, object argument = null)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { argument }, null);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        /// <summary>
        /// This only sets the flag. No OnEnable or OnDisable is sent, and child objects keep
        /// running, unlike Unity, where deactivating a parent deactivates its hierarchy.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            (c as MonoBehaviour)?.Send("Awake");
            (c as MonoBehaviour)?.Send("OnEnable");
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o && o.activeSelf && o.tag == tag);
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        /// <summary>
        /// Scale is only stored here: world positions add the parent's position alone, and collider
        /// sizes stay as set. In Unity, scale affects both.
        /// </summary>
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void Translate(Vector3 translation) => position += translation;
    }

    public class RectTransform : Component
    {
        public Vector2 offsetMin, offsetMax;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            float d = Distance(current, target);
            if (d <= maxDistanceDelta) return target;
            return new Vector2(current.x + (target.x - current.x) / d * maxDistanceDelta, current.y + (target.y - current.y) / d * maxDistanceDelta);
        }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 up => new Vector3(0, 1);
        public static Vector3 down => new Vector3(0, -1);
        public static Vector3 left => new Vector3(-1, 0);
        public static Vector3 right => new Vector3(1, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        // Turns a toward b as directions from the origin, the length going linearly from a's to b's.
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            float la = a.magnitude, lb = b.magnitude;
            if (la == 0 || lb == 0) return a + (b - a) * t;
            Vector3 na = a * (1 / la), nb = b * (1 / lb);
            float cos = Mathf.Clamp(na.x * nb.x + na.y * nb.y + na.z * nb.z, -1, 1);
            Vector3 side = nb - na * cos;
            if (side.magnitude < 1e-6f) return a + (b - a) * t;
            float angle = MathF.Acos(cos) * t;
            return (na * MathF.Cos(angle) + side * (MathF.Sin(angle) / side.magnitude)) * (la + (lb - la) * t);
        }

        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public enum KeyCode { Space, E, Mouse0 }

    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new(); // set by the host
        static HashSet<KeyCode> pressed = new(), down = new();

        /// <summary>
        /// The host's value comes back at once, with no smoothing, and an unknown axis gives 0.
        /// Unity smooths keyboard input on its default axes and throws for an axis that is not set
        /// up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static void Press(KeyCode key) => pressed.Add(key); // down in the next frame only

        internal static void NextFrame() => (down, pressed) = (pressed, new());
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class SerializeField : Attribute { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                var camera = GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
                return camera && camera.enabled ? camera : null;
            }
        }
    }

    public struct RefreshRate { public double value; }

    public struct Resolution
    {
        public int width, height;
        public RefreshRate refreshRateRatio;
    }

    public static class Screen
    {
        public static Resolution[] resolutions = new Resolution[0]; // the display's modes, set by the host
        public static Resolution currentResolution;
        public static int width, height;
        public static bool fullScreen;

        /// <summary>
        /// The change takes effect at once, unlike Unity, which applies it when the current frame
        /// ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) => (Screen.width, Screen.height, fullScreen) = (width, height, fullscreen);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute, isPlaying;

        /// <summary>
        /// isPlaying is set with or without a clip, and only Stop clears it, unlike Unity, where a
        /// non-looping clip stops at its end.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    // A controller whose states are named after its bool parameters, each clip one second long.
    public class Animator : Behaviour
    {
        public string state = ""; // the last bool parameter set true
        public float time; // seconds spent in that state while enabled

        public void SetBool(string name, bool value)
        {
            // The state changes at once, with no transition, whereas Unity's SetBool only sets a
            // parameter that the controller's transitions read.
            if (value && name != state) (state, time) = (name, 0);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = state, normalizedTime = time };
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime;
        public bool IsName(string name) => name == this.name;
    }

    // Not a Unity type: the host's side of the stand-in.
    public static class Engine
    {
        public static readonly List<GameObject> objects = new(); // the loaded scene
        public static readonly Dictionary<int, Action> scenes = new(); // builders by build index
        public static int scene = -1;
        public static bool quit;
        internal static int? pending;
        static int frame;

        class Routine { public MonoBehaviour owner; public IEnumerator it; public float wait; public int born; }
        static readonly List<Routine> routines = new();

        // Components of type T on the scene's live, active objects.
        public static List<T> All<T>() => objects.Where(o => o && o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToList();

        internal static void Run(MonoBehaviour owner, IEnumerator it)
        {
            var r = new Routine { owner = owner, it = it, born = frame };
            if (Step(r)) routines.Add(r);
        }

        static bool Step(Routine r)
        {
            if (!r.it.MoveNext()) return false;
            r.wait = r.it.Current is WaitForSeconds w ? w.seconds : 0;
            return true;
        }

        public static void Frame(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            if (pending is int next)
            {
                pending = null;
                objects.ForEach(Object.Destroy);
                objects.Clear();
                routines.Clear();
                scene = next;
                scenes[next]();
            }
            Input.NextFrame();
            foreach (var b in All<MonoBehaviour>())
                if (b.Live && !b.started) { b.started = true; b.Send("Start"); }
            Physics2D.Step(deltaTime);
            foreach (var b in All<MonoBehaviour>())
                if (b.Live) b.Send("Update");
            foreach (var a in All<Animator>())
                if (a.Live) a.time += deltaTime;
            foreach (var r in routines.ToList())
            {
                if (r.born == frame || (r.owner && r.owner.gameObject.activeSelf && (r.wait -= deltaTime) > 0)) continue;
                if (!r.owner || !r.owner.gameObject.activeSelf || !Step(r)) routines.Remove(r);
            }
            objects.RemoveAll(o => !o);
        }
    }
}
