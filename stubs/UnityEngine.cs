// Stand-in for the Unity engine (4.x API), not the engine itself: only the members the game's scripts,
// the scene stand-in and the example call. Nothing is drawn or played; objects, components, the player
// loop (Awake, Start, Update, coroutines, scene loads) and the stores run for real, so a run can read
// what the screen holds. PlayerLoop is the stand-in's own entry point: the host and the tests step it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

#pragma warning disable CS0660, CS0661
namespace UnityEngine
{
    /// <summary>
    /// Only prefabs made by PlayerLoop.Prefab can be cloned here, because Instantiate casts its
    /// argument to GameObject and rebuilds it with the factory; Unity copies any object passed to
    /// it.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static Object Instantiate(Object original)
        {
            var prefab = (GameObject)original;
            GameObject clone = null;
            PlayerLoop.Build(() => clone = prefab.factory());
            clone.name = prefab.name + "(Clone)";
            return clone;
        }

        /// <summary>
        /// Destroy acts at once here: children go first, OnDestroy runs, and the object leaves the
        /// scene list right away, whereas Unity defers destruction to the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (Dead(obj)) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) Destroy(child.gameObject);
                foreach (var c in go.components.ToList()) Destroy(c);
                go.transform.parent = null;
                PlayerLoop.objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken) PlayerLoop.Call(mb, "OnDestroy");
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        public static void DestroyImmediate(Object obj) => Destroy(obj);

        public static void DontDestroyOnLoad(Object obj)
        {
            var t = (obj as GameObject ?? ((Component)obj).gameObject).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object =>
            PlayerLoop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Func<GameObject> factory;
        internal bool keep;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = Attach(new Transform());
            PlayerLoop.objects.Add(this);
        }

        T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        /// <summary>
        /// Activation only wakes new scripts here, and no OnEnable or OnDisable is sent, unlike
        /// Unity, which calls them on each change of active state.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) PlayerLoop.Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = Attach(new T());
            PlayerLoop.Wake();
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        void Collect<T>(List<T> found)
        {
            if (!activeInHierarchy) return;
            found.AddRange(components.OfType<T>());
            foreach (var child in transform.children) child.gameObject.Collect(found);
        }

        // As the engine does: every script on the object that has the method gets it, private ones too.
        public void SendMessage(string methodName, object value = null)
        {
            // A method name that no script has is ignored silently, unlike Unity, whose default
            // SendMessage logs an error when there is no receiver.
            foreach (var mb in components.OfType<MonoBehaviour>().ToList()) PlayerLoop.Call(mb, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Camera camera => GetComponent<Camera>();
        public AudioSource audio => GetComponent<AudioSource>();
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() where T : Component => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            PlayerLoop.coroutines.Add(c);
            c.Step();
            return c;
        }
    }

    public sealed class Coroutine
    {
        readonly MonoBehaviour owner;
        readonly IEnumerator body;
        Func<bool> ready = () => true;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator body)
        {
            this.owner = owner;
            this.body = body;
        }

        internal void Step()
        {
            done = done || owner.destroyed || !owner.gameObject.activeInHierarchy;
            if (done || !ready()) return;
            if (!body.MoveNext())
            {
                done = true;
                return;
            }
            object y = body.Current;
            int frame = PlayerLoop.frame;
            float until = y is WaitForSeconds w ? Time.time + w.seconds - 0.0001f : 0f;
            ready = () => PlayerLoop.frame > frame && Time.time >= until && !(y is AsyncOperation a && !a.isDone);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get => parentTransform;
            // Local position, scale and angles stay as they are when the parent changes, whereas
            // assigning parent in Unity keeps the world position.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>
        /// Parents' local angles are added per axis and wrapped into 0 to 360, unlike Unity, which
        /// composes rotations; the results match for turns about z alone.
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                var e = localEulerAngles;
                for (var p = parent; p != null; p = p.parent) e = e + p.localEulerAngles;
                return new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z));
            }
        }

        static float Wrap(float angle) => (angle % 360 + 360) % 360;

        public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer
    {
        public Material material = new Material();
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public class Camera : Behaviour
    {
        public float aspect => (float)Screen.width / Screen.height;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
        public void UnPause() { }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> values = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => values[name] = value;
        public void SetTrigger(string name) => values[name] = true;
        public bool GetBool(string name) => values.TryGetValue(name, out var v) && v;
    }

    public class Material
    {
        public Texture2D mainTexture;
    }

    public class Texture2D : Object { }
    public class AudioClip : Object { }
    public class Shader : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class WWW
    {
        public string url { get; }
        public Texture2D texture { get; }

        /// <summary>
        /// The texture exists at once, holds no image and is named after the URL's file name,
        /// whereas Unity's WWW fetches the URL in the background.
        /// </summary>
        public WWW(string url)
        {
            this.url = url;
            texture = new Texture2D { name = Path.GetFileNameWithoutExtension(url) };
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int seed { set => random = new System.Random(value); }
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// Each frame counts as exactly one sixtieth of a second, so time is the frame count over
        /// 60; Unity measures real elapsed time.
        /// </summary>
        public static float deltaTime => 1f / 60;
        public static float smoothDeltaTime => deltaTime;
        public static float time => PlayerLoop.frame / 60f;
    }

    public static class Debug
    {
        public static readonly List<string> log = new List<string>();
        public static void Log(object message) => log.Add(message?.ToString());
        public static void LogError(object message) => log.Add(message?.ToString());
    }

    public enum KeyCode { Escape, X }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key) => values.TryGetValue(key, out var v) ? (int)v : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out var v) ? (string)v : "";
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        /// <summary>
        /// Values live only in memory and Save does nothing, whereas Unity writes them to
        /// persistent storage.
        /// </summary>
        public static void Save() { }
        public static void DeleteAll() => values.Clear();
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool down, up;
        public static Vector3 mousePosition { get; private set; }
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// The button number is ignored, so a press the host reports counts for every button; Unity
        /// tracks each button separately.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButtonUp(int button) => up;

        // The host's part: what is pressed during the next frame.
        public static void Key(KeyCode key) => keys.Add(key);

        public static void Mouse(bool press, float x)
        {
            if (press) down = true; else up = true;
            mousePosition = new Vector3(x, 0, 0);
        }

        internal static void Clear()
        {
            keys.Clear();
            down = up = false;
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static int targetFrameRate;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static void LoadLevel(string name) => PlayerLoop.Request(name);
        public static AsyncOperation LoadLevelAsync(string name) => PlayerLoop.Request(name);
        public static void Quit() => Debug.Log("Application.Quit");
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Resources
    {
        public static Object Load(string path) => Load<Object>(path);

        /// <summary>
        /// A missing audio clip or texture comes back as a blank object named after the path, and a
        /// matching file is read as a TextAsset; Unity returns null for an asset that does not
        /// exist.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (PlayerLoop.assets.TryGetValue(path, out var asset)) return asset as T;
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file != null) return new TextAsset { name = path, text = File.ReadAllText(file) } as T;
            if (typeof(T) != typeof(AudioClip) && typeof(T) != typeof(Texture2D)) return null;
            var blank = (T)Activator.CreateInstance(typeof(T));
            blank.name = path;
            return blank;
        }

        public static void UnloadUnusedAssets() { }
    }

    public static class PlayerLoop
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;
        static int building;
        static string nextScene;
        static AsyncOperation loading;

        // A prefab asset: not in any scene; Instantiate builds a fresh copy with the factory.
        public static GameObject Prefab(string name, Func<GameObject> factory)
        {
            var prefab = new GameObject(name) { factory = factory };
            objects.Remove(prefab);
            return prefab;
        }

        // Objects made by the builder come alive together once all of them are built and wired.
        public static void Build(Action builder)
        {
            building++;
            try { builder(); }
            finally { building--; }
            Wake();
        }

        internal static void Wake()
        {
            if (building > 0) return;
            foreach (var mb in Live().Where(m => !m.awoken))
            {
                if (mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                mb.awoken = true;
                Call(mb, "Awake");
            }
        }

        static bool Running(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        static List<MonoBehaviour> Live() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

        internal static object Call(MonoBehaviour mb, string method, object arg = null)
        {
            var m = mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return null;
            object result;
            try { result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            if (result is IEnumerator routine) mb.StartCoroutine(routine);
            return result;
        }

        internal static AsyncOperation Request(string scene)
        {
            nextScene = scene;
            return loading = new AsyncOperation();
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                frame++;
                Wake();
                foreach (var mb in Live().Where(m => !m.started))
                {
                    if (!Running(mb)) continue;
                    mb.started = true;
                    Call(mb, "Start");
                }
                foreach (var mb in Live().Where(m => m.started))
                    if (Running(mb)) Call(mb, "Update");
                foreach (var c in coroutines.ToList()) c.Step();
                coroutines.RemoveAll(c => c.done);
                Input.Clear();
                if (nextScene != null) Load();
            }
        }

        static void Load()
        {
            string scene = nextScene;
            nextScene = null;
            foreach (var root in objects.Where(o => o.transform.parent == null && !o.keep).ToList()) Object.Destroy(root);
            Application.loadedLevelName = scene;
            if (scenes.TryGetValue(scene, out var builder)) Build(builder);
            loading.isDone = true;
        }

        // Ends the run: every object destroyed, the stores and the log emptied (a test's fresh start).
        public static void Reset()
        {
            foreach (var go in objects.ToList()) Object.Destroy(go);
            coroutines.Clear();
            nextScene = null;
            Input.Clear();
            PlayerPrefs.DeleteAll();
            Debug.log.Clear();
        }
    }
}
