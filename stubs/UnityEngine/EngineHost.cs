// Stand-in for the Unity engine's player loop, written for this project (Unity has no such class).
// What it really does: keeps every GameObject and MonoBehaviour, and EngineHost.Step runs whole frames in
// Unity's order: pending scene load and async loads; Start for new behaviours; FixedUpdate and the rigidbody
// step; Update; coroutines (yield null / WaitForSeconds / nested / Coroutine / AsyncOperation); Invoke timers;
// animators (clips and their events); LateUpdate; the FrameUpdate event; WaitForEndOfFrame coroutines; deferred Destroy. Time is frame based
// (FrameTime a frame), so runs repeat exactly. Script exceptions are logged with Debug.LogError and the loop goes on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 30f;

        static string resourcesPath;
        static string persistentDataPath;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> pendingDestroy = new List<Object>();

        /// <summary>Raised once a frame after LateUpdate with Time.deltaTime (tweens use it).</summary>
        public static event Action<float> FrameUpdate;

        /// <summary>Raised by Reset so other stand-ins (tweens, pools) clear their state.</summary>
        public static event Action ResetState;

        public static string ResourcesPath
        {
            get { return resourcesPath ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set { resourcesPath = value; }
        }

        public static string PersistentDataPath
        {
            get
            {
                string p = persistentDataPath;
                if (p == null)
                {
                    p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    if (string.IsNullOrEmpty(p)) p = Path.Combine(AppContext.BaseDirectory, "persistent");
                }
                Directory.CreateDirectory(p);
                return p;
            }
            set { persistentDataPath = value; }
        }

        /// <summary>Makes a scene object that behaves as a placeholder (see Placeholders.cs).</summary>
        public static GameObject CreatePlaceholder(string name)
        {
            return Placeholders.CreateSceneObject(name);
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        /// <summary>Live objects in the scene (not templates), in creation order.</summary>
        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed) continue;
                if (go.transformComp.root.go.isAsset) continue;
                yield return go;
            }
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) RunFrame();
        }

        static void RunFrame()
        {
            Time.Advance(FrameTime);
            SceneManagement.SceneManager.Advance();

            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || mb.started || !mb.enabledState) continue;
                mb.started = true;
                Lifecycle.Send(mb, "Start");
            }

            // FixedUpdate and the physics step run exactly once a frame here. Unity runs them zero
            // or more times a frame so that they keep pace with the fixed timestep.
            RunMessage("FixedUpdate");
            Physics.Simulate(Time.fixedDeltaTime);

            RunMessage("Update");
            Coroutines.RunPhase(false);
            Invokes.Run();
            Animator.UpdateAll(Time.deltaTime);
            RunMessage("LateUpdate");

            Action<float> fu = FrameUpdate;
            if (fu != null)
            {
                try { fu(Time.deltaTime); }
                catch (Exception e) { Debug.LogException(e); }
            }

            Coroutines.RunPhase(true);
            RunDestroys();
            if (behaviours.Count > 0 && behaviours.Exists(b => b.destroyed)) behaviours.RemoveAll(b => b.destroyed);
        }

        static void RunMessage(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || !mb.started || !mb.enabledState) continue;
                MethodInfo m = Messages.Find(mb.GetType(), message);
                if (m != null) Lifecycle.Call(mb, m, null);
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            pendingDestroy.Add(obj);
        }

        static void RunDestroys()
        {
            if (pendingDestroy.Count == 0) return;
            Object[] due = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (Object obj in due)
            {
                if (obj.destroyed) continue;
                GameObject go = obj as GameObject;
                if (go != null)
                {
                    DestroyNow(go);
                    continue;
                }
                Component comp = obj as Component;
                if (comp == null)
                {
                    obj.destroyed = true;
                    continue;
                }
                if (comp is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    continue;
                }
                MonoBehaviour mb = comp as MonoBehaviour;
                if (mb != null)
                {
                    Lifecycle.Disable(mb);
                    Coroutines.StopAll(mb);
                    Invokes.Cancel(mb, null);
                    if (mb.awoken) Lifecycle.Send(mb, "OnDestroy");
                }
                comp.destroyed = true;
                comp.go.components.Remove(comp);
            }
        }

        static void DestroyNow(GameObject go)
        {
            List<GameObject> subtree = new List<GameObject>();
            go.transformComp.CollectSubtree(subtree);
            foreach (GameObject g in subtree) Lifecycle.Deactivated(g);
            foreach (GameObject g in subtree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        if (mb.awoken) Lifecycle.Send(mb, "OnDestroy");
                        Invokes.Cancel(mb, null);
                    }
                    c.destroyed = true;
                }
                g.destroyed = true;
            }
            Transform p = go.transformComp.parentT;
            if (p != null) p.children.Remove(go.transformComp);
            objects.RemoveAll(o => o.destroyed);
        }

        internal static void DestroySceneForLoad()
        {
            foreach (GameObject go in SceneObjects())
            {
                if (go.destroyed || go.transformComp.parentT != null || go.dontDestroyOnLoad) continue;
                DestroyNow(go);
            }
        }

        /// <summary>Destroys every object, clears scene, time, pending loads and destroys (for tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transformComp.parentT == null) DestroyNow(go);
            }
            objects.Clear();
            behaviours.Clear();
            pendingDestroy.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Time.Reset();
            SceneManagement.SceneManager.ResetState();
            Resources.ClearCache();
            Random.InitState(0);
            Action r = ResetState;
            if (r != null) r();
        }

        /// <summary>OnApplicationQuit on every live MonoBehaviour.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed) Lifecycle.Send(mb, "OnApplicationQuit");
            }
        }
    }

    /// <summary>Finds message methods (Awake, Update, ...) by name, public or private, through base classes; cached per type.</summary>
    internal static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo Find(Type type, string name)
        {
            Dictionary<string, MethodInfo> map;
            if (!cache.TryGetValue(type, out map))
            {
                map = new Dictionary<string, MethodInfo>();
                cache[type] = map;
            }
            MethodInfo m;
            if (map.TryGetValue(name, out m)) return m;
            m = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(Flags))
                {
                    if (mi.Name == name && mi.GetParameters().Length == 0 && !mi.ContainsGenericParameters) { m = mi; break; }
                }
                if (m != null) break;
            }
            map[name] = m;
            return m;
        }

        /// <summary>For SendMessage/Invoke: a method with no parameter, or one parameter that takes the value.</summary>
        internal static MethodInfo FindWithArg(Type type, string name, object value)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(Flags))
                {
                    if (mi.Name != name || mi.ContainsGenericParameters) continue;
                    ParameterInfo[] ps = mi.GetParameters();
                    if (ps.Length == 0) return mi;
                    if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return mi;
                }
            }
            return null;
        }
    }

    /// <summary>Awake/OnEnable/OnDisable bookkeeping, as Unity does it.</summary>
    internal static class Lifecycle
    {
        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go == null || go.destroyed) return null;
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                Debug.LogError("AddComponent: cannot add " + type.Name);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(go.transformComp is RectTransform)) ReplaceTransform(go);
                return go.transformComp;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first type named by each RequireComponent is added here. Unity also
                // adds the second and third types the attribute can name.
                if (req.m_Type0 != null && go.FindOwn(req.m_Type0) == null) AddComponent(go, req.m_Type0);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return c;
            Placeholders.CreateSerializableFields(mb);
            if (go.isPlaceholder) Placeholders.FillFields(mb);
            EngineHost.behaviours.Add(mb);
            if (go.activeInHierarchy)
            {
                Awake(mb);
                Enable(mb);
            }
            return c;
        }

        static void ReplaceTransform(GameObject go)
        {
            Transform old = go.transformComp;
            RectTransform rt = new RectTransform();
            rt.go = go;
            rt.CopyFrom(old);
            rt.parentT = old.parentT;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            rt.children.AddRange(old.children);
            foreach (Transform c in rt.children) c.parentT = rt;
            go.components[go.components.IndexOf(old)] = rt;
            go.transformComp = rt;
            old.destroyed = true;
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Send(mb, "Awake");
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.enabledState || !mb.enabledFlag || !mb.go.activeInHierarchy) return;
            mb.enabledState = true;
            Send(mb, "OnEnable");
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.enabledState) return;
            mb.enabledState = false;
            Send(mb, "OnDisable");
        }

        internal static void Activated(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                if (!go.activeInHierarchy) return;
                Awake(mb);
                Enable(mb);
            }
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                Disable(mb);
                Coroutines.StopAll(mb);
            }
        }

        internal static void ActivityMayHaveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            List<GameObject> subtree = new List<GameObject>();
            go.transformComp.CollectSubtree(subtree);
            foreach (GameObject g in subtree)
            {
                if (g.activeInHierarchy) Activated(g);
                else Deactivated(g);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.destroyed) return;
            if (mb.enabledFlag)
            {
                if (!mb.go.activeInHierarchy) return;
                Awake(mb);
                Enable(mb);
            }
            else Disable(mb);
        }

        internal static void Send(MonoBehaviour mb, string message)
        {
            MethodInfo m = Messages.Find(mb.GetType(), message);
            if (m == null) return;
            object result = Call(mb, m, null);
            if (message == "Start" && result is System.Collections.IEnumerator && !mb.destroyed && mb.go.activeInHierarchy)
            {
                mb.StartCoroutine((System.Collections.IEnumerator)result);
            }
        }

        internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return null;
        }
    }
}
