// Stand-in for the engine's assets and components without a renderer: Resources (JSON files under the
// Resources root), AssetBundle, WWW (real HTTP through HttpClient), Animator/Animation (record what is played;
// no clips, so no animation events fire), colliders, Rigidbody, Renderer, textures, materials, fonts, audio.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>The Resources root: the setting RESOURCES_ROOT, else "Resources" beside the binaries.</summary>
        public static string root
        {
            get
            {
                var r = Environment.GetEnvironmentVariable("RESOURCES_ROOT");
                return string.IsNullOrEmpty(r) ? Path.Combine(AppContext.BaseDirectory, "Resources") : r;
            }
        }
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = false };
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        /// <summary>Lets the host or a test place an object (a prefab built in code) at a Resources path.</summary>
        public static void Register(string path, Object obj) { registered[path] = obj; }
        public static void Unregister(string path) { registered.Remove(path); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out var r))
            {
                if (type.IsInstanceOfType(r)) return r;
                // Load<SomeComponent> of a prefab gives that component of its root object.
                if (r is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            }
            string file = null;
            foreach (var ext in new[] { ".json", ".txt", ".bytes" })
                if (File.Exists(Path.Combine(root, path + ext))) { file = Path.Combine(root, path + ext); break; }
            if (file == null) return null;
            if (type == typeof(TextAsset) || type == typeof(Object) && !file.EndsWith(".json"))
                return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            if (type == typeof(Object) || !typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
                return null;
            return FromJson(File.ReadAllText(file), type, Path.GetFileName(path));
        }
        internal static Object FromJson(string json, Type type, string name)
        {
            var o = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
            var parsed = (Object)JsonSerializer.Deserialize(json, type, options);
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                f.SetValue(o, f.GetValue(parsed));
            o.name = name;
            return o;
        }
        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static Object[] LoadAll(string path, Type type)
        {
            // The objects registered directly in the folder, then the files in it.
            var found = registered.Where(p => p.Key.StartsWith(path + "/") && p.Key.IndexOf('/', path.Length + 1) < 0 && type.IsInstanceOfType(p.Value))
                .OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Value);
            var dir = Path.Combine(root, path);
            if (!Directory.Exists(dir)) return found.ToArray();
            return found.Concat(Directory.GetFiles(dir).Select(f => Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)), type)).Where(o => o != null)).ToArray();
        }
        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { asset = Load(path, type) }; }
        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static void UnloadAsset(Object o) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }
    public class ResourceRequest : AsyncOperation { public Object asset { get; internal set; } }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() { data = new byte[0]; }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        public TextAsset(byte[] bytes) { data = bytes; }
        public string text { get { return Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
    }

    /// <summary>A bundle built from bytes: a JSON object of asset name to JSON text (assets of the asked type).</summary>
    public class AssetBundle : Object
    {
        readonly Dictionary<string, string> assets = new Dictionary<string, string>();
        public Object mainAsset { get; private set; }
        AssetBundle(byte[] bytes)
        {
            try
            {
                using var doc = JsonDocument.Parse(bytes);
                foreach (var p in doc.RootElement.EnumerateObject())
                    assets[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
            }
            catch (JsonException) { }
        }
        public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return binary == null ? null : new AssetBundle(binary); }
        public static AssetBundleCreateRequest CreateFromMemory(byte[] binary) { return new AssetBundleCreateRequest { assetBundle = CreateFromMemoryImmediate(binary) }; }
        public static AssetBundle LoadFromMemory(byte[] binary) { return CreateFromMemoryImmediate(binary); }
        public bool Contains(string name) { return assets.ContainsKey(name); }
        public Object Load(string name) { return Load(name, typeof(Object)); }
        public Object Load(string name, Type type)
        {
            if (!assets.TryGetValue(name, out var json)) return null;
            if (type == typeof(TextAsset) || type == typeof(Object)) return new TextAsset(json) { name = name };
            if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)) return null;
            return Resources.FromJson(json, type, name);
        }
        public Object LoadAsset(string name, Type type) { return Load(name, type); }
        public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest { asset = Load(name, type) }; }
        public Object[] LoadAll() { return assets.Keys.Select(k => Load(k)).ToArray(); }
        public Object[] LoadAll(Type type) { return assets.Keys.Select(k => Load(k, type)).Where(o => o != null).ToArray(); }
        public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
    }
    public class AssetBundleCreateRequest : AsyncOperation { public AssetBundle assetBundle { get; internal set; } }
    public class AssetBundleRequest : AsyncOperation { public Object asset { get; internal set; } }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public Dictionary<string, string> headers { get; } = new Dictionary<string, string>();
        public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value ?? "")); }
        public void AddField(string name, int value) { AddField(name, value.ToString()); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); } }
    }

    /// <summary>Real HTTP through HttpClient: GET, or POST with a form or bytes.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task task;
        byte[] result = new byte[0];
        string mError;
        public string url { get; }
        public WWW(string url) : this(url, (HttpContent)null) { }
        public WWW(string url, WWWForm form) : this(url, new ByteArrayContent(form.data) { Headers = { { "Content-Type", "application/x-www-form-urlencoded" } } }) { }
        public WWW(string url, byte[] postData) : this(url, postData == null ? null : new ByteArrayContent(postData)) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData == null ? null : WithHeaders(new ByteArrayContent(postData), headers)) { }
        static HttpContent WithHeaders(HttpContent c, Dictionary<string, string> headers)
        {
            foreach (var h in headers) c.Headers.TryAddWithoutValidation(h.Key, h.Value);
            return c;
        }
        WWW(string url, HttpContent content)
        {
            this.url = url;
            task = Task.Run(async () =>
            {
                try
                {
                    var res = content == null ? await client.GetAsync(url) : await client.PostAsync(url, content);
                    result = await res.Content.ReadAsByteArrayAsync();
                    if (!res.IsSuccessStatusCode) mError = (int)res.StatusCode + " " + res.ReasonPhrase;
                }
                catch (Exception e) { mError = e.Message; }
            });
        }
        public bool isDone { get { return task.IsCompleted; } }
        public float progress { get { return isDone ? 1f : 0.5f; } }
        public float uploadProgress { get { return isDone ? 1f : 0.5f; } }
        public string error { get { return isDone ? mError : null; } }
        public byte[] bytes { get { return isDone ? result : new byte[0]; } }
        public string text { get { return isDone ? Encoding.UTF8.GetString(result) : ""; } }
        public Texture2D texture { get { return new Texture2D(1, 1); } }
        public AssetBundle assetBundle { get { return AssetBundle.CreateFromMemoryImmediate(bytes); } }
        public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();
        public override bool keepWaiting { get { return !isDone; } }
        public void Dispose() { }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
        /// <summary>Waits (at most the client's timeout) for the answer; for the host and tests.</summary>
        public void Wait() { task.Wait(); }
    }

    public class RuntimeAnimatorController : Object { }
    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime { get; internal set; }
        public float length { get { return 0; } }
        public bool IsName(string name) { return stateName == name || stateName != null && stateName.EndsWith("." + name); }
        public bool loop { get { return false; } }
    }
    /// <summary>Records what is played and set. No clips: a played state counts as finished (normalizedTime 1).</summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public readonly List<string> played = new List<string>();
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string currentState { get; private set; }
        public void Play(string stateName) { Play(stateName, -1, 0); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0); }
        public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; played.Add(stateName); }
        public void CrossFade(string stateName, float t) { Play(stateName); }
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters.Remove(name); }
        public void SetBool(string name, bool v) { parameters[name] = v; }
        public void SetInteger(string name, int v) { parameters[name] = v; }
        public void SetFloat(string name, float v) { parameters[name] = v; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && (bool)v; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out var v) ? (int)v : 0; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) ? (float)v : 0; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { stateName = currentState, normalizedTime = 1f }; }
        public void Update(float dt) { }
        public void Rebind() { }
    }

    public class AnimationClip : Object { public float length; public WrapMode wrapMode; }
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer, StopAll }
    public class AnimationState
    {
        public string name;
        public float speed = 1f, time, normalizedTime, weight, length;
        public bool enabled;
        public WrapMode wrapMode;
        public AnimationClip clip;
    }
    /// <summary>Records what is played. No clips: nothing stays playing.</summary>
    public class Animation : Behaviour, System.Collections.IEnumerable
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        public readonly List<string> played = new List<string>();
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationState this[string name] { get { if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState { name = name }; return s; } }
        public bool isPlaying { get { return false; } }
        public bool IsPlaying(string name) { return false; }
        public bool Play() { played.Add(clip == null ? "" : clip.name); return true; }
        public bool Play(string name) { played.Add(name); return true; }
        public bool Play(string name, PlayMode mode) { return Play(name); }
        public bool Play(PlayMode mode) { return Play(); }
        public void CrossFade(string name) { Play(name); }
        public void CrossFade(string name, float t) { Play(name); }
        public void Stop() { }
        public void Stop(string name) { }
        public void Rewind() { }
        public void Rewind(string name) { }
        public void Sample() { }
        public void AddClip(AnimationClip c, string name) { this[name].clip = c; }
        public AnimationClip GetClip(string name) { return states.TryGetValue(name, out var s) ? s.clip : null; }
        public int GetClipCount() { return states.Count; }
        public System.Collections.IEnumerator GetEnumerator() { return states.Values.GetEnumerator(); }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
        public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
        public bool Raycast(Ray ray, out RaycastHit hit, float distance) { hit = default(RaycastHit); return false; }
    }
    public class BoxCollider : Collider { public Vector3 center; public Vector3 size = Vector3.one; }
    public class SphereCollider : Collider { public Vector3 center; public float radius = 0.5f; }
    public class CapsuleCollider : Collider { public Vector3 center; public float radius = 0.5f, height = 1f; }
    public class MeshCollider : Collider { }
    public class Collider2D : Behaviour { public bool isTrigger; public Vector2 offset; }
    public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true;
        public float mass = 1f, drag, angularDrag;
        bool sleeping;
        public void WakeUp() { sleeping = false; }
        public void Sleep() { sleeping = true; }
        public bool IsSleeping() { return sleeping; }
        public void AddForce(Vector3 f) { velocity += f / mass; }
        public void AddForce(Vector3 f, ForceMode m) { AddForce(f); }
        public void MovePosition(Vector3 p) { transform.position = p; }
    }
    public class Rigidbody2D : Component { public Vector2 velocity; public bool isKinematic; public float gravityScale = 1f; public void WakeUp() { } }

    public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public int renderQueue;
        public Material() { }
        public Material(Shader s) { shader = s; }
        public Material(Material m) { shader = m.shader; color = m.color; mainTexture = m.mainTexture; }
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public void SetColor(string n, Color c) { props[n] = c; }
        public Color GetColor(string n) { return props.TryGetValue(n, out var c) ? (Color)c : color; }
        public void SetFloat(string n, float v) { props[n] = v; }
        public float GetFloat(string n) { return props.TryGetValue(n, out var v) ? (float)v : 0; }
        public void SetTexture(string n, Texture t) { props[n] = t; }
        public Texture GetTexture(string n) { return props.TryGetValue(n, out var t) ? (Texture)t : mainTexture; }
        public bool HasProperty(string n) { return true; }
    }
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public Material[] sharedMaterials = new Material[0];
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material material { get { return sharedMaterial ?? (sharedMaterial = new Material()); } set { sharedMaterial = value; } }
        public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
        public bool isVisible { get { return enabled; } }
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; public bool flipX, flipY; }
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool loop;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { }
        public void Emit(int count) { }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public class Texture : Object { public int width, height; public FilterMode filterMode; public TextureWrapMode wrapMode; }
    /// <summary>Holds its size and pixels; PNG encoding gives a blank image of that size.</summary>
    public class Texture2D : Texture
    {
        Color[] pixels;
        public TextureFormat format;
        internal static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[Math.Max(width * height, 1)]; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
        public void SetPixel(int x, int y, Color c) { pixels[y * width + x] = c; }
        public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
        public void SetPixels(Color[] c) { pixels = c; }
        public Color[] GetPixels() { return pixels; }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
        public byte[] EncodeToPNG() { return (byte[])BlankPng.Clone(); }
        public byte[] EncodeToJPG() { return (byte[])BlankPng.Clone(); }
        public void Resize(int w, int h) { width = w; height = h; pixels = new Color[Math.Max(w * h, 1)]; }
    }
    public class RenderTexture : Texture
    {
        public RenderTexture(int w, int h, int depth) { width = w; height = h; }
        public static RenderTexture active { get; set; }
        public void Release() { }
    }
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width, rect.height, 0)); } }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, pivot = pivot }; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
    }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public class Font : Object { public Material material; public bool dynamic = true; }

    public class AudioClip : Object { public float length; public int samples, frequency; }
    /// <summary>Records what is played; no sound device.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, time;
        public bool loop, mute, playOnAwake;
        public bool isPlaying { get; private set; }
        public readonly List<string> played = new List<string>();
        public void Play() { isPlaying = clip != null; if (clip != null) played.Add(clip.name); }
        public void Play(ulong delay) { Play(); }
        public void PlayOneShot(AudioClip c) { if (c != null) played.Add(c.name); }
        public void PlayOneShot(AudioClip c, float v) { PlayOneShot(c); }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = clip != null; }
    }
    public class AudioListener : Behaviour { public static float volume { get; set; } = 1f; public static bool pause { get; set; } }
}
