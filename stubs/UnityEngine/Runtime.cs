// Stand-in for the Unity engine's Time, Debug, Application, Screen, Input, RenderSettings, Graphics and
// SleepTimeout, written for this project. What it really does: Time counts whole frames of EngineHost.FrameTime
// (realtimeSinceStartup too, so runs repeat); Debug writes one line per message to standard output
// ("Error: " before errors); the screen is a fixed 1920x1080; input is always zero; render settings are kept.
using System;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        /// <summary>
        /// Read-only here and tied to the host's frame length, unlike Unity, where fixedDeltaTime
        /// can be set and defaults to 0.02 seconds.
        /// </summary>
        public static float fixedDeltaTime { get { return EngineHost.FrameTime; } }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt * scale;
            unscaledDeltaTime = dt;
            time += deltaTime;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            scale = 1f;
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(OneLine(message));
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + OneLine(message));
        }

        public static void LogException(Exception exception)
        {
            string where = "";
            if (exception.StackTrace != null)
            {
                // Only the first line of the stack trace is kept, on the same line as the message;
                // Unity's console keeps the whole trace.
                string[] lines = exception.StackTrace.Split('\n');
                if (lines.Length > 0) where = " " + lines[0].Trim();
            }
            Console.WriteLine("Error: " + exception.GetType().Name + ": " + OneLine(exception.Message) + where);
        }

        /// <summary>
        /// Draws nothing, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        static string OneLine(object message)
        {
            string s = message == null ? "Null" : message.ToString();
            return s.Replace("\r", "").Replace('\n', ' ');
        }
    }

    public static class Application
    {
        public static bool isPlaying { get { return true; } }

        public static int targetFrameRate { get; set; } = -1;

        public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }
    }

    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Vector3.zero; } }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
    }

    public static class Graphics
    {
        /// <summary>Nothing is drawn.</summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }
}
