// Stand-in for Unity's engine (UnityEngine.Time, Screen, Input, Random, Handheld, RenderSettings, Gizmos, Debug): simulated, settable values; a plain working replacement so the game's code runs; not Unity's code.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, levelLoadTime;
        internal static float unscaledTime;
        static float scale = 1f;
        public static float time { get { return (float)timeD; } }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }
        public static float timeSinceLevelLoad { get { return (float)(timeD - levelLoadTime); } }
        /// <summary>
        /// This is simulated unscaled time that grows by a fixed amount per Step, not the
        /// wall-clock seconds Unity reports.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; internal set; }
        internal static void ResetClock()
        {
            timeD = levelLoadTime = 0; unscaledTime = 0; scale = 1f; deltaTime = 0; fixedDeltaTime = 0.02f; frameCount = 0;
        }
    }

    // Fixed size; host/ may set it.
    public static class Screen
    {
        /// <summary>
        /// Settable here, with fixed defaults; Unity's Screen.width and height are read-only and
        /// report the real window size.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    // Plain values that host/ sets; the "Down"/"Up" flags last one frame.
    public static class Input
    {
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly System.Collections.Generic.HashSet<KeyCode> keysDown = new System.Collections.Generic.HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }
        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && held[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && down[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && up[button]; }
        /// <summary>
        /// Nothing in this stub adds to keysDown, so GetKeyDown always returns false, unlike Unity,
        /// which reports the frame a key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        // host/ side
        public static void SetMouseButton(int button, bool pressed)
        {
            if (held[button] == pressed) return;
            held[button] = pressed;
            if (pressed) down[button] = true; else up[button] = true;
        }
        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) down[i] = up[i] = false;
            keysDown.Clear();
        }
        internal static void ResetState()
        {
            EndFrame();
            for (int i = 0; i < 3; i++) held[i] = false;
            mousePosition = Vector3.zero;
            acceleration = Vector3.zero;
        }
    }

    // Seedable; Range(int,int) excludes max.
    public static class Random
    {
        static int seedValue = 12345;
        static System.Random rng = new System.Random(12345);
        public static int seed { get { return seedValue; } set { seedValue = value; rng = new System.Random(value); } }
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }
        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = insideUnitSphere;
                    if (v.sqrMagnitude > 1e-6f) return v.normalized;
                }
            }
        }
    }

    /// <summary>
    /// This does nothing here; on a device, Unity vibrates it.
    /// </summary>
    public static class Handheld { public static void Vibrate() { } }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float fogStartDistance { get; set; }
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
    }

    // Debug drawing: nothing is drawn; colour and matrix are stored.
    public static class Gizmos
    {
        public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawIcon(Vector3 center, string name) { }
    }

    // Log* print to standard output.
    public static class Debug
    {
        public static bool isDebugBuild { get; set; } = true;
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        /// <summary>
        /// The context object is ignored here; Unity uses it to link the console entry to that
        /// object.
        /// </summary>
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }
}
