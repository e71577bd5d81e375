// Stand-in for the engine's services: Time, Debug, Application, Screen, Input, Camera, SystemInfo, attributes,
// physics queries (nothing is hit: there is no renderer) and AndroidJavaClass (no Java VM: calls do nothing).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, which measures frame time itself, game time here moves only when Advance is
    /// called, by the step it is given. deltaTime starts at a fixed 1/30 s and is scaled by
    /// timeScale.
    /// </summary>
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; } = 1f / 30f;
        public static float unscaledDeltaTime { get; private set; } = 1f / 30f;
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup { get; private set; }
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt; deltaTime = dt * timeScale;
            time += deltaTime; realtimeSinceStartup += dt;
        }
        internal static void Reset() { timeScale = 1f; }
    }

    public static class Debug
    {
        /// <summary>Where the log goes: standard error (Log only with UNITY_LOG=1).</summary>
        static readonly Action<string, string> sink = (level, msg) => { if (level != "Log" || Environment.GetEnvironmentVariable("UNITY_LOG") == "1") Console.Error.WriteLine(level + ": " + msg); };
        /// <summary>
        /// Unlike Unity's Debug, this stub also keeps every error and exception message in this
        /// list.
        /// </summary>
        public static readonly List<string> errors = new List<string>();
        public static void Log(object m) { sink("Log", "" + m); }
        public static void LogWarning(object m) { sink("Warning", "" + m); }
        public static void LogError(object m) { lock (errors) errors.Add("" + m); sink("Error", "" + m); }
        public static void LogException(Exception e) { lock (errors) errors.Add(e.ToString()); sink("Exception", e.ToString()); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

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
        public static int targetFrameRate { get; set; } = 30;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// This stub always returns true; Unity reports the actual licence.
        /// </summary>
        public static bool HasProLicense() { return true; }
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        /// <summary>
        /// Unity loads the named scene here, and OpenURL and Quit act too; in this stub all three
        /// only write a log line.
        /// </summary>
        public static void LoadLevel(string name) { Debug.Log("LoadLevel " + name); }
        public static void Quit() { Debug.Log("Quit"); }
        /// <summary>No renderer: writes a blank 1x1 PNG image.</summary>
        public static void CaptureScreenshot(string filename)
        {
            var path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
            File.WriteAllBytes(path, Texture2D.BlankPng);
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A fixed string here, whatever system the host runs; Unity reports the real one.
        /// </summary>
        public static string operatingSystem { get { return "Android OS 4.4"; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here, unlike Unity, where the screen size is read-only.
        /// </summary>
        public static int width { get; set; } = 640;
        public static int height { get; set; } = 1136;
    }

    public enum TouchPhase { Began, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }
    public enum KeyCode { None = 0, Escape = 27 }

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
        public static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>(), keysHeld = new HashSet<KeyCode>();
        public static bool anyKey { get { return keysHeld.Count > 0 || mouseHeld[0] || mouseHeld[1] || mouseHeld[2]; } }
        public static bool GetMouseButton(int b) { return mouseHeld[b]; }
        public static bool GetMouseButtonDown(int b) { return mouseDown[b]; }
        public static bool GetMouseButtonUp(int b) { return mouseUp[b]; }
        public static bool GetKeyUp(KeyCode k) { return keysUp.Contains(k); }
        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) { mouseDown[i] = false; mouseUp[i] = false; }
            keysUp.Clear();
        }
        internal static void Reset() { EndFrame(); touchList.Clear(); keysHeld.Clear(); for (int i = 0; i < 3; i++) mouseHeld[i] = false; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }
    public struct RaycastHit
    {
        public Collider collider { get; set; }
    }
    /// <summary>No physics scene: nothing is hit.</summary>
    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray, float distance) { return new RaycastHit[0]; }
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string name)
        {
            int i = Array.IndexOf(names, name);
            if (i >= 0) return i;
            // Unknown names give -1 as in Unity, but BLINDER is mapped to a fixed layer 17 here.
            if (name == "BLINDER") return 17;
            return -1;
        }
    }

    /// <summary>Holds its values; the screen maps onto an orthographic world of the camera's size.</summary>
    public class Camera : Behaviour
    {
        public static Camera main { get { var g = GameObject.FindGameObjectWithTag("MainCamera"); return g == null ? null : g.GetComponent<Camera>(); } }
        public float orthographicSize = 1f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }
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
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), Vector3.forward); }
    }

    /// <summary>No Java VM here: static calls do nothing.</summary>
    public class AndroidJavaClass
    {
        public AndroidJavaClass(string className) { }
        public void CallStatic(string method, params object[] args) { }
    }

    [AttributeUsage(AttributeTargets.All)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
}
