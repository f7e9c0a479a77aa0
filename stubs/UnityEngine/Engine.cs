// Stand-in for the Unity engine's player loop: life-cycle messages (Awake, OnEnable, Start, Update,
// OnDisable), coroutines, Invoke, deferred Destroy, Instantiate, scene loading, and EngineHost,
// the host's side (register scene builders, load, run frames, press and release the pointer).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(double at, Object owner, Action action)> timers = new List<(double, Object, Action)>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static bool building;
        internal static int? pendingScene;
        internal static int activeScene;
        internal static int frame;
        internal static double time;

        internal static void Track(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (c is Collider col) colliders.Add(col);
            if (c is Rigidbody rb) bodies.Add(rb);
            if (c is Camera cam) cameras.Add(cam);
        }

        // ---- messages ----
        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a script's method by name; an exception is printed and the frame goes on.</summary>
        internal static void Send(MonoBehaviour mb, string name, object arg = null)
        {
            var m = Method(mb.GetType(), name);
            if (m == null || mb.destroyed) return;
            try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        internal static void SendMessage(GameObject go, string name, object arg = null)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.live) Send(mb, name, arg);
        }

        internal static void LogException(Exception e)
        {
            string where = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Console.WriteLine($"{e.GetType().Name}: {e.Message}" + (where == null ? "" : "\n  " + where));
        }

        // ---- activation ----
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (building) return;
            bool now = go.activeInHierarchy;
            if (now && !wasActive) Activate(go);
            else if (!now && wasActive) Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                EnableComponent(c);
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        /// <summary>Awake the first time, then OnEnable; the engine's own components get their hook.</summary>
        internal static void EnableComponent(Component c)
        {
            if (c.destroyed || c.live) return;
            if (c is MonoBehaviour mb)
            {
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Send(mb, "Awake");
                }
                if (mb.live || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
                mb.live = true;
                Send(mb, "OnEnable");
            }
            else
            {
                c.live = true;
                c.EngineEnable();
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray()) DisableComponent(c);
            foreach (var child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        static void DisableComponent(Component c)
        {
            if (!c.live) return;
            c.live = false;
            if (c is MonoBehaviour mb)
            {
                foreach (var co in coroutines.Where(x => x.owner == mb)) co.done = true;
                Send(mb, "OnDisable");
            }
            else c.EngineDisable();
        }

        // ---- coroutines and timers ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Console.WriteLine($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.waitFor = null;
            while (true)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.done = true; return; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                if (top.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.lastFrame = frame;
                co.resumeAt = top.Current is WaitForSeconds w ? time + w.seconds - 1e-9 : 0;
                co.waitFor = top.Current as Coroutine;
                return;
            }
        }

        internal static void Schedule(float delay, Object owner, Action action) => timers.Add((time + delay - 1e-9, owner, action));

        // ---- destroy and instantiate ----
        internal static void Destroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (delay > 0) Schedule(delay, obj, () => destroyQueue.Add(obj));
            else destroyQueue.Add(obj);
        }

        /// <summary>
        /// Only a Transform reaches the last branch, where it is just marked destroyed. Unity
        /// refuses to destroy a Transform and logs an error instead.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                go.transform.parentT?.children.Remove(go.transform);
                MarkDestroyed(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                DisableComponent(c);
                c.destroyed = true;
                c.owner.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) { c.destroyed = true; c.live = false; }
            foreach (var child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        /// <summary>
        /// Copies the whole hierarchy with its components' fields; fields that referred inside the
        /// original point at the copies. Scripts' public fields are copied, the engine's own
        /// components' fields all. The copy keeps the original's active state.
        /// </summary>
        internal static T Clone<T>(T original, Transform parent, (Vector3 position, Quaternion rotation)? pose) where T : Object
        {
            GameObject src = original is Component oc ? oc.gameObject : original as GameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject dst = CloneTree(src, map);
            foreach (var pair in map)
                if (pair.Key is Component sc) CopyFields(sc, (Component)pair.Value, map);
            dst.name = src.name + "(Clone)";
            Transform t = dst.transform;
            if (!(parent is null))
            {
                t.parentT = parent;
                parent.children.Add(t);
            }
            else
            {
                t.localPosition = pose?.position ?? src.transform.position;
                t.localRotation = pose?.rotation ?? src.transform.rotation;
            }
            if (!building && dst.activeInHierarchy) Activate(dst);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name, src.transform.GetType()) { tag = src.tag, layer = src.layer };
            dst.activeFlag = src.activeFlag;
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (var c in src.components)
                if (!(c is Transform) && !c.destroyed) map[c] = dst.AddComponentRaw(c.GetType());
            foreach (var child in src.transform.children)
            {
                var copy = CloneTree(child.gameObject, map);
                copy.transform.parentT = dst.transform;
                dst.transform.children.Add(copy.transform);
            }
            return dst;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                // Only public fields of scripts are copied here. Unity's Instantiate also copies
                // private script fields marked SerializeField, which in this stub keep the values
                // a new component starts with.
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly && (engineType || f.IsPublic))
                        f.SetValue(dst, CopyValue(f.GetValue(src), map));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var copy) ? copy : o;
                case Array a:
                    var array = (Array)a.Clone();
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(CopyValue(item, map));
                    return newList;
                default:
                    return value;
            }
        }

        // ---- scenes ----
        internal static void LoadNow(int buildIndex)
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parentT is null && !go.dontDestroy) DestroyNow(go);
            Cleanup();
            activeScene = buildIndex;
            building = true;
            try { scenes[buildIndex](); }
            finally { building = false; }
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (var c in go.components.ToArray())
                        if (go.activeInHierarchy) EnableComponent(c);
            EndOfFrame();
        }

        static void Cleanup()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(o => o.destroyed);
            colliders.RemoveAll(o => o.destroyed);
            bodies.RemoveAll(o => o.destroyed);
            cameras.RemoveAll(o => o.destroyed);
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
            timers.RemoveAll(t => !(t.owner is null) && t.owner.destroyed);
        }

        static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
            Cleanup();
            if (pendingScene is int index)
            {
                pendingScene = null;
                LoadNow(index);
            }
        }

        // ---- the frame ----
        internal static void Step()
        {
            frame++;
            time += Time.deltaTime;
            Physics.Step();
            foreach (var mb in behaviours.ToArray())
                if (!mb.started && mb.live && !mb.destroyed)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            foreach (var mb in behaviours.ToArray())
                if (mb.started && mb.live && !mb.destroyed) Send(mb, "Update");
            foreach (var t in timers.Where(t => t.at <= time).OrderBy(t => t.at).ToArray())
            {
                timers.Remove(t);
                if (t.owner is null || !t.owner.destroyed) t.action();
            }
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed || co.lastFrame >= frame) continue;
                if (co.waitFor != null ? co.waitFor.done : time >= co.resumeAt) Advance(co);
            }
            EndOfFrame();
        }

        internal static void Reset()
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parentT is null) DestroyNow(go);
            destroyQueue.Clear();
            timers.Clear();
            coroutines.Clear();
            Cleanup();
            pendingScene = null;
            frame = 0;
            time = 0;
        }
    }

    /// <summary>The host's side of the engine stand-in: what Unity's player does around the scripts.</summary>
    public static class EngineHost
    {
        /// <summary>The builder that makes scene buildIndex, for the first load and every reload.</summary>
        public static void RegisterScene(int buildIndex, Action build) => Engine.scenes[buildIndex] = build;

        /// <summary>Builds the scene now; its scripts wake once all of it exists.</summary>
        public static void LoadScene(int buildIndex) => Engine.LoadNow(buildIndex);

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Step() => Engine.Step();

        /// <summary>Runs frames at 60 a second for that much game time.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Engine.Step();
        }

        /// <summary>The finger goes down at screen pixel x, y and stays down; one frame runs.</summary>
        public static void Press(float x, float y)
        {
            EventSystems.EventSystem.current?.SetSelectedGameObject(null);
            Input.mousePosition = new Vector3(x, y, 0);
            Input.held = Input.down = true;
            Engine.Step();
            Input.down = false;
        }

        /// <summary>The finger comes up where it is; one frame runs.</summary>
        public static void Release()
        {
            Input.held = false;
            Input.up = true;
            Engine.Step();
            Input.up = false;
        }

        /// <summary>Destroys every object, the kept ones too, and sets the clock back to zero.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Input.held = Input.down = Input.up = false;
            Social.Reset();
        }

        /// <summary>Every live object, in the order the scenes and scripts made them.</summary>
        public static IEnumerable<GameObject> Objects => Engine.objects.Where(o => !o.destroyed);

        /// <summary>Where PlayerPrefs and screenshots are kept: GAME_DATA_PATH, else the user's data folder.</summary>
        public static string DataPath
        {
            get => dataPath ??= Environment.GetEnvironmentVariable("GAME_DATA_PATH") is string p && p != ""
                ? p : System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ball-shooter");
            set { dataPath = value; PlayerPrefs.Reload(); }
        }
        static string dataPath;

        /// <summary>Overrides the device language that the machine's locale gives.</summary>
        public static SystemLanguage? Language { get; set; }
    }
}
