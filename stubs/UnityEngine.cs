// Stand-in for the Unity engine (UnityEngine, .Events, .SceneManagement): objects, components, math, time, log, prefs, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        internal bool dead;
        public virtual string name { get; set; }

        public static void Destroy(Object o, float t = 0)
        {
            if (t > 0) Engine.later.Add((o, Time.t + t)); else Engine.Destroy(o);
        }
        public static T Instantiate<T>(T original) where T : Object => Engine.Instantiate(original);
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var g in Engine.objects)
                if (!g.dead && g.activeInHierarchy)
                    foreach (var c in g.comps) if (!c.dead && c is T t) return t;
            return null;
        }
        public static void DontDestroyOnLoad(Object o)
        {
            var g = o as GameObject ?? (o as Component)?.gameObject;
            if (g == null) return;
            if (g.transform.parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects.");
            else g.keep = true;
        }
        internal Object CloneRaw() => (Object)MemberwiseClone();

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.dead, bn = b is null || b.dead;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o == null);
        public override bool Equals(object o) => o is Object x ? this == x : o is null && dead;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";
    }

    public class GameObject : Object
    {
        internal bool keep;
        internal readonly List<Component> comps = new List<Component>();
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new RectTransform { go = this };
            comps.Add(transform);
            Engine.objects.Add(this);
        }
        public bool activeInHierarchy => activeSelf && !dead && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        public GameObject gameObject => this;

        public void SetActive(bool value)
        {
            if (dead || activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            Engine.Changed(this, was);
        }
        public T AddComponent<T>() where T : Component
        {
            var c = (Component)Activator.CreateInstance(typeof(T), true);
            c.go = this;
            comps.Add(c);
            if (activeInHierarchy) Engine.Wake(c);
            return (T)c;
        }
        public T GetComponent<T>()
        {
            foreach (var c in comps) if (!c.dead && c is T t) return t;
            return default;
        }
        /// <summary>
        /// The search checks this object and then its children depth first, and it does not skip
        /// inactive objects, unlike Unity, which by default returns only components on active
        /// GameObjects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            var t = GetComponent<T>();
            if (t != null) return t;
            foreach (var ch in transform.children)
            {
                t = ch.gameObject.GetComponentInChildren<T>();
                if (t != null) return t;
            }
            return default;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go?.name; set { if (go != null) go.name = value; } }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour && awoken && go.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCo(this, routine);
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in Engine.coroutines) if (c.owner == this && c.routine == routine && !c.done) { Engine.Stop(c); return; }
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) Engine.Stop(routine); }
        public void StopAllCoroutines()
        {
            foreach (var c in Engine.coroutines) if ((object)c.owner == this) Engine.Stop(c);
        }
        public void Invoke(string methodName, float time)
        {
            var m = Engine.Find(GetType(), methodName);
            if (m == null) Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
            else Engine.invokes.Add((this, m, Time.t + time));
        }
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => (object)i.owner == this);
    }

    public class Transform : Component
    {
        internal Transform up;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // World position here is only the sum of local positions up the parent chain, unlike
            // Unity, which also applies each parent's rotation and scale.
            get => up == null ? localPosition : up.position + localPosition;
            set => localPosition = up == null ? value : value - up.position;
        }
        public Transform parent { get => up; set => SetParent(value); }
        public void SetParent(Transform p)
        {
            bool was = go.activeInHierarchy;
            var wp = position;
            Attach(p);
            position = wp;
            Engine.Changed(go, was);
        }
        internal void Attach(Transform p)
        {
            up?.children.Remove(this);
            up = p;
            p?.children.Add(this);
        }
        /// <summary>
        /// Only direct children are matched, by exact name, unlike Unity, which also accepts a path
        /// such as "a/b".
        /// </summary>
        public Transform Find(string n) => children.Find(c => c.go.name == n);
    }

    public class RectTransform : Transform { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => a * d;
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color gray => new Color(.5f, .5f, .5f);
        public static Color black => new Color(0, 0, 0);
        public static Color clear => new Color(0, 0, 0, 0);
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length { get; }
        public AudioClip(float length) { this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public static List<(AudioClip clip, float volume)> History = new List<(AudioClip clip, float volume)>();
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        bool playing;
        double end;
        public bool isPlaying => playing && (loop || clip == null || Time.ut < end);
        public void Play()
        {
            playing = true;
            end = Time.ut + (clip?.length ?? 0);
            History.Add((clip, volume));
        }
        public void Pause() => playing = false;
        public void Stop() => playing = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => History.Add((clip, volume * volumeScale));
    }

    public struct AnimatorStateInfo { public float length; }

    // Every state lasts length, but the entry state, which is empty. As in Unity, a state played
    // becomes current at the next frame: until then the state info is the one before it.
    public class Animator : Behaviour
    {
        public string currentState;
        public float length;
        string previousState;
        int playFrame = -1;
        public void Play(string stateName, int layer = -1, float normalizedTime = 0)
        {
            if (playFrame != Time.frameCount) previousState = currentState;
            currentState = stateName;
            playFrame = Time.frameCount;
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { length = (playFrame == Time.frameCount ? previousState : currentState) == null ? 0 : length };
    }

    public class CanvasGroup : Behaviour { public float alpha = 1; }
    public class SpriteRenderer : Component { public string sortingLayerName = "Default"; }
    /// <summary>
    /// Any active Camera counts here, found through FindObjectOfType, unlike Unity, which returns
    /// the first enabled camera tagged MainCamera.
    /// </summary>
    public class Camera : Behaviour { public static Camera main => FindObjectOfType<Camera>(); }

    public static class Time
    {
        internal static double t, ut;
        public static float time => (float)t;
        public static float unscaledTime => (float)ut;
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount => Engine.frame;
    }

    public enum KeyCode { Escape }

    // Keys are down for the one frame after the host presses them (Escape is Android's back key).
    public static class Input
    {
        internal static int pressedFrame = -1;
        static KeyCode pressedKey;
        public static void PressKey(KeyCode key) { pressedKey = key; pressedFrame = Engine.frame + 1; }
        public static bool GetKeyDown(KeyCode key) => pressedKey == key && pressedFrame == Engine.frame;
    }

    public static class Debug
    {
        public static List<string> Lines = new List<string>();
        static void Put(string pre, object m)
        {
            var s = m?.ToString() ?? "Null";
            Lines.Add(s);
            Console.WriteLine(pre + s);
        }
        public static void Log(object message) => Put("", message);
        public static void LogWarning(object message) => Put("Warning: ", message);
        public static void LogError(object message) => Put("Error: ", message);
    }

    public static class Random
    {
        /// <summary>
        /// The fixed seed of 0 repeats the same sequence on every run, unlike Unity, which seeds
        /// its generator at startup.
        /// </summary>
        internal static System.Random r = new System.Random(0);
        public static int Range(int min, int max) => max <= min ? min : r.Next(min, max);
        /// <summary>
        /// NextDouble is below 1, so max is never returned, unlike Unity, where the float Range
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)r.NextDouble() * (max - min);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this in-memory dictionary and are lost when the process ends, unlike
        /// Unity, which saves them to disk.
        /// </summary>
        internal static Dictionary<string, object> d = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => d.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => d.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => d.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => d[key] = value;
        public static void SetFloat(string key, float value) => d[key] = value;
        public static void SetString(string key, string value) => d[key] = value;
        public static bool HasKey(string key) => d.ContainsKey(key);
        public static void DeleteAll() => d.Clear();
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also writes public properties, unlike Unity's JsonUtility, which
        /// serializes only fields.
        /// </summary>
        static readonly JsonSerializerOptions o = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), o);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, o);
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// This stub ignores the rect and the camera, returns the screen point as the world point
        /// and always returns true, unlike Unity, which projects the point onto the rectangle's
        /// plane and can return false.
        /// </summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = screenPoint;
            return true;
        }
    }

    public class WaitForSeconds { internal float s; public WaitForSeconds(float seconds) { s = seconds; } }
    public class WaitForSecondsRealtime { internal float s; public WaitForSecondsRealtime(float time) { s = time; } }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object wait;
        internal double until;
        internal int frame;
        internal Coroutine child, waiter;
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    internal interface ICopy { object Copy(); }

    public class UnityEvent : ICopy
    {
        List<UnityAction> l = new List<UnityAction>();
        public void AddListener(UnityAction call) => l.Add(call);
        public void RemoveListener(UnityAction call) => l.Remove(call);
        public void RemoveAllListeners() => l.Clear();
        public void Invoke() { foreach (var a in l.ToArray()) a(); }
        object ICopy.Copy() => new UnityEvent { l = new List<UnityAction>(l) };
    }

    public class UnityEvent<T0> : ICopy
    {
        List<UnityAction<T0>> l = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => l.Add(call);
        public void RemoveListener(UnityAction<T0> call) => l.Remove(call);
        public void RemoveAllListeners() => l.Clear();
        public void Invoke(T0 arg0) { foreach (var a in l.ToArray()) a(arg0); }
        object ICopy.Copy() => new UnityEvent<T0> { l = new List<UnityAction<T0>>(l) };
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string pending, current = "";
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) => pending = sceneName;
        public static void Register(string name, Action build) => builders[name] = build;
        public static Scene GetActiveScene() => new Scene { name = current };

        /// <summary>
        /// Scenes are built by the Action passed to Register. For a name that was never registered,
        /// this stub still destroys the root objects that are not kept and still makes the name the
        /// active scene, unlike Unity, which logs an error and leaves the current scene loaded.
        /// </summary>
        internal static void DoLoad()
        {
            var n = pending;
            pending = null;
            foreach (var g in Engine.objects.ToArray())
                if (!g.dead && !g.keep && g.transform.parent == null) Engine.Destroy(g);
            if (builders.TryGetValue(n, out var b)) b();
            else Debug.LogError("Scene '" + n + "' couldn't be loaded: it is not registered.");
            current = n;
            try { sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single); }
            catch (Exception e) { Debug.LogError(e.ToString()); }
        }
        internal static void Reset() { pending = null; current = ""; sceneLoaded = null; }
    }
}
