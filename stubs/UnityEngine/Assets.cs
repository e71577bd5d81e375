// Stand-in for the engine's assets and components without a renderer: Resources (JSON files under the
// Resources root), AssetBundle, WWW (real HTTP through HttpClient), Animator (records the state played) and
// Animation (no clips, so no animation events fire), colliders, Rigidbody, Renderer, textures, materials, fonts, audio.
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
        /// <summary>
        /// Unlike Unity, a prefab, GameObject or component is found only when registered; files
        /// give only TextAssets and objects built from JSON, and a .json file asked for as plain
        /// Object gives null where Unity gives its TextAsset.
        /// </summary>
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
        /// <summary>
        /// UnloadAsset does nothing and UnloadUnusedAssets is finished at once, where Unity frees
        /// memory and completes over later frames.
        /// </summary>
        public static void UnloadAsset(Object o) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        public TextAsset(byte[] bytes) { data = bytes; }
        public string text { get { return Encoding.UTF8.GetString(data); } }
    }

    /// <summary>A bundle built from bytes: a JSON object of asset name to JSON text (assets of the asked type).</summary>
    public class AssetBundle : Object
    {
        readonly Dictionary<string, string> assets = new Dictionary<string, string>();
        AssetBundle(byte[] bytes)
        {
            // Bytes that are not a JSON object give an empty bundle here, where Unity's
            // CreateFromMemoryImmediate gives null for data that is not a bundle.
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
        public Object Load(string name, Type type)
        {
            if (!assets.TryGetValue(name, out var json)) return null;
            if (type == typeof(TextAsset) || type == typeof(Object)) return new TextAsset(json) { name = name };
            if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)) return null;
            return Resources.FromJson(json, type, name);
        }
        public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest { asset = Load(name, type) }; }
        /// <summary>
        /// The argument is ignored: assets already loaded stay usable, whereas Unity's Unload(true)
        /// destroys them.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
    }
    public class AssetBundleCreateRequest : AsyncOperation { public AssetBundle assetBundle { get; internal set; } }
    public class AssetBundleRequest : AsyncOperation { public Object asset { get; internal set; } }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value ?? "")); }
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
        /// <summary>
        /// Progress jumps from 0.5 to 1, where Unity reports the download's real progress.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0.5f; } }
        public string error { get { return isDone ? mError : null; } }
        public byte[] bytes { get { return isDone ? result : new byte[0]; } }
        public string text { get { return isDone ? Encoding.UTF8.GetString(result) : ""; } }
        public override bool keepWaiting { get { return !isDone; } }
        /// <summary>
        /// Dispose leaves the request running, where Unity's aborts it.
        /// </summary>
        public void Dispose() { }
    }

    public class RuntimeAnimatorController : Object { }
    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) { return stateName == name || stateName != null && stateName.EndsWith("." + name); }
    }
    /// <summary>Records the state played. No clips: a played state counts as finished (normalizedTime 1).</summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public string currentState { get; private set; }
        public void Play(string stateName) { currentState = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { stateName = currentState, normalizedTime = 1f }; }
    }

    public class AnimationClip : Object { }
    /// <summary>No clips: nothing stays playing.</summary>
    public class Animation : Behaviour
    {
        public bool isPlaying { get { return false; } }
        public bool IsPlaying(string name) { return false; }
        /// <summary>
        /// Play answers true for any name though nothing plays, where Unity answers false when no
        /// clip of that name exists.
        /// </summary>
        public bool Play(string name) { return true; }
        public void Stop() { }
        public void AddClip(AnimationClip c, string name) { }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }
    public class BoxCollider : Collider { public Vector3 center; public Vector3 size = Vector3.one; }
    public class SphereCollider : Collider { public float radius = 0.5f; }
    public class Rigidbody : Component
    {
        public void WakeUp() { }
    }

    public class Material : Object { }
    public class Renderer : Component
    {
        public Material sharedMaterial;
    }
    public class SpriteRenderer : Renderer { public Sprite sprite; }

    public class Texture : Object { }
    /// <summary>Holds the blank PNG image that CaptureScreenshot writes.</summary>
    public class Texture2D : Texture
    {
        internal static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");
    }
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, pivot = pivot }; }
        /// <summary>
        /// pixelsPerUnit is ignored, where Unity uses it to size the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
    }
    public class Font : Object { }

    public class AudioClip : Object { }
    /// <summary>No sound device: a source with a clip counts as playing until stopped.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true after a non-looping clip would have ended, where Unity clears it;
        /// PlayOneShot leaves isPlaying unchanged, where Unity sets it while the sound plays.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void PlayOneShot(AudioClip c) { }
        public void Stop() { isPlaying = false; }
    }
}
