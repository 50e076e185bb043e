// Stand-in for Unity's engine (not Unity's code): time, input, saved preferences, resources, screen,
// cursor, application, log and the inspector attributes that the game's scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    // A frame is 0.02 s of unscaled time.
    public static class Time
    {
        public static float timeScale = 1f;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// This value is fixed and read-only here. Unity lets scripts set fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float unscaledDeltaTime { get { return 0.02f; } }
    }

    public enum KeyCode
    {
        JoystickButton0 = 350, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
        JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
        JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14,
        JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19
    }

    // Keys go by Unity's names; Down, Up and typed text last one frame.
    public static class Input
    {
        internal static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
        internal static bool mouse, mouseBefore;
        internal static string typed = "";
        public static Vector3 mousePosition { get; internal set; }

        static string Name(KeyCode key) { return "joystick button " + ((int)key - (int)KeyCode.JoystickButton0); }

        /// <summary>
        /// An unknown key name just gives false here. Unity throws an ArgumentException for a key
        /// name it does not know.
        /// </summary>
        public static bool GetKey(string name) { return held.Contains(name); }
        public static bool GetKey(KeyCode key) { return GetKey(Name(key)); }
        public static bool GetKeyDown(string name) { return held.Contains(name) && !before.Contains(name); }
        public static bool GetKeyDown(KeyCode key) { return GetKeyDown(Name(key)); }
        public static bool GetKeyUp(string name) { return !held.Contains(name) && before.Contains(name); }
        public static bool anyKeyDown { get { return held.Any(k => !before.Contains(k)) || GetMouseButtonDown(0); } }
        public static string inputString { get { return typed; } }
        /// <summary>
        /// Only the left button (0) can ever read as pressed here. Unity reports the other mouse
        /// buttons too.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouse; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouse && !mouseBefore; }

        public static float GetAxisRaw(string axis)
        {
            if (axis == "Horizontal") return (GetKey("right") ? 1 : 0) - (GetKey("left") ? 1 : 0);
            if (axis == "Vertical") return (GetKey("up") ? 1 : 0) - (GetKey("down") ? 1 : 0);
            // Any axis other than these two gives 0 here. Unity throws for an axis that is not set
            // up.
            return 0;
        }

        /// <summary>
        /// Returns the raw -1, 0 or 1 with no smoothing. In Unity, GetAxis eases towards the
        /// pressed value over several frames.
        /// </summary>
        public static float GetAxis(string axis) { return GetAxisRaw(axis); }

        internal static void EndFrame()
        {
            before = new HashSet<string>(held);
            mouseBefore = mouse;
            typed = "";
        }
    }

    // Kept in a plain text file, written on each change: a line a key, "i" or "s", the key and the
    // value, tab-separated.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string file = "PlayerPrefs.txt";

        public static string Path
        {
            get { return file; }
            set { file = value; values = null; }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(file)) return values;
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] part = line.Split('\t');
                    if (part.Length != 3) continue;
                    string key = Unescape(part[1]);
                    if (part[0] == "i") values[key] = int.Parse(part[2]);
                    else values[key] = Unescape(part[2]);
                }
                return values;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 >= s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }

        static void Write()
        {
            File.WriteAllLines(file, Values.Select(p => (p.Value is int ? "i\t" : "s\t") + Escape(p.Key) + "\t" + (p.Value is int ? p.Value.ToString() : Escape((string)p.Value))));
        }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetInt(string key, int value) { Values[key] = value; Write(); }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Write(); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Write(); }
        public static void DeleteAll() { Values.Clear(); Write(); }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Engine.Prefab(path); }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>
        /// Always reports the Linux player here, whatever the machine. Unity reports the platform
        /// it actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isPlaying { get { return true; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message)
        {
            Engine.Errors.Add(message.ToString());
            Console.WriteLine("ERROR: " + message);
        }
    }

    public sealed class HideInInspector : Attribute { }

    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }

    public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // The load happens at the end of the frame.
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = Engine.SceneName }; }
    }
}

namespace UnityEngine.EventSystems { internal static class Namespace { } }

namespace UnityEngine.UI { internal static class Namespace { } }

namespace UnityEngine.Serialization { internal static class Namespace { } }

namespace TMPro
{
    using UnityEngine;

    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class TextMeshPro : TMP_Text { }
}
