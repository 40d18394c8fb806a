// Stand-in for Unity's services: PlayerPrefs (a file under persistentDataPath), Application (the data
// folder comes from the TABLETENNIS_DATA setting), Debug, Resources and assets (from the Resources
// folder beside the program), SystemInfo, Screen, Input (keys the host delivers), WWW (file URLs)
// and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string name) { } }
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { }
    public abstract class PropertyAttribute : Attribute { }

    public enum RuntimePlatform { Android = 11 }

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
        public static int targetFrameRate { get; set; }
        /// <summary>The phone the game is made for: the host's Escape key is its back button.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>Every address the game opened, in order; no browser opens here.</summary>
        public static readonly List<string> openedUrls = new List<string>();
        public static void OpenURL(string url) { openedUrls.Add(url); Debug.Log("OpenURL " + url); }
        public static AsyncOperation LoadLevelAsync(int index) { Debug.Log("LoadLevelAsync " + index); return new AsyncOperation(); }
    }

    public class AsyncOperation : YieldInstruction { }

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
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { object v; return Values.TryGetValue(key, out v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { object v; return Values.TryGetValue(key, out v) && (v is double || v is float) ? Convert.ToSingle(v) : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
    }

    public static class Debug
    {
        /// <summary>Where the log goes: standard error unless the host or a test sets it.</summary>
        public static TextWriter output = Console.Error;
        public static void Log(object message) { output.WriteLine("[log] " + message); }
        public static void LogError(object message) { output.WriteLine("[error] " + message); }
        public static void LogException(Exception e) { output.WriteLine("[exception] " + e); }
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
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    /// <summary>An asset: a ScriptableObject, a TextAsset or art.</summary>
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) { ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type); Messages.Send(so, "OnEnable", null); return so; }
    }

    public class TextAsset : Object
    {
        string content;
        public TextAsset() { content = ""; }
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
    }

    public class Texture : Object { }
    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Shader shader;
        public void SetTexture(string name, Texture value) { mainTexture = value; }
    }
    public class Mesh : Object { public Vector3[] vertices = new Vector3[0]; public Color[] colors = new Color[0]; }
    public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }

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
        internal static void Forget() { loaded.Clear(); }
    }

    public enum KeyCode { Escape = 27, Space = 32, A = 97, Y = 121 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Keys are what the host delivers for the next frame; no touches come.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();

        /// <summary>The key goes down for the next frame.</summary>
        public static void Press(KeyCode key) { down.Add(key); }
        internal static void EndFrame() { down.Clear(); touches.Clear(); }
        internal static void Reset() { EndFrame(); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>A delivered key is held for its one frame.</summary>
        public static bool GetKey(KeyCode key) { return down.Contains(key); }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    /// <summary>Reads file:// URLs and plain paths on this machine at once; anything else gives an empty text.</summary>
    public class WWW : YieldInstruction, IDisposable
    {
        readonly byte[] bytes;
        public string text { get; private set; }
        /// <summary>Why nothing was read (the file is not there); null when it was read.</summary>
        public string error { get; private set; }
        /// <summary>A new texture of the bytes read (a PNG); blank when nothing was read.</summary>
        public Texture2D texture
        {
            get
            {
                Texture2D read = new Texture2D();
                read.LoadImage(bytes);
                return read;
            }
        }

        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
            bytes = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
            error = File.Exists(path) ? null : "Cannot open " + url;
            text = System.Text.Encoding.UTF8.GetString(bytes);
        }
        public void Dispose() { }
    }

    public class AudioClip : Object { }
}
