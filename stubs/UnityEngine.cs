// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Audio, UnityEngine.Networking,
// UnityEngine.SocialPlatforms): only the types and members the game's scripts use, written from how they
// call them. Unity is not rebuilt: there is no renderer and no physics simulation. Objects, components,
// their life cycle, a frame loop with coroutines, input, PlayerPrefs and plain UI state are kept so the
// scripts really run. EngineLoop is this stand-in's own driver, called by the start one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Drives the scene as the engine would: the start calls Frame() once per frame.</summary>
    public static class EngineLoop
    {
        public static float FrameLength = 1f / 60f;
        public static bool QuitRequested;
        /// <summary>What the player would see outside the game's own views (store pages, overlays, links).</summary>
        public static TextWriter Screen = Console.Out;
        /// <summary>Called once per fixed step, after FixedUpdate, where the physics would run.</summary>
        public static event Action PhysicsStep;

        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static float fixedTime;
        internal static bool InFrame, AtEndOfFrame;

        /// <summary>Clears every object and all engine state, as a fresh launch would find it.</summary>
        public static void Reset()
        {
            foreach (var b in Behaviours.ToArray()) b.destroyed = true;
            Behaviours.Clear(); Coroutines.Clear(); pendingDestroys.Clear();
            PhysicsStep = null; QuitRequested = false; fixedTime = 0;
            Time.Reset(); Input.Reset(); Physics2D.gravity = new Vector2(0, -9.81f);
        }

        public static void Frame()
        {
            InFrame = true; AtEndOfFrame = false;
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameLength;
            Time.deltaTime = FrameLength * Time.timeScale;
            Time.unscaledTime += FrameLength;
            Time.time += Time.deltaTime;
            foreach (var b in Live()) if (!b.started) { b.started = true; Call(b, "Start"); }
            float frameDelta = Time.deltaTime;
            while (fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (var b in Live()) if (b.started) Call(b, "FixedUpdate");
                PhysicsStep?.Invoke();
            }
            Time.deltaTime = frameDelta;
            foreach (var b in Live()) if (b.started) Call(b, "Update");
            RunCoroutines();
            foreach (var b in Live()) if (b.started) Call(b, "LateUpdate");
            AtEndOfFrame = true;
            RunCoroutines();
            foreach (var d in pendingDestroys.ToArray())
                if (d.Value <= Time.time) { pendingDestroys.Remove(d); DestroyNow(d.Key); }
            Input.EndFrame();
            InFrame = false; AtEndOfFrame = false;
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (var b in Behaviours.ToArray())
                if (!b.destroyed && b.isActiveAndEnabled) yield return b;
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls a message by name, public or private; an exception is logged and the frame goes on.</summary>
        internal static void Call(MonoBehaviour b, string message)
        {
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = b.GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null) return;
            try { m.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static void RunCoroutines()
        {
            foreach (var c in Coroutines.ToArray())
                if (!c.done && c.Ready()) c.Advance();
            Coroutines.RemoveAll(c => c.done);
        }

        internal static void Destroy(Object o, float delay)
        {
            if (o) pendingDestroys.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
        }

        /// <summary>
        /// Neither this nor MarkDestroyed calls OnDestroy on any script, whereas Unity calls it on
        /// each destroyed MonoBehaviour that had awoken.
        /// </summary>
        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) GameObject.Deactivated(go);
                go.transform.SetParentSilently(null);
                MarkDestroyed(go);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy && mb.enabled && mb.awoken) Call(mb, "OnDisable");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                if (c is MonoBehaviour b) Behaviours.Remove(b);
            }
            else o.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour b) Behaviours.Remove(b);
            }
            foreach (var child in go.transform.children.ToArray()) MarkDestroyed(child.gameObject);
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime, unscaledDeltaTime, time, unscaledTime;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;
        internal static void Reset() { timeScale = 1f; deltaTime = unscaledDeltaTime = time = unscaledTime = 0; frameCount = 0; }
    }

    public static class Input
    {
        static bool held, down, up;
        /// <summary>Set by the start: the player presses (true) or releases (false) the screen.</summary>
        public static void SetMouseButton(bool pressed)
        {
            if (pressed == held) return;
            held = pressed;
            if (pressed) down = true; else up = true;
        }
        /// <summary>
        /// Only button 0 is tracked, and any other button always reads false, while Unity also
        /// reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        internal static void EndFrame() { down = false; up = false; }
        internal static void Reset() { held = down = up = false; }
    }

    public static class Debug
    {
        /// <summary>
        /// All output goes to the standard error stream, not to Unity's console and log file.
        /// </summary>
        static void Write(string kind, object message) => Console.Error.WriteLine(kind + message);
        public static void Log(object message) => Write("", message);
        /// <summary>
        /// context is ignored; Unity uses it to highlight the object in the editor.
        /// </summary>
        public static void Log(object message, Object context) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogError(object message, Object context) => Write("Error: ", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogException(Exception e) => Write("Exception: ", e);
    }

    public static class Application
    {
        /// <summary>
        /// A fixed text here, where Unity gives the engine's version number.
        /// </summary>
        public static string unityVersion => "stand-in";
        /// <summary>The version of the program that runs the game.</summary>
        public static string version => Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? "";
        /// <summary>
        /// Only sets QuitRequested and returns; Unity closes the running player, but here frames go
        /// on until the start checks the flag.
        /// </summary>
        public static void Quit() { EngineLoop.QuitRequested = true; }
        /// <summary>
        /// Writes the address to EngineLoop.Screen; no browser opens as it would in Unity.
        /// </summary>
        public static void OpenURL(string url) { EngineLoop.Screen.WriteLine("[browser] " + url); }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        /// <summary>The file Save writes to; set by the start before Load.</summary>
        public static string FilePath;

        /// <summary>Reads the file the start names; a missing file is a first launch.</summary>
        public static void Load(string path)
        {
            FilePath = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var p = line.Split('\t', 3);
                if (p.Length < 3) continue;
                var key = Uri.UnescapeDataString(p[1]);
                var text = Uri.UnescapeDataString(p[2]);
                values[key] = p[0] == "i" ? int.Parse(text) : p[0] == "f" ? float.Parse(text, System.Globalization.CultureInfo.InvariantCulture) : (object)text;
            }
        }

        /// <summary>
        /// Writes only when called, and only once Load has set FilePath; Unity also writes the
        /// values to disk by itself when the application quits.
        /// </summary>
        public static void Save()
        {
            if (FilePath == null) return;
            File.WriteAllLines(FilePath, values.Select(kv =>
                (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t" +
                Uri.EscapeDataString(Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture))));
        }

        public static void DeleteAll() => values.Clear();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 1, so every launch draws the same sequence; Unity seeds its generator from
        /// an arbitrary value at startup.
        /// </summary>
        static readonly System.Random r = new System.Random(1);
        /// <summary>
        /// Never returns max itself, since NextDouble stays below 1; Unity's float Range includes
        /// max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)r.NextDouble() * (max - min);
        public static int Range(int min, int max) => max <= min ? min : r.Next(min, max);
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Abs(float f) => Math.Abs(f);
    }

    // ---- Objects and components ----

    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives the bare name (null if none was set), where Unity appends the type in parentheses.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0f) => EngineLoop.Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => EngineLoop.DestroyNow(obj);
        /// <summary>
        /// Empty body: Unity keeps the object alive across scene loads, and no scene is ever loaded
        /// here.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            Instantiate(original, (original as GameObject ?? (original as Component).gameObject).transform.position, Quaternion.identity, parent);

        /// <summary>Copies the object, its children and its components' fields; references inside the copy point into the copy.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Clone(source, map);
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParentSilently(parent);
            copy.transform.position = position;
            foreach (var c in map.Values.OfType<Component>())
                foreach (var f in Fields(c.GetType()))
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
            copy.SetActive(source.activeSelf);
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActive(false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.rotation = source.transform.rotation;
            ((RectTransform)copy.transform).sizeDelta = ((RectTransform)source.transform).sizeDelta;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var cc = copy.AddComponentUnawake(c.GetType());
                // Copies every instance field, private and readonly ones included, by reference.
                // Unity copies only serialized fields and gives the copy its own lists and arrays,
                // so here a non-serialized field keeps its value in the copy and a list is shared
                // between original and copy.
                foreach (var f in Fields(c.GetType())) f.SetValue(cc, f.GetValue(c));
                if (c is Behaviour b) ((Behaviour)cc).enabledState = b.enabledState;
                map[c] = cc;
            }
            foreach (var child in source.transform.children)
            {
                var cg = Clone(child.gameObject, map);
                cg.transform.SetParentSilently(copy.transform);
                cg.SetActive(child.gameObject.activeSelf);
                cg.transform.position = child.position;
            }
            return copy;
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            // Every object gets a RectTransform, which the casts in Clone rely on; in Unity only
            // UI objects have one and other objects get a plain Transform.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (value == active || destroyed) return;
            bool was = activeInHierarchy;
            if (!value && was) Deactivated(this);
            active = value;
            if (!was && activeInHierarchy) Activated(this);
        }

        /// <summary>Wakes the components of a subtree that just became active, object by object.</summary>
        internal static void Activated(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour b && !b.destroyed) b.Wake();
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf && go.activeInHierarchy) Activated(child.gameObject);
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivated(child.gameObject);
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour b && b.awoken && b.enabled)
                {
                    EngineLoop.Call(b, "OnDisable");
                    b.StopAllCoroutines();
                }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = AddComponentUnawake(type);
            if (c is MonoBehaviour b && activeInHierarchy) b.Wake();
            return c;
        }

        internal Component AddComponentUnawake(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponentUnawake(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b) EngineLoop.Behaviours.Add(b);
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go.components.OfType<T>());
            foreach (var child in go.transform.children) Collect(child.gameObject, includeInactive, found);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool enabledState = true;
        public bool enabled
        {
            get => enabledState;
            set
            {
                if (value == enabledState) return;
                enabledState = value;
                if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy)
                    EngineLoop.Call(b, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => enabledState && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                EngineLoop.Call(this, "Awake");
            }
            if (!destroyed && enabledState && gameObject.activeInHierarchy) EngineLoop.Call(this, "OnEnable");
        }

        /// <summary>Runs the body at once up to its first yield, then once per frame as it asks.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            EngineLoop.Coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in EngineLoop.Coroutines) if (c.owner == this) c.done = true;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object waitingOn;
        float resumeTime;
        int resumeFrame;
        bool atEndOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        internal bool Ready()
        {
            if (owner.destroyed || !owner.gameObject.activeInHierarchy) { done = true; return false; }
            if (atEndOfFrame != EngineLoop.AtEndOfFrame || Time.frameCount < resumeFrame) return false;
            if (waitingOn is WaitForSeconds) return Time.time >= resumeTime;
            if (waitingOn is WaitForSecondsRealtime) return Time.unscaledTime >= resumeTime;
            if (waitingOn is Coroutine c) return c.done;
            if (waitingOn is AsyncOperation op) return op.isDone;
            return true;
        }

        internal void Advance()
        {
            while (stack.Count > 0)
            {
                bool moved;
                try { moved = stack.Peek().MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!moved) { stack.Pop(); continue; }
                var y = stack.Peek().Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                waitingOn = y;
                atEndOfFrame = y is WaitForEndOfFrame;
                resumeFrame = atEndOfFrame && EngineLoop.InFrame && !EngineLoop.AtEndOfFrame ? Time.frameCount : Time.frameCount + 1;
                if (y is WaitForSeconds w) resumeTime = Time.time + w.seconds;
                if (y is WaitForSecondsRealtime real) resumeTime = Time.unscaledTime + real.seconds;
                return;
            }
            done = true;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// A plain position: moving a parent does not move its children, unlike Unity, where a
        /// child follows its parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            bool was = gameObject.activeInHierarchy;
            if (was && !(newParent == null || newParent.gameObject.activeInHierarchy)) GameObject.Deactivated(gameObject);
            SetParentSilently(newParent);
            if (!was && gameObject.activeInHierarchy) GameObject.Activated(gameObject);
        }

        internal void SetParentSilently(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// Always centred as if the pivot were at the middle; Unity's rect follows the pivot the
        /// RectTransform has.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
        /// <summary>
        /// Empty body: there is no layout here to recompute.
        /// </summary>
        public void ForceUpdateRectTransforms() { }
    }

    // ---- Values ----

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        /// <summary>
        /// Exact comparison; Unity's vector == counts values within a tiny distance as equal, so
        /// near-equal vectors that match in Unity differ here, for Vector3 below as well.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public override bool Equals(object o) => o is Vector2 v && v == this;
        public override int GetHashCode() => (x, y).GetHashCode();
        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public void Set(float newX, float newY, float newZ) { x = newX; y = newY; z = newZ; }
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && v == this;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    public struct Vector2Int
    {
        public int x, y;
        public Vector2Int(int x, int y) { this.x = x; this.y = y; }
        public override string ToString() => "(" + x + ", " + y + ")";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion { w = 1 };
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color blue => new Color(0, 0, 1);
        public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
        public static bool operator !=(Color x, Color y) => !(x == y);
        public override bool Equals(object o) => o is Color c && c == this;
        public override int GetHashCode() => (r, g, b, a).GetHashCode();
        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public struct Touch { }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    /// <summary>Art is a blank placeholder here: a sprite has a name and nothing to draw.</summary>
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture?.name };
    }

    // ---- Attributes ----

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class PropertyAttribute : Attribute { public int order { get; set; } }
    public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    public class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    public class ColorUsageAttribute : PropertyAttribute { public readonly bool showAlpha; public ColorUsageAttribute(bool showAlpha) { this.showAlpha = showAlpha; } }
    [AttributeUsage(AttributeTargets.All)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public readonly Type m_Type0; public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; } }

    // ---- Physics 2D: state only, the start plays the physics' part ----

    public static class Physics2D { public static Vector2 gravity = new Vector2(0, -9.81f); }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType;
        public bool simulated = true;
        /// <summary>Every force added, in order, for the start to act on.</summary>
        public readonly List<Vector2> AddedForces = new List<Vector2>();
        /// <summary>
        /// Only records the force and ignores the mode; velocity does not change, whereas Unity's
        /// physics applies the force on the next step.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) => AddedForces.Add(force);
    }

    public class Collider2D : Behaviour { public bool isTrigger; }
    public class CircleCollider2D : Collider2D { }
    public class PolygonCollider2D : Collider2D { }
    public class PointEffector2D : Behaviour { }
    public class Renderer : Component { public bool enabled = true; }
    public class SpriteRenderer : Renderer { public Sprite sprite; }

    public class Collision2D
    {
        public Collider2D collider { get; }
        public Collision2D(Collider2D collider) { this.collider = collider; }
    }

    // ---- Audio ----

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        /// <summary>
        /// channels and stream are ignored, and no samples are kept, only the length.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>Says what it plays; a clip counts as playing for its length, a looped one until stopped.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute, loop;
        float playingUntil = -1, pausedLeft = -1;
        public bool isPlaying => Time.unscaledTime < playingUntil;

        void Start(AudioClip c, string how, bool looped = false)
        {
            if (c == null) return;
            Console.Error.WriteLine("[audio] " + name + " " + how + " " + c.name + (mute ? " (muted)" : ""));
            playingUntil = looped ? float.PositiveInfinity : Time.unscaledTime + c.length;
        }
        public void Play() => Start(clip, loop ? "loops" : "plays", loop);
        public void PlayOneShot(AudioClip c, float volumeScale = 1f) => Start(c, "plays once");
        public void Stop() { playingUntil = -1; pausedLeft = -1; }
        public void Pause() { if (isPlaying) { pausedLeft = playingUntil - Time.unscaledTime; playingUntil = -1; } }
        public void UnPause() { if (pausedLeft >= 0) { playingUntil = Time.unscaledTime + pausedLeft; pausedLeft = -1; } }
    }

    // ---- Social ----

    public static class Social
    {
        /// <summary>Set by a platform's Activate; Unity's own local user never signs in.</summary>
        public static SocialPlatforms.ISocialPlatform Active { get; set; }
        public static SocialPlatforms.ILocalUser localUser => Active != null ? Active.localUser : SocialPlatforms.LocalUser.Offline;
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    internal sealed class LocalUser : ILocalUser
    {
        internal static readonly LocalUser Offline = new LocalUser();
        public bool authenticated => false;
        public string userName => "";
        public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Keeps the mixer's named float parameters.</summary>
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        /// <summary>
        /// Always stores the value and answers true; Unity's mixer answers false and sets nothing
        /// for a name that is not an exposed parameter. GetFloat below answers false only for a
        /// name never set.
        /// </summary>
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Empty: no pointer events reach the UI, so a button's listeners run only when something calls
    /// onClick.Invoke.
    /// </summary>
    public class EventSystem : MonoBehaviour { }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    /// <summary>Fetches for real; with no network, an address that can't be reached ends in a network error.</summary>
    public class UnityWebRequest : IDisposable
    {
        public string url;
        internal byte[] data;
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }

        /// <summary>
        /// Blocks the caller until the request ends or five seconds pass, and returns an operation
        /// that is already done; Unity sends in the background and finishes on a later frame. Only
        /// GET is made.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                using var client = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(5) };
                var response = client.GetAsync(url).GetAwaiter().GetResult();
                isHttpError = !response.IsSuccessStatusCode;
                if (isHttpError) error = "HTTP/1.1 " + (int)response.StatusCode;
                else data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = "Cannot connect to destination host (" + e.Message + ")";
            }
            return new UnityWebRequestAsyncOperation { isDone = true };
        }

        public void Dispose() => data = null;
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest { url = uri };
    }

    public static class DownloadHandlerTexture
    {
        /// <summary>Images are not decoded here: a downloaded picture becomes a blank texture.</summary>
        public static Texture2D GetContent(UnityWebRequest www) => www.data == null ? null : new Texture2D(1, 1) { name = www.url };
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color = new Color(1, 1, 1); }
    public class Image : Graphic { public Sprite sprite; }
    public class Text : Graphic { public string text = ""; }
    public class Canvas : Behaviour { }
    /// <summary>
    /// cellSize is only kept; children are not arranged as Unity's layout would.
    /// </summary>
    public class GridLayoutGroup : Behaviour { public Vector2 cellSize = new Vector2(100, 100); }

    public class Selectable : Behaviour { public bool interactable = true; }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : Events.UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; } = new ToggleEvent();
        bool on;
        /// <summary>Like Unity, a change of value calls the listeners, whoever makes it.</summary>
        public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : Events.UnityEvent<float> { }
        public SliderEvent onValueChanged { get; } = new SliderEvent();
        public float minValue = 0, maxValue = 1;
        float current;
        public float value
        {
            get => current;
            set { var v = Mathf.Clamp(value, minValue, maxValue); if (v == current) return; current = v; onValueChanged.Invoke(v); }
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToArray()) Guard(() => l()); }
        internal static void Guard(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }
    }

    public class UnityEvent<T0>
    {
        readonly List<Action<T0>> listeners = new List<Action<T0>>();
        public void AddListener(Action<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg) { foreach (var l in listeners.ToArray()) UnityEvent.Guard(() => l(arg)); }
    }
}
