// A stand-in for the Unity engine: time, input, screen, saved preferences, log, application and
// resources. The host (EngineStandIn) feeds frames, keys and touches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }
    public enum KeyCode { UpArrow, DownArrow }
    public enum ForceMode { Acceleration }
    public enum TouchPhase { Began }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float fixedDeltaTime => 0.02f;
        public static float fixedUnscaledDeltaTime => 0.02f;
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static readonly HashSet<string> keysDown = new HashSet<string>();
        internal static readonly List<Touch> touches = new List<Touch>();

        public static bool GetKeyDown(string name) => keysDown.Contains(name);

        public static bool GetKey(KeyCode key) => keysDown.Contains(key == KeyCode.UpArrow ? "up" : "down");

        public static int touchCount => touches.Count;

        public static Touch GetTouch(int index) => touches[index];
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    /// <summary>Saved settings, kept in memory. A key holds one value of one type: an int, a float or a string.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static float GetFloat(string key) => values.TryGetValue(key, out var v) && v is float f ? f : 0f;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        public static void OpenURL(string url) => EngineStandIn.UrlOpened?.Invoke(url);
    }

    public static class Handheld
    {
        // A device's vibrator: there is none here.
        public static void Vibrate() { }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) => assets.TryGetValue(path, out var asset) ? asset : null;
    }
}
