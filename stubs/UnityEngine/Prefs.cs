// Stand-in for the Unity engine: PlayerPrefs, Application, Time, Screen, Debug, Input and the small
// types and inspector attributes beside them. Input is whatever the host feeds through Host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    // Kept in a file under Application.persistentDataPath, written on each change. Each value is kept
    // as text behind its kind: "i" int, "f" float, "s" string.
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        private static string FilePath => Path.Combine(Host.PersistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, string> Values => values ??= Load();

        internal static Dictionary<string, string> Load()
        {
            values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
            return values;
        }

        public static void Save()
        {
            Directory.CreateDirectory(Host.PersistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, 'f') is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;

        public static void SetInt(string key, int value) => Set(key, "i" + value.ToString(CultureInfo.InvariantCulture));

        public static void SetFloat(string key, float value) => Set(key, "f" + value.ToString("R", CultureInfo.InvariantCulture));

        public static void SetString(string key, string value) => Set(key, "s" + value);

        private static string Get(string key, char kind) => Values.TryGetValue(key, out string v) && v[0] == kind ? v.Substring(1) : null;

        private static void Set(string key, string value)
        {
            Values[key] = value;
            // Each change is written to the file at once, whereas Unity keeps changes in memory
            // until PlayerPrefs.Save or a normal quit.
            Save();
        }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(Host.PersistentDataPath);
                return Host.PersistentDataPath;
            }
        }

        /// <summary>
        /// Only raises a flag for the host to read; Unity's Application.Quit ends the player
        /// itself.
        /// </summary>
        public static void Quit() => Host.QuitRequested = true;
    }

    // 50 frames a second of game time: deltaTime is 0.02 × timeScale.
    public static class Time
    {
        internal static double Now;

        public static float timeScale { get; set; } = 1f;

        public static float deltaTime { get; private set; } = 0.02f;

        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = 0.02f * timeScale;
            Now += 0.02 * timeScale;
        }

        internal static void Reset()
        {
            Now = 0;
            timeScale = 1f;
            deltaTime = 0.02f;
            frameCount = 0;
        }
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int SystemSetting = -2;
    }

    public static class Debug
    {
        public static void Log(object message) => Host.WriteLog(Text(message));

        public static void LogError(object message) => Host.WriteLog("Error: " + Text(message));

        private static string Text(object message) => message?.ToString() ?? "Null";
    }

    public static class Input
    {
        public static Vector3 acceleration => Host.Acceleration;

        public static int touchCount => Host.Touches.Count;

        public static Touch GetTouch(int index) => Host.Touches[index];

        public static Vector3 mousePosition => Host.MousePosition;

        public static bool GetKeyDown(KeyCode key) => Host.KeysDown.Contains(key);
    }

    public struct Touch
    {
        public Vector2 position { get; set; }

        public Vector2 deltaPosition { get; set; }

        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public sealed class HideInInspectorAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    public sealed class SerializeFieldAttribute : Attribute
    {
    }
}
