// Stand-in for the engine's application services: Application (level loading, data paths), Time,
// Screen, Debug, Resources and TextAsset, PlayerPrefs (kept in a file under persistentDataPath) and
// the inspector attributes. The paths are settings: GAME_DATA_PATH (the Assets folder) and
// GAME_PERSISTENT_DATA_PATH (where saves go).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        static string s_persistentDataPath;

        public static int targetFrameRate { get; set; }

        /// <summary>
        /// Always true here, unlike Unity, where it is false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }

        public static string loadedLevelName { get { return Engine.LoadedLevelName; } }

        /// <summary>The level is loaded at the end of the frame.</summary>
        public static void LoadLevel(string name) { Engine.RequestLoad(name); }

        public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoadAsync(name); }

        /// <summary>A folder under the user's home unless GAME_PERSISTENT_DATA_PATH points elsewhere.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_persistentDataPath == null)
                {
                    string path = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                    if (string.IsNullOrEmpty(path))
                    {
                        path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "city-energy-game");
                    }
                    Directory.CreateDirectory(path);
                    s_persistentDataPath = path;
                }
                return s_persistentDataPath;
            }
        }

        /// <summary>The Assets folder: GAME_DATA_PATH, or the nearest Assets folder above the program.</summary>
        public static string dataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (!string.IsNullOrEmpty(path))
                {
                    return path;
                }
                for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                {
                    string assets = Path.Combine(dir.FullName, "Assets");
                    if (Directory.Exists(assets))
                    {
                        return assets;
                    }
                }
                return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
            }
        }

        /// <summary>Forgets the cached persistent path, so that a changed setting takes effect.</summary>
        public static void ResetPaths() { s_persistentDataPath = null; }

        public static void Quit() { Engine.Quit(); }

        /// <summary>Nothing is rendered: writes a blank PNG of the screen's size times the scale.</summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
            int scale = Math.Max(1, superSize);
            // Unity captures the rendered frame at the end of the frame and puts a relative name
            // under the project folder on desktop; this stub writes at once, into
            // persistentDataPath.
            Texture2D shot = new Texture2D(Screen.width * scale, Screen.height * scale, TextureFormat.RGB24, false);
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), shot.EncodeToPNG());
        }
    }

    public static class Time
    {
        static double s_time;

        public static float time { get { return (float)s_time; } }

        public static float deltaTime { get; private set; }

        public static float timeScale { get; set; }

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            s_time += deltaTime;
        }

        internal static void Reset()
        {
            s_time = 0;
            deltaTime = 0f;
            timeScale = 1f;
        }

        static Time() { timeScale = 1f; }
    }

    public static class Screen
    {
        static Screen()
        {
            // Fixed at 1280 by 720 and settable here, unlike Unity, where width and height are
            // read-only and follow the real window.
            width = 1280;
            height = 720;
        }

        public static int width { get; set; }

        public static int height { get; set; }
    }

    public static class Debug
    {
        /// <summary>Every line logged goes here; the host prints it.</summary>
        public static event Action<string> Logged;

        static void Write(string line)
        {
            if (Logged != null)
            {
                Logged(line);
            }
            else
            {
                Console.WriteLine(line);
            }
        }

        public static void Log(object message) { Write(Convert.ToString(message, CultureInfo.CurrentCulture)); }

        public static void Log(object message, Object context) { Log(message); }

        public static void LogWarning(object message) { Write("Warning: " + message); }

        public static void LogWarning(object message, Object context) { LogWarning(message); }

        public static void LogError(object message)
        {
            Engine.Errors.Add(Convert.ToString(message));
            Write("Error: " + message);
        }

        public static void LogError(object message, Object context) { LogError(message); }

        public static void LogException(Exception exception)
        {
            Engine.Errors.Add(exception.ToString());
            Write("Exception: " + exception);
        }

    }

    public class TextAsset : Object
    {
        readonly string m_text;

        public TextAsset(string text) { m_text = text; }

        public string text { get { return m_text; } }

    }

    public static class Resources
    {
        /// <summary>Reads Assets/Resources/&lt;path&gt;.xml (or .txt, .bytes) as a TextAsset; null when missing.</summary>
        public static Object Load(string path) { return Load(path, typeof(TextAsset)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>
        /// Only text files from the single Assets/Resources folder load here, and any type that
        /// cannot hold a TextAsset gives null; Unity loads every asset type from any Resources
        /// folder under Assets.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            foreach (string ext in new[] { ".xml", ".txt", ".bytes" })
            {
                string file = Path.Combine(Application.dataPath, "Resources", path + ext);
                if (File.Exists(file) && type.IsAssignableFrom(typeof(TextAsset)))
                {
                    TextAsset asset = new TextAsset(File.ReadAllText(file));
                    asset.name = Path.GetFileName(path);
                    return asset;
                }
            }
            return null;
        }
    }

    /// <summary>Kept in persistentDataPath/playerprefs.txt, written at every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_values;
        static string s_path;

        static Dictionary<string, string> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "playerprefs.txt");
                if (s_values == null || s_path != path)
                {
                    s_path = path;
                    s_values = new Dictionary<string, string>();
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0)
                            {
                                s_values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                            }
                        }
                    }
                }
                return s_values;
            }
        }

        /// <summary>
        /// Each change rewrites the whole file at once, unlike Unity, which keeps changes in memory
        /// until Save or quit.
        /// </summary>
        static void Set(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }

        public static void SetString(string key, string value) { Set(key, value); }

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue) { return Get(key) ?? defaultValue; }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            int v;
            return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            float v;
            return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static void Save()
        {
            File.WriteAllLines(s_path ?? Path.Combine(Application.persistentDataPath, "playerprefs.txt"),
                Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }

        /// <summary>Reads the file again at the next use (a restarted player).</summary>
        public static void Reload() { s_values = null; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }

        public RequireComponent(Type requiredComponent, Type requiredComponent2)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
        }
    }
}
