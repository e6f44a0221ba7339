// Stand-in for Unity: the host controls of this stand-in (not Unity API). What Unity's player does around the
// scripts: run frames, deliver keys, mouse and pointer events, point the data paths, build scenes, and reset
// everything between runs as a fresh process would start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 60f;
        /// <summary>Builders of the scenes beyond the first, by scene name, as the scene files would have built them.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly List<Exception> Errors = new List<Exception>();
        public static readonly List<string> Logs = new List<string>();
        public static bool Echo, QuitRequested;
        static readonly Dictionary<FieldInfo, object> statics = new Dictionary<FieldInfo, object>();

        static EngineHost()
        {
            AppDomain.CurrentDomain.AssemblyLoad += (s, e) => Snapshot(e.LoadedAssembly);
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies()) Snapshot(a);
        }

        // The game's static fields as a fresh process has them, to put back on Reset.
        static void Snapshot(Assembly a)
        {
            if (a == typeof(EngineHost).Assembly || !a.GetReferencedAssemblies().Any(r => r.Name == typeof(EngineHost).Assembly.GetName().Name)) return;
            Type[] types;
            try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            if (!types.Any(t => typeof(MonoBehaviour).IsAssignableFrom(t))) return;
            foreach (var t in types.Where(t => !t.IsGenericTypeDefinition))
                foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) statics[f] = f.GetValue(null);
        }

        internal static void Log(string line)
        {
            Logs.Add(line);
            if (Echo) Console.WriteLine(line);
        }

        /// <summary>Ends every object, timer and input, points the data paths at a folder and opens the first scene.</summary>
        public static void Reset(string dataFolder, string firstScene = "Main")
        {
            foreach (var go in Engine.objects.ToList()) Engine.Destroy(go);
            Engine.objects.Clear(); Engine.behaviours.Clear(); Engine.invokes.Clear(); Engine.coroutines.Clear();
            Engine.loads.Clear(); Engine.toDestroy.Clear(); Engine.frameActions.Clear();
            Engine.pendingScene = null; Engine.fixedTime = 0; Engine.inFrame = Engine.building = false;
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.unscaledTime = 0; Time.timeScale = 1f;
            Input.held.Clear(); Input.down.Clear(); Input.up.Clear(); Input.releaseAfterFrame.Clear(); Input.mousePosition = Vector3.zero;
            SceneManager.Clear();
            SceneManager.active = new Scene(firstScene);
            Scenes.Clear(); Errors.Clear(); Logs.Clear(); QuitRequested = false;
            Application.dataPath = dataFolder;
            Application.persistentDataPath = Path.Combine(dataFolder, "Persistent");
            Application.streamingAssetsPath = Path.Combine(dataFolder, "StreamingAssets");
            Directory.CreateDirectory(Application.persistentDataPath);
            Directory.CreateDirectory(Application.streamingAssetsPath);
            PlayerPrefs.values = null;
            foreach (var s in statics) s.Key.SetValue(null, s.Value);
        }

        /// <summary>Marks a built object tree as a prefab: an asset to instantiate, outside every scene.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            foreach (var t in go.transform.Tree()) Engine.objects.Remove(t.gameObject);
            return go;
        }

        public static void Frame() => Engine.Frame(FrameTime);

        /// <summary>Runs frames for the given seconds of real time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Frame();
        }

        /// <summary>Runs frames until the condition holds or the seconds are over; tells whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, float seconds = 10f)
        {
            for (int i = 0; i < seconds / FrameTime; i++) { if (condition()) return true; Frame(); }
            return condition();
        }

        /// <summary>Presses a key for one frame and runs that frame.</summary>
        public static void Press(KeyCode key)
        {
            Hold(key);
            Input.releaseAfterFrame.Add(key);
            Frame();
        }
        public static void Hold(KeyCode key) { if (Input.held.Add(key)) Input.down.Add(key); }
        /// <summary>Releases a held key: the next frame sees it go up.</summary>
        public static void Release(KeyCode key) { if (Input.held.Remove(key)) Input.up.Add(key); }

        public static void MouseMove(Vector2 screen) => Input.mousePosition = screen;
        public static void MouseDown(int button = 0) => Hold(KeyCode.Mouse0 + button);
        public static void MouseUp(int button = 0) => Release(KeyCode.Mouse0 + button);

        /// <summary>Clicks a button, as the event system does during the next frame, and runs that frame.</summary>
        public static void Click(Button button)
        {
            // This fires onClick whenever the button is active in the hierarchy, even if it is
            // disabled or not interactable; Unity's Button ignores such clicks.
            Engine.frameActions.Add(() => { if (button.gameObject.activeInHierarchy) button.onClick.Invoke(); });
            Frame();
        }

        /// <summary>Delivers a pointer event to the triggers of an object during the next frame, and runs that frame.</summary>
        public static void Pointer(GameObject target, EventTriggerType type, Vector2 position)
        {
            Engine.frameActions.Add(() =>
            {
                var data = new PointerEventData(null) { position = position };
                foreach (var t in target.GetComponents<EventTrigger>())
                    switch (type)
                    {
                        case EventTriggerType.PointerDown: t.OnPointerDown(data); break;
                        case EventTriggerType.PointerUp: t.OnPointerUp(data); break;
                        case EventTriggerType.PointerClick: t.OnPointerClick(data); break;
                        case EventTriggerType.PointerEnter: t.OnPointerEnter(data); break;
                        case EventTriggerType.PointerExit: t.OnPointerExit(data); break;
                        case EventTriggerType.BeginDrag: t.OnBeginDrag(data); break;
                        case EventTriggerType.Drag: t.OnDrag(data); break;
                        case EventTriggerType.EndDrag: t.OnEndDrag(data); break;
                    }
            });
            Frame();
        }
    }
}
