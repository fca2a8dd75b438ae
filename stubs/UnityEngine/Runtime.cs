// Stand-in for the engine's runtime services: Time, Random, Input, Application, Debug, PlayerPrefs, SceneManager and the script attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1;

        /// <summary>
        /// Every frame lasts a fixed 0.02 seconds in this stub, unlike Unity, where
        /// unscaledDeltaTime is the measured time since the last frame.
        /// </summary>
        public static float unscaledDeltaTime { get { return 0.02f; } }
        public static float deltaTime { get { return unscaledDeltaTime * scale; } }
        public static float time { get; private set; }
        public static float timeScale { get { return scale; } set { scale = Math.Max(0, value); } }

        internal static void Advance()
        {
            time += deltaTime;
        }

        internal static void Reset() { scale = 1; time = 0; }
    }

    public static class Random
    {
        static uint s0, s1, s2, s3;

        static Random() { InitState(Environment.TickCount); }

        /// <summary>Seeds the xorshift128 generator the engine uses.</summary>
        public static void InitState(int seed)
        {
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1;
            s2 = s1 * 1812433253u + 1;
            s3 = s2 * 1812433253u + 1;
        }

        static uint Next()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1; s1 = s2; s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value { get { return (Next() & 0x7FFFFF) / (float)0x7FFFFF; } }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        /// <summary>The maximum is excluded; equal bounds give the minimum.</summary>
        public static int Range(int min, int max)
        {
            if (max == min) return min;
            if (max < min) return max + (int)(Next() % (uint)(min - max));
            return min + (int)(Next() % (uint)(max - min));
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1) return v;
                }
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = insideUnitSphere;
                    if (v.sqrMagnitude > 1e-4f) return v.normalized;
                }
            }
        }
    }

    public enum KeyCode { Escape = 27 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Input as the host sets it for the next frames; button and key edges last one frame.</summary>
    public static class Input
    {
        static readonly bool[] held = new bool[3], wasHeld = new bool[3];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] currentTouches = new Touch[0];

        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button) { return held[button]; }
        public static bool GetMouseButtonDown(int button) { return held[button] && !wasHeld[button]; }
        public static bool GetMouseButtonUp(int button) { return !held[button] && wasHeld[button]; }
        public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && lastKeys.Contains(key); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
        public static int touchCount { get { return currentTouches.Length; } }
        public static Touch GetTouch(int index) { return currentTouches[index]; }
        public static Touch[] touches { get { return currentTouches; } }

        /// <summary>Stand-in only: the host holds or releases a mouse button.</summary>
        public static void SetMouseButton(int button, bool down) { held[button] = down; }

        /// <summary>Stand-in only: the host holds or releases a key.</summary>
        public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }

        /// <summary>Stand-in only: the host sets an axis (such as "Mouse X") until it sets it again.</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        /// <summary>Stand-in only: the fingers on the screen for the next frames.</summary>
        public static void SetTouches(params Touch[] fingers) { currentTouches = fingers; }

        internal static void EndFrame()
        {
            Array.Copy(held, wasHeld, held.Length);
            lastKeys.Clear();
            lastKeys.UnionWith(keys);
            // A finger that ended is gone; one still held reports no movement until it moves.
            currentTouches = currentTouches.Where(t => t.phase != TouchPhase.Ended)
                .Select(t => new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Stationary }).ToArray();
        }

        internal static void Reset()
        {
            Array.Clear(held, 0, held.Length);
            Array.Clear(wasHeld, 0, wasHeld.Length);
            keys.Clear();
            lastKeys.Clear();
            axes.Clear();
            currentTouches = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error, Environment.StackTrace); }
        public static void LogException(Exception exception) { Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace); }
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which draws the ray as a line in the Scene
        /// view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

        static void Write(object message, LogType type, string stackTrace = "")
        {
            string text = message == null ? "Null" : message.ToString();
            if (type == LogType.Log) Console.Out.WriteLine(text);
            else Console.Error.WriteLine(type + ": " + (type == LogType.Exception ? text + "\n" + stackTrace : text));
            Application.RaiseLog(text, stackTrace ?? "", type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        /// <summary>UNITY_PERSISTENT_DATA_PATH where set, else a folder in the user's home; made when missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                // The path comes from an environment variable or the home folder in this stub,
                // unlike Unity, whose path depends on the platform and the company and product
                // names.
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-standin", "Assembly-CSharp");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static int loadedLevel { get { return PlayerLoop.loadedLevel; } }

        public static void LoadLevel(int index) { PlayerLoop.RequestLoad(index); }

        public static void Quit() { PlayerLoop.QuitRequested = true; }

        /// <summary>
        /// Only prints the URL in this stub, unlike Unity, which opens it with the system's
        /// handler, such as a browser.
        /// </summary>
        public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }
    }

    /// <summary>Preferences kept in a file in the data folder, so a value set in one run is read in the next.</summary>
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
        }

        static string loadedFrom;
        static Store store;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Store Data
        {
            get
            {
                string path = FilePath;
                if (store == null || loadedFrom != path)
                {
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                    loadedFrom = path;
                }
                return store;
            }
        }

        public static string GetString(string key, string defaultValue = "") { return Data.strings.TryGetValue(key, out string v) ? v : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return Data.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static bool HasKey(string key) { return Data.strings.ContainsKey(key) || Data.ints.ContainsKey(key); }
        /// <summary>
        /// Each set or delete writes the whole file at once in this stub, unlike Unity, which keeps
        /// changes in memory until Save is called or the application quits.
        /// </summary>
        public static void SetString(string key, string value) { Data.ints.Remove(key); Data.strings[key] = value; Save(); }
        public static void SetInt(string key, int value) { Data.strings.Remove(key); Data.ints[key] = value; Save(); }
        public static void DeleteKey(string key) { Data.strings.Remove(key); Data.ints.Remove(key); Save(); }
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data)); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type0, m_Type1, m_Type2;
        /// <summary>
        /// Only the three-type constructor exists in this stub, while Unity also offers one- and
        /// two-type constructors.
        /// </summary>
        public RequireComponent(Type t0, Type t1, Type t2) { m_Type0 = t0; m_Type1 = t1; m_Type2 = t2; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The load happens at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { PlayerLoop.RequestLoad(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { PlayerLoop.RequestLoad(sceneBuildIndex); }
    }
}
