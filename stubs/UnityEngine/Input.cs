// A plain stand-in for the Unity engine: input as the host sets it for the next frame; the frame
// loop clears its edges.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Return, A, D, LeftArrow, RightArrow }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        public static Touch[] touches = new Touch[0];
        /// <summary>The left button went down this frame.</summary>
        public static bool mouseDown;
        public static Vector3 mousePosition;
        public static Vector3 acceleration;

        public static int touchCount => touches.Length;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        internal static void EndFrame()
        {
            keysDown.Clear();
            keysUp.Clear();
            touches = new Touch[0];
            mouseDown = false;
        }
    }
}
