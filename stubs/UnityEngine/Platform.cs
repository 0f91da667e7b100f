// Stand-in for the Unity engine: Debug, Time, Application, PlayerPrefs, Screen, Input and Camera.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LitJson;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Each level of message goes to standard error here, warnings and errors with a "Warning:
        /// " or "Error: " prefix, rather than to Unity's console and player log.
        /// </summary>
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
    }

    public static class Time
    {
        // A fixed frame step: each Engine.Step is 1/30 s of game time.
        public static float deltaTime { get { return 1f / 30f; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, LinuxPlayer = 13 }

    public enum SystemLanguage
    {
        Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Russian = 30, Spanish = 34,
        ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                // Unity uses a folder that depends on the platform and on the company and product
                // names; here the path is GAME_DATA_PATH if that is set and not empty, else a
                // .game-data folder in the user's home. The folder is created on each read.
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static RuntimePlatform platform
        {
            get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                if (c.Name.StartsWith("zh"))
                {
                    if (c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") || c.Name.EndsWith("MO")) return SystemLanguage.ChineseTraditional;
                    return c.Name == "zh" ? SystemLanguage.Chinese : SystemLanguage.ChineseSimplified;
                }
                while (!c.IsNeutralCulture && !c.Equals(CultureInfo.InvariantCulture)) c = c.Parent;
                return Enum.TryParse(c.EnglishName, out SystemLanguage l) ? l : SystemLanguage.Unknown;
            }
        }
    }

    // Kept as JSON in a file in Application.persistentDataPath, written on each Set.
    public static class PlayerPrefs
    {
        static string s_file;
        static Dictionary<string, int> s_ints;

        static Dictionary<string, int> Ints()
        {
            string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            if (file != s_file)
            {
                s_file = file;
                s_ints = File.Exists(file) ? JsonMapper.ToObject<Dictionary<string, int>>(File.ReadAllText(file)) : new Dictionary<string, int>();
            }
            return s_ints;
        }

        public static int GetInt(string key) { return Ints().TryGetValue(key, out int v) ? v : 0; }

        public static void SetInt(string key, int value)
        {
            Ints()[key] = value;
            File.WriteAllText(s_file, JsonMapper.ToJson(s_ints));
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1920 by 1080 here, whereas Unity reports the size of the
        /// actual window or display.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
        /// <summary>
        /// The value is only stored here; Unity passes it on to the device's screen dimming.
        /// </summary>
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum KeyCode
    {
        None = 0, Space = 32, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        static HashSet<KeyCode> s_down = new HashSet<KeyCode>();

        /// <summary>The pointer in screen pixels; the setter is the host's part.</summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }

        /// <summary>Host's part: the key is down during the next frame.</summary>
        public static void PressKey(KeyCode key) { s_down.Add(key); }

        internal static void EndFrame() { s_down.Clear(); }
    }

    // A plain fixed projection: perspective, 60 degrees of vertical field of view, the screen centre on the view axis.
    public class Camera : Behaviour
    {
        static readonly float s_focal = Screen.height / (2f * (float)Math.Tan(30 * Mathf.Deg2Rad));

        public static Camera main
        {
            get
            {
                foreach (GameObject root in Engine.s_roots.ToArray())
                    foreach (Camera c in root.GetComponentsInChildren<Camera>())
                        if (c.enabled && c.gameObject.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(Screen.width / 2f + p.x * s_focal / p.z, Screen.height / 2f + p.y * s_focal / p.z, p.z);
        }

        // The world point under a screen point on a plane: the ray through it, or, for a plane through
        // the camera itself (a screen-space canvas), one unit a pixel from the screen centre.
        internal bool ScreenToPlane(Vector2 screen, Vector3 planePoint, Vector3 normal, out Vector3 hit)
        {
            Vector3 offset = new Vector3(screen.x - Screen.width / 2f, screen.y - Screen.height / 2f, 0);
            Vector3 dir = transform.rotation * (offset / s_focal + Vector3.forward);
            float den = Vector3.Dot(dir, normal), dist = Vector3.Dot(planePoint - transform.position, normal);
            hit = transform.position + transform.rotation * offset;
            if (Math.Abs(dist) < 1e-4f) return true;
            if (Math.Abs(den) < 1e-6f) return false;
            hit = transform.position + dir * (dist / den);
            return true;
        }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Without a camera (an overlay canvas) world units are screen pixels.
            Vector3 hit = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            bool ok = cam == null || cam.ScreenToPlane(screenPoint, rect.position, rect.forward, out hit);
            localPoint = ok ? (Vector2)rect.InverseTransformPoint(hit) : new Vector2();
            return ok;
        }
    }
}
