// Stand-in for prefab and scene content the game expects from the Unity editor, written for this project.
// How it decides:
// - Resources.Load of a GameObject (prefabs are never on disk here) gives a placeholder template: a hidden
//   object (never active in the scene, like a prefab asset; Instantiate copies it) named after the last path
//   part, carrying the game's MonoBehaviour whose class name equals that name (searched in the loaded
//   assemblies, the Stubs assembly excluded; none if there is no such class). Templates are cached per path.
// - EngineHost.CreatePlaceholder(name) makes an active scene object that is a placeholder; no component is
//   added to it (the start adds what it needs).
// - A placeholder object, and every object made for it (children, copies), answers GetComponent<T>() and
//   GetComponentInChildren<T>() for a component it lacks by adding it to itself (not for abstract classes or
//   interfaces or game classes other game classes derive from: those return the first match or null), GetChild(i) beyond childCount by adding blank children
//   named "Child<n>", and Transform.Find(path) of a missing path by creating the missing objects.
// - When a game MonoBehaviour (not one of the stand-ins) is added to a placeholder, before its Awake, each of its
//   serialized fields that is null or empty is filled. Serialized means: public or [SerializeField], not static,
//   not readonly, not [NonSerialized], not [HideInInspector] (the editor cannot wire hidden fields, so a real
//   prefab leaves them empty). Kinds filled: GameObject (a new child named after the field), a concrete
//   Component type (a new child named after the field carrying that component; Transform/RectTransform: the
//   child's own), and List<>/arrays of those (children named "<field>_<i>"). Abstract or interface element
//   types are skipped. Filling goes at most MaxDepth levels of objects below the first placeholder, which
//   stops cycles (A holds a B that holds an A ...).
// - A Rigidbody field gets the object's own Rigidbody (a body moves the object it is on; the prefab's script
//   drives its own root, e.g. a bullet), not a child's.
// - Fields src reaches through their parent (Held below) are filled inside a holder child of their own; buttons
//   inside a sub-panel their script switches (Within below) are filled inside that sub-panel's object.
// - List/array count: ListCount (3) children, except where src needs another count (ListCounts below):
//   LevelConclusionPanel.killListToggles is indexed by kill count (up to 8 kept); SelectLevelPanel.levelItems
//   pairs item i with chapter level i and each chapter has 8 levels. 3 covers the other lists src indexes:
//   WeaponPanel.gunInfoItems (row i shows GunInfoType i+1, which has 3 values), SelectLevelPanel.toggles
//   (3 chapters), the toggles/missionDescList rows of level targets and EquipWeaponPanel.equipGunItems.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        const int MaxDepth = 4;
        const int ListCount = 3;

        static readonly Dictionary<string, int> ListCounts = new Dictionary<string, int>
        {
            { "LevelConclusionPanel.killListToggles", 8 },
            { "SelectLevelPanel.levelItems", 8 },
        };

        // Fields src reaches through their parent (x.transform.parent.gameObject.SetActive ...): in the prefab they sit
        // in a holder of their own (a price block, a button, a count-down frame), so they get one, "<field>Holder".
        static readonly HashSet<string> Held = new HashSet<string>
        {
            "WeaponPanel.priceImage", "LevelInfoGunCTItem.changeBtnText",
            "GameUIPanel.gameCountDownText", "GameUIPanel.levelEndCountDownText",
        };

        // Buttons that sit inside one of the sub-panels their script switches on one at a time (a bounty slot shows
        // its mission, its lock or its cooldown): in the prefab they hide with it, so they are made inside it.
        static readonly Dictionary<string, string> Within = new Dictionary<string, string>
        {
            { "RewardMissionItem.refreshMissionBtn", "MissionInfo" }, { "RewardMissionItem.getRewardBtn", "MissionInfo" },
            { "RewardMissionItem.getNewMissionBtn", "MissionAccomplishInfo" },
        };

        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        static readonly Dictionary<Type, bool> derivedCache = new Dictionary<Type, bool>();

        internal static bool CanAdd(Type t)
        {
            return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && !IsGameBaseClass(t);
        }

        /// <summary>
        /// A game class that other game classes derive from (a hit part base, a panel base): the object would carry one
        /// of the derived kinds and a blank placeholder cannot know which, so asking for it finds nothing.
        /// </summary>
        static bool IsGameBaseClass(Type t)
        {
            bool derived;
            if (t.Assembly == typeof(Placeholders).Assembly) return false;
            if (!derivedCache.TryGetValue(t, out derived))
            {
                derived = Array.Exists(t.Assembly.GetTypes(), x => x.BaseType == t);
                derivedCache[t] = derived;
            }
            return derived;
        }

        internal static GameObject LoadTemplate(string path)
        {
            string last = path.Substring(path.LastIndexOf('/') + 1);
            GameObject go = new GameObject(last);
            go.isAsset = true;
            go.isPlaceholder = true;
            Lifecycle.AddComponent(go, typeof(RectTransform)); // UI prefabs carry RectTransforms; a Transform swapped later would orphan the fields that hold it
            Type t = FindGameType(last);
            if (t != null) go.AddComponent(t);
            return go;
        }

        internal static GameObject CreateSceneObject(string name)
        {
            GameObject go = new GameObject(name);
            go.isPlaceholder = true;
            Lifecycle.AddComponent(go, typeof(RectTransform)); // UI prefabs carry RectTransforms; a Transform swapped later would orphan the fields that hold it
            return go;
        }

        static Type FindGameType(string name)
        {
            Type found;
            if (typeCache.TryGetValue(name, out found)) return found;
            Assembly entry = Assembly.GetEntryAssembly();
            if (entry != null)
            {
                foreach (AssemblyName an in entry.GetReferencedAssemblies())
                {
                    try { Assembly.Load(an); }
                    catch (Exception) { }
                }
            }
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a == typeof(Placeholders).Assembly) continue;
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t != null && t.Name == name && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition)
                    {
                        found = t;
                        break;
                    }
                }
                if (found != null) break;
            }
            typeCache[name] = found;
            return found;
        }

        internal static Transform NewChild(Transform parent, string name)
        {
            GameObject child = new GameObject(name);
            child.isPlaceholder = true;
            Lifecycle.AddComponent(child, typeof(RectTransform)); // UI prefabs carry RectTransforms; a Transform swapped later would orphan the fields that hold it
            child.placeholderDepth = parent.go.placeholderDepth + 1;
            child.transformComp.parentT = parent;
            parent.children.Add(child.transformComp);
            return child.transformComp;
        }

        internal static void EnsureChildCount(Transform t, int count)
        {
            while (t.children.Count < count) NewChild(t, "Child" + t.children.Count);
        }

        internal static void FillFields(MonoBehaviour mb)
        {
            Type type = mb.GetType();
            if (type.Assembly == typeof(Placeholders).Assembly) return;
            if (mb.go.placeholderDepth >= MaxDepth) return;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                if (t.Assembly == typeof(Placeholders).Assembly) break;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f)) continue;
                    try { FillField(mb, f); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
        }

#pragma warning disable SYSLIB0050
        /// <summary>
        /// As Unity's serializer does for every script, a null serialized field of a [Serializable] plain class
        /// (an event, a settings block) gets a new instance before Awake.
        /// </summary>
        internal static void CreateSerializableFields(MonoBehaviour mb)
        {
            for (Type t = mb.GetType(); t != null && t.Assembly != typeof(Placeholders).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (!IsSerialized(f) || !ft.IsClass || ft.IsAbstract || typeof(Object).IsAssignableFrom(ft) || !ft.IsSerializable
                        || ft == typeof(string) || ft.IsArray || ft.IsGenericType || ft.GetConstructor(Type.EmptyTypes) == null) continue;
                    if (f.GetValue(mb) == null) f.SetValue(mb, Activator.CreateInstance(ft));
                }
            }
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (f.IsDefined(typeof(HideInInspector), true)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }
#pragma warning restore SYSLIB0050

        static bool Fillable(Type t)
        {
            return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface);
        }

        static void FillField(MonoBehaviour mb, FieldInfo f)
        {
            Type ft = f.FieldType;
            object value = f.GetValue(mb);
            if (Fillable(ft))
            {
                if (value is Object && !Object.IsNull((Object)value)) return;
                if (ft == typeof(Rigidbody))
                {
                    f.SetValue(mb, mb.gameObject.GetComponent<Rigidbody>());
                    return;
                }
                string key = f.DeclaringType.Name + "." + f.Name;
                Transform parent = Held.Contains(key) ? NewChild(mb.transform, f.Name + "Holder")
                    : Within.TryGetValue(key, out string panel) ? ((GameObject)f.DeclaringType.GetField(panel).GetValue(mb)).transform
                    : mb.transform;
                f.SetValue(mb, Make(parent, f.Name, ft));
                return;
            }
            Type element = null;
            if (ft.IsArray && ft.GetArrayRank() == 1) element = ft.GetElementType();
            else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) element = ft.GetGenericArguments()[0];
            if (element == null || !Fillable(element)) return;
            if (value != null && ((IList)value).Count > 0) return;
            int count;
            if (!ListCounts.TryGetValue(f.DeclaringType.Name + "." + f.Name, out count)) count = ListCount;
            IList list;
            if (ft.IsArray) list = Array.CreateInstance(element, count);
            else list = (IList)(value ?? Activator.CreateInstance(ft));
            for (int i = 0; i < count; i++)
            {
                object item = Make(mb.transform, f.Name + "_" + i, element);
                if (ft.IsArray) list[i] = item;
                else list.Add(item);
            }
            f.SetValue(mb, list);
        }

        static object Make(Transform parent, string name, Type type)
        {
            Transform child = NewChild(parent, name);
            if (type == typeof(GameObject)) return child.go;
            return child.go.AddComponent(type);
        }
    }
}
