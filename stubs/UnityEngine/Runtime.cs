// Stand-in for the engine's services: Time, Debug, Application, Screen, Input, Camera, SystemInfo, attributes,
// physics queries (nothing is hit: there is no renderer) and AndroidJavaClass (no Java VM: calls return default).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; } = 1f / 30f;
        public static float unscaledDeltaTime { get; private set; } = 1f / 30f;
        public static float unscaledTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get { return time; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get { return Engine.frameCount; } }
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt; deltaTime = dt * timeScale;
            time += deltaTime; unscaledTime += dt; realtimeSinceStartup += dt;
        }
        internal static void Reset() { timeScale = 1f; }
    }

    public static class Debug
    {
        /// <summary>Where the log goes; the host prints it, tests may read it.</summary>
        public static Action<string, string> sink = (level, msg) => { if (level != "Log" || Environment.GetEnvironmentVariable("UNITY_LOG") == "1") Console.Error.WriteLine(level + ": " + msg); };
        public static readonly List<string> errors = new List<string>();
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object m) { sink("Log", "" + m); }
        public static void Log(object m, Object context) { Log(m); }
        public static void LogWarning(object m) { sink("Warning", "" + m); }
        public static void LogWarning(object m, Object context) { LogWarning(m); }
        public static void LogError(object m) { lock (errors) errors.Add("" + m); sink("Error", "" + m); }
        public static void LogError(object m, Object context) { LogError(m); }
        public static void LogException(Exception e) { lock (errors) errors.Add(e.ToString()); sink("Exception", e.ToString()); }
        public static void LogFormat(string f, params object[] a) { Log(string.Format(f, a)); }
        public static void LogErrorFormat(string f, params object[] a) { LogError(string.Format(f, a)); }
        public static void LogWarningFormat(string f, params object[] a) { LogWarning(string.Format(f, a)); }
        public static void DrawLine(Vector3 a, Vector3 b, Color c = default(Color), float d = 0) { }
        public static void DrawRay(Vector3 a, Vector3 b, Color c = default(Color), float d = 0) { }
        public static void Break() { }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Japanese, English, ChineseTraditional, ChineseSimplified, Chinese, Korean, Unknown }

    public static class Application
    {
        /// <summary>From the setting PERSISTENT_DATA_PATH; default a folder under the temp dir.</summary>
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "game-data");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "cache"); } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static int targetFrameRate { get; set; } = 30;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return true; } }
        public static string version { get; set; } = "1.0";
        public static string bundleIdentifier { get; set; } = "com.example.game";
        public static string unityVersion { get { return "4.6.0"; } }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Japanese;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool runInBackground { get; set; }
        public static readonly List<string> openedUrls = new List<string>();
        public static readonly List<string> loadedLevels = new List<string>();
        public static string loadedLevelName { get; private set; } = "";
        public static bool HasProLicense() { return true; }
        public static void OpenURL(string url) { openedUrls.Add(url); Debug.Log("OpenURL " + url); }
        public static void LoadLevel(string name) { loadedLevels.Add(name); loadedLevelName = name; Debug.Log("LoadLevel " + name); }
        public static void LoadLevel(int index) { LoadLevel(index.ToString()); }
        public static void Quit() { Debug.Log("Quit"); }
        /// <summary>No renderer: writes a blank 1x1 PNG image.</summary>
        public static void CaptureScreenshot(string filename)
        {
            var path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
            File.WriteAllBytes(path, Texture2D.BlankPng);
        }
        public static void CaptureScreenshot(string filename, int superSize) { CaptureScreenshot(filename); }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get { return "Android OS 4.4"; } }
        public static string deviceUniqueIdentifier { get { return "device-0000"; } }
        public static string deviceModel { get { return "StandIn"; } }
        public static int systemMemorySize { get { return 2048; } }
    }

    public static class Screen
    {
        public static int width { get; set; } = 640;
        public static int height { get; set; } = 1136;
        public static float dpi { get; set; } = 320;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
    }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, F = 102, R = 114, S = 115, Menu = 319, Mouse0 = 323 }

    /// <summary>Holds input values; a test or the host sets them, EndFrame clears the one-frame ones.</summary>
    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;
        public static List<Touch> touchList = new List<Touch>();
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static int touchCount { get { return touchList.Count; } }
        public static Touch GetTouch(int i) { return touchList[i]; }
        public static Vector3 mousePosition { get; set; }
        public static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>(), keysHeld = new HashSet<KeyCode>();
        public static bool anyKey { get { return keysHeld.Count > 0 || mouseHeld[0] || mouseHeld[1] || mouseHeld[2]; } }
        public static bool anyKeyDown { get { return keysDown.Count > 0 || mouseDown[0]; } }
        public static Vector3 acceleration { get; set; }
        public static bool GetMouseButton(int b) { return mouseHeld[b]; }
        public static bool GetMouseButtonDown(int b) { return mouseDown[b]; }
        public static bool GetMouseButtonUp(int b) { return mouseUp[b]; }
        public static bool GetKey(KeyCode k) { return keysHeld.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return keysUp.Contains(k); }
        public static float GetAxis(string name) { return 0; }
        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) { mouseDown[i] = false; mouseUp[i] = false; }
            keysDown.Clear(); keysUp.Clear();
        }
        internal static void Reset() { EndFrame(); touchList.Clear(); keysHeld.Clear(); for (int i = 0; i < 3; i++) mouseHeld[i] = false; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float d) { return origin + direction * d; }
    }
    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Vector3 point { get; set; }
        public float distance { get; set; }
    }
    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }
    /// <summary>No physics scene: nothing is hit.</summary>
    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }
        public static RaycastHit[] RaycastAll(Ray ray, float distance) { return new RaycastHit[0]; }
        public static RaycastHit[] RaycastAll(Ray ray, float distance, int mask) { return new RaycastHit[0]; }
        public static bool Raycast(Ray ray, out RaycastHit hit) { hit = default(RaycastHit); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { hit = default(RaycastHit); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int mask) { hit = default(RaycastHit); return false; }
    }
    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 o, Vector2 d) { return default(RaycastHit2D); }
        public static Collider2D OverlapPoint(Vector2 p) { return null; }
    }

    public struct LayerMask
    {
        public int value;
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string name)
        {
            int i = Array.IndexOf(names, name);
            if (i >= 0) return i;
            if (name == "BLINDER") return 17;
            return -1;
        }
        public static string LayerToName(int layer) { return layer < names.Length ? names[layer] : layer == 17 ? "BLINDER" : ""; }
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    /// <summary>Holds its values; the screen maps onto an orthographic world of the camera's size.</summary>
    public class Camera : Behaviour
    {
        public static Camera main { get { var g = GameObject.FindGameObjectWithTag("MainCamera"); return g == null ? null : g.GetComponent<Camera>(); } }
        public static Camera current { get { return main; } }
        public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>(); } }
        public float orthographicSize = 1f;
        public bool orthographic = true;
        public float fieldOfView = 60f;
        public float depth;
        public int cullingMask = -1;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        public Color backgroundColor;
        public CameraClearFlags clearFlags;
        public Rect rect = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture;
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float s = orthographicSize * 2 / Screen.height;
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * s, c.y + (p.y - Screen.height / 2f) * s, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float s = Screen.height / (orthographicSize * 2);
            var c = transform.position;
            return new Vector3((p.x - c.x) * s + Screen.width / 2f, (p.y - c.y) * s + Screen.height / 2f, p.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
        public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), Vector3.forward); }
        public void Render() { }
    }

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public T Call<T>(string method, params object[] args) { return default(T); }
        public void Call(string method, params object[] args) { }
        public T Get<T>(string field) { return default(T); }
        public T GetStatic<T>(string field) { return default(T); }
        public void Dispose() { }
    }
    /// <summary>No Java VM here: static calls do nothing and return the default.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public void CallStatic(string method, params object[] args) { }
        public T CallStatic<T>(string method, params object[] args) { return default(T); }
    }

    [AttributeUsage(AttributeTargets.All)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string t) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float a, float b) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int l) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int a, int b) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float h) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string m) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string m) { } }
}
