// Stand-in for Unity's Input, Touch and KeyCode (no Unity on this machine): there is no device; a
// PointerInput finger sets the mouse (SetMouse), the host or a test the touches and key presses
// (SetTouches, PressKey).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        private static Vector3 _mousePosition;
        private static bool _mouseHeld;
        private static Touch[] _touches = new Touch[0];
        private static readonly Dictionary<KeyCode, int> _keyDownFrame = new Dictionary<KeyCode, int>();

        /// <summary>When false, only the first touch is reported.</summary>
        public static bool multiTouchEnabled { get; set; } = true;

        public static Vector3 mousePosition
        {
            get { return _mousePosition; }
        }

        /// <summary>Whether the button is held (only the left button, 0, exists here).</summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && _mouseHeld;
        }

        public static Touch[] touches
        {
            get { return multiTouchEnabled ? (Touch[])_touches.Clone() : _touches.Take(1).ToArray(); }
        }

        public static int touchCount
        {
            get { return touches.Length; }
        }

        /// <summary>True during the frame after PressKey(key).</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return _keyDownFrame.TryGetValue(key, out int frame) && frame == Time.frameCount;
        }

        /// <summary>PointerInput: the mouse is at position, with the left button held or not.</summary>
        public static void SetMouse(Vector3 position, bool held)
        {
            _mousePosition = position;
            _mouseHeld = held;
        }

        /// <summary>Host/test: the fingers now on the screen (none: no touch).</summary>
        public static void SetTouches(params Vector2[] positions)
        {
            _touches = positions.Select(p => new Touch { position = p }).ToArray();
        }

        /// <summary>Host/test: the key goes down; GetKeyDown reports it during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            _keyDownFrame[key] = Time.frameCount + 1;
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    /// <summary>The keys the game reads (the engine's values).</summary>
    public enum KeyCode
    {
        None = 0,
        G = 103,
        H = 104,
        K = 107,
        S = 115
    }
}
