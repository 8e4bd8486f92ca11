// Stand-in for the Unity engine's UnityEngine API: only the members the game's scripts call.
// Nothing renders, plays or reads input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        private string objectName;
        internal bool destroyed;

        public virtual string name {
            get { return objectName; }
            set { objectName = value; }
        }

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        /// <summary>
        /// This marks the object destroyed at once, where Unity defers destruction to the end of
        /// the frame. Since == is not overloaded here, only the bool conversion treats a destroyed
        /// object as null; in Unity, == null is also true.
        /// </summary>
        public static void Destroy(Object o) {
            if (o == null) {
                return;
            }
            o.destroyed = true;
            o.OnDestroyed();
        }

        public static void DestroyObject(Object o) {
            Destroy(o);
        }

        internal virtual void OnDestroyed() {
        }

        internal Object Copy() => (Object)MemberwiseClone();

        public static Object Instantiate(Object original) {
            if (original == null) {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject;
            if (go != null) {
                return go.Clone(null);
            }
            Component c = original as Component;
            if (c != null && c.gameObject != null) {
                GameObject copy = c.gameObject.Clone(null);
                return copy.components[c.gameObject.components.IndexOf(c)];
            }
            Object o = original.Copy();
            o.name = original.name + "(Clone)";
            return o;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            Object o = Instantiate(original);
            Transform t = o is GameObject ? ((GameObject)o).transform : (o as Component)?.transform;
            if (t != null) {
                t.position = position;
                t.rotation = rotation;
            }
            return o;
        }
    }

    public sealed class GameObject : Object {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        private bool activeSelf = true;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") {
        }

        public GameObject(string name) {
            this.name = name;
            Transform t = new Transform();
            t.gameObject = this;
            components.Add(t);
            scene.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;

        public bool activeInHierarchy {
            get {
                Transform p = transform.parent;
                return activeSelf && !destroyed && (p == null || p.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value) {
            activeSelf = value;
        }

        public static GameObject Find(string name) {
            string[] parts = name.Trim('/').Split('/');
            string rest = string.Join("/", parts, 1, parts.Length - 1);
            foreach (GameObject go in scene) {
                if (go.name != parts[0] || !go.activeInHierarchy) {
                    continue;
                }
                Transform t = rest.Length == 0 ? go.transform : go.transform.Find(rest);
                if (t != null && t.gameObject.activeInHierarchy) {
                    return t.gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// An undefined tag yields an empty array in this stub, where Unity throws a
        /// UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            scene.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();

        public T GetComponent<T>() {
            foreach (Component c in components) {
                if (c is T) {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Inactive objects are searched too, unlike Unity's default overload, which skips them.
        /// </summary>
        public T GetComponentInChildren<T>() {
            T found = GetComponent<T>();
            if (found != null) {
                return found;
            }
            foreach (Transform child in transform.children) {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) {
                    return found;
                }
            }
            return default(T);
        }

        public T GetComponentInParent<T>() {
            for (Transform t = transform; t != null; t = t.parent) {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// The component gets no Awake or OnEnable call, which Unity sends on adding it, and no
        /// Start follows later.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        internal override void OnDestroyed() {
            scene.Remove(this);
            foreach (Transform child in transform.children.ToArray()) {
                Destroy(child.gameObject);
            }
            transform.parent = null;
        }

        internal GameObject Clone(Transform parent) {
            GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name);
            copy.tag = tag;
            copy.activeSelf = activeSelf;
            Transform t = copy.transform;
            t.parent = parent;
            t.localPosition = transform.localPosition;
            t.localRotation = transform.localRotation;
            t.localScale = transform.localScale;
            for (int i = 1; i < components.Count; i++) {
                Component c = (Component)components[i].Copy();
                c.gameObject = copy;
                copy.components.Add(c);
            }
            foreach (Transform child in transform.children) {
                child.gameObject.Clone(t);
            }
            return copy;
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject == null ? null : gameObject.transform;

        public override string name {
            get { return gameObject == null ? base.name : gameObject.name; }
            set {
                if (gameObject == null) {
                    base.name = value;
                } else {
                    gameObject.name = value;
                }
            }
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        internal override void OnDestroyed() {
            if (gameObject != null) {
                gameObject.components.Remove(this);
            }
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        /// <summary>
        /// This runs the routine to its end before returning, so every yield, WaitForSeconds
        /// included, passes at once. Unity resumes a coroutine over later frames.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) {
            Run(routine);
            return new Coroutine();
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value) {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            MethodInfo m = GetType().GetMethod(methodName, flags);
            if (m == null) {
                throw new MissingMethodException(GetType().Name, methodName);
            }
            object result = m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
            if (result is IEnumerator) {
                Run((IEnumerator)result);
            }
            return new Coroutine();
        }

        private static void Run(IEnumerator routine) {
            while (routine.MoveNext()) {
                if (routine.Current is IEnumerator) {
                    Run((IEnumerator)routine.Current);
                }
            }
        }
    }

    public class Transform : Component, IEnumerable {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// Setting a parent keeps localPosition, so the world position shifts with the new parent,
        /// whereas Unity's parent setter keeps the world position.
        /// </summary>
        public Transform parent {
            get { return parentTransform; }
            set {
                if (parentTransform != null) {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null) {
                    value.children.Add(this);
                }
            }
        }

        /// <summary>
        /// World position is the parent's position plus the local offset, ignoring the parent's
        /// rotation and scale, which Unity applies.
        /// </summary>
        public Vector3 position {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Quaternion rotation {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 eulerAngles {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 up => rotation * new Vector3(0, 1, 0);
        public int childCount => children.Count;

        public Transform Find(string name) {
            Transform t = this;
            foreach (string part in name.Split('/')) {
                t = t.children.Find(c => c.name == part);
                if (t == null) {
                    return null;
                }
            }
            return t;
        }

        public Transform FindChild(string name) => Find(name);

        public void Rotate(float x, float y, float z) {
            localRotation = localRotation * Quaternion.Euler(x, y, z);
        }

        /// <summary>
        /// This moves in world space, though Unity's overload without a Space moves along the
        /// object's own axes.
        /// </summary>
        public void Translate(Vector3 translation) {
            position = position + translation;
        }

        public void Translate(Vector3 translation, Space relativeTo) {
            position = position + translation;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform {
        public Rect rect;
    }

    public enum Space {
        World
    }

    public struct Vector2 {
        public float x;
        public float y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => string.Format("({0:F1}, {1:F1})", x, y);
    }

    public struct Vector3 {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 right => new Vector3(1, 0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
            Vector3 d = target - current;
            float m = d.magnitude;
            if (m <= maxDistanceDelta || m == 0) {
                return target;
            }
            return current + d / m * maxDistanceDelta;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);


        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public static bool operator ==(Vector3 a, Vector3 b) {
            Vector3 d = a - b;
            return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f;
        }

        public static bool operator !=(Vector3 a, Vector3 b) {
            return !(a == b);
        }

        public override bool Equals(object other) => other is Vector3 v && x == v.x && y == v.y && z == v.z;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    public struct Quaternion {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion AngleAxis(float angle, Vector3 axis) {
            float m = axis.magnitude;
            if (m == 0) {
                return identity;
            }
            double half = angle * Math.PI / 360;
            float s = (float)Math.Sin(half) / m;
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
        }

        // Unity's order: around z, then x, then y.
        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, new Vector3(0, 1, 0)) * AngleAxis(x, new Vector3(1, 0, 0))
                * AngleAxis(z, new Vector3(0, 0, 1));
        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public Vector3 eulerAngles {
            get {
                double sinX = 2 * (w * x - y * z);
                double ex = Math.Abs(sinX) >= 1 ? Math.PI / 2 * Math.Sign(sinX) : Math.Asin(sinX);
                double ey = Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
                double ez = Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
                return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
            }
        }

        private static float Degrees(double radians) {
            double d = radians * 180 / Math.PI % 360;
            return (float)(d < 0 ? d + 360 : d);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v) {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public struct Color {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b) : this(r, g, b, 1) {
        }
    }

    public struct Rect {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Mathf {
        public const float PI = (float)Math.PI;

        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int i) => Math.Abs(i);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

        public static float MoveTowards(float current, float target, float maxDelta) {
            if (Math.Abs(target - current) <= maxDelta) {
                return target;
            }
            return current + Math.Sign(target - current) * maxDelta;
        }

        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Atan(float f) => (float)Math.Atan(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
    }

    public static class Random {
        private static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message == null ? "Null" : message.ToString());
        }
    }

    public static class Time {
        private static readonly Stopwatch clock = Stopwatch.StartNew();

        /// <summary>
        /// Wall-clock seconds since this class was first used, not frame time as in Unity.
        /// deltaTime is fixed at a sixtieth of a second rather than measured each frame.
        /// </summary>
        public static float time => (float)clock.Elapsed.TotalSeconds;
        public static float deltaTime => 1f / 60;
    }

    public enum KeyCode {
        Escape
    }

    public enum TouchPhase {
        Began,
        Moved
    }

    public struct Touch {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input {
        public static Vector3 mousePosition => new Vector3(0, 0, 0);
        public static int touchCount => 0;

        public static Touch GetTouch(int index) {
            throw new ArgumentException("Index out of bounds.");
        }

        public static bool GetMouseButton(int button) => false;
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetButton(string buttonName) => false;
        public static float GetAxis(string axisName) => 0;
    }

    public static class SleepTimeout {
        public const int NeverSleep = -1;
    }

    public static class Screen {
        public static int sleepTimeout = -2;

        /// <summary>
        /// A fixed 1280 by 720 screen, not the real window size Unity reports.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    /// <summary>
    /// Values live only in this process's memory: Save does nothing and nothing carries over to the
    /// next run, while Unity keeps them across runs.
    /// </summary>
    public static class PlayerPrefs {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) => values.ContainsKey(key);

        public static int GetInt(string key) {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : 0;
        }

        public static float GetFloat(string key) {
            object v;
            return values.TryGetValue(key, out v) && v is float ? (float)v : 0;
        }

        public static string GetString(string key) => GetString(key, "");

        public static string GetString(string key, string defaultValue) {
            object v;
            return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetInt(string key, int value) {
            values[key] = value;
        }

        public static void SetFloat(string key, float value) {
            values[key] = value;
        }

        public static void SetString(string key, string value) {
            values[key] = value;
        }

        public static void Save() {
        }
    }

    public enum RuntimePlatform {
        LinuxPlayer,
        IPhonePlayer,
        Android
    }

    public enum NetworkReachability {
        NotReachable
    }

    public static class Application {
        public static int loadedLevel;
        public static string loadedLevelName = "";

        public static string persistentDataPath {
            get {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) {
                    string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    path = Path.Combine(home, ".rails_persistent");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath => AppContext.BaseDirectory;
        /// <summary>
        /// This always reports a Linux player with no network, unlike Unity, which reports the
        /// running platform and connection.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability => NetworkReachability.NotReachable;

        /// <summary>
        /// This only records the name: no scene is loaded and loadedLevel is left unchanged,
        /// whereas Unity loads the scene.
        /// </summary>
        public static void LoadLevel(string name) {
            loadedLevelName = name;
        }

        /// <summary>
        /// Opens nothing, where Unity opens the URL.
        /// </summary>
        public static void OpenURL(string url) {
        }

        /// <summary>
        /// Does not end the process, as Unity's player would.
        /// </summary>
        public static void Quit() {
        }
    }

    public static class Resources {
        /// <summary>
        /// Always null here, even where Unity would find the asset in a Resources folder.
        /// </summary>
        public static Object Load(string path) => null;

        public static T Load<T>(string path) where T : Object {
            return null;
        }
    }

    public class Camera : Behaviour {
        public float orthographicSize = 5;
        public bool orthographic = true;

        /// <summary>
        /// With no enabled camera tagged MainCamera, a new one is created and returned, where Unity
        /// returns null.
        /// </summary>
        public static Camera main {
            get {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) {
                        return c;
                    }
                }
                GameObject created = new GameObject("Main Camera");
                created.tag = "MainCamera";
                return created.AddComponent<Camera>();
            }
        }

        // Orthographic view: orthographicSize world units from the screen's centre to its top.
        private float UnitsPerPixel => 2 * orthographicSize / Screen.height;

        /// <summary>
        /// Orthographic only and blind to the camera's rotation, whereas Unity uses the camera's
        /// full projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel,
                c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p) {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f,
                (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p) {
            Vector3 s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }
    }

    public class AudioClip : Object {
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;

        public void Play() {
        }

        public void Pause() {
        }
    }

    public class Animator : Behaviour {
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public int GetInteger(string name) {
            int v;
            return integers.TryGetValue(name, out v) ? v : 0;
        }

        public void SetInteger(string name, int value) {
            integers[name] = value;
        }

        /// <summary>
        /// There is no SetBool here, so every bool parameter reads false, unlike Unity's Animator,
        /// which can set them.
        /// </summary>
        public bool GetBool(string name) {
            bool v;
            return bools.TryGetValue(name, out v) && v;
        }
    }

    public class AssetBundle : Object {
        //the map art is not downloaded: a blank texture of that name
        public Object LoadAsset(string name) => new Texture2D { name = name };

        public void Unload(bool unloadAllLoadedObjects) {
        }
    }

    public class WWW : IDisposable {
        public readonly AssetBundle assetBundle = new AssetBundle();
        public readonly string error = null;
        public readonly bool isDone = true;
        public readonly float progress = 1;

        /// <summary>
        /// This is finished at once with no error and a fresh bundle, fetching nothing, whereas
        /// Unity downloads the bundle or reads it from the cache.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW();

        public void Dispose() {
        }
    }

    public static class Caching {
        public static bool IsVersionCached(string url, int version) => false;
    }

    public class Canvas : Behaviour {
        public int sortingOrder;
    }

    public class Texture : Object {
        public int width;
        public int height;
    }

    public class Texture2D : Texture {
    }

    public class Sprite : Object {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
    }

    public class SpriteRenderer : Component {
    }

    public class Collider : Component {
        public bool enabled = true;
    }

    public class BoxCollider : Collider {
    }

    public class CircleCollider2D : Behaviour {
    }

    public class Coroutine {
    }

    public class WaitForSeconds {
        public WaitForSeconds(float seconds) {
        }
    }

    public class WaitForEndOfFrame {
    }

    public class UnityException : Exception {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute {
    }
}
