// Stand-in for the Unity engine (UnityEngine): Time, Input, Screen, Application, Debug, PlayerPrefs,
// Resources and scenes. Time follows the frames the host runs, not the wall clock; input holds what the host
// set for the coming frame; PlayerPrefs live in memory and Save writes them to a file the host names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        /// <summary>
        /// fixedTime returns the same value as time here, while Unity's fixedTime advances in steps
        /// of fixedDeltaTime.
        /// </summary>
        public static float deltaTime => inFixed ? fixedDeltaTime : unscaledDeltaTime * timeScale;
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeSinceLevelLoad => time - levelLoadTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime => time;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        internal static bool inFixed;
        static float levelLoadTime;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt; unscaledTime += dt; time += dt * timeScale; frameCount++;
        }
        internal static void LevelLoaded() => levelLoadTime = time;
        internal static void Reset()
        {
            time = unscaledTime = unscaledDeltaTime = levelLoadTime = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; inFixed = false;
        }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, Mouse0, Mouse1, F1, F2, F12
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<Touch> touchList = new List<Touch>();
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;

        /// <summary>Host side: a key goes down or up on the coming frame.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed) { if (held.Add(key)) down.Add(key); }
            else if (held.Remove(key)) up.Add(key);
        }
        /// <summary>Host side: an axis value held until changed.</summary>
        public static void SetAxis(string name, float value) => axes[name] = value;
        /// <summary>Host side: touches of the coming frame.</summary>
        public static void AddTouch(Touch t) => touchList.Add(t);

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        /// <summary>
        /// Any button number other than 0 reads Mouse1 here, so button 2 reports the right button,
        /// unlike Unity, where 2 is the middle button.
        /// </summary>
        public static bool GetMouseButton(int b) => held.Contains(b == 0 ? KeyCode.Mouse0 : KeyCode.Mouse1);
        public static bool GetMouseButtonDown(int b) => down.Contains(b == 0 ? KeyCode.Mouse0 : KeyCode.Mouse1);
        public static bool GetMouseButtonUp(int b) => up.Contains(b == 0 ? KeyCode.Mouse0 : KeyCode.Mouse1);
        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown => down.Count > 0;
        /// <summary>
        /// The value set by the host is returned at once, with no smoothing toward it as Unity
        /// applies.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0f;
        /// <summary>
        /// Raw and smoothed axes are the same value in this stub, whereas Unity's GetAxisRaw skips
        /// the smoothing that GetAxis applies.
        /// </summary>
        public static float GetAxisRaw(string name) => GetAxis(name);
        public static int touchCount => touchList.Count;
        public static Touch[] touches => touchList.ToArray();
        public static Touch GetTouch(int i) => touchList[i];

        internal static void EndFrame() { down.Clear(); up.Clear(); touchList.Clear(); }
        internal static void Reset() { held.Clear(); EndFrame(); axes.Clear(); mousePosition = Vector3.zero; }
    }

    public struct Resolution { public int width, height, refreshRate; }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 160;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
        /// <summary>
        /// The refresh rate here is always 60, not the display's real rate.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public enum RuntimePlatform { WindowsEditor, OSXEditor, Android, IPhonePlayer, LinuxPlayer, WindowsPlayer }

    public static class Application
    {
        public static bool isQuitting { get; private set; }
        public static readonly List<string> openedUrls = new List<string>();
        public static int targetFrameRate { get; set; } = -1;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        /// <summary>
        /// Always false and the version is always "1.0" here, unlike Unity, which reports the
        /// running editor and the project's version.
        /// </summary>
        public static bool isEditor => false;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static string persistentDataPath { get; set; } = Directory.GetCurrentDirectory();
        public static string version => "1.0";
        public static bool runInBackground { get; set; }
        public static void Quit() { if (!isQuitting) { isQuitting = true; Engine.Quit(); PlayerPrefs.Save(); } }
        /// <summary>
        /// The URL is only recorded and logged; nothing is opened as it would be in Unity.
        /// </summary>
        public static void OpenURL(string url) { openedUrls.Add(url); Debug.Log("OpenURL: " + url); }
        /// <summary>
        /// Only logs the name: no image file is written, unlike Unity, which saves a PNG.
        /// </summary>
        public static void CaptureScreenshot(string filename) => Debug.Log("CaptureScreenshot: " + filename);
        public static void CaptureScreenshot(string filename, int superSize) => CaptureScreenshot(filename);
        internal static void Reset() { isQuitting = false; openedUrls.Clear(); targetFrameRate = -1; }
    }

    public static class Debug
    {
        /// <summary>False: the example is a release build. Only a test's own call may set it.</summary>
        public static bool isDebugBuild { get; set; }
        /// <summary>Where log lines go; standard output unless the host points it elsewhere.</summary>
        public static Action<string> output = Console.WriteLine;
        public static void Log(object message) => output(message?.ToString() ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => output("Warning: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => output("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception ex) => output("Exception: " + ex);
        /// <summary>
        /// The draw calls have empty bodies, while Unity draws these lines in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        /// <summary>The file Save writes and Load reads; set by the host. Null: memory only.</summary>
        public static string filePath;

        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value ?? "";
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();

        public static void Save()
        {
            if (filePath == null) return;
            File.WriteAllLines(filePath, values.Select(p => $"{(p.Value is int ? "i" : p.Value is float ? "f" : "s")}\t{Escape(p.Key)}\t{Escape(Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture))}"));
        }

        /// <summary>Host side: reads the saved file, if there is one.</summary>
        public static void Load(string path)
        {
            filePath = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3) continue;
                string key = Unescape(p[1]), raw = Unescape(p[2]);
                values[key] = p[0] == "i" ? int.Parse(raw) : p[0] == "f" ? (object)float.Parse(raw, System.Globalization.CultureInfo.InvariantCulture) : raw;
            }
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        static string Unescape(string s) => s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");
        internal static void Reset() { values = new Dictionary<string, object>(); filePath = null; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        /// <summary>Host side: registers a prefab or asset under a name.</summary>
        public static void Register(string name, Object asset) => assets[name] = asset;
        /// <summary>
        /// Only assets the host has registered under that exact name are found, not files from
        /// Resources folders as in Unity.
        /// </summary>
        public static Object Load(string path) => assets.TryGetValue(path, out Object o) ? o : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;
        /// <summary>
        /// Returns an operation that is already done, whereas Unity's unloading completes over
        /// later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
        internal static void Reset() => assets.Clear();
    }

}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded => name != null;
        public bool IsValid() => name != null;
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static Scene active;
        static (string name, AsyncOperation op)? pending;
        /// <summary>Raised once a scene has become active: the host builds its objects here.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        /// <summary>Scene names in build order, for buildIndex; set by the host.</summary>
        public static List<string> buildScenes = new List<string>();

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string name) => pending = (name, new AsyncOperation());
        public static void LoadScene(int index) => LoadScene(buildScenes[index]);
        public static AsyncOperation LoadSceneAsync(string name) { LoadScene(name); return pending.Value.op; }

        internal static void RunPendingLoad()
        {
            if (pending == null) return;
            var (name, op) = pending.Value;
            pending = null;
            Engine.UnloadScene();
            // A name missing from buildScenes still loads here, with buildIndex -1, whereas Unity
            // logs an error and loads nothing.
            active = new Scene { name = name, buildIndex = buildScenes.IndexOf(name) };
            Time.LevelLoaded();
            Debug.Log("[scene] " + name);
            Engine.Deferred(() => sceneLoaded?.Invoke(active, LoadSceneMode.Single));
            op.isDone = true;
        }
        internal static void Reset() { active = default; pending = null; sceneLoaded = null; }
    }
}
