// Stand-in for the Unity engine: time, input, screen, application, saves, resources, logging and the device's services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }
        internal static void Reset() { timeScale = 1; deltaTime = unscaledDeltaTime = time = unscaledTime = 0; frameCount = 0; }
        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step; unscaledTime += step;
            deltaTime = step * timeScale; time += deltaTime;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static Vector3 mouse, lastMouse;
        internal static bool held, down, up;
        internal static Touch[] touches = new Touch[0];
        // Set by the host: how the device is held.
        public static DeviceOrientation deviceOrientation { get; set; }
        public static Vector3 mousePosition { get { return mouse; } }
        /// <summary>
        /// Only button 0 answers in this stub, while Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        // The mouse's movement this frame, in pixels scaled by 0.1 as an axis sensitivity.
        public static float GetAxis(string axisName)
        {
            if (axisName == "Mouse X") return (mouse.x - lastMouse.x) * 0.1f;
            if (axisName == "Mouse Y") return (mouse.y - lastMouse.y) * 0.1f;
            // An axis name other than the two mouse axes gives 0 here, while Unity throws an
            // ArgumentException for an axis that is not set up.
            return 0;
        }
        internal static void Press(Vector3 at) { mouse = lastMouse = at; held = down = true; }
        internal static void Release() { held = false; up = true; }
        internal static void EndFrame() { down = up = false; lastMouse = mouse; }
        internal static void Reset() { mouse = lastMouse = Vector3.zero; held = down = up = false; touches = new Touch[0]; deviceOrientation = DeviceOrientation.Portrait; }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        // Set by the host: the screen's size in pixels.
        public static int width { get; set; }
        public static int height { get; set; }
        public static ScreenOrientation orientation { get; set; }
        public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
        public static int sleepTimeout;
        internal static void Reset()
        {
            width = 1080; height = 1920; orientation = ScreenOrientation.Portrait; sleepTimeout = SleepTimeout.SystemSetting;
            autorotateToPortrait = autorotateToPortraitUpsideDown = autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
        }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        // Settings of the host: the platform the game runs on and the network.
        public static RuntimePlatform platform { get; set; }
        public static NetworkReachability internetReachability { get; set; }
        public static string persistentDataPath { get; internal set; }
        /// <summary>
        /// Only recorded in this stub; Unity opens the address in the device's browser or store.
        /// </summary>
        public static void OpenURL(string url) { Host.Record("Application.OpenURL " + url); }
        /// <summary>
        /// Only recorded here, so no image file is written, while Unity saves a PNG under that
        /// name.
        /// </summary>
        public static void CaptureScreenshot(string filename) { Host.Record("Application.CaptureScreenshot " + filename); }
        internal static void Reset() { platform = RuntimePlatform.LinuxPlayer; internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
    }

    public static class Handheld
    {
        /// <summary>
        /// Only recorded here, while Unity shows the system's busy spinner on iOS and Android.
        /// </summary>
        public static void StartActivityIndicator() { Host.Record("Handheld.StartActivityIndicator"); }
        public static void StopActivityIndicator() { Host.Record("Handheld.StopActivityIndicator"); }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Host.Logs.Add(message + "");
            Console.WriteLine(message);
        }
    }

    // Ints and strings, kept in memory and written by Save to PlayerPrefs.json under Application.persistentDataPath.
    public static class PlayerPrefs
    {
        class Store { public Dictionary<string, int> ints = new(); public Dictionary<string, string> strings = new(); }
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        static Store store = new Store();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Load()
        {
            store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), options) : new Store();
        }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(store, options));
        }
        public static int GetInt(string key, int defaultValue = 0) { return store.ints.TryGetValue(key, out var v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return store.strings.TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { DeleteKey(key); store.ints[key] = value; }
        public static void SetString(string key, string value) { DeleteKey(key); store.strings[key] = value; }
        public static bool HasKey(string key) { return store.ints.ContainsKey(key) || store.strings.ContainsKey(key); }
        public static void DeleteKey(string key) { store.ints.Remove(key); store.strings.Remove(key); }
    }

    // Assets are placeholder files under Resources/ beside the game: a new blank asset of the asked type, named by the file, or null where none stands.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path) { return Load(path, null); }
        static Object Load(string path, Type type)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            type = type ?? (Path.GetExtension(file) == ".mat" ? typeof(Material) : typeof(AudioClip));
            // Any file with the asked name becomes a new blank instance of the asked type here,
            // whatever its extension, while Unity's typed load gives null when the asset at that
            // path is of another type.
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }
        /// <summary>
        /// An empty body that returns nothing, while Unity's returns an AsyncOperation and frees
        /// assets that are no longer referenced.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (var doc = JsonDocument.Parse(json))
                foreach (var p in doc.RootElement.EnumerateObject())
                {
                    FieldInfo f = objectToOverwrite.GetType().GetField(p.Name);
                    if (f != null) f.SetValue(objectToOverwrite, p.Value.Deserialize(f.FieldType, options));
                }
        }
    }

    // Stands in for Android's Java bridge and the device behind it: each object made and each call is recorded.
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Host.Record("AndroidJavaObject " + className);
        }
        public void Call(string methodName, params object[] args)
        {
            Host.Record(className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }
        // Lets go of the Java object; the stand-in holds none.
        public void Dispose() { }
    }
}
