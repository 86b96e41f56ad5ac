// A plain stand-in for the Unity engine: the keys, mouse buttons and mouse axes that the host sets for
// each frame, and the cursor.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        LeftShift,
        LeftControl,
        R
    }

    public static class Input
    {
        static HashSet<string> held = new HashSet<string>();
        static HashSet<string> before = new HashSet<string>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        // Host: what is held in the coming frame, by name ("w", "space", "leftshift", "mouse0"), and the
        // mouse axes ("Mouse X", "Mouse Y", "Mouse ScrollWheel"); an axis not given is 0.
        public static void Set(IEnumerable<string> keys, Dictionary<string, float> mouseAxes)
        {
            before = held;
            held = new HashSet<string>(keys.Select(k => k.ToLowerInvariant()));
            axes = mouseAxes;
        }

        internal static void Reset()
        {
            held = new HashSet<string>();
            before = new HashSet<string>();
            axes = new Dictionary<string, float>();
        }

        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKey(KeyCode key) => GetKey(Name(key));
        public static bool GetKeyDown(KeyCode key) => Down(Name(key));
        public static bool GetKeyUp(KeyCode key) => before.Contains(Name(key)) && !held.Contains(Name(key));
        public static bool GetButtonDown(string buttonName) => buttonName == "Jump" && Down("space");
        public static bool GetMouseButton(int button) => GetKey("mouse" + button);
        public static bool GetMouseButtonDown(int button) => Down("mouse" + button);

        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal":
                    return Held("d") - Held("a");
                case "Vertical":
                    return Held("w") - Held("s");
                default:
                    return axes.TryGetValue(axisName, out float value) ? value : 0;
            }
        }

        static string Name(KeyCode key) => key.ToString().ToLowerInvariant();
        static bool Down(string name) => held.Contains(name) && !before.Contains(name);
        static float Held(string name) => held.Contains(name) ? 1 : 0;
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }
}
