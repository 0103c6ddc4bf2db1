// Stand-in for UnityEngine (Unity engine): Input (keyboard held by the host), KeyCode, Event and its enums.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's keyboard Input from keys that the host holds for a set number of frames. A
    /// newly held key counts as down and queues a KeyDown event, and EndFrame clears the events
    /// before it counts down the frames, so a KeyUp event is only seen in the next frame.
    /// </summary>
    public static class Input
    {
        static readonly Dictionary<KeyCode, int> held = new Dictionary<KeyCode, int>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static void Hold(KeyCode key, int frames)
        {
            if (frames <= 0) return;
            if (!held.ContainsKey(key)) { down.Add(key); Event.Enqueue(EventType.KeyDown, key); }
            held[key] = frames;
        }

        internal static void EndFrame()
        {
            down.Clear();
            Event.queue.Clear();
            foreach (var key in held.Keys.ToList())
                if (--held[key] <= 0) { held.Remove(key); Event.Enqueue(EventType.KeyUp, key); }
        }

        public static bool GetKey(KeyCode key) => held.ContainsKey(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);


        /// <summary>
        /// There is no mouse in this stub, unlike Unity: the position is always zero and no button
        /// is ever reported down.
        /// </summary>
        public static Vector3 mousePosition => Vector3.zero;
        public static bool GetMouseButtonDown(int button) => false;

        internal static EventModifiers Modifiers =>
            (GetKey(KeyCode.LeftShift) || GetKey(KeyCode.RightShift) ? EventModifiers.Shift : 0)
            | (GetKey(KeyCode.LeftControl) || GetKey(KeyCode.RightControl) ? EventModifiers.Control : 0)
            | (GetKey(KeyCode.LeftAlt) || GetKey(KeyCode.RightAlt) ? EventModifiers.Alt : 0)
            | (GetKey(KeyCode.LeftCommand) || GetKey(KeyCode.RightCommand) ? EventModifiers.Command : 0);
    }

    public enum EventType { KeyDown = 4, KeyUp = 5, Used = 12 }

    [Flags]
    public enum EventModifiers { Shift = 1, Control = 2, Alt = 4, Command = 8 }

    public sealed class Event
    {
        internal static readonly Queue<Event> queue = new Queue<Event>();
        public EventType type { get; set; }
        public KeyCode keyCode { get; set; }
        public EventModifiers modifiers { get; set; }

        internal static void Enqueue(EventType type, KeyCode key) =>
            queue.Enqueue(new Event { type = type, keyCode = key, modifiers = Input.Modifiers });

        public static bool PopEvent(Event outEvent)
        {
            if (queue.Count == 0) return false;
            var e = queue.Dequeue();
            outEvent.type = e.type;
            outEvent.keyCode = e.keyCode;
            outEvent.modifiers = e.modifiers;
            return true;
        }

        public void Use() => type = EventType.Used;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39,
        LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263,
        Keypad8 = 264, Keypad9 = 265, KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269,
        KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308, RightCommand = 309, LeftCommand = 310,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329,
    }
}
