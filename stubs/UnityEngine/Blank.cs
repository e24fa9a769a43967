// Stand-in for the Unity engine: the parts that draw, sound, animate, collide or talk to a device.
// They are blank: they accept their calls and change nothing.
using System;

namespace UnityEngine
{
    public enum QueueMode { CompleteOthers, PlayNow }

    public class AnimationState { public string name; public float speed = 1f, time, normalizedTime, length; }
    public class Animation : Behaviour
    {
        public bool Play(string animation) { return true; }
        public void Stop() { }
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return new AnimationState { name = animation }; }
    }
    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public void Play() { }
        public void Stop() { }
    }
    public class AudioListener : Behaviour { public static float volume = 1f; }
    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Play(bool withChildren) { }
        public void Stop() { }
    }
    public class Renderer : Component { public bool enabled = true; public Material material = new Material(), sharedMaterial; }
    public class MeshRenderer : Renderer { }
    public class Collider : Component { public bool enabled = true; }
    public class BoxCollider : Collider { public Vector3 center, size; }
    public class SphereCollider : Collider { public float radius; }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }
    public struct RaycastHit { public Collider collider { get; set; } public Vector3 point { get; set; } }

    /// <summary>No physics is simulated; a ray is tested against the enabled sphere and box colliders of active
    /// objects whose layer is in the mask (boxes axis-aligned), and the nearest hit is given.</summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool hit = false;
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    float d;
                    if (!c.enabled || !Hit(ray, c, out d) || d > distance) continue;
                    distance = d;
                    hit = true;
                    hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(d) };
                }
            }
            return hit;
        }

        static bool Hit(Ray ray, Collider c, out float d)
        {
            d = 0;
            Vector3 s = c.transform.lossyScale;
            if (c is SphereCollider sphere)
            {
                float r = sphere.radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
                Vector3 oc = ray.origin - c.transform.position;
                float b = Vector3.Dot(oc, ray.direction), disc = b * b - oc.sqrMagnitude + r * r;
                if (disc < 0) return false;
                d = -b - Mathf.Sqrt(disc);
                if (d < 0) d = -b + Mathf.Sqrt(disc);
                return d >= 0;
            }
            if (!(c is BoxCollider box)) return false;
            Vector3 center = c.transform.position + Vector3.Scale(box.center, s), half = Vector3.Scale(box.size, s) * 0.5f;
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float lo = center[i] - Mathf.Abs(half[i]), hi = center[i] + Mathf.Abs(half[i]);
                if (Mathf.Abs(ray.direction[i]) < 1e-6f) { if (ray.origin[i] < lo || ray.origin[i] > hi) return false; continue; }
                float t1 = (lo - ray.origin[i]) / ray.direction[i], t2 = (hi - ray.origin[i]) / ray.direction[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            d = near;
            return near <= far;
        }
    }

    public class Camera : Behaviour
    {
        static Camera mainCamera;
        /// <summary>The first camera of the scene, else one made for the purpose.</summary>
        public static Camera main
        {
            get
            {
                if (mainCamera == null) mainCamera = FindObjectOfType<Camera>() ?? new GameObject("Main Camera").AddComponent<Camera>();
                return mainCamera;
            }
        }
        /// <summary>An orthographic camera looking along its forward (+z when unturned): the ray starts at the screen
        /// point, one screen unit a world unit, 1000 units behind the camera's plane.</summary>
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.TransformPoint(new Vector3(position.x, position.y, -1000f)), transform.forward); }
    }


    public static class GUI
    {
        public static Color contentColor = Color.white;
        public static void Box(Rect position, string text) { }
    }
    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void Label(string text) { }
    }

    public interface ILocalUser { string id { get; } }
    /// <summary>No game-centre sign-in: the local user has an empty id.</summary>
    public static class Social
    {
        class LocalUser : ILocalUser { public string id { get { return ""; } } }
        public static ILocalUser localUser { get; } = new LocalUser();
    }

    /// <summary>No Java VM: statics and calls answer their type's default.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public T GetStatic<T>(string fieldName) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default(T); }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}
