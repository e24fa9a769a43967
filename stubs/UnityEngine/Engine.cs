// Stand-in for the Unity engine's player loop: the scene's roots, the frame loop with Unity's lifecycle
// calls, coroutines, deferred Destroy and LoadLevel. The host example and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>A running coroutine: a stack of enumerators (nested yields) and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int startFrame;
        internal float resumeAt;
        internal Coroutine waitFor;
        internal AsyncOperation waitOp;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>The frame loop. Time advances by <see cref="FrameStep"/> seconds a frame.</summary>
    public static class Engine
    {
        /// <summary>
        /// Game time moves by this fixed 0.05 seconds a frame whatever the wall clock does, unlike
        /// Unity, so a WaitForSeconds(0.12) begun at time 0.05 resumes in the frame at 0.20, the
        /// first whose time reaches 0.17.
        /// </summary>
        public const float FrameStep = 0.05f;
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static object pendingLevel;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); go.inScene = true; }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }
        internal static IEnumerable<GameObject> Roots() { return roots.ToArray(); }

        /// <summary>Every object of the scene, depth first.</summary>
        public static List<GameObject> AllObjects()
        {
            var all = new List<GameObject>();
            foreach (GameObject r in roots.ToArray()) AddTree(r, all);
            return all;
        }
        static void AddTree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform c in go.transform.children.ToArray()) AddTree(c.gameObject, all);
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            string key = type.FullName + "." + name + "/" + parameterCount;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a lifecycle method if the script has it; an exception is logged and the loop goes on, as in Unity.</summary>
        internal static void Call(Component c, string method)
        {
            MethodInfo m = FindMethod(c.GetType(), method, 0);
            if (m == null) return;
            try { object r = m.Invoke(c, null); if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable");
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b is MonoBehaviour mb && mb.awoken) Call(mb, value ? "OnEnable" : "OnDisable");
        }

        /// <summary>Runs Awake/OnEnable or OnDisable for the part of the tree whose active state changed.</summary>
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                if (nowActive) { if (!mb.awoken) Awaken(mb); else if (mb.enabled) Call(mb, "OnEnable"); }
                else
                {
                    foreach (Coroutine co in mb.coroutines) co.done = true;
                    if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeFlag) ActiveChanged(child.gameObject, nowActive);
        }

        /// <summary>Puts a tree made outside the scene (a prefab's copy) into it, or takes it out.</summary>
        internal static void MoveIntoScene(GameObject go, bool inScene)
        {
            var tree = new List<GameObject>();
            AddTree(go, tree);
            foreach (GameObject g in tree) g.inScene = inScene;
            if (inScene && go.activeInHierarchy) ActiveChanged(go, true);
        }

        public static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, methodName = methodName, root = routine, startFrame = Time.frameCount };
            c.stack.Push(routine);
            owner.coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                // A WaitForEndOfFrame or null yield sets no wait, so the coroutine resumes in the
                // next frame's step; Unity resumes a WaitForEndOfFrame later in the same frame,
                // after rendering.
                if (c.resumeAt > Time.time || (c.waitFor != null && !c.waitFor.done) || (c.waitOp != null && !c.waitOp.isDone)) return;
                c.resumeAt = 0; c.waitFor = null; c.waitOp = null;
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (y is Coroutine other) c.waitFor = other;
                else if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                else if (y is AsyncOperation op) c.waitOp = op;
                return;
            }
        }

        /// <summary>Runs one frame: Start, Update, coroutines, OnGUI, then what was destroyed and the level to load.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.time += FrameStep;
            List<MonoBehaviour> live = LiveScripts();
            foreach (MonoBehaviour mb in live)
                if (!mb.started && IsLive(mb)) { mb.started = true; Call(mb, "Start"); }
            foreach (MonoBehaviour mb in live) if (IsLive(mb)) Call(mb, "Update");
            foreach (MonoBehaviour mb in LiveScripts())
            {
                foreach (Coroutine c in mb.coroutines.ToArray())
                    if (c.startFrame != Time.frameCount && IsLive(mb, false)) Step(c);
                mb.coroutines.RemoveAll(c => c.done);
            }
            foreach (MonoBehaviour mb in LiveScripts()) if (IsLive(mb)) Call(mb, "LateUpdate");
            // OnGUI is called once a frame here, while Unity calls it once for each GUI event,
            // several times a frame.
            foreach (MonoBehaviour mb in LiveScripts()) if (IsLive(mb)) Call(mb, "OnGUI");
            foreach (var p in pendingDestroy.ToArray())
                if (p.Value <= Time.time) { pendingDestroy.Remove(p); DestroyNow(p.Key); }
            if (pendingLevel != null) SwitchLevel();
            Input.EndFrame();
        }

        /// <summary>Runs frames for the given number of seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameStep - 0.001));
            for (int i = 0; i < frames; i++) Frame();
        }

        static List<MonoBehaviour> LiveScripts()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in AllObjects())
                if (go.activeInHierarchy) list.AddRange(go.components.OfType<MonoBehaviour>());
            return list;
        }
        static bool IsLive(MonoBehaviour mb, bool needEnabled = true)
        {
            return !mb.destroyed && mb.awoken && (!needEnabled || mb.enabled) && mb.owner.activeInHierarchy && mb.owner.inScene;
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj != null) pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c, go.activeInHierarchy);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Component comp && !(comp is Transform))
            {
                DestroyComponent(comp, comp.owner.activeInHierarchy);
                comp.owner.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour mb)
            {
                foreach (Coroutine co in mb.coroutines) co.done = true;
                if (mb.awoken && mb.owner.inScene)
                {
                    if (active && mb.enabled) Call(mb, "OnDisable");
                    Call(mb, "OnDestroy");
                }
            }
            c.destroyed = true;
        }

        internal static void LoadLevel(object level) { pendingLevel = level; }

        static void SwitchLevel()
        {
            object level = pendingLevel;
            pendingLevel = null;
            foreach (GameObject root in roots.ToArray()) if (!root.keptOnLoad) DestroyNow(root);
            // A level loaded by number gets its number as text for a name, where Unity gives the
            // scene's own name; loading by name leaves loadedLevel as it was, where Unity updates
            // it too.
            if (level is int index) { Application.loadedLevel = index; Application.loadedLevelName = index.ToString(); }
            else { Application.loadedLevelName = (string)level; }
            Console.WriteLine("[Application] LoadLevel " + level + ": scenes are not written, so nothing else is created");
        }

        /// <summary>What a scene would hold: a root object holding the named script, its fields wired, then awake.</summary>
        public static GameObject StartRoot(Type script)
        {
            var go = new GameObject(script.Name, false);
            go.AddComponentNoLifecycle(script);
            Prefabs.Wire(go, 0);
            AddRoot(go);
            MoveIntoScene(go, true);
            return go;
        }

        /// <summary>Drops the whole scene and the clock: a fresh start for a test.</summary>
        public static void Reset()
        {
            // What an OnDestroy makes while the scene goes is dropped too, as when the program ends.
            for (int pass = 0; pass < 10 && roots.Count > 0; pass++)
                foreach (GameObject root in roots.ToArray()) DestroyNow(root);
            roots.Clear();
            pendingDestroy.Clear();
            pendingLevel = null;
            Time.time = 0; Time.frameCount = 0;
            Application.loadedLevel = 0; Application.loadedLevelName = "";
            Input.EndFrame();
            PlayerPrefs.Reload();
            Resources.ClearCache();
        }
    }
}
