// Stand-in for Unity's Input, Screen and PlayerPrefs: the host sets touches, keys and screen size; prefs load from and save to a text file.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        public static int touchCount { get { return Engine.touches.Count; } }

        public static Touch GetTouch(int index) { return Engine.touches[index]; }

        public static bool GetKey(KeyCode key) { return Engine.keys.Contains(key); }

        public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key) && !Engine.keysBefore.Contains(key); }
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Screen
    {
        // Set by the host.
        public static int width = 1920;
        public static int height = 1080;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
        public static float GetFloat(string key) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : 0f; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }

        /// <summary>
        /// The host's part: replaces the prefs with those saved in the file, one "key TAB int|float TAB value" a line.
        /// </summary>
        public static void Load(string path)
        {
            values.Clear();
            if (!File.Exists(path))
                return;
            foreach (string[] f in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(f => f.Length == 3))
                values[f[0]] = f[1] == "float" ? (object)float.Parse(f[2], CultureInfo.InvariantCulture) : int.Parse(f[2], CultureInfo.InvariantCulture);
        }

        public static void Save(string path)
        {
            File.WriteAllLines(path, values.Select(p => p.Key + "\t" + (p.Value is float ? "float" : "int") + "\t" + string.Format(CultureInfo.InvariantCulture, "{0}", p.Value)));
        }
    }
}
