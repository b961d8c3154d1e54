// Stand-in for the Unity engine (UnityEngine): Input and Touch, fed by the host. See README.md.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A finger on the screen.</summary>
    public struct Touch
    {
        internal Touch(int fingerId, Vector2 position)
        {
            this.fingerId = fingerId;
            this.position = position;
        }

        /// <summary>The finger's number, the same for as long as it stays on the screen.</summary>
        public int fingerId { get; }

        /// <summary>In pixels, (0, 0) at the bottom left.</summary>
        public Vector2 position { get; }
    }

    /// <summary>
    /// Keyboard, mouse and touch state as the game reads it. Nothing is read from a device: the host sets keys, buttons,
    /// axes and fingers with the Set methods, and the frame loop calls <see cref="NextFrame"/> once per frame, so a press or
    /// release is seen as "down"/"up" for the one frame after it was set.
    /// </summary>
    public static class Input
    {
        private static readonly object Lock = new object();
        private static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Up = new HashSet<KeyCode>();
        private static readonly bool[] MouseHeld = new bool[3];
        private static readonly bool[] MouseDown = new bool[3];
        private static readonly bool[] MouseUp = new bool[3];
        private static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        private static readonly List<Touch> Touches = new List<Touch>();

        /// <summary>The pointer position in pixels, (0, 0) at the bottom left; set by the host.</summary>
        public static Vector3 mousePosition { get; set; }

        /// <summary>The number of fingers on the screen.</summary>
        public static int touchCount { get { lock (Lock) { return Touches.Count; } } }

        /// <summary>A finger on the screen, in the order they were put down.</summary>
        public static Touch GetTouch(int index) { lock (Lock) { return Touches[index]; } }

        public static bool GetKey(KeyCode key) { lock (Lock) { return Held.Contains(key); } }
        public static bool GetKeyDown(KeyCode key) { lock (Lock) { return Down.Contains(key); } }
        public static bool GetKeyUp(KeyCode key) { lock (Lock) { return Up.Contains(key); } }
        public static bool GetMouseButton(int button) { lock (Lock) { return MouseHeld[button]; } }
        public static bool GetMouseButtonDown(int button) { lock (Lock) { return MouseDown[button]; } }
        public static bool GetMouseButtonUp(int button) { lock (Lock) { return MouseUp[button]; } }

        /// <summary>The value the host gave the named axis ("Mouse X", ...), 0 if none.</summary>
        public static float GetAxis(string axisName)
        {
            lock (Lock)
            {
                float value;
                return Axes.TryGetValue(axisName, out value) ? value : 0f;
            }
        }

        /// <summary>Host: presses or releases a key.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            lock (Lock)
            {
                if (pressed && Held.Add(key))
                {
                    Down.Add(key);
                }
                else if (!pressed && Held.Remove(key))
                {
                    Up.Add(key);
                }
            }
        }

        /// <summary>Host: presses or releases mouse button 0 (left), 1 (right) or 2 (middle).</summary>
        public static void SetMouseButton(int button, bool pressed)
        {
            lock (Lock)
            {
                if (pressed != MouseHeld[button])
                {
                    MouseHeld[button] = pressed;
                    (pressed ? MouseDown : MouseUp)[button] = true;
                }
            }
        }

        /// <summary>Host: sets a named axis; it keeps the value until set again.</summary>
        public static void SetAxis(string axisName, float value)
        {
            lock (Lock)
            {
                Axes[axisName] = value;
            }
        }

        /// <summary>Host: puts a finger on the screen at a point in pixels, or moves it there if it is on the screen.</summary>
        public static void SetTouch(int fingerId, Vector2 position)
        {
            lock (Lock)
            {
                int index = Touches.FindIndex(t => t.fingerId == fingerId);
                if (index < 0)
                {
                    Touches.Add(new Touch(fingerId, position));
                }
                else
                {
                    Touches[index] = new Touch(fingerId, position);
                }
            }
        }

        /// <summary>Host: lifts a finger off the screen.</summary>
        public static void ReleaseTouch(int fingerId)
        {
            lock (Lock)
            {
                Touches.RemoveAll(t => t.fingerId == fingerId);
            }
        }

        /// <summary>Frame loop: ends the frame, clearing this frame's down and up events.</summary>
        public static void NextFrame()
        {
            lock (Lock)
            {
                Down.Clear();
                Up.Clear();
                System.Array.Clear(MouseDown);
                System.Array.Clear(MouseUp);
            }
        }
    }
}
