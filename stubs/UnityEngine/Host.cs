// Stand-in for the Unity engine: the host side, which is not Unity API but what the Unity player does.
// It keeps the build settings (scenes built by code), runs frames (Start, FixedUpdate, Update,
// coroutines, Invoke, deferred destroys, pending scene loads) and feeds the keyboard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Tuple<MonoBehaviour, string, double>> invokes = new List<Tuple<MonoBehaviour, string, double>>();
        static readonly List<Tuple<string, int, Action>> scenes = new List<Tuple<string, int, Action>>();
        static List<Component> building;
        static Tuple<string, int, Action> pendingLoad;
        internal static Scene activeScene;
        internal static double now;
        internal static int frameCount;
        static double fixedTime;
        static string typed = "";
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>The folder that Application.persistentDataPath names.</summary>
        public static string DataPath { get; set; } = NewDataPath();

        /// <summary>
        /// Each run gets a new random folder under the temp path, whereas Unity's
        /// persistentDataPath stays the same across runs of an app; Program sets DataPath to keep
        /// its saves.
        /// </summary>
        static string NewDataPath() { return Path.Combine(Path.GetTempPath(), "unity-host-" + Guid.NewGuid().ToString("N")); }

        /// <summary>One entry of the build settings, replacing one of the same name; build creates the scene's objects.</summary>
        public static void AddScene(string name, int buildIndex, Action build)
        {
            scenes.RemoveAll(s => s.Item1 == name);
            scenes.Add(Tuple.Create(name, buildIndex, build));
        }

        internal static void RequestLoad(string name, int buildIndex)
        {
            // A name or index not in the list loads an empty scene with no objects here; Unity
            // does not load a scene missing from the build settings and logs an error instead.
            pendingLoad = scenes.FirstOrDefault(s => name != null ? s.Item1 == name : s.Item2 == buildIndex)
                ?? Tuple.Create(name ?? "", name != null ? -1 : buildIndex, (Action)null);
        }

        /// <summary>One frame as Unity runs it.</summary>
        public static void Frame(float deltaTime = 0.02f)
        {
            frameCount++;
            Input.inputString = typed;
            typed = "";
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
            // Every frame lasts exactly deltaTime times timeScale, not the measured frame time
            // that Unity reports.
            Time.deltaTime = deltaTime * Time.timeScale;
            now += Time.deltaTime;

            StartAll();
            if (Time.timeScale > 0)
            {
                fixedTime += Time.deltaTime;
                while (fixedTime >= Time.fixedDeltaTime - 1e-5)
                {
                    fixedTime -= Time.fixedDeltaTime;
                    foreach (MonoBehaviour b in Live()) if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "FixedUpdate", null);
                }
            }
            foreach (MonoBehaviour b in Live()) if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update", null);
            foreach (var invoke in invokes.Where(i => i.Item3 <= now + 1e-5).ToList())
            {
                invokes.Remove(invoke);
                if (invoke.Item1 != null) Call(invoke.Item1, invoke.Item2, null);
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || c.owner == null || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (frameCount > c.resumeFrame && now + 1e-5 >= c.resumeAt) Step(c);
            }
            coroutines.RemoveAll(c => c.done);

            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            if (pendingLoad != null) LoadNow();
            Input.inputString = "";
            down.Clear();
        }

        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            int frames = (int)Math.Ceiling(seconds / deltaTime - 1e-4);
            for (int i = 0; i < frames; i++) Frame(deltaTime);
        }

        /// <summary>Input.inputString holds text on the next frame.</summary>
        public static void Type(string text) { typed += text; }

        /// <summary>GetKeyDown and GetKey are true for key on the next frame; Return and KeypadEnter type "\n", Backspace "\b".</summary>
        public static void Press(KeyCode key)
        {
            pressed.Add(key);
            if (key == KeyCode.Return || key == KeyCode.KeypadEnter) typed += "\n";
            else if (key == KeyCode.Backspace) typed += "\b";
        }

        public static void Hold(KeyCode key) { Press(key); held.Add(key); }

        public static void Release(KeyCode key) { held.Remove(key); }

        /// <summary>Drops all objects, scenes, time and input, for the next test.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) DestroyNow(g, false);
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            scenes.Clear();
            pendingLoad = null;
            building = null;
            activeScene = new Scene("", -1);
            SceneManager.ClearEvents();
            now = fixedTime = 0;
            frameCount = 0;
            Time.timeScale = 1f;
            Time.deltaTime = 0f;
            typed = "";
            Input.inputString = "";
            pressed.Clear();
            held.Clear();
            down.Clear();
            DataPath = NewDataPath();
        }

        static List<MonoBehaviour> Live()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>()
                .Where(b => b.started && b.enabled && !b.destroyed).ToList();
        }

        static void StartAll()
        {
            while (true)
            {
                var waiting = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>()
                    .Where(b => b.awoken && !b.started && b.enabled && !b.destroyed).ToList();
                if (waiting.Count == 0) return;
                foreach (MonoBehaviour b in waiting)
                {
                    if (b.started || b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                    b.started = true;
                    Call(b, "Start", null);
                }
            }
        }

        internal static void Added(Component c)
        {
            if (building != null) building.Add(c);
            else if (c.gameObject.activeInHierarchy) Wake(c);
        }

        internal static void Wake(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake", null);
            }
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Call(c, "OnEnable", null);
        }

        internal static void Disable(Component c)
        {
            if (c is Behaviour b && b.enabled && c.awoken) Call(c, "OnDisable", null);
            foreach (Coroutine routine in coroutines.Where(r => r.owner == (object)c)) routine.done = true;
        }

        static void DestroyNow(Object o, bool callbacks = true)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                bool active = go.activeInHierarchy;
                foreach (GameObject g in go.Tree().ToList())
                {
                    bool live = active && g.activeInHierarchy;
                    foreach (Component c in g.components.ToList()) DestroyComponent(c, live && callbacks);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parentTransform?.children.Remove(go.transform);
            }
            else if (o is Component c)
            {
                DestroyComponent(c, callbacks && c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyComponent(Component c, bool callbacks)
        {
            if (callbacks)
            {
                Disable(c);
                if (c.awoken) Call(c, "OnDestroy", null);
            }
            c.destroyed = true;
        }

        static void LoadNow()
        {
            var scene = pendingLoad;
            pendingLoad = null;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.persistent).ToList()) DestroyNow(g);
            SceneManager.Unloaded(activeScene);
            activeScene = new Scene(scene.Item1, scene.Item2);
            building = new List<Component>();
            try { scene.Item3?.Invoke(); }
            finally
            {
                var built = building;
                building = null;
                foreach (Component c in built) if (c.gameObject.activeInHierarchy) Wake(c);
            }
            SceneManager.Loaded(activeScene);
        }

        internal static void Step(Coroutine c)
        {
            if (c.done) return;
            bool more;
            // A coroutine that throws is ended and the exception is passed on out of Frame; Unity
            // logs it and stops only that coroutine.
            try { more = c.routine.MoveNext(); }
            catch { c.done = true; throw; }
            if (!more) { c.done = true; return; }
            c.resumeFrame = frameCount;
            c.resumeAt = c.routine.Current is WaitForSeconds wait ? now + wait.seconds : now;
        }

        /// <summary>Calls a script's message method (public or not) by name, as Unity does.</summary>
        internal static void Call(Component target, string method, object value)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                if (m == null) continue;
                // An exception from a message method leaves Frame and stops the rest of the frame;
                // Unity logs such exceptions and goes on with the other scripts.
                try { m.Invoke(target, m.GetParameters().Length == 1 ? new[] { value } : null); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                return;
            }
        }

        /// <summary>Copies a clone's fields from its original, pointing references inside the copied tree at the copies.</summary>
        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Host).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    object value = f.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
                    f.SetValue(to, value);
                }
            }
        }
    }
}
