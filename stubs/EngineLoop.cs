// Stand-in for the Unity player loop (UnityEngine): the host steps simulated frames; messages, coroutines, Invoke, Destroy, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Each frame advances time by this fixed step, unlike Unity, where deltaTime is the
        /// measured length of the last frame.
        /// </summary>
        public static float dt = 0.02f;

        public static void Step()
        {
            Engine.frame++;
            if (SceneManager.pending != null) SceneManager.DoLoad();
            Time.ut += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.t += Time.deltaTime;
            foreach (var g in Engine.objects.ToArray())
                foreach (var c in g.comps.ToArray())
                {
                    if (!(c is MonoBehaviour m) || !Engine.Live(m)) continue;
                    // Start runs just before this component's first Update, within a single pass
                    // over the objects, whereas Unity calls Start on every newly started script
                    // before any Update of that frame.
                    if (!m.started)
                    {
                        m.started = true;
                        if (Engine.Send(m, "Start") is IEnumerator e) m.StartCoroutine(e);
                        if (!Engine.Live(m)) continue;
                    }
                    Engine.Send(m, "Update");
                }
            foreach (var c in Engine.coroutines.ToArray())
                if (!c.done && c.frame < Engine.frame && Engine.Ready(c)) Engine.Resume(c);
            Engine.coroutines.RemoveAll(c => c.done);
            foreach (var i in Engine.invokes.ToArray())
                if (i.at <= Time.t + 1e-6 && Engine.invokes.Remove(i) && !i.owner.dead) Engine.Call(i.owner, i.m);
            foreach (var l in Engine.later.ToArray())
                if (l.at <= Time.t + 1e-6 && Engine.later.Remove(l)) Engine.Destroy(l.o);
            DG.Tweening.Tween.UpdateAll(Time.deltaTime);
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / dt - 1e-4); n > 0; n--) Step();
        }

        public static bool RunUntil(Func<bool> cond, float maxSeconds)
        {
            for (double e = 0; !cond() && e < maxSeconds - 1e-6; e += dt) Step();
            return cond();
        }

        public static void Reset()
        {
            foreach (var g in Engine.objects.ToArray()) if (!g.dead && g.transform.parent == null) Engine.Destroy(g);
            foreach (var g in Engine.objects) { g.dead = true; foreach (var c in g.comps) c.dead = true; }
            Engine.objects.Clear();
            Engine.coroutines.Clear();
            Engine.invokes.Clear();
            Engine.later.Clear();
            Engine.frame = 0;
            Input.pressedFrame = -1;
            DG.Tweening.Tween.all.Clear();
            SceneManager.Reset();
            PlayerPrefs.DeleteAll();
            Time.t = Time.ut = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            AudioSource.History.Clear();
            Debug.Lines.Clear();
            Random.r = new System.Random(0);
            OPAds.AdsController.Instance = new OPAds.AdsController();
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, MethodInfo m, double at)> invokes = new List<(MonoBehaviour, MethodInfo, double)>();
        internal static readonly List<(Object o, double at)> later = new List<(Object, double)>();
        internal static int frame;
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static bool Live(Behaviour b) => !b.dead && b.enabled && b.go.activeInHierarchy;

        internal static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var m)) return m;
            const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, f, null, Type.EmptyTypes, null);
            return cache[(type, name)] = m;
        }

        internal static object Call(object target, MethodInfo m)
        {
            try { return m.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
            return null;
        }

        internal static object Send(Component c, string msg)
        {
            if (!(c is MonoBehaviour)) return null;
            var m = Find(c.GetType(), msg);
            return m == null ? null : Call(c, m);
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (c is Behaviour b && b.enabled && !c.dead && c.go.activeInHierarchy) Send(c, "OnEnable");
        }

        internal static void Changed(GameObject g, bool was)
        {
            bool now = g.activeInHierarchy;
            if (!was && now) Activate(g);
            else if (was && !now) { Deactivate(g); Sweep(); }
        }

        internal static void Activate(GameObject g)
        {
            foreach (var c in g.comps.ToArray()) if (!c.dead && g.activeInHierarchy) Wake(c);
            foreach (var ch in g.transform.children.ToArray()) if (ch.go.activeInHierarchy) Activate(ch.go);
        }

        static void Deactivate(GameObject g)
        {
            foreach (var c in g.comps.ToArray()) if (c is Behaviour b && b.enabled && c.awoken && !c.dead) Send(c, "OnDisable");
            foreach (var ch in g.transform.children.ToArray()) if (ch.go.activeSelf) Deactivate(ch.go);
        }

        static void Sweep()
        {
            foreach (var c in coroutines) if (!c.done && (c.owner.dead || !c.owner.go.activeInHierarchy)) Stop(c);
        }

        /// <summary>
        /// The object is torn down within this call, as with Unity's DestroyImmediate, rather than
        /// at the end of the frame as Unity's Destroy does.
        /// </summary>
        internal static void Destroy(Object o)
        {
            if (o is null || o.dead) return;
            if (o is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Deactivate(g);
                Kill(g);
                g.transform.Attach(null);
            }
            else if (o is Component c)
            {
                if (c is Behaviour b && b.enabled && c.awoken && c.go.activeInHierarchy) Send(c, "OnDisable");
                if (c.awoken) Send(c, "OnDestroy");
                c.dead = true;
                c.go.comps.Remove(c);
                invokes.RemoveAll(i => i.owner == (object)c);
            }
            else o.dead = true;
            Sweep();
        }

        static void Kill(GameObject g)
        {
            foreach (var c in g.comps.ToArray()) if (c.awoken && !c.dead) Send(c, "OnDestroy");
            g.dead = true;
            foreach (var c in g.comps) c.dead = true;
            objects.Remove(g);
            invokes.RemoveAll(i => i.owner.go == g);
            foreach (var ch in g.transform.children.ToArray()) if (!ch.go.dead) Kill(ch.go);
        }

        internal static T Instantiate<T>(T original) where T : Object
        {
            var src = original as GameObject ?? (original as Component)?.go;
            if (src == null) return (T)original.CloneRaw();
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = Clone(src, null, map);
            root.name = src.name + "(Clone)";
            root.transform.localPosition = src.transform.position;
            foreach (var k in map.Values) if (k is Component c && !(c is Transform)) Remap(c, map);
            if (root.activeSelf) Activate(root);
            return (T)map[original];
        }

        static GameObject Clone(GameObject s, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(s.name) { activeSelf = s.activeSelf };
            map[s] = g;
            map[s.transform] = g.transform;
            g.transform.Attach(parent);
            g.transform.localPosition = s.transform.localPosition;
            g.transform.localScale = s.transform.localScale;
            foreach (var c in s.comps)
            {
                if (c is Transform) continue;
                var k = (Component)c.CloneRaw();
                k.go = g;
                k.awoken = k.started = false;
                g.comps.Add(k);
                map[c] = k;
            }
            foreach (var ch in s.transform.children) Clone(ch.go, g.transform, map);
            return g;
        }

        static void Remap(Component k, Dictionary<object, object> map)
        {
            const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            // Private fields are walked as well as public ones, while Unity's Instantiate carries
            // over only serialized fields. Only a field that points straight at an object of the
            // copied hierarchy is redirected to its clone. Arrays and lists are copied with their
            // entries unchanged, whereas Unity also redirects such entries to the clones.
            for (var t = k.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var fi in t.GetFields(f))
                {
                    var v = fi.GetValue(k);
                    if (v == null) continue;
                    if (map.TryGetValue(v, out var n)) fi.SetValue(k, n);
                    else if (v is ICopy u) fi.SetValue(k, u.Copy());
                    else if (v is Array a) fi.SetValue(k, a.Clone());
                    else if (v is ICollection && v.GetType().IsGenericType)
                        try { fi.SetValue(k, Activator.CreateInstance(v.GetType(), v)); } catch (Exception) { }
                }
        }

        internal static Coroutine StartCo(MonoBehaviour m, IEnumerator e)
        {
            if (e == null) return null;
            if (m.dead || !m.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + m.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = m, routine = e };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        internal static bool Ready(Coroutine c) => c.wait switch
        {
            WaitForSeconds _ => Time.t + 1e-6 >= c.until,
            WaitForSecondsRealtime _ => Time.ut + 1e-6 >= c.until,
            Coroutine k => k.done,
            _ => true,
        };

        internal static void Resume(Coroutine c)
        {
            c.frame = frame;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e.ToString()); more = false; }
            if (c.done) return;
            if (!more)
            {
                c.done = true;
                var w = c.waiter;
                if (w != null && !w.done && w.wait == c && w.frame < frame) Resume(w);
                return;
            }
            var y = c.wait = c.routine.Current;
            c.child = null;
            if (y is WaitForSeconds s) c.until = Time.t + s.s;
            else if (y is WaitForSecondsRealtime r) c.until = Time.ut + r.s;
            else if (y is IEnumerator e)
            {
                c.wait = c.child = new Coroutine { owner = c.owner, routine = e, waiter = c };
                coroutines.Add(c.child);
                Resume(c.child);
            }
            else if (y is Coroutine k) k.waiter = c;
        }

        internal static void Stop(Coroutine c)
        {
            c.done = true;
            if (c.child != null) Stop(c.child);
        }
    }
}
