// Stands in for the Unity engine: time, input, logging, saved preferences, JSON, the application
// and the device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now, unscaledNow;
        internal static int frames;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float unscaledTime { get { return (float)unscaledNow; } }

        internal static void Reset()
        {
            now = unscaledNow = 0;
            frames = 0;
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = 0;
        }
    }

    public enum KeyCode { S, UpArrow, DownArrow }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> before = new HashSet<KeyCode>();
        internal static bool pointerDown;
        internal static Vector3 pointer;

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && before.Contains(key); }
        /// <summary>
        /// Only button 0 can ever read as down in this stub; Unity also reports the right and
        /// middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && pointerDown; }
        public static Vector3 mousePosition { get { return pointer; } }

        internal static void EndFrame()
        {
            before.Clear();
            before.UnionWith(held);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Log(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Host.Log("Error: " + message); }
        public static void LogException(Exception exception) { Host.Log("Exception: " + exception); }
    }

    // Kept in a JSON file whose path the host sets, so values outlive a run.
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string storePath;

        static Store Data
        {
            get
            {
                if (store == null || storePath != Host.PrefsPath)
                {
                    storePath = Host.PrefsPath;
                    store = storePath != null && File.Exists(storePath)
                        ? JsonSerializer.Deserialize<Store>(File.ReadAllText(storePath))
                        : new Store();
                }
                return store;
            }
        }

        internal static void Reload() { store = null; }

        public static void Save()
        {
            if (Host.PrefsPath != null)
                File.WriteAllText(Host.PrefsPath, JsonSerializer.Serialize(Data));
        }

        static T Get<T>(Dictionary<string, T> d, string key, T defaultValue)
        {
            T value;
            return d.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(Data.ints, key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(Data.strings, key, defaultValue); }
        /// <summary>
        /// Each set writes the file at once, whereas Unity keeps changes in memory until Save or
        /// quitting.
        /// </summary>
        public static void SetInt(string key, int value) { Data.ints[key] = value; Save(); }
        public static void SetString(string key, string value) { Data.strings[key] = value; Save(); }

        public static void DeleteAll()
        {
            store = new Store();
            storePath = Host.PrefsPath;
            Save();
        }
    }

    // The public fields of a [Serializable] class.
    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also writes public properties, unlike Unity's JsonUtility, which writes
        /// serialized fields only.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        // Set by the host: the device's network state.
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// This only raises the host's flag, whereas in Unity the player itself ends.
        /// </summary>
        public static void Quit() { Host.QuitRequested = true; }

        // No renderer: the screenshot is a blank placeholder file at the path.
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(filename, new byte[0]);
            Host.ReportScreenshot(filename);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
        /// <summary>
        /// A fixed 1080 by 1920 screen, where Unity reports the device's real size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    // The device: each vibration is reported to the host.
    public static class Handheld
    {
        public static void Vibrate() { Host.ReportVibration(); }
    }
}
