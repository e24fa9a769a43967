// Stand-in for the Unity engine: GameObject, the holder of components in the object tree.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>An object of the scene: a name, an active flag, a Transform and components.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true, keptOnLoad, inScene;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool placeInScene)
        {
            this.name = name;
            var t = new Transform();
            t.owner = this;
            components.Add(t);
            if (placeInScene) Engine.AddRoot(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeFlag; } }
        public bool activeInHierarchy { get { return activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public Collider collider { get { return GetComponent<Collider>(); } }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool was = activeInHierarchy;
            activeFlag = value;
            if (inScene && was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        public Component AddComponent(Type type)
        {
            Component c = AddComponentNoLifecycle(type);
            if (inScene && activeInHierarchy) Engine.Awaken(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        internal Component AddComponentNoLifecycle(Type type)
        {
            if (type == typeof(Transform)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            return c;
        }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeFlag) return;
            found.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform.children) Collect(child.gameObject, includeInactive, found);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        /// <summary>Calls the named method on every script of this object that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = Engine.FindMethod(c.GetType(), methodName, 1) ?? Engine.FindMethod(c.GetType(), methodName, 0);
                if (m == null) continue;
                // Unlike Unity, which by default logs an error when no component has the method, a
                // message nobody receives passes silently here.
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        /// <summary>Finds an active object by name, or by a path from a root ("Root/Child").</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                foreach (GameObject root in Engine.Roots())
                    if (root.name == path.Substring(0, slash) && root.activeFlag)
                    {
                        Transform t = root.transform.Find(path.Substring(slash + 1));
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return Engine.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }
}
