// Stand-in for the Unity engine: Input, fed by the host for one frame (keys, taps, acceleration).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None, Backspace, Tab, Return, Escape, Space, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, KeypadMinus, KeypadPlus, KeypadMultiply, KeypadDivide, KeypadEnter, UpArrow, DownArrow, LeftArrow, RightArrow, Menu, Home }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly List<Touch> touchList = new List<Touch>();
        static bool mouseUp;
        public static Vector3 acceleration;
        public static Vector3 mousePosition;

        /// <summary>The host presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        /// <summary>The host taps the screen for the next frame: one touch that ends, and the mouse button up.</summary>
        public static void Tap(Vector2 position)
        {
            touchList.Add(new Touch { position = position, phase = TouchPhase.Ended });
            mousePosition = position;
            mouseUp = true;
        }
        internal static void EndFrame() { keysDown.Clear(); touchList.Clear(); mouseUp = false; }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static int touchCount { get { return touchList.Count; } }
        public static Touch GetTouch(int index) { return touchList[index]; }
    }
}
