// Stand-in for Unity's services: PlayerPrefs (a file under persistentDataPath), Application (the data
// folder comes from the TABLETENNIS_DATA setting), Debug, Resources and assets (from the Resources
// folder beside the program), SystemInfo, Screen, Input (keys and touches the host delivers), WWW
// (file URLs) and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
    [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string name) { } }
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
    [AttributeUsage(AttributeTargets.Class)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
    [AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }

    public enum RuntimePlatform { WindowsEditor, OSXEditor, LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>The save folder: the TABLETENNIS_DATA setting, else a folder in the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("TABLETENNIS_DATA");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".tabletennis");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; }
        public static string version { get { return "1.0"; } }
        public static readonly List<string> openedUrls = new List<string>();
        public static void OpenURL(string url) { openedUrls.Add(url); Debug.Log("OpenURL " + url); }
        public static void Quit() { Debug.Log("Application.Quit"); }
        public static AsyncOperation LoadLevelAsync(string name) { Debug.Log("LoadLevelAsync " + name); return new AsyncOperation(); }
        public static AsyncOperation LoadLevelAsync(int index) { Debug.Log("LoadLevelAsync " + index); return new AsyncOperation(); }
        public static void LoadLevel(string name) { Debug.Log("LoadLevel " + name); }
        public static void LoadLevel(int index) { Debug.Log("LoadLevel " + index); }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public bool allowSceneActivation { get; set; }
    }

    /// <summary>Saved in PlayerPrefs.json under persistentDataPath on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string File_ { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                string file = File_;
                if (values == null || loadedFrom != file)
                {
                    loadedFrom = file;
                    values = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)) : new Dictionary<string, object>();
                }
                return values;
            }
        }
        internal static void Reload() { values = null; }
        static void Set(string key, object value) { Values[key] = value; Save(); }
        public static void Save() { File.WriteAllText(File_, JsonConvert.SerializeObject(Values)); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { object v; return Values.TryGetValue(key, out v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { object v; return Values.TryGetValue(key, out v) && (v is double || v is float) ? Convert.ToSingle(v) : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>Where the log goes: standard error unless the host or a test sets it.</summary>
        public static TextWriter output = Console.Error;
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { output.WriteLine("[log] " + message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { output.WriteLine("[warning] " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { output.WriteLine("[error] " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { output.WriteLine("[exception] " + e); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void DrawLine(Vector3 a, Vector3 b, Color c = default(Color), float d = 0f) { }
        public static void DrawRay(Vector3 a, Vector3 b, Color c = default(Color), float d = 0f) { }
        public static void Break() { }
    }

    public static class SystemInfo
    {
        /// <summary>Stable on this machine: derived from the machine's name and the user.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = Environment.GetEnvironmentVariable("TABLETENNIS_DEVICE_ID");
                if (!string.IsNullOrEmpty(id)) return id;
                byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
        public static string deviceModel { get { return "Desktop"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static float dpi = 160;
        public static int sleepTimeout;
        public static ScreenOrientation orientation;
    }
    public enum ScreenOrientation { Portrait, LandscapeLeft, LandscapeRight, AutoRotation }
    public static class SleepTimeout { public const int NeverSleep = -1; }

    /// <summary>An asset: a ScriptableObject, a TextAsset or art.</summary>
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) { ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type); Messages.Send(so, "OnEnable", null); return so; }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }

    public class TextAsset : Object
    {
        string content;
        public TextAsset() { content = ""; }
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(content); } }
    }

    public class Texture : Object { public int width = 1, height = 1; }
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
    }
    public class Sprite : Object
    {
        public Texture2D texture = new Texture2D();
        public Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
    }
    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Shader shader;
        public Material() { }
        public Material(Material source) { color = source.color; mainTexture = source.mainTexture; }
        public void SetColor(string name, Color value) { color = value; }
        public void SetTexture(string name, Texture value) { mainTexture = value; }
        public void SetFloat(string name, float value) { }
    }
    public class Mesh : Object { }
    public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
    public class Font : Object { }
    public class PhysicMaterial : Object { public float bounciness, dynamicFriction, staticFriction; }

    /// <summary>Assets from the Resources folder beside the program (copied there from src/Resources).</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static string FindFile(string path)
        {
            foreach (string ext in new[] { "", ".json", ".txt", ".bytes" })
            {
                string file = Path.Combine(Folder, path + ext);
                if (File.Exists(file)) return file;
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            Object asset;
            if (loaded.TryGetValue(path, out asset) && type.IsInstanceOfType(asset)) return asset;
            string file = FindFile(path);
            if (file == null)
            {
                // missing art is a blank placeholder
                if (type == typeof(Sprite) || type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Material) || type == typeof(AudioClip))
                    return (Object)Activator.CreateInstance(type == typeof(Texture) ? typeof(Texture2D) : type);
                return null;
            }
            string text = File.ReadAllText(file);
            if (type == typeof(TextAsset)) asset = new TextAsset(text);
            else if (typeof(GameObject).IsAssignableFrom(type)) asset = Prefabs.Build(text);
            else asset = SceneValues.ReadAsset(text, type);
            if (asset == null) return null;
            asset.name = Path.GetFileName(path);
            loaded[path] = asset;
            return asset;
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Folder, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f).Select(f => Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(f)))).Where(a => a != null).ToArray();
        }
        public static void UnloadUnusedAssets() { }
        internal static void Forget() { loaded.Clear(); }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323, Mouse1
    }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }

    /// <summary>Keys and touches are what the host delivers for the next frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();
        public static Vector3 mousePosition;
        public static Vector3 acceleration;
        public static bool multiTouchEnabled;

        /// <summary>The key goes down for the next frame.</summary>
        public static void Press(KeyCode key) { down.Add(key); held.Add(key); }
        public static void AddTouch(Touch t) { touches.Add(t); }
        internal static void EndFrame() { down.Clear(); held.Clear(); touches.Clear(); }
        internal static void Reset() { EndFrame(); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static float GetAxis(string axis) { return 0f; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static Touch[] touchesArray { get { return touches.ToArray(); } }
    }

    /// <summary>Reads file:// URLs and plain paths on this machine at once; anything else fails.</summary>
    public class WWW : YieldInstruction, IDisposable
    {
        public readonly string url;
        public string text { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public Texture2D texture { get { return new Texture2D(); } }

        public WWW(string url)
        {
            this.url = url;
            string path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
            if (File.Exists(path)) { bytes = File.ReadAllBytes(path); text = System.Text.Encoding.UTF8.GetString(bytes); }
            else { text = ""; bytes = new byte[0]; error = "Cannot resolve destination host"; }
        }
        public void Dispose() { }
    }

    public class AudioClip : Object { public float length; }
}
