// Stand-in for Unity's Input and KeyCode: the host sets keys, mouse and axes between frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Space,
        Escape,
        LeftControl,
        LeftAlt,
        Joystick1Button0, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4,
        Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9,
        Joystick1Button10, Joystick1Button11, Joystick1Button12, Joystick1Button13, Joystick1Button14,
        Joystick1Button15, Joystick1Button16, Joystick1Button17, Joystick1Button18, Joystick1Button19,
    }

    public static class Input
    {
        static HashSet<KeyCode> current = new HashSet<KeyCode>();
        static HashSet<KeyCode> previous = new HashSet<KeyCode>();
        static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static HashSet<KeyCode> up = new HashSet<KeyCode>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKey(KeyCode k) { return held.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }

        public static float GetAxis(string axis)
        {
            float v;
            // An axis that was never set reads 0 here, with no smoothing; Unity throws an
            // ArgumentException for an axis not set up in its input settings.
            return axes.TryGetValue(axis, out v) ? v : 0f;
        }

        // Host side: set between frames; edges are taken at the next BeginFrame.
        public static void SetKey(KeyCode k, bool isDown)
        {
            if (isDown) current.Add(k); else current.Remove(k);
        }

        public static void SetMousePosition(Vector3 p) { mousePosition = p; }

        public static void SetAxis(string axis, float value) { axes[axis] = value; }

        internal static void BeginFrame()
        {
            held = new HashSet<KeyCode>(current);
            down = new HashSet<KeyCode>(current);
            down.ExceptWith(previous);
            up = new HashSet<KeyCode>(previous);
            up.ExceptWith(current);
            previous = new HashSet<KeyCode>(current);
        }

        internal static void Clear()
        {
            current.Clear();
            previous.Clear();
            held.Clear();
            down.Clear();
            up.Clear();
            axes.Clear();
            mousePosition = new Vector3(0, 0, 0);
        }
    }
}
