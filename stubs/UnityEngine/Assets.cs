// Stand-in for the Unity engine's assets and Resources loading, written for this project.
// What it really does: Resources.Load reads files under EngineHost.ResourcesPath by path without extension:
// TextAsset from any file with that name (missing -> null); ScriptableObject subclasses are
// created with their field defaults and, when <path>.json exists, filled from it (Newtonsoft PopulateObject);
// GameObjects become placeholder templates (Placeholders.cs); Sprites are blank objects named after the path.
// Materials keep nothing (nothing is drawn). Loaded assets are cached per path and type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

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

        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
    }

    public class RenderTexture : Texture
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public void SetFloat(string name, float value) { }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            Object cached;
            if (cache.TryGetValue(key, out cached) && cached) return cached;
            Object loaded = LoadUncached(path, systemTypeInstance);
            if (loaded != null) cache[key] = loaded;
            return loaded;
        }

        static Object LoadUncached(string path, Type type)
        {
            string last = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(TextAsset))
            {
                string file = FindFile(path);
                if (file == null) return null;
                TextAsset ta = new TextAsset(File.ReadAllBytes(file));
                ta.name = last;
                return ta;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
                so.name = last;
                string json = Path.Combine(EngineHost.ResourcesPath, path + ".json");
                if (File.Exists(json)) Newtonsoft.Json.JsonConvert.PopulateObject(File.ReadAllText(json), so);
                return so;
            }
            if (type == typeof(GameObject))
            {
                return Placeholders.LoadTemplate(path);
            }
            Object blank = (Object)Activator.CreateInstance(type, true);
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
