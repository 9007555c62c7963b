// Stand-in for the Unity engine (UnityEngine): PlayerPrefs in memory, Debug and print to standard output,
// Application, Input and the main camera (a plain screen-to-world mapping).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
        /// <summary>
        /// Save does nothing and values live only in memory, unlike Unity's, which persist.
        /// </summary>
        public static void Save() { }
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message);
        public static void LogWarning(object message) => Write("Warning: " + message);
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogException(Exception e) => Engine.Report(e);

        private static void Write(object message)
        {
            var line = message?.ToString() ?? "Null";
            Engine.Logs.Add(line);
            Console.WriteLine(line);
        }
    }

    public static class Application
    {
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static void OpenURL(string url)
        {
            Engine.OpenedURLs.Add(url);
            Debug.Log("OpenURL: " + url);
        }

        /// <summary>Answers at once with this device's advertising id.</summary>
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback callback)
        {
            // Answers at once with a fixed id; Unity's callback comes later, and the method
            // returns false where unsupported.
            callback("6f1d2c4e-0000-4000-8000-00000000a11d", true, "");
            return true;
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition => Engine.pointer;
    }

    /// <summary>The main camera maps a screen point one to one onto the world, keeping the z it is given.</summary>
    public class Camera : Behaviour
    {
        private static Camera _main;
        public static Camera main
        {
            get
            {
                // Creates a camera when none exists; Unity's Camera.main gives null then.
                if (_main == null)
                {
                    var go = new GameObject("Main Camera") { tag = "MainCamera" };
                    _main = go.AddComponent<Camera>();
                }
                return _main;
            }
        }
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }
}
