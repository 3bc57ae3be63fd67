// Stand-in for the Unity engine: logging, time, input, screen, application, resources and the
// inspector attributes. Written from the callers in src/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Where the log goes; standard output unless the host points it elsewhere.</summary>
        public static TextWriter Output = Console.Out;

        public static void Log(object message) { Output.WriteLine(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Output.WriteLine("Warning: " + message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Output.WriteLine("Error: " + message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float time { get; internal set; }
    }

    public enum KeyCode { None, Escape, Space, Return, LeftShift, RightShift, S, H, Tab, Mouse0 }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> releaseAtEnd = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// Only the left button is known: any other button gives false here, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0) && button == 0; }
        /// <summary>
        /// An axis gives exactly the value last set, with none of the smoothing Unity applies to
        /// keyboard axes.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float value) ? value : 0f; }

        /// <summary>Presses a key for the next frame only.</summary>
        public static void PressKey(KeyCode key) { HoldKey(key); releaseAtEnd.Add(key); }

        public static void HoldKey(KeyCode key) { if (held.Add(key)) down.Add(key); }
        public static void ReleaseKey(KeyCode key) { held.Remove(key); }
        public static void SetAxis(string axisName, float value) { axes[axisName] = Mathf.Clamp(value, -1f, 1f); }

        internal static void EndFrame()
        {
            down.Clear();
            foreach (KeyCode key in releaseAtEnd) held.Remove(key);
            releaseAtEnd.Clear();
        }

        internal static void Reset() { held.Clear(); down.Clear(); releaseAtEnd.Clear(); axes.Clear(); }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static bool fullScreen;
    }

    public enum RuntimePlatform { WindowsEditor, WindowsPlayer, WebGLPlayer }

    public static class Application
    {
        /// <summary>
        /// These always report the Windows editor, whatever the host runs on.
        /// </summary>
        public static bool isEditor { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
        public static string streamingAssetsPath { get { return Path.Combine(Resources.RootPath, "StreamingAssets"); } }
    }

    public static class Resources
    {
        /// <summary>The folder that Resources.Load reads files from.</summary>
        public static string RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (Engine.prefabs.TryGetValue(path, out Object prefab))
            {
                if (prefab is T asset) return asset;
                if (prefab is GameObject go) return go.GetComponent<T>();
            }
            string file = FindFile(path, typeof(T));
            return file == null ? null : (T)LoadFile(file, typeof(T));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(RootPath, path);
            if (!Directory.Exists(folder)) return new T[0];
            string[] extensions = ExtensionsOf(typeof(T));
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Where(f => extensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .Select(f => (T)LoadFile(f, typeof(T))).ToArray();
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            // Only objects in the scene are searched, inactive ones included. Registered prefabs
            // and loaded resources are left out, though Unity returns those too.
            return Engine.SceneObjects().SelectMany(go => go.components.OfType<T>().Concat(go is T t ? new[] { t } : new T[0])).ToArray();
        }

        static string[] ExtensionsOf(Type type)
        {
            if (type == typeof(AudioClip)) return new[] { ".wav", ".mp3", ".ogg" };
            if (type == typeof(TextAsset)) return new[] { ".xml", ".txt", ".json", ".csv", ".bytes" };
            return new[] { ".png", ".jpg" };
        }

        static string FindFile(string path, Type type)
        {
            foreach (string extension in ExtensionsOf(type))
            {
                string file = Path.Combine(RootPath, path + extension);
                if (File.Exists(file)) return file;
            }
            return null;
        }

        static Object LoadFile(string file, Type type)
        {
            string key = type.Name + ":" + file;
            if (loaded.TryGetValue(key, out Object cached)) return cached;
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset;
            // Images are not decoded: a sprite is empty and any other type is a blank 1x1 texture,
            // whereas Unity loads the pixels.
            if (type == typeof(TextAsset)) asset = new TextAsset(File.ReadAllText(file)) { name = name };
            else if (type == typeof(AudioClip)) asset = AudioClip.FromFile(file);
            else if (type == typeof(Sprite)) asset = new Sprite { name = name };
            else asset = new Texture2D(1, 1) { name = name };
            loaded[key] = asset;
            return asset;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is dropped and nothing adds it; Unity adds the required component when this one
        /// is added.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public class GUIStyle { }

    public class Canvas : Behaviour { }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
