// Stand-in for the game engine's core types (namespace UnityEngine), which can't be had here.
// Only the members the game's scripts call, plus what the host needs to build a scene; the player
// loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Equality here is reference identity, and a destroyed object counts as null. Unlike Unity,
    /// this check does not cover an object whose native side is gone but that was never passed to
    /// Destroy.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null and is false as a bool.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object exists) { return exists != null; }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The rotation argument is ignored, and the copy keeps the original's parent. Unity
            // applies the rotation and, when no parent is given, puts the copy at the root of the
            // scene.
            GameObject copy = original.Clone(new Dictionary<object, object>(), null);
            copy.transform.position = position;
            copy.Awaken();
            return copy;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            Engine.Destroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if (go != null) go.Kill();
            else obj.destroyed = true;
        }

        /// <summary>
        /// Does nothing in this stub. Unity keeps the object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly List<Transform> children = new List<Transform>();
        bool active = true;
        internal bool awoken;

        public GameObject(string name)
        {
            this.name = name;
            // Every new object gets a RectTransform, while Unity gives a plain Transform to
            // objects not made for UI.
            AddComponent<RectTransform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
            if (value) Awaken();
            else Engine.StopInactiveRoutines();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T GetComponent<T>() where T : class
        {
            return GetComponent(typeof(T)) as T;
        }

        public T[] GetComponents<T>() where T : class
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInParent<T>() where T : class
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return null;
        }

        // Awake once, for this object and its children, when it is first active after the load.
        internal void Awaken()
        {
            if (!Engine.loaded || !activeInHierarchy) return;
            if (!awoken)
            {
                awoken = true;
                foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                    Engine.Call(behaviour, "Awake");
            }
            foreach (Transform child in children.ToList()) child.gameObject.Awaken();
        }

        internal void Kill()
        {
            if (destroyed) return;
            foreach (Transform child in children.ToList()) child.gameObject.Kill();
            destroyed = true;
            foreach (Component component in components) component.destroyed = true;
            transform.SetParent(null);
            Engine.objects.Remove(this);
            Engine.StopInactiveRoutines();
        }

        // Copies this object, its components with their field values and its children; references
        // to anything inside the copied tree point at the copies.
        internal GameObject Clone(Dictionary<object, object> map, Transform parent)
        {
            GameObject copy = new GameObject(name + "(Clone)");
            copy.active = active;
            copy.components.Clear();
            map[this] = copy;
            foreach (Component component in components)
            {
                Component c = component.Copy();
                c.gameObject = copy;
                if (c is MonoBehaviour) ((MonoBehaviour)c).started = false;
                copy.components.Add(c);
                map[component] = c;
            }
            copy.transform.SetParent(parent ?? transform.parent);
            foreach (Transform child in children) child.gameObject.Clone(map, copy.transform);
            if (parent == null)
                foreach (KeyValuePair<object, object> pair in map.ToList())
                    if (pair.Value is Component) ((Component)pair.Value).Remap(map);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public T GetComponentInParent<T>() where T : class { return gameObject.GetComponentInParent<T>(); }

        internal Component Copy() { return (Component)MemberwiseClone(); }

        internal void Remap(Dictionary<object, object> map)
        {
            for (Type type = GetType(); type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(this), mapped;
                    if (value != null && !(value is ValueType) && map.TryGetValue(value, out mapped)) field.SetValue(this, mapped);
                }
        }
    }

    public class Transform : Component
    {
        Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal List<Transform> children { get { return gameObject.children; } }

        public Transform parent { get; private set; }

        /// <summary>
        /// World position is the sum of the local positions up the parent chain. Parents' scale and
        /// rotation are ignored here, unlike Unity.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (parent != null) parent.children.Remove(this);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
            position = world;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartRoutine(this, routine, null);
        }

        // Calls the named method whatever its access: an IEnumerator one runs as a coroutine.
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = Engine.Method(GetType(), methodName);
            if (method.ReturnType != typeof(IEnumerator))
            {
                if (!gameObject.activeInHierarchy)
                    Debug.LogError("Coroutine couldn't be started because the game object '" + gameObject.name + "' is inactive!");
                else method.Invoke(this, null);
                return null;
            }
            return Engine.StartRoutine(this, (IEnumerator)method.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopRoutines(this, methodName);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int frame;
        internal bool stopped;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y) : this(x, y, 0) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    public struct Quaternion
    {
        public float x, y, z;
        /// <summary>
        /// Holds Euler angles in x, y, z with no w, so it is not a real quaternion as Unity's is.
        /// </summary>
        public static Quaternion identity { get { return new Quaternion(); } }
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { x = x, y = y, z = z }; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Animator : Behaviour { }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        bool playing;
        float endsAt;

        // A clip without a loop plays for one second of game time.
        public bool isPlaying { get { return enabled && clip != null && playing && (loop || Engine.time < endsAt); } }
        public void Play() { playing = true; endsAt = Engine.time + 1; }
        public void Stop() { playing = false; }
    }

    public class Camera
    {
        public static Camera main = new Camera();
        // The host's pointer already works in world units.
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    public static class Application
    {
        public static void Quit() { Engine.quit = true; }
        /// <summary>
        /// Only prints the address, where Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("open " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
    }

    public static class Resources
    {
        // Reads Resources/<path>.json beside the program.
        public static Object Load(string path, Type systemTypeInstance)
        {
            // The type argument is ignored and only a .json file is read as a TextAsset. Unity
            // loads any asset of the asked type from the build's Resources folders.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", path + ".json");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    // Kept in a file, one "key=value" a line, so settings and progress outlive the program.
    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, string> values;

        public static string File
        {
            get { return file ?? Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "playerprefs.txt"); }
            set { file = value; values = null; }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (System.IO.File.Exists(File))
                        foreach (string line in System.IO.File.ReadAllLines(File))
                            values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value;
            return Values.TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
        }

        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Each set rewrites the whole file at once. Unity buffers changes and writes them to disk
        /// on Save or on quit.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Values[key] = value;
            System.IO.File.WriteAllLines(File, Values.Select(pair => pair.Key + "=" + pair.Value).ToArray());
        }
    }
}
