// Stand-in for the game engine's services (UnityEngine): time, input, saved preferences, logging,
// the application and screen. The host sets the input and steps the time; nothing else is real.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The host's fixed frame length.</summary>
        public const float frame = 1f / 30f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale = 1f;
        public static float realtimeSinceStartup { get; private set; }
        internal static float levelStart;
        public static float timeSinceLevelLoad { get { return time - levelStart; } }

        internal static void Advance()
        {
            // Every frame lasts exactly 1/30 s here, scaled by timeScale, so deltaTime never
            // varies; in Unity it follows the measured frame time.
            deltaTime = frame * timeScale;
            time += deltaTime;
            // Real time also advances by the fixed frame, not by the wall clock as in Unity.
            realtimeSinceStartup += frame;
        }

        internal static void Reset()
        {
            time = deltaTime = realtimeSinceStartup = levelStart = 0f;
            timeScale = 1f;
        }
    }

    public enum KeyCode { None, A, K, L, LeftArrow, RightArrow, Escape }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    /// <summary>What the player does in a frame, as the host sets it.</summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), wasHeld = new HashSet<string>();
        static readonly HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();
        public static Vector3 mousePosition;
        public static Vector3 acceleration;
        public static Touch[] touches = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int i) { return touches[i]; }

        /// <summary>Holds or releases a button ("Fire1", "Jump") or a key (a KeyCode name) from the next frame on.</summary>
        public static void Hold(string name, bool value)
        {
            if (value) held.Add(name); else held.Remove(name);
        }

        internal static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            foreach (string n in held) if (!wasHeld.Contains(n)) down.Add(n);
            foreach (string n in wasHeld) if (!held.Contains(n)) up.Add(n);
            wasHeld.Clear();
            wasHeld.UnionWith(held);
        }

        internal static void Reset()
        {
            held.Clear(); wasHeld.Clear(); down.Clear(); up.Clear();
            mousePosition = acceleration = Vector3.zero;
            touches = new Touch[0];
        }

        public static bool GetButton(string name) { return wasHeld.Contains(name); }
        public static bool GetButtonDown(string name) { return down.Contains(name); }
        public static bool GetButtonUp(string name) { return up.Contains(name); }
        public static bool GetKey(KeyCode key) { return wasHeld.Contains(key.ToString()); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
        public static bool GetKeyDown(string name) { return down.Contains(name.ToUpperInvariant()); }
    }

    /// <summary>Saved values, kept in the file that the host names and written on Save.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
        static string file;

        /// <summary>Reads the file (or starts empty when it does not exist) and saves there from now on.</summary>
        public static void Open(string path)
        {
            file = path;
            values = path != null && File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
                : new Dictionary<string, JsonElement>();
        }

        static void Set(string key, object value) { values[key] = JsonSerializer.SerializeToElement(value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }
        public static void SetString(string key, string value) { Set(key, value); }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }

        public static void Save()
        {
            if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(values));
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Engine.Print("ERROR " + message); }
        /// <summary>
        /// Draws nothing here; Unity shows the line in the scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public enum SystemLanguage { English, French, German, Spanish, Italian, Portuguese, Russian, Unknown }

    public static class Application
    {
        public static string loadedLevelName = "";
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static bool quit;

        /// <summary>The load happens at the end of the frame: this scene goes, that one is built.</summary>
        public static void LoadLevel(string name) { Engine.pendingLoad = name; }
        /// <summary>
        /// Only prints the address; Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Engine.Print("URL " + url); }
        public static void Quit() { quit = true; Engine.Print("QUIT"); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, settable numbers here; in Unity these are read-only and report the real screen
        /// size.
        /// </summary>
        public static int width = 1280, height = 720;
        public static int sleepTimeout;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
}
