// Stand-in for the Unity engine: the parts that draw, sound, animate, collide or talk to a device.
// They are blank: they accept their calls and change nothing.
using System;

namespace UnityEngine
{
    public enum QueueMode { CompleteOthers, PlayNow }
    public enum PlayMode { StopSameLayer, StopAll }

    public class AnimationState { public string name; public float speed = 1f, time, normalizedTime, length; }
    public class Animation : Behaviour
    {
        public bool isPlaying { get { return false; } }
        public bool Play() { return true; }
        public bool Play(string animation) { return true; }
        public void Stop() { }
        public void CrossFade(string animation) { }
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return new AnimationState { name = animation }; }
        public AnimationState this[string name] { get { return new AnimationState { name = name }; } }
    }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute, loop, isPlaying;
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { }
    }
    public class AudioListener : Behaviour { public static float volume = 1f; }
    public class ParticleSystem : Component
    {
        public bool isPlaying { get { return false; } }
        public void Play() { }
        public void Play(bool withChildren) { }
        public void Stop() { }
        public void Stop(bool withChildren) { }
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

    /// <summary>No physics is simulated: a ray hits nothing.</summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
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
        /// <summary>An orthographic camera looking along +z: the ray starts at the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, position.y, -1000f), Vector3.forward); }
    }

    public static class Screen { public static int width = 960, height = 640; }

    public static class GUI
    {
        public static Color contentColor = Color.white;
        public static void Box(Rect position, string text) { }
        public static bool Button(Rect position, string text) { return false; }
        public static void Label(Rect position, string text) { }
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
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public void Call(string methodName, params object[] args) { }
        public T GetStatic<T>(string fieldName) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default(T); }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public void CallStatic(string methodName, params object[] args) { }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}
