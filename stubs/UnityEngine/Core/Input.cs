// Stand-in for the Unity engine: Input, the keys that the host or a test feeds (PressKey, SetKey), read frame by frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Equals = 61, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPlus = 270, KeypadEnter = 271,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();
        static bool reset;
        static readonly HashSet<KeyCode> releaseNextFrame = new HashSet<KeyCode>();
        static readonly Queue<(KeyCode key, string text)> presses = new Queue<(KeyCode, string)>();
        static readonly Queue<(KeyCode key, bool down, string text)> changes = new Queue<(KeyCode, bool, string)>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static string inputString { get; private set; } = "";

        // There is no mouse: the pointer stays where a test puts it.
        public static Vector3 mousePosition { get; set; }

        public static Vector2 mouseScrollDelta
        {
            get { return Vector2.zero; }
        }

        // A key pressed for one frame, with the text it types (by default the key's own character).
        public static void PressKey(KeyCode key, string text = null)
        {
            presses.Enqueue((key, text ?? TextOf(key)));
        }

        // A key held down (true) or let go (false) from the next frame on, typing the given text that frame (null: the
        // key's own character); a key that is down stays down, so a held key's repeats type again.
        public static void SetKey(KeyCode key, bool down, string text = "")
        {
            changes.Enqueue((key, down, text ?? TextOf(key)));
        }

        // An axis value (such as "Mouse X") that holds until set again.
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        static string TextOf(KeyCode key)
        {
            if (key == KeyCode.Backspace || key == KeyCode.Return || key >= KeyCode.Space && key <= KeyCode.Z)
                return ((char)key).ToString();
            if (key == KeyCode.KeypadEnter)
                return "\r";
            return key >= KeyCode.Keypad0 && key <= KeyCode.Keypad9 ? ((char)('0' + (key - KeyCode.Keypad0))).ToString() : "";
        }

        // Called at the start of each frame: last frame's state becomes "previous", queued input arrives.
        internal static void NewFrame()
        {
            previous = new HashSet<KeyCode>(held);
            reset = false;
            held.ExceptWith(releaseNextFrame);
            releaseNextFrame.Clear();
            string typed = "";
            while (changes.Count > 0)
            {
                var change = changes.Dequeue();
                if (change.down)
                    held.Add(change.key);
                else
                    held.Remove(change.key);
                typed += change.text;
            }
            // One press a frame, so that the game sees each on its own (a key pressed again is up for a frame first).
            if (presses.Count > 0 && !(previous.Contains(presses.Peek().key) && !held.Contains(presses.Peek().key)))
            {
                var press = presses.Dequeue();
                held.Add(press.key);
                releaseNextFrame.Add(press.key);
                typed += press.text;
            }
            inputString = typed;
        }

        internal static void Reset()
        {
            held.Clear();
            previous.Clear();
            releaseNextFrame.Clear();
            presses.Clear();
            changes.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
            inputString = "";
            reset = false;
        }

        public static bool GetKey(KeyCode key)
        {
            return !reset && held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return !reset && held.Contains(key) && !previous.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !reset && !held.Contains(key) && previous.Contains(key);
        }

        public static bool GetKey(string name)
        {
            return GetKey(KeyOf(name));
        }

        public static bool GetKeyDown(string name)
        {
            return GetKeyDown(KeyOf(name));
        }

        static KeyCode KeyOf(string name)
        {
            return name.Length == 1 ? (KeyCode)char.ToLowerInvariant(name[0]) : KeyCode.None;
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }

        public static float GetAxis(string axisName)
        {
            return !reset && axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        // Every key reads as up for the rest of this frame.
        public static void ResetInputAxes()
        {
            reset = true;
        }
    }
}
