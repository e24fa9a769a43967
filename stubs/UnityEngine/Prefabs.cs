// Stand-in for the Unity engine's prefabs and the editor's wiring: builds a prefab from its JSON, copies
// object trees (Instantiate) with their serialized field values, and wires still-null serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    /// <summary>Prefab JSON: { "name", "active", "components": { "Type": { "field": value } }, "children": [ ... ] }.
    /// A field of an engine-object type takes a path inside the prefab ("Panel/OK"), a list of paths for a list.</summary>
    public static class Prefabs
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };

        /// <summary>A type of any loaded assembly by its name.</summary>
        public static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type found)) return found;
            if (types.Count == 0 && Assembly.GetEntryAssembly() != null)
                foreach (AssemblyName referenced in Assembly.GetEntryAssembly().GetReferencedAssemblies()) Assembly.Load(referenced);
            // A full name anywhere first, so a nested type of a system assembly ("Tables") does not win.
            var all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a =>
            {
                try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
            }).ToArray();
            found = all.FirstOrDefault(t => t.FullName == name) ?? all.FirstOrDefault(t => t.Name == name);
            return types[name] = found;
        }

        /// <summary>Builds a prefab (an object tree outside the scene) from its JSON text.</summary>
        public static GameObject FromJson(string name, string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
            {
                var refs = new List<Action<GameObject>>();
                GameObject root = Build(doc.RootElement, name, refs);
                foreach (Action<GameObject> resolve in refs) resolve(root);
                return root;
            }
        }

        static GameObject Build(JsonElement node, string name, List<Action<GameObject>> refs)
        {
            var go = new GameObject(node.TryGetProperty("name", out JsonElement n) ? n.GetString() : name, false);
            if (node.TryGetProperty("active", out JsonElement a)) go.activeFlag = a.GetBoolean();
            if (node.TryGetProperty("components", out JsonElement comps))
                foreach (JsonProperty cp in comps.EnumerateObject())
                {
                    Type t = FindType(cp.Name) ?? throw new Exception("prefab " + name + ": no component type " + cp.Name);
                    Component c = go.GetComponent(t) ?? go.AddComponentNoLifecycle(t);
                    foreach (JsonProperty fp in cp.Value.EnumerateObject()) SetField(c, fp, refs);
                }
            if (node.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement child in children.EnumerateArray())
                    Build(child, "GameObject", refs).transform.SetParent(go.transform);
            return go;
        }

        static void SetField(Component c, JsonProperty fp, List<Action<GameObject>> refs)
        {
            FieldInfo f = Fields(c.GetType()).FirstOrDefault(x => x.Name == fp.Name);
            PropertyInfo p = f == null ? c.GetType().GetProperty(fp.Name) : null;
            Type ft = f?.FieldType ?? p?.PropertyType ?? throw new Exception(c.GetType().Name + " has no field " + fp.Name);
            Action<object> set = v => { if (f != null) f.SetValue(c, v); else p.SetValue(c, v); };
            Type element = ElementType(ft);
            if (typeof(Object).IsAssignableFrom(ft))
            {
                string path = fp.Value.GetString();
                refs.Add(root => set(Resolve(c.gameObject, path, ft)));
            }
            else if (element != null && typeof(Object).IsAssignableFrom(element))
            {
                string[] paths = fp.Value.EnumerateArray().Select(e => e.GetString()).ToArray();
                refs.Add(root =>
                {
                    IList list = ft.IsArray ? Array.CreateInstance(element, paths.Length) : (IList)Activator.CreateInstance(ft);
                    for (int i = 0; i < paths.Length; i++)
                        if (ft.IsArray) list[i] = Resolve(c.gameObject, paths[i], element); else list.Add(Resolve(c.gameObject, paths[i], element));
                    set(list);
                });
            }
            else set(fp.Value.Deserialize(ft, options));
        }

        /// <summary>An object of the prefab by its path from the component's object, or from the prefab's root.</summary>
        static Object Resolve(GameObject from, string path, Type type)
        {
            if (string.IsNullOrEmpty(path)) return null;
            Transform t = path == "." ? from.transform : from.transform.Find(path) ?? from.transform.root.Find(path);
            if (t == null) throw new Exception("prefab object " + from.name + ": no child " + path);
            if (type == typeof(GameObject)) return t.gameObject;
            return t.gameObject.GetComponent(type) ?? t.gameObject.AddComponentNoLifecycle(type);
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        /// <summary>The fields Unity serializes: public or [SerializeField], not static, not [NonSerialized].</summary>
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly) yield return f;
        }

        static bool Copyable(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
            Type e = ElementType(t);
            if (e != null) return Copyable(e);
            return t.IsDefined(typeof(SerializableAttribute)) && !typeof(IEnumerable).IsAssignableFrom(t);
        }

        /// <summary>Copies an object tree into the scene, with its serialized field values; references inside the
        /// tree point at the copies. Then wires still-null fields and runs Awake/OnEnable.</summary>
        internal static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                // Every instance field is copied by reference, including private non-serialized
                // ones, so a list or class object held by the original is shared with the clone.
                // Unity's Instantiate copies only serialized fields and gives the clone its own
                // copies of them.
                foreach (FieldInfo f in so.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) f.SetValue(copy, f.GetValue(so));
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = CopyTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform))
                    foreach (FieldInfo f in Fields(from.GetType()))
                        if (Copyable(f.FieldType)) f.SetValue(pair.Value, Remap(f.GetValue(from), map));
            // Unity leaves an unassigned serialized reference null at runtime. Here Wire fills
            // each such GameObject or component field with a child found or made under the field's
            // name, so a null check on those fields gives a different result than in Unity.
            Wire(clone, 0);
            Engine.AddRoot(clone);
            Engine.MoveIntoScene(clone, true);
            return original is GameObject ? (Object)clone : map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, false) { activeFlag = source.activeFlag, tag = source.tag, layer = source.layer };
            map[source] = go;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
                if (!(c is Transform))
                {
                    Component copy = go.AddComponentNoLifecycle(c.GetType());
                    if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                    map[c] = copy;
                }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, map).transform.SetParent(go.transform);
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return o != null && map.TryGetValue(o, out Object m) ? m : value;
            if (value is Array arr)
            {
                Array copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        /// <summary>What the inspector would have wired: every still-null serialized field of a GameObject or
        /// Component type gets the child named after the field (made if missing), holding that component.</summary>
        public static void Wire(GameObject go, int depth)
        {
            if (depth > 3) return;
            var madeHere = new List<Transform>();
            foreach (Component c in go.components.ToArray())
            {
                if (c is Transform) continue;
                foreach (FieldInfo f in Fields(c.GetType()))
                {
                    Type ft = f.FieldType;
                    if (f.DeclaringType.Assembly == typeof(Object).Assembly || f.IsDefined(typeof(HideInInspector))) continue;
                    if (!(ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract))) continue;
                    if (f.GetValue(c) is Object current && current != null) continue;
                    Transform child = FindDescendant(c.transform, f.Name);
                    bool made = child == null;
                    if (made)
                    {
                        child = new GameObject(f.Name, false).transform;
                        child.SetParent(c.transform);
                        madeHere.Add(child);
                    }
                    Object value = ft == typeof(GameObject) ? (Object)child.gameObject
                        : child.gameObject.GetComponent(ft) ?? child.gameObject.AddComponentNoLifecycle(ft);
                    f.SetValue(c, value);
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Wire(child.gameObject, madeHere.Contains(child) ? depth + 1 : depth);
        }

        static Transform FindDescendant(Transform t, string name)
        {
            foreach (Transform c in t.children) if (c.name == name) return c;
            foreach (Transform c in t.children)
            {
                Transform found = FindDescendant(c, name);
                if (found != null) return found;
            }
            return null;
        }
    }
}
