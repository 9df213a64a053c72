// Stand-in for the Unity engine (UnityEngine input, cursor, screen, quality): the host sets input per frame, the game reads it.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Tab = 9, Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftShift = 304
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        static readonly HashSet<int> buttons = new HashSet<int>(), buttonsDown = new HashSet<int>();

        /// <summary>
        /// An axis that was never set reads 0, unlike Unity, which throws an ArgumentException for
        /// an axis not set up in the input settings.
        /// </summary>
        public static float GetAxis(string axis) => axes.TryGetValue(axis, out float v) ? v : 0f;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButton(int button) => buttons.Contains(button);
        public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);

        public static void SetAxis(string axis, float value) => axes[axis] = value;
        public static void SetKey(KeyCode key, bool held) => Set(keys, keysDown, key, held);
        public static void SetMouseButton(int button, bool held) => Set(buttons, buttonsDown, button, held);

        static void Set<T>(HashSet<T> held, HashSet<T> down, T item, bool on)
        {
            if (!on) held.Remove(item);
            else if (held.Add(item)) down.Add(item);
        }

        internal static void EndFrame() { keysDown.Clear(); buttonsDown.Clear(); }
        internal static void Reset() { axes.Clear(); keys.Clear(); buttons.Clear(); EndFrame(); }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
        static Cursor() { Host.Resetting += () => { visible = true; lockState = CursorLockMode.None; }; }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public static class Screen
    {
        public static Resolution[] resolutions = new Resolution[0];
        public static Resolution currentResolution;
        public static FullScreenMode fullScreenMode = FullScreenMode.FullScreenWindow;
        static Screen() { Host.Resetting += () => { resolutions = new Resolution[0]; currentResolution = default; fullScreenMode = FullScreenMode.FullScreenWindow; }; }

        public static void SetResolution(int width, int height, FullScreenMode mode)
        {
            // The resolution changes at once, unlike Unity, which applies SetResolution when the
            // current frame ends.
            currentResolution = new Resolution { width = width, height = height, refreshRate = currentResolution.refreshRate };
            fullScreenMode = mode;
        }
    }

    public static class QualitySettings
    {
        static int level;
        static QualitySettings() { Host.Resetting += () => level = 0; }
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }
}
