// Stand-in for the Unity engine: time, input, screen, application, saved prefs, log and random, as
// a phone gives them to the game. Not the engine itself.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;

        /// <summary>The frame's step times timeScale.</summary>
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    public struct Touch
    {
        public Vector2 position;
    }

    /// <summary>The phone's sensors and screen as the device (the start) sets them.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 acceleration { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        /// <summary>The key is down for the next frame.</summary>
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        internal static void EndFrame() => keysDown.Clear();
    }

    /// <summary>A 1080x1920 portrait screen, whose centre the game's comments use.</summary>
    public static class Screen
    {
        public static int width { get; } = 1080;
        public static int height { get; } = 1920;
    }

    public enum RuntimePlatform
    {
        Android = 11,
    }

    public enum SystemLanguage
    {
        ChineseSimplified,
        ChineseTraditional,
        English,
        French,
        Japanese,
        Korean,
        Unknown,
    }

    public static class Application
    {
        /// <summary>The device this game is made for.</summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();

        /// <summary>The machine's language setting (its UI culture).</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var culture = CultureInfo.CurrentUICulture;
                if (culture.TwoLetterISOLanguageName == "zh")
                {
                    return culture.Name.Contains("Hant") || culture.Name.EndsWith("TW") || culture.Name.EndsWith("HK")
                        ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                }
                string language = culture.IsNeutralCulture ? culture.EnglishName : culture.Parent.EnglishName;
                return Enum.TryParse(language, out SystemLanguage known) ? known : SystemLanguage.Unknown;
            }
        }
    }

    /// <summary>
    /// The phone's saved preferences, kept in a file in FolderPath, so that a later launch reads
    /// what an earlier one wrote.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string FolderPath = "save/phone";

        private static string FilePath => Path.Combine(FolderPath, "playerprefs.json");

        public static string GetString(string key, string defaultValue = "") =>
            Load().TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetString(string key, string value)
        {
            var prefs = Load();
            prefs[key] = value;
            Directory.CreateDirectory(FolderPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }

        private static Dictionary<string, string> Load() => File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();
    }

    /// <summary>The log is printed.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogException(Exception exception) => Console.WriteLine(exception);
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }
}
