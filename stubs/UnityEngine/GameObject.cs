// Stand-in for the Unity engine's GameObject, written for this project.
// What it really does: holds a Transform and a list of components; tags, layer, SetActive with
// OnEnable/OnDisable on the whole subtree, AddComponent (RequireComponent honoured, Awake/OnEnable run as in
// Unity), GetComponent* by assignability, SendMessage by reflection, and GameObject.Find / FindGameObjectWithTag
// over active scene objects. Objects marked as placeholders add what they are asked for (see Placeholders.cs).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComp;
        internal bool selfActive = true;
        internal bool isAsset;              // hidden template (a loaded prefab asset): never active in the scene
        internal bool isPlaceholder;        // adds missing components/children when asked (Placeholders.cs)
        internal int placeholderDepth;
        internal bool dontDestroyOnLoad;
        string tagName = "Untagged";

        /// <summary>
        /// Any int is stored here. Unity accepts only layers 0 to 31 and reports an error for
        /// others.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transformComp = new Transform();
            transformComp.go = this;
            components.Add(transformComp);
            EngineHost.Register(this);
        }

        public Transform transform { get { return transformComp; } }

        public GameObject gameObject { get { return this; } }

        public string tag
        {
            get { return tagName; }
            // Any string is accepted here, and null is stored as Untagged. Unity reports an error
            // for a tag that is not defined in its tag manager, and so do CompareTag and
            // FindGameObjectWithTag.
            set { tagName = value ?? "Untagged"; }
        }

        public bool CompareTag(string tag)
        {
            return tagName == tag;
        }

        public bool activeSelf { get { return selfActive; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = transformComp; t != null; t = t.parentT)
                {
                    if (!t.go.selfActive || t.go.isAsset) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (selfActive == value || destroyed) return;
            List<GameObject> subtree = new List<GameObject>();
            transformComp.CollectSubtree(subtree);
            bool[] before = new bool[subtree.Count];
            for (int i = 0; i < subtree.Count; i++) before[i] = subtree[i].activeInHierarchy;
            selfActive = value;
            for (int i = 0; i < subtree.Count; i++)
            {
                GameObject go = subtree[i];
                if (go.destroyed) continue;
                bool now = go.activeInHierarchy;
                if (now == before[i]) continue;
                if (now) Lifecycle.Activated(go);
                else Lifecycle.Deactivated(go);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Lifecycle.AddComponent(this, componentType);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            Component found = FindOwn(type);
            if (found == null && isPlaceholder && Placeholders.CanAdd(type)) found = AddComponent(type);
            return found;
        }

        internal Component FindOwn(Type type)
        {
            for (int i = 0; i < components.Count; i++)
            {
                Component c = components[i];
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            List<T> list = new List<T>();
            CollectInChildren(transformComp, false, list, true);
            if (list.Count > 0) return list[0];
            if (isPlaceholder && Placeholders.CanAdd(typeof(T))) return (T)(object)AddComponent(typeof(T));
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(transformComp, includeInactive, list, false);
            return list.ToArray();
        }

        // Depth first, self first. Activity is judged from this object down (so it also works on templates).
        static bool CollectInChildren<T>(Transform t, bool includeInactive, List<T> list, bool firstOnly)
        {
            if (!includeInactive && !t.go.selfActive) return false;
            foreach (Component c in t.go.components)
            {
                if (!c.destroyed && c is T)
                {
                    list.Add((T)(object)c);
                    if (firstOnly) return true;
                }
            }
            foreach (Transform child in t.children.ToArray())
            {
                if (child.go.destroyed) continue;
                if (CollectInChildren(child, includeInactive, list, firstOnly) && firstOnly) return true;
            }
            return false;
        }

        /// <summary>
        /// This stub also searches inactive objects. Unity's parameterless GetComponentInParent
        /// returns only components on active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transformComp; t != null; t = t.parentT)
            {
                foreach (Component c in t.go.components)
                {
                    if (!c.destroyed && c is T) return (T)(object)c;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                MethodInfo m = Messages.FindWithArg(mb.GetType(), methodName, value);
                if (m == null) continue;
                received = true;
                Lifecycle.Call(mb, m, m.GetParameters().Length == 0 ? null : new object[] { value });
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            // A leading slash leaves an empty first part, which must match a parent's name. So
            // "/Hand" does not find a root object named Hand here, although Unity returns it.
            string[] parts = name.Split('/');
            string last = parts[parts.Length - 1];
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (go.name != last || !go.activeInHierarchy) continue;
                Transform t = go.transformComp;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0; i--)
                {
                    t = t.parentT;
                    if (t == null || t.go.name != parts[i]) { ok = false; break; }
                }
                if (ok) return go;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (go.tagName == tag && go.activeInHierarchy) return go;
            }
            return null;
        }
    }
}
