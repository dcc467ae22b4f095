// Stand-in for the copying done by the Unity engine's Object.Instantiate, written for this project.
// What it really does: copies a GameObject with its whole child tree and every component. All instance fields
// of each component (private too, through the class hierarchy) are copied: references to objects or components
// inside the copied tree point to their copies; arrays and List<> are new lists whose elements follow the same
// rules; [Serializable] plain classes and structs are copied field by field; other collections
// (dictionaries, sets, queues) keep the fresh value the copy got from its own field initialisers, as Unity
// does not serialize them; any other reference is shared. The copy is named "<name>(Clone)", is never a
// template, and then gets Awake/OnEnable like a new object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        sealed class RefEq : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
        }

        internal static GameObject Clone(GameObject srcGo)
        {
            if (Object.IsNull(srcGo)) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<object, object> map = new Dictionary<object, object>(new RefEq());

            List<GameObject> sources = new List<GameObject>();
            srcGo.transformComp.CollectSubtree(sources);
            foreach (GameObject s in sources)
            {
                GameObject c = new GameObject(s.name);
                c.layer = s.layer;
                c.tag = s.tag;
                c.selfActive = s.selfActive;
                c.isPlaceholder = s.isPlaceholder;
                c.placeholderDepth = s.placeholderDepth;
                if (s.transformComp is RectTransform)
                {
                    Lifecycle.AddComponent(c, typeof(RectTransform));
                    ((RectTransform)c.transformComp).sizeDelta = ((RectTransform)s.transformComp).sizeDelta;
                }
                c.transformComp.CopyFrom(s.transformComp);
                map[s] = c;
                map[s.transformComp] = c.transformComp;
                if (s != srcGo)
                {
                    Transform p = (Transform)map[s.transformComp.parentT];
                    c.transformComp.parentT = p;
                    p.children.Add(c.transformComp);
                }
            }
            // Components first (so references between them can be remapped), then their fields.
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            foreach (GameObject s in sources)
            {
                GameObject c = (GameObject)map[s];
                foreach (Component sc in s.components)
                {
                    if (sc is Transform || sc.destroyed) continue;
                    Component cc = (Component)Activator.CreateInstance(sc.GetType(), true);
                    cc.go = c;
                    c.components.Add(cc);
                    map[sc] = cc;
                    pairs.Add(new KeyValuePair<Component, Component>(sc, cc));
                }
            }
            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                Type stop = p.Key is MonoBehaviour ? typeof(MonoBehaviour) : p.Key is Behaviour ? typeof(Behaviour) : typeof(Component);
                CopyFields(p.Key, p.Value, p.Key.GetType(), stop, map);
                Behaviour sb = p.Key as Behaviour;
                if (sb != null) ((Behaviour)p.Value).enabledFlag = sb.enabledFlag;
            }

            GameObject root = (GameObject)map[srcGo];
            root.name = srcGo.name + "(Clone)";

            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                MonoBehaviour mb = p.Value as MonoBehaviour;
                if (mb != null) EngineHost.behaviours.Add(mb);
            }
            foreach (GameObject s in sources)
            {
                GameObject c = (GameObject)map[s];
                if (!c.destroyed && c.activeInHierarchy) Lifecycle.Activated(c);
            }
            return root;
        }

        static void CopyFields(object src, object dst, Type type, Type stop, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsLiteral) continue;
                    object v = f.GetValue(src);
                    if (v != null && KeepOwn(v.GetType())) continue;
                    f.SetValue(dst, CopyValue(v, map));
                }
            }
        }

        // Collections Unity does not serialize: the copy keeps what its own initialisers made.
        static bool KeepOwn(Type t)
        {
            if (t.IsArray || !t.IsGenericType) return false;
            Type g = t.GetGenericTypeDefinition();
            return g == typeof(Dictionary<,>) || g == typeof(HashSet<>) || g == typeof(Queue<>) || g == typeof(Stack<>);
        }

        static bool IsSerializableType(Type t)
        {
#pragma warning disable SYSLIB0050
            return (t.Attributes & TypeAttributes.Serializable) != 0;
#pragma warning restore SYSLIB0050
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
            Object uo = v as Object;
            if (!ReferenceEquals(uo, null))
            {
                object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : v;
            }
            if (t.IsValueType)
            {
                if (!IsSerializableType(t) || t.Namespace == "System") return v;
                object box = RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, box, t, null, map);
                return box;
            }
            object done;
            if (map.TryGetValue(v, out done)) return done;
            if (t.IsArray)
            {
                Array a = (Array)v;
                if (a.Rank != 1) return v;
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = copy;
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                map[v] = list;
                foreach (object e in (IList)v) list.Add(CopyValue(e, map));
                return list;
            }
            if (IsSerializableType(t) && t.Namespace != "System" && !(v is IEnumerable))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = copy;
                CopyFields(v, copy, t, null, map);
                return copy;
            }
            return v;
        }
    }
}
