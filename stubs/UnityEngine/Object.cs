// Stand-in for the Unity engine (UnityEngine.Object, Component, Behaviour, MonoBehaviour, ScriptableObject
// and the serialization attributes): only what the game's scripts use. The lifecycle is run by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

    /// <summary>Base of everything the engine holds; compares equal to null once destroyed, as Unity does.</summary>
    public class Object
    {
        string objName;
        internal bool destroyed;
        public virtual string name { get { return objName; } set { objName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && destroyed); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Unity writes the namespace-qualified type name for its own types, as in "Cube
        /// (UnityEngine.GameObject)"; this stub always uses the short type name.
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static Object Instantiate(Object original) { return Prefabs.Instantiate(original); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Prefabs.Instantiate(original);
            Transform t = copy is GameObject g ? g.transform : (copy as Component)?.transform;
            // The copy is moved only after Prefabs.Instantiate has returned, by which point it has
            // already called Engine.MoveIntoScene on the copy; Unity places the copy at the given
            // position and rotation before any of its scripts' Awake runs.
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Prefabs.Instantiate(original); }

        public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keptOnLoad = true;
        }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) found.Add(c);
            }
            return found.ToArray();
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
    }

    /// <summary>A part of a GameObject.</summary>
    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner?.transform; } }
        public override string name { get { return owner?.name; } set { if (owner != null) owner.name = value; } }
        public Collider collider { get { return GetComponent<Collider>(); } }

        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
        public void SendMessage(string methodName, object value = null) { owner.SendMessage(methodName, value); }
    }

    /// <summary>A component that can be switched on and off.</summary>
    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (owner != null && owner.activeInHierarchy && owner.inScene) Engine.SetEnabled(this, value);
            }
        }
    }

    /// <summary>A script: its Awake/OnEnable/Start/Update/OnGUI/OnDisable/OnDestroy are called by the engine loop.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Engine.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(string methodName) { foreach (Coroutine c in coroutines.Where(c => c.methodName == methodName)) c.done = true; }
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in coroutines.Where(c => c.root == routine)) c.done = true; }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
    }

    /// <summary>A data asset; Resources.Load reads its public fields from a .asset JSON file.</summary>
    public class ScriptableObject : Object { }
}
