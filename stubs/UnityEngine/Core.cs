// Stand-in for UnityEngine's Time, Debug, Application, PlayerPrefs, Resources, Input, Screen and Cursor
// (the Unity engine is not available here). Time is the loop's clock; Debug prints to standard output;
// PlayerPrefs is a file under persistentDataPath; Resources.Load gives a blank asset; Input is fed by the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }

        public static float time { get; private set; }

        public static int frameCount { get; private set; }

        internal static void advance(float step)
        {
            deltaTime = step;
            time += step;
            frameCount++;
        }

        internal static void reset()
        {
            deltaTime = 0f;
            time = 0f;
            frameCount = 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void Log(object message, Object context)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("[Warning] " + message);
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[Error] " + message);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("[Exception] " + exception);
        }

        /// <summary>
        /// Draws nothing here, whatever the colour or duration; in Unity the ray shows in the Scene
        /// view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f)
        {
        }
    }

    public static class Application
    {
        private static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "data");

        /// <summary>Where saves and PlayerPrefs go: the host's --data DIR.</summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            // Settable here so the host can choose the folder, while Unity's persistentDataPath is
            // read-only; each read also creates the folder.
            set { dataPath = Path.GetFullPath(value); }
        }

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static int targetFrameRate { get; set; } = -1;

        public static bool isQuitting { get; private set; }

        public static event Action quitting;

        public static void Quit()
        {
            // Only sets the flag and raises quitting; the process keeps running, unlike a Unity
            // player build, which shuts down.
            isQuitting = true;
            quitting?.Invoke();
        }

        public static void OpenURL(string url)
        {
            // Only logs the address; Unity hands it to the operating system to open.
            Debug.Log("OpenURL " + url);
        }

        internal static void resetQuit()
        {
            isQuitting = false;
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string loadedFrom;

        private static string filePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        private static Dictionary<string, string> store()
        {
            if (values == null || loadedFrom != filePath)
            {
                loadedFrom = filePath;
                values = new Dictionary<string, string>();
                if (File.Exists(filePath))
                {
                    foreach (string line in File.ReadAllLines(filePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0)
                        {
                            values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                        }
                    }
                }
            }
            return values;
        }

        private static void set(string key, string value)
        {
            store()[key] = value;
            // Every Set rewrites the whole file at once, whereas Unity keeps changes in memory
            // until Save or a normal quit.
            Save();
        }

        public static void Save()
        {
            File.WriteAllLines(filePath, store().Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }

        public static void SetInt(string key, int value)
        {
            set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return store().TryGetValue(key, out string v) && int.TryParse(v, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return store().TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            set(key, value ?? "");
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return store().TryGetValue(key, out string v) ? v : defaultValue;
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        /// <summary>Gives a blank asset of the asked type (the same one for the same path), or one the host registered.</summary>
        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type type)
        {
            if (loaded.TryGetValue((path, type), out Object asset) && asset)
            {
                return asset;
            }
            // Never gives null: a path with no asset still yields a fresh blank one, where Unity's
            // Load returns null.
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                asset = ScriptableObject.CreateInstance(type);
            }
            else if (type == typeof(GameObject))
            {
                using (EngineLoop.PrefabScope())
                {
                    asset = new GameObject(Path.GetFileName(path));
                }
            }
            else
            {
                asset = (Object)Activator.CreateInstance(type, true);
            }
            asset.name = Path.GetFileName(path);
            loaded[(path, type)] = asset;
            return asset;
        }
    }

    public enum KeyCode
    {
        None = 0,
        F2 = 283,
        F3 = 284,
        F7 = 288,
        F8 = 289,
        F9 = 290
    }

    /// <summary>Legacy input: the host presses keys for one frame.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        /// <summary>The host presses a key (down this frame, held until Release).</summary>
        public static void Press(KeyCode key)
        {
            down.Add(key);
            held.Add(key);
        }

        public static void Release(KeyCode key)
        {
            if (held.Remove(key))
            {
                up.Add(key);
            }
        }

        internal static void endFrame()
        {
            down.Clear();
            up.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed and writable here; Unity's Screen.width and height are read-only and follow the
        /// real window.
        /// </summary>
        public static int width { get; set; } = 1920;

        public static int height { get; set; } = 1080;
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }

        public static bool visible { get; set; } = true;
    }

    public enum RuntimeInitializeLoadType
    {
        AfterSceneLoad = 0,
        BeforeSceneLoad = 1,
        AfterAssembliesLoaded = 2,
        BeforeSplashScreen = 3,
        SubsystemRegistration = 4
    }
}
