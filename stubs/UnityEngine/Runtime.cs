// Stand-in for Unity (UnityEngine): time, input, logging, storage (paths, PlayerPrefs, Resources),
// cameras, renderers and audio, as plain bookkeeping with no rendering or sound output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        internal static float unscaledTime;
        public static float time { get; internal set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, Mouse0 = 323, Mouse1 = 324,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> releaseAfterFrame = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool anyKeyDown => down.Count > 0;
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);

        internal static void NextFrame()
        {
            down.Clear();
            up.Clear();
            foreach (var k in releaseAfterFrame) { held.Remove(k); up.Add(k); }
            releaseAfterFrame.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Log(message?.ToString() ?? "Null");
        public static void LogException(Exception e)
        {
            EngineHost.Errors.Add(e);
            EngineHost.Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }
        /// <summary>
        /// Draws nothing in this stub, whereas Unity draws the ray as a line in the Scene view for
        /// the given duration.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
    }

    public static class Application
    {
        public static string dataPath, persistentDataPath, streamingAssetsPath;
        public static int targetFrameRate = -1;
        /// <summary>Tells the host the game asked to quit.</summary>
        public static void Quit() => EngineHost.QuitRequested = true;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 and writable here, whereas Unity's width and height are read-only
        /// and report the real window size.
        /// </summary>
        public static int width = 1280, height = 720;
    }

    /// <summary>Kept as JSON in a file of the persistent data folder.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, JsonElement> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, JsonElement> Values => values ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Directory.CreateDirectory(Application.persistentDataPath);
            // Rewrites the whole JSON file on every set, whereas Unity keeps changes in memory
            // until PlayerPrefs.Save or a normal quit writes them out.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static float GetFloat(string key, float def = 0f) => Values.TryGetValue(key, out var v) ? v.GetSingle() : def;
        public static int GetInt(string key, int def = 0) => Values.TryGetValue(key, out var v) ? v.GetInt32() : def;
        public static string GetString(string key, string def = "") => Values.TryGetValue(key, out var v) ? v.GetString() : def;
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
    }

    /// <summary>Reads the placeholder files copied beside the program into Resources/.</summary>
    public static class Resources
    {
        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            var dir = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
            return file == null ? null : Read(file) as T;
        }

        /// <summary>A folder loads every file in it in ordinal name order; a file path loads that file.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) { var one = Load<T>(path); return one == null ? new T[0] : new[] { one }; }
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(Read).OfType<T>().ToArray();
        }

        static Object Read(string file)
        {
            var name = Path.GetFileNameWithoutExtension(file);
            var bytes = File.ReadAllBytes(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".png":
                    int w = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
                    int h = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
                    return new Sprite { name = name, rect = new Rect(0, 0, w, h) };
                case ".wav":
                    int byteRate = BitConverter.ToInt32(bytes, 28);
                    int data = BitConverter.ToInt32(bytes, 40);
                    return new AudioClip { name = name, length = (float)data / byteRate };
                default: return null;
            }
        }
    }

    public sealed class Sprite : Object
    {
        internal Sprite() { }
        public Rect rect { get; internal set; }
        /// <summary>
        /// Always 100 here, whereas in Unity the value comes from each sprite's import settings,
        /// where 100 is only the default. With 100, a 200 by 100 pixel image gives bounds of 2 by 1
        /// units.
        /// </summary>
        public float pixelsPerUnit => 100f;
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip() { }
        public float length { get; internal set; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>Host control (not Unity API): every clip this source was asked to play, in order.</summary>
        [NonSerialized] public List<AudioClip> played = new List<AudioClip>();
        /// <summary>
        /// No sound plays, and isPlaying stays true until Stop, whereas Unity clears it once a
        /// non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; if (clip != null) played.Add(clip); }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip one) => played.Add(one);
    }

    /// <summary>An orthographic camera over the fixed screen size of Screen.</summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Color backgroundColor;
        public static Camera main =>
            Engine.objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
        float HalfW => orthographicSize * Screen.width / Screen.height;
        public Vector3 ViewportToWorldPoint(Vector3 v) =>
            new Vector3(transform.position.x + (v.x - 0.5f) * 2 * HalfW, transform.position.y + (v.y - 0.5f) * 2 * orthographicSize, v.z);
        public Vector3 WorldToScreenPoint(Vector3 p) =>
            new Vector3(((p.x - transform.position.x) / (2 * HalfW) + 0.5f) * Screen.width, ((p.y - transform.position.y) / (2 * orthographicSize) + 0.5f) * Screen.height, p.z);
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
    }

    public class Renderer : Component { }
    public sealed class MeshRenderer : Renderer
    {
        public void SetPropertyBlock(MaterialPropertyBlock block) { }
    }
    public sealed class MaterialPropertyBlock
    {
        public void SetColor(string name, Color value) { }
    }
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public int sortingOrder;
    }

    public sealed class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>
        /// Any name is stored here, whereas Unity only sets parameters that the animator's
        /// controller defines and warns about others.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    }

    public sealed class ParticleSystem : Component
    {
        public TextureSheetAnimationModule textureSheetAnimation => new TextureSheetAnimationModule();
        public struct TextureSheetAnimationModule
        {
            public void SetSprite(int index, Sprite sprite) { }
        }
    }
}
