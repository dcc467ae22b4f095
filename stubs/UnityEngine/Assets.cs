// Stand-in for the Unity engine's assets and Resources loading, written for this project.
// What it really does: Resources.Load reads files under EngineHost.ResourcesPath by path without extension:
// TextAsset from any file with that name (text and bytes; missing -> null); ScriptableObject subclasses are
// created with their field defaults and, when <path>.json exists, filled from it (Newtonsoft PopulateObject);
// GameObjects become placeholder templates (Placeholders.cs); Sprite/Texture/Material/... are blank objects
// named after the path. Loaded assets are cached per path and type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset(string text)
        {
            data = Encoding.UTF8.GetBytes(text ?? "");
        }

        internal TextAsset(byte[] bytes)
        {
            data = bytes;
        }

        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }

        public byte[] bytes { get { return data; } }

        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
        public virtual int width { get { return 0; } set { } }
        public virtual int height { get { return 0; } set { } }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material() { }

        public Material(Material source)
        {
            if (source != null) foreach (KeyValuePair<string, float> kv in source.floats) floats[kv.Key] = kv.Value;
        }

        public void SetFloat(string name, float value) { floats[name] = value; }

        public float GetFloat(string name)
        {
            float v;
            return floats.TryGetValue(name, out v) ? v : 0f;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            string key = systemTypeInstance.FullName + ":" + path;
            Object cached;
            if (cache.TryGetValue(key, out cached) && cached) return cached;
            Object loaded = LoadUncached(path, systemTypeInstance);
            if (loaded != null) cache[key] = loaded;
            return loaded;
        }

        static Object LoadUncached(string path, Type type)
        {
            string file = FindFile(path);
            string last = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(TextAsset) || (type == typeof(Object) && file != null))
            {
                if (file == null) return null;
                TextAsset ta = new TextAsset(File.ReadAllBytes(file));
                ta.name = last;
                return ta;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                ScriptableObject so = ScriptableObject.CreateInstance(type);
                so.name = last;
                string json = Path.Combine(EngineHost.ResourcesPath, path + ".json");
                if (File.Exists(json)) Newtonsoft.Json.JsonConvert.PopulateObject(File.ReadAllText(json), so);
                return so;
            }
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                return Placeholders.LoadTemplate(path);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = (GameObject)Load(path, typeof(GameObject));
                return go != null ? go.GetComponent(type) : null;
            }
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            Object blank;
            if (type == typeof(Texture2D)) blank = new Texture2D(0, 0);
            else if (type == typeof(RenderTexture)) blank = new RenderTexture(0, 0, 0);
            else blank = (Object)Activator.CreateInstance(type, true);
            blank.name = last;
            return blank;
        }

        static string FindFile(string path)
        {
            string full = Path.Combine(EngineHost.ResourcesPath, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(full);
            foreach (string f in Directory.GetFiles(dir, name + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta")) return f;
            }
            return null;
        }

        internal static void ClearCache()
        {
            cache.Clear();
        }
    }
}
