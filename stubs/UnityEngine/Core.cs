// Stand-in for the Unity engine (UnityEngine): objects, components, transforms, the life cycle,
// coroutines, time, scenes and the host calls that step frames. Not the engine: a plain model of it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => (!a || !b) ? !a && !b : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object ? ReferenceEquals(this, o) : o == null && !this;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        /// <summary>
        /// The delay t is ignored: the object goes when the current step ends, whereas Unity waits
        /// t seconds first.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) { if (obj) Host.destroyQueue.Add(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // For a child object this marks its root, unlike Unity, which applies
            // DontDestroyOnLoad only to root objects and warns otherwise.
            if (go) go.transform.root.gameObject.keptOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.objects.Where(g => g && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).Where(c => c).ToArray();

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>();
            GameObject clone = Clone(source, map);
            foreach (var pair in map)
                if (pair.Value is Component c && !(c is Transform)) c.CopyFields(pair.Key, map);
            if (parent) clone.transform.SetParent(parent, false);
            clone.Activated();
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<object, object> map)
        {
            // The clone keeps the source's name, unlike Unity, which appends "(Clone)" to the
            // instantiated object's name.
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children.ToList())
                Clone(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Awake and OnEnable are not called here, unlike Unity, where CreateInstance calls them on
        /// the new ScriptableObject.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type type) { m_Type0 = type; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Host.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            if (!value) Deactivated();
            activeSelf = value;
            if (!was && activeInHierarchy) Activated();
        }

        internal void Activated()
        {
            if (!activeInHierarchy || Host.building > 0) return;
            foreach (Component c in components.ToList())
                if (c is Behaviour b && !b.destroyed) b.Wake();
            foreach (Transform child in transform.children.ToList()) child.gameObject.Activated();
        }

        internal void Deactivated()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToList())
                if (c is Behaviour b && b.awoken)
                {
                    if (b.enabled) Host.Send(b, "OnDisable");
                    (b as MonoBehaviour)?.StopAllCoroutines();
                }
            foreach (Transform child in transform.children.ToList()) child.gameObject.Deactivated();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!r.m_Type0.IsAbstract && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b && activeInHierarchy && Host.building == 0) b.Wake();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault(c => (c as Object));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => c && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children) Collect(child.gameObject, list, includeInactive);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public void SendMessage(string methodName, object value = null)
        {
            // A method name that no component has is silently ignored, unlike Unity, whose default
            // SendMessage logs a no-receiver error.
            foreach (Component c in components.ToList())
                if (c is MonoBehaviour && c) Host.Send(c, methodName, value);
        }

        /// <summary>
        /// The name is compared whole, unlike Unity, where GameObject.Find also accepts a hierarchy
        /// path with '/' separators.
        /// </summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g && g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject _gameObject;
        public GameObject gameObject { get => _gameObject; internal set => _gameObject = value; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);

        internal virtual void EngineUpdate() { }
        internal virtual void EngineFixedUpdate() { }

        internal void CopyFields(object source, Dictionary<object, object> map)
        {
            // Every instance field is copied, including private and non-serialized ones, unlike
            // Unity, which copies only serialized fields to a clone.
            for (Type t = GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.Name != nameof(_gameObject)) f.SetValue(this, Remap(f.GetValue(source), map));
            if (this is Behaviour b) b.awoken = false;
            if (this is MonoBehaviour m) { m.started = false; m.coroutines.Clear(); }
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object r) ? r : o;
                case Array a:
                    var copy = (Array)a.Clone();
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                    return copy;
                case IList list when v.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in list) newList.Add(Remap(item, map));
                    return newList;
                case IDictionary dict when v.GetType().IsGenericType:
                    return Activator.CreateInstance(v.GetType(), dict);
            }
            Type type = v.GetType();
            if (!type.IsValueType || type.IsPrimitive || type.IsEnum || type.Namespace == "UnityEngine") return v;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(v, Remap(f.GetValue(v), map));
            return v;
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool awoken;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (awoken && gameObject.activeInHierarchy) Host.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Host.Send(this, "Awake");
            }
            if (enabled && gameObject.activeInHierarchy) Host.Send(this, "OnEnable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The coroutine starts even on an inactive object, unlike Unity, which refuses to
            // start it there and logs an error.
            var c = new Coroutine { routine = routine };
            coroutines.Add(c);
            c.Resume();
            return c;
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines) c.done = true;
            coroutines.Clear();
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal object waiting;
        internal float until;
        internal bool done;

        /// <summary>
        /// Any other yielded value, including an IEnumerator, resumes on the next frame. Unity runs
        /// a yielded IEnumerator as a nested coroutine and waits for it to finish.
        /// </summary>
        internal bool Ready => waiting switch
        {
            WaitForSeconds _ => Time.time >= until - 1e-5f,
            Coroutine c => c.done,
            AsyncOperation a => a.isDone,
            _ => true
        };

        internal void Resume()
        {
            if (done) return;
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { done = true; return; }
            waiting = routine.Current;
            if (waiting is WaitForSeconds w) until = Time.time + w.seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (newParent == _parent) return;
            Vector3 pos = position; Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            if (wasActive && newParent != null && !newParent.gameObject.activeInHierarchy) gameObject.Deactivated();
            _parent?.children.Remove(this);
            _parent = newParent;
            _parent?.children.Add(this);
            // Only world position and rotation are kept, unlike Unity, which also adjusts the
            // local scale to keep the world scale.
            if (worldPositionStays) { position = pos; rotation = rot; }
            if (!wasActive && gameObject.activeInHierarchy) gameObject.Activated();
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }

        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir);
        }
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public void Translate(Vector3 translation) => position += TransformDirection(translation);
    }

    public class RectTransform : Transform { }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
        public static void LogException(Exception e)
        {
            Host.Errors.Add(e);
            Console.WriteLine(e);
        }
        /// <summary>
        /// This draws nothing.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f) { }
    }

    public static class Application
    {
        public static string dataPath { get; set; } = ".";
        public static string streamingAssetsPath { get; set; } = "StreamingAssets";
        public static bool quitCalled { get; private set; }
        public static readonly List<string> openedURLs = new List<string>();
        /// <summary>
        /// This only sets quitCalled and nothing stops, unlike Unity, which ends the player.
        /// </summary>
        public static void Quit() => quitCalled = true;
        public static void OpenURL(string url) => openedURLs.Add(url);
        internal static void Reset() { quitCalled = false; openedURLs.Clear(); }
    }

    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static int building;
        static float fixedTime;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly List<Exception> Errors = new List<Exception>();
        internal static event Action FrameUpdate;
        internal static event Action Resetting;

        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) DestroyNow(g);
            objects.Clear();
            destroyQueue.Clear();
            Scenes = new Dictionary<string, Action>();
            Errors.Clear();
            building = 0;
            Time.time = Time.deltaTime = fixedTime = 0f;
            Time.fixedDeltaTime = 0.02f;
            Time.frameCount = 0;
            SceneManager.Reset();
            Application.Reset();
            Input.Reset();
            Resetting?.Invoke();
        }

        // Makes objects as a scene load does: everything built first, then Awake and OnEnable.
        public static void Build(Action build)
        {
            int before = objects.Count;
            building++;
            try { build(); }
            finally { building--; }
            if (building > 0) return;
            foreach (GameObject g in objects.Skip(before).ToList())
                if (g && g.transform.parent == null) g.Activated();
        }

        public static void Run(float seconds, float dt = 0.02f)
        {
            for (float t = 0f; t < seconds - 1e-4f; t += dt) Step(dt);
        }

        public static void Step(float dt = 0.02f)
        {
            Time.frameCount++;
            SceneManager.LoadPending();
            Time.time += dt;
            RunStarts();
            fixedTime += dt;
            while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                // Time.time keeps the frame time during FixedUpdate, unlike Unity, where it
                // returns the fixed time there.
                Time.deltaTime = Time.fixedDeltaTime;
                ForEach<MonoBehaviour>(b => Send(b, "FixedUpdate"));
                ForEach<Component>(c => c.EngineFixedUpdate(), true);
            }
            Time.deltaTime = dt;
            RunStarts();
            ForEach<MonoBehaviour>(b => Send(b, "Update"));
            ForEach<Component>(c => c.EngineUpdate(), true);
            foreach (MonoBehaviour m in Live<MonoBehaviour>(false))
                foreach (Coroutine c in m.coroutines.ToList())
                {
                    if (c.Ready && m.gameObject.activeInHierarchy) c.Resume();
                    if (c.done) m.coroutines.Remove(c);
                }
            FrameUpdate?.Invoke();
            ForEach<MonoBehaviour>(b => Send(b, "LateUpdate"));
            FlushDestroyed();
            Input.EndFrame();
        }

        static void RunStarts()
        {
            List<MonoBehaviour> pending;
            while ((pending = Live<MonoBehaviour>(true).Where(b => !b.started).ToList()).Count > 0)
                foreach (MonoBehaviour b in pending)
                {
                    b.started = true;
                    Send(b, "Start");
                }
        }

        static List<T> Live<T>(bool enabledOnly) where T : Component =>
            objects.Where(g => g && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>())
                .Where(c => c && (!(c is Behaviour b) || (b.awoken && (!enabledOnly || b.enabled)))).ToList();

        static void ForEach<T>(Action<T> act, bool engine = false) where T : Component
        {
            foreach (T c in Live<T>(true))
                if (c && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled) && (engine || (c as MonoBehaviour).started))
                    act(c);
        }

        internal static void FlushDestroyed()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (o is GameObject g) DestroyNow(g);
                else if (o is Component c && o) DestroyComponent(c);
                else o.destroyed = true;
            }
        }

        internal static void DestroyNow(GameObject g)
        {
            if (!g) return;
            g.Deactivated();
            foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
            foreach (Component c in g.components.ToList()) DestroyComponent(c);
            g.transform.parent?.children.Remove(g.transform);
            g.destroyed = true;
            objects.Remove(g);
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b && b.awoken)
            {
                if (b.enabled && c.gameObject.activeInHierarchy && !c.gameObject.destroyed) Send(b, "OnDisable");
                Send(b, "OnDestroy");
            }
            (c as MonoBehaviour)?.StopAllCoroutines();
            c.destroyed = true;
            if (!(c is Transform)) c.gameObject.components.Remove(c);
        }

        // Calls a Unity message (private ones too) by name, as the engine does; an exception is logged.
        internal static void Send(Component target, string name, object arg = null)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[(type, name)] = m;
            }
            if (m == null) return;
            try
            {
                m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 1 ? new[] { arg } : null, null);
            }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static Scene active;
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static readonly List<string> loaded = new List<string>();

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneName, mode);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            pending.Add((sceneName, mode, op));
            return op;
        }

        internal static void LoadPending()
        {
            while (pending.Count > 0)
            {
                var (name, mode, op) = pending[0];
                pending.RemoveAt(0);
                Host.FlushDestroyed();
                if (mode == LoadSceneMode.Single)
                {
                    foreach (GameObject g in Host.objects.ToList())
                        if (g && g.transform.parent == null && !g.keptOnLoad) Host.DestroyNow(g);
                    active = new Scene { name = name };
                }
                loaded.Add(name);
                // A name with no registered builder still counts as loaded and raises sceneLoaded,
                // unlike Unity, which logs an error for a scene missing from the build.
                if (Host.Scenes.TryGetValue(name, out Action build)) Host.Build(build);
                op.isDone = true;
                sceneLoaded?.Invoke(new Scene { name = name }, mode);
            }
        }

        internal static void Reset()
        {
            active = default;
            pending.Clear();
            loaded.Clear();
            sceneLoaded = null;
        }
    }
}
