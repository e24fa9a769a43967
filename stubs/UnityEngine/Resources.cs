// Stand-in for the Unity engine: Resources.Load reads src/Resources (text assets, prefab JSON, .asset JSON)
// and gives blank placeholders for art. Also TextAsset and the blank art types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public byte[] bytes { get; internal set; }
    }
    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture { }
    public class Material : Object { public Color color = Color.white; public Texture mainTexture; }
    public class AudioClip : Object { }
    public class Sprite : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static void ClearCache() { cache.Clear(); }

        public static Object Load(string path) { return Load(path, null); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>.txt/.json/.csv/.bytes give a TextAsset, .prefab a prefab, .asset a ScriptableObject; art that
        /// has no file gives a blank placeholder named after the path; anything else missing gives null.</summary>
        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type?.Name;
            if (cache.TryGetValue(key, out Object hit) && hit != null) return hit;
            string file = Path.Combine(Application.dataPath, "Resources", path);
            Object found = null;
            foreach (string ext in new[] { ".txt", ".json", ".csv", ".bytes" })
                if ((type == null || type == typeof(TextAsset) || type == typeof(Object)) && File.Exists(file + ext))
                {
                    byte[] bytes = File.ReadAllBytes(file + ext);
                    found = new TextAsset { name = Path.GetFileName(path), bytes = bytes, text = Encoding.UTF8.GetString(bytes) };
                    break;
                }
            if (found == null && File.Exists(file + ".prefab") && (type == null || type == typeof(GameObject) || type == typeof(Object)))
                found = Prefabs.FromJson(Path.GetFileName(path), File.ReadAllText(file + ".prefab"));
            if (found == null && File.Exists(file + ".asset")) found = LoadAsset(path, File.ReadAllText(file + ".asset"));
            // A missing file gives null in Unity's Resources.Load. Here any requested type other
            // than TextAsset, Object or a ScriptableObject, such as Texture2D, Sprite, AudioClip
            // or a component, gets a blank placeholder named after the path instead. A texture
            // placeholder has zero width and height, and the placeholder is cached like a real
            // asset.
            if (found == null && type != null && type != typeof(TextAsset) && !typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(Object))
                found = Placeholder(path, type);
            if (found != null && type != null && !type.IsInstanceOfType(found)) found = null;
            return cache[key] = found;
        }

        static Object LoadAsset(string path, string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                string typeName = doc.RootElement.TryGetProperty("$type", out JsonElement t) ? t.GetString() : Path.GetFileName(path);
                Type type = Prefabs.FindType(typeName);
                var asset = (ScriptableObject)Activator.CreateInstance(type, true);
                asset.name = Path.GetFileName(path);
                var options = new JsonSerializerOptions { IncludeFields = true, Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() } };
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                {
                    FieldInfo f = type.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (f != null) f.SetValue(asset, p.Value.Deserialize(f.FieldType, options));
                }
                return asset;
            }
        }

        /// <summary>Blank art: a component on an object outside the scene, or a plain object, named after the path.</summary>
        static Object Placeholder(string path, Type type)
        {
            if (type == typeof(GameObject)) return new GameObject(path, false);
            if (typeof(Component).IsAssignableFrom(type)) return new GameObject(path, false).AddComponentNoLifecycle(type);
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = path;
            return o;
        }
    }
}
