// Stand-in for Unity's runtime services: Debug (prints to standard output), Application (platform
// from the GAME_PLATFORM setting, OpenURL prints the URL, Quit ends the run), Screen, Cursor, Input
// (keys and axes given by the start's typed commands), Physics (a raycast hits what the run says
// the camera looks at, one straight down the flat ground at y = 0), Screen (a size change reaches the UI's OnRectTransformDimensionsChange), PlayerPrefs (kept in a JSON file named by GAME_PREFS), Resources, GUI.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Where log lines go; the start may point it elsewhere.</summary>
        public static TextWriter Output = Console.Out;
        public static bool Quiet = Environment.GetEnvironmentVariable("GAME_LOG") == "0";
        static void Write(string kind, object m) { if (!Quiet || kind != "Log") Output.WriteLine($"[{kind}] {m}"); }
        public static void Log(object m) => Write("Log", m);
        public static void LogWarning(object m) => Write("Warning", m);
        public static void LogError(object m) => Write("Error", m);
        public static void LogException(Exception e) => Write("Exception", e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17 }

    public static class Application
    {
        public static RuntimePlatform platform =>
            Environment.GetEnvironmentVariable("GAME_PLATFORM") == "Android" ? RuntimePlatform.Android : RuntimePlatform.WindowsPlayer;
        public static bool isEditor => false;
        public static bool isBatchMode => Environment.GetCommandLineArgs().Contains("-batchmode");
        public static int targetFrameRate { get; set; } = -1;
        public static readonly List<string> OpenedUrls = new List<string>();
        public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Output.WriteLine("[OpenURL] " + url); }
        public static void Quit() { Debug.Output.WriteLine("[Quit]"); Engine.QuitRequested = true; }
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public static class Screen
    {
        /// <summary>
        /// The list is fixed at 1280x720 and 1920x1080, unlike Unity, which lists the modes the
        /// display supports.
        /// </summary>
        public static Resolution[] resolutions => new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } };
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static FullScreenMode fullScreenMode { get; private set; } = FullScreenMode.FullScreenWindow;
        public static void SetResolution(int w, int h, FullScreenMode mode)
        {
            bool resized = w != width || h != height;
            width = w; height = h; fullScreenMode = mode;
            Debug.Log($"Resolution {w}x{h} {mode}");
            if (resized)
                foreach (var ui in Object.FindObjectsOfType<EventSystems.UIBehaviour>()) Engine.Call(ui, "OnRectTransformDimensionsChange");
        }
    }

    public enum CursorLockMode { None, Locked, Confined }
    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
        public static Texture2D current { get; private set; }
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) => current = texture;
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, LeftShift, RightShift, LeftControl,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        /// <summary>Keys pressed on the frame before: released (up) on this one.</summary>
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>The start's `key`: the key is down for this frame.</summary>
        public static void PressKey(KeyCode k) => down.Add(k);
        /// <summary>The start's `axis`: held until set again (a key name held as 1 counts as GetKey).</summary>
        public static void SetAxis(string name, float value) { if (value == 0) axes.Remove(name); else axes[name] = value; }
        internal static void EndFrame() { up.Clear(); up.UnionWith(down); down.Clear(); }
        internal static void Reset() { down.Clear(); up.Clear(); axes.Clear(); }

        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKey(KeyCode k) => down.Contains(k) || axes.ContainsKey(k.ToString());
        /// <summary>
        /// Only "Jump" is known, and it is mapped to Space; any other name gives false here, unlike
        /// Unity, which reports an error for a button not set up in the Input Manager.
        /// </summary>
        public static bool GetButtonDown(string button) => button == "Jump" && down.Contains(KeyCode.Space);
        public static bool GetButton(string button) => button == "Jump" && GetKey(KeyCode.Space);
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
        public static float GetAxisRaw(string name) => Math.Sign(GetAxis(name));
        public static bool GetMouseButtonDown(int b) => down.Contains(KeyCode.Mouse0 + b);
        public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => up.Contains(KeyCode.Mouse0 + b);
        /// <summary>
        /// The pointer position is always zero here, unlike Unity, which reports the mouse position
        /// in pixels.
        /// </summary>
        public static Vector3 mousePosition => Vector3.zero;
        public static int touchCount => 0;
        public static Touch GetTouch(int i) => new Touch();
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        public static bool autoSimulation { get; set; } = true;
        /// <summary>The start's `look NAME`: what the camera ray hits.</summary>
        public static string LookTarget;

        static bool Hit(out RaycastHit hit)
        {
            var go = LookTarget == null ? null : Engine.Objects.FirstOrDefault(g => g.name == LookTarget && g.activeInHierarchy);
            hit = go == null ? default : new RaycastHit { transform = go.transform, collider = go.GetComponents<Collider>().FirstOrDefault(), point = go.transform.position };
            return go != null;
        }
        public static bool Raycast(Ray ray, out RaycastHit hit) => Hit(out hit);
        /// <summary>A ray straight down hits the flat ground at y = 0 within its distance; any other ray, the look target.</summary>
        static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit)
        {
            if (direction.y >= 0 || Mathf.Abs(direction.x) + Mathf.Abs(direction.z) > 1e-4f) return Hit(out hit);
            hit = new RaycastHit { point = new Vector3(origin.x, 0, origin.z) };
            return origin.y <= maxDistance;
        }
        /// <summary>
        /// The layer mask is ignored here, unlike Unity, which skips colliders on layers outside
        /// the mask.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) => Cast(origin, direction, maxDistance, out hit);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string loadedFrom;
        static string FilePath => Environment.GetEnvironmentVariable("GAME_PREFS") ??
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".campus-game-prefs.json");

        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null && loadedFrom == FilePath) return data;
                loadedFrom = FilePath;
                data = File.Exists(loadedFrom)
                    ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(loadedFrom)) ?? new Dictionary<string, object>()
                    : new Dictionary<string, object>();
                return data;
            }
        }

        /// <summary>
        /// Every set writes the whole file at once, unlike Unity, which writes to disk on Save or
        /// at quit.
        /// </summary>
        static void Set(string key, object v) { Data[key] = v; Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data, Formatting.Indented));
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Data.TryGetValue(key, out var v) && v is long l ? (int)l : defaultValue;
        public static void SetInt(string key, int value) => Set(key, (long)value);
        public static void DeleteKey(string key) { Data.Remove(key); Save(); }
    }

    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public class GUIStyle { }

    public static class GUILayout
    {
        public static void Label(string text, params object[] options) { }
    }
}
