// Stand-in for Unity's runtime services (UnityEngine) for this project, not the engine: time, input, screen, application, logging, prefs and resources, fed by the host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
            componentMenu = menuName;
        }

        public string componentMenu { get; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    public enum KeyCode
    {
        Escape = 27,
        F = 102,
        M = 109, R = 114,
        Menu = 319
    }

    public enum TouchPhase
    {
        Began = 0,
        Ended = 3
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; internal set; } = 0.02f;
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        internal static Vector3 mousePos;
        internal static readonly List<Touch> touchList = new List<Touch>();

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button >= 0 && button < 3 && mouseDown[button];
        }

        public static bool GetMouseButton(int button)
        {
            return button >= 0 && button < 3 && (mouseHeld[button] || mouseDown[button]);
        }

        public static Vector3 mousePosition
        {
            get { return mousePos; }
        }

        public static int touchCount
        {
            get { return touchList.Count; }
        }

        public static Touch[] touches
        {
            get { return touchList.ToArray(); }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Starts at 1920 by 1080 until the host changes it, while Unity reports the real screen or
        /// window size.
        /// </summary>
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        internal static bool quitRequested;

        public static bool isEditor { get; internal set; }
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;

        public static string dataPath
        {
            // Gives the program's base directory, while Unity gives the project's Assets folder in
            // the editor or the player's data folder.
            get { return AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar); }
        }

        public static void OpenURL(string url)
        {
            // Only logs the address, while Unity opens it in the browser or the handler for it.
            Debug.Log("Open URL: " + url);
        }

        public static void Quit()
        {
            // Only logs and sets quitRequested, while Unity shuts the player down.
            Debug.Log("Application quit");
            quitRequested = true;
        }

        public static void LoadLevelAdditive(string name)
        {
            SceneManagement.SceneManager.LoadScene(name, SceneManagement.LoadSceneMode.Additive);
        }
    }

    public enum LogType
    {
        Log = 3,
        Exception = 4
    }

    public interface ILogHandler
    {
        void LogFormat(LogType logType, Object context, string format, params object[] args);
        void LogException(Exception exception, Object context);
    }

    internal sealed class ConsoleLogHandler : ILogHandler
    {
        public void LogFormat(LogType logType, Object context, string format, params object[] args)
        {
            Console.Out.WriteLine(string.Format(CultureInfo.InvariantCulture, format, args));
        }

        public void LogException(Exception exception, Object context)
        {
            Console.Error.WriteLine(exception);
        }
    }

    public class Logger
    {
        internal Logger()
            : this(Debug.defaultLogHandler)
        {
        }

        public Logger(ILogHandler logHandler)
        {
            this.logHandler = logHandler;
        }

        public ILogHandler logHandler { get; set; }

        // Unity hands the handler the message already as text: "Null" for null, numbers invariant.
        public void Log(LogType logType, object message)
        {
            string text = message == null ? "Null"
                : message is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture)
                : message.ToString();
            logHandler.LogFormat(logType, null, "{0}", text);
        }

        public void LogException(Exception exception)
        {
            logHandler.LogException(exception, null);
        }
    }

    public static class Debug
    {
        internal static readonly ILogHandler defaultLogHandler = new ConsoleLogHandler();

        public static Logger logger = new Logger(defaultLogHandler);

        public static void Log(object message)
        {
            logger.Log(LogType.Log, message);
        }

        public static void LogException(Exception exception)
        {
            logger.LogException(exception);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Keeps the prefs in a tab-separated text file under a relative path, so in the working
        /// directory, while Unity uses the platform's own store.
        /// </summary>
        private const string FileName = "PlayerPrefs.txt";
        private static Dictionary<string, string> values;

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FileName))
                    {
                        foreach (string line in File.ReadAllLines(FileName))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0)
                            {
                                values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                            }
                        }
                    }
                }
                return values;
            }
        }

        internal static void Reload()
        {
            values = null;
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out string s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in Values)
            {
                sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
            }
            File.WriteAllText(FileName, sb.ToString());
        }

        private static void Set(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            if (s.IndexOf('\\') < 0)
            {
                return s;
            }
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }

    public static class QualitySettings
    {
        private static int level = 3;

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index)
        {
            SetQualityLevel(index, true);
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            // Ignores applyExpensiveChanges and clamps to 0 through 5, while Unity clamps to the
            // quality levels set up in the project.
            level = Math.Clamp(index, 0, 5);
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text ?? string.Empty;
            bytes = Encoding.UTF8.GetBytes(this.text);
        }

        public string text { get; internal set; }
        public byte[] bytes { get; internal set; }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            // Only text assets load here, and any type a TextAsset can't be assigned to gives
            // null, while Unity loads every asset type.
            if (string.IsNullOrEmpty(path) || systemTypeInstance == null || !systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            string stem = Path.GetFileName(full);
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
            {
                return null;
            }
            string[] files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                if (Path.GetFileNameWithoutExtension(file) == stem && !file.EndsWith(".meta", StringComparison.Ordinal))
                {
                    TextAsset asset = new TextAsset(File.ReadAllText(file));
                    asset.bytes = File.ReadAllBytes(file);
                    asset.name = stem;
                    return asset;
                }
            }
            return null;
        }
    }
}

namespace UnityEngine.Assertions
{
    /// <summary>
    /// Empty here, while Unity's Assert holds its assertion methods.
    /// </summary>
    public static class Assert
    {
    }
}
