// Stand-in for Unity (UnityEngine): the frame loop that Unity runs for the scripts (Awake, Start, FixedUpdate,
// Update, Invoke, coroutines, end-of-frame destruction, scene loading) and Instantiate's copying.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal sealed class InvokeEntry
    {
        public MonoBehaviour owner;
        public string method;
        public float due, rate;
    }

    internal static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        public static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        public static readonly List<Coroutine> coroutines = new List<Coroutine>();
        public static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        public static readonly List<Object> toDestroy = new List<Object>();
        public static bool inFrame, building;
        /// <summary>What the host's event system does during the next frame (clicks, pointer events).</summary>
        public static readonly List<Action> frameActions = new List<Action>();
        public static string pendingScene;
        public static float fixedTime;

        // Awake waits while the host (or a scene file) is still building, as Unity wakes a scene's objects once it is loaded.
        static bool DeferAwake => !inFrame || building;

        public static void Added(Component c)
        {
            Serialized(c);
            if (c is MonoBehaviour b)
            {
                behaviours.Add(b);
                if (!DeferAwake && !IsPrefab(b.gameObject) && b.gameObject.activeInHierarchy) Wake(b);
            }
        }

        // Unity's serializer never leaves a script's serialized string, list or array null.
        static void Serialized(Component c)
        {
            if (c.GetType().Assembly == typeof(Engine).Assembly) return;
            for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f) || f.GetValue(c) != null) continue;
                    if (f.FieldType == typeof(string)) f.SetValue(c, "");
                    else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
        }

        static bool IsSerialized(FieldInfo f) =>
            !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

        public static bool IsPrefab(GameObject go) => go.transform.root.gameObject.prefab;

        static void Wake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        public static void WakeAll()
        {
            foreach (var b in behaviours.ToList())
                if (!b.awoken && Live(b)) Wake(b);
        }

        public static void ActiveChanged(GameObject go, bool active)
        {
            if (active)
            {
                // Activating an object here only wakes scripts that have not woken yet; OnEnable
                // and OnDisable are never sent, unlike Unity, which sends them on activation and
                // deactivation.
                if (!DeferAwake && !IsPrefab(go)) foreach (var b in go.GetComponentsInChildren<MonoBehaviour>()) Wake(b);
            }
            else
            {
                // Unity stops the coroutines of a deactivated object.
                coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
            }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message by name on any access level; an exception is logged and the frame goes on.</summary>
        public static void Call(MonoBehaviour b, string name, object arg = null)
        {
            var m = Find(b.GetType(), name);
            if (m == null) return;
            try
            {
                var result = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine) StartCoroutine(b, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        public static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) =>
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, rate = rate });

        public static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.waiting = null;
            while (c.stack.Count > 0)
            {
                bool more;
                try { more = c.stack.Peek().MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; c.stack.Clear(); }
                if (!more) { c.stack.Pop(); continue; }
                switch (c.stack.Peek().Current)
                {
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    case WaitForSeconds w: float until = Time.time + w.seconds; c.waiting = () => Time.time >= until; return;
                    case WaitForSecondsRealtime r: float at = Time.unscaledTime + r.seconds; c.waiting = () => Time.unscaledTime >= at; return;
                    case AsyncOperation op: c.waiting = () => op.isDone; return;
                    case Coroutine other: c.waiting = () => other.done; return;
                    // Any other yielded value, null included, resumes in the next frame's
                    // coroutine pass after Update and invokes; in Unity, WaitForFixedUpdate and
                    // WaitForEndOfFrame resume after FixedUpdate and at the frame's end instead.
                    default: c.waiting = () => true; return;
                }
            }
            c.done = true;
            coroutines.Remove(c);
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && !IsPrefab(b.gameObject) && b.gameObject.activeInHierarchy;

        public static void Frame(float dt)
        {
            inFrame = true;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            WakeAll();
            foreach (var b in behaviours.ToList())
                if (Live(b) && b.enabled && b.awoken && !b.started) { b.started = true; Call(b, "Start"); }
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                foreach (var b in behaviours.ToList()) if (Live(b) && b.enabled && b.started) Call(b, "FixedUpdate");
            }
            var actions = frameActions.ToList();
            frameActions.Clear();
            foreach (var a in actions)
                try { a(); } catch (Exception e) { Debug.LogException(e); }
            foreach (var b in behaviours.ToList()) if (Live(b) && b.enabled && b.started) Call(b, "Update");
            foreach (var i in invokes.OrderBy(i => i.due).ToList())
            {
                if (i.due > Time.time || !invokes.Contains(i)) continue;
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (i.rate >= 0) i.due += Math.Max(i.rate, 1e-6f); else invokes.Remove(i);
                Call(i.owner, i.method);
            }
            foreach (var c in coroutines.ToList())
                if (coroutines.Contains(c) && !c.owner.destroyed && c.waiting()) Step(c);
            foreach (var op in loads.ToList())
            {
                // A load here reaches 0.9 in its first frame and, once activation is allowed,
                // builds the whole scene at once in the next; Unity's progress follows the real
                // loading over as many frames as it takes.
                if (op.progress < 0.9f) op.progress = 0.9f;
                else if (op.allowSceneActivation)
                {
                    loads.Remove(op);
                    LoadNow(op.scene);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            EndOfFrame();
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadNow(s); }
            Input.NextFrame();
            inFrame = false;
        }

        static void EndOfFrame()
        {
            while (toDestroy.Count > 0)
            {
                var o = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        public static void Destroy(Object o)
        {
            if (o is null || o.destroyed) return;
            if (inFrame) toDestroy.Add(o); else DestroyNow(o);
        }

        /// <summary>
        /// No OnDestroy is sent to a destroyed script here, unlike Unity.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is Component c)
            {
                // Destroying a Transform here destroys its whole GameObject; Unity refuses and
                // logs an error instead.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour b) Forget(b);
                return;
            }
            var go = (GameObject)o;
            go.transform.parentT?.children.Remove(go.transform);
            go.transform.parentT = null;
            foreach (var t in go.transform.Tree().ToList())
            {
                t.gameObject.destroyed = true;
                objects.Remove(t.gameObject);
                foreach (var comp in t.gameObject.components)
                {
                    comp.destroyed = true;
                    if (comp is MonoBehaviour b) Forget(b);
                }
            }
        }

        static void Forget(MonoBehaviour b)
        {
            behaviours.Remove(b);
            invokes.RemoveAll(i => i.owner == b);
            coroutines.RemoveAll(c => c.owner == b);
        }

        /// <summary>Unloads the scene (all but the objects kept by DontDestroyOnLoad) and builds the new one.</summary>
        public static void LoadNow(string name)
        {
            foreach (var go in objects.ToList())
                if (!go.destroyed && go.transform.parentT == null && !go.kept) DestroyNow(go);
            SceneManager.active = new Scene(name);
            if (EngineHost.Scenes.TryGetValue(name, out var build))
            {
                building = true;
                try { build(); }
                catch (Exception e) { Debug.LogException(e); }
                finally { building = false; }
            }
            if (inFrame) WakeAll();
            SceneManager.Loaded(SceneManager.active);
        }

        // ---- Instantiate: copies the tree, its components and their serialized fields; references into the tree go to the copies.

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var src = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Clone(src, map);
            copy.name = src.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            if (parent != null) copy.transform.SetParent(parent, false);
            else copy.transform.localPosition = src.transform.position;
            if (!DeferAwake) foreach (var b in copy.GetComponentsInChildren<MonoBehaviour>()) Wake(b);
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        static GameObject Clone(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
            map[src] = go;
            if (src.transform is RectTransform) go.MakeRect();
            map[src.transform] = go.transform;
            foreach (var c in src.components.Skip(1).Where(c => !c.destroyed))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = go;
                go.components.Add(n);
                if (n is MonoBehaviour b) behaviours.Add(b);
                map[c] = n;
            }
            foreach (var child in src.transform.children)
                Clone(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engine = from.GetType().Assembly == typeof(Engine).Assembly;
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || (!engine && !IsSerialized(f))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var n) ? n : o;
                // A copied UnityEvent starts with no listeners here, whereas Unity's Instantiate
                // copies its persistent listeners set in the Inspector.
                case Events.UnityEventBase e: return Activator.CreateInstance(e.GetType());
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Remap(a.GetValue(i), map), i);
                    return arr;
                case IList l when value.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in l) list.Add(Remap(item, map));
                    return list;
                // Any other value, an instance of a Serializable class included, is shared with
                // the original here, whereas Unity's Instantiate gives the copy its own instance.
                default: return value;
            }
        }
    }
}
