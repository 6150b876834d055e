// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): only the members the game's scripts
// call, plus what a host needs to drive them: Engine's scene list, frame step and loaded objects.
// Nothing is drawn and no physics runs; the host delivers contacts with SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<(string name, Action build)> scenes = new();
        public static readonly List<GameObject> objects = new();
        static readonly List<(MonoBehaviour target, string method, float time)> invokes = new();
        static float now;

        internal static void Invoke(MonoBehaviour target, string method, float delay) => invokes.Add((target, method, now + delay));

        public static void Load(string name)
        {
            foreach (var g in objects) g.Destroy();
            objects.Clear();
            invokes.Clear();
            Application.loadedLevel = scenes.FindIndex(s => s.name == name);
            if (Application.loadedLevel < 0) Console.WriteLine("[scene] " + name + " is empty: nothing here builds it");
            else { scenes[Application.loadedLevel].build(); Console.WriteLine("[scene] " + name + " loaded"); }
        }

        /// <summary>One frame: Awake for new components, Start before the first Update, Update, then due Invokes.</summary>
        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            foreach (var b in Live()) if (!b.awoken && b.gameObject.activeInHierarchy) { b.awoken = true; b.Send("Awake"); }
            foreach (var b in Live()) if (!b.started && b.enabled && b.gameObject.activeInHierarchy) { b.started = true; b.Send("Start"); }
            foreach (var b in Live()) if (b.started && b.enabled && b.gameObject.activeInHierarchy) b.Send("Update");
            foreach (var i in invokes.Where(i => i.time <= now).ToList()) { invokes.Remove(i); i.target.Send(i.method); }
        }

        static List<MonoBehaviour> Live() => objects.ToList().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static Object Instantiate(Object original) => ((GameObject)original).Clone(null);

        public static T FindObjectOfType<T>() => Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class GameObject : Object
    {
        public readonly List<Component> components = new();
        public readonly Transform transform;
        public string tag = "Untagged";
        public bool activeSelf = true;

        public GameObject(string name) : this(name, true) { }

        /// <summary>An object outside the scene (inScene false) is an asset, such as a prefab.</summary>
        public GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene) Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            // Unlike Unity, which runs Awake inside AddComponent on an active object, a new script
            // here waits for the next Engine.Step.
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        /// <summary>
        /// Only sets the flag: Unity runs Awake and OnEnable at once when an object turns active,
        /// while here scripts wake at the next Step and OnEnable is never sent.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) received |= b.Send(methodName, value);
            // Unity logs a missing receiver as an error and goes on, and skips inactive objects;
            // this stub throws and also delivers to inactive objects.
            if (!received && options == SendMessageOptions.RequireReceiver) throw new MissingMethodException("SendMessage " + methodName + " has no receiver!");
        }

        internal void Destroy()
        {
            destroyed = true;
            foreach (var c in components) c.destroyed = true;
        }

        internal GameObject Clone(Transform parent)
        {
            var copy = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.position = transform.position;
            copy.transform.localEulerAngles = transform.localEulerAngles;
            foreach (var c in components.Where(c => c is not Transform)) copy.components.Add(c.CopyTo(copy));
            for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.Clone(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            // A shallow copy: fields pointing into the original's hierarchy still point there,
            // unlike Unity's Instantiate, which redirects them to the copy.
            if (c is MonoBehaviour b) b.awoken = b.started = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);

        public static void print(object message) => Console.WriteLine(message);

        /// <summary>Calls the script's own method, as the engine does; an exception is logged and the game goes on.</summary>
        internal bool Send(string method, object value = null)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return false;
            try { m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { Console.WriteLine("[error] " + GetType().Name + "." + method + ": " + e.InnerException.Message); }
            return true;
        }
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new();
        Transform parentTransform;
        /// <summary>
        /// position is kept per object and does not follow the parent, unlike Unity's world
        /// position; forward likewise ignores a parent's rotation.
        /// </summary>
        public Vector3 position, localEulerAngles;

        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform FindChild(string name) => children.Find(c => c.gameObject.name == name);

        /// <summary>The facing from the pitch (x) and yaw (y) angles, in degrees.</summary>
        public Vector3 forward
        {
            get
            {
                double x = localEulerAngles.x * Math.PI / 180, y = localEulerAngles.y * Math.PI / 180;
                return new Vector3((float)(Math.Sin(y) * Math.Cos(x)), (float)-Math.Sin(x), (float)(Math.Cos(y) * Math.Cos(x)));
            }
        }
    }

    public class Collider : Behaviour { }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        /// <summary>
        /// Moves at once; Unity moves a non-kinematic body at the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioSource : Component
    {
        public void Play() => Console.WriteLine("[audio] " + gameObject.name + " plays");
        public void Stop() => Console.WriteLine("[audio] " + gameObject.name + " stops");
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    public static class Mathf
    {
        /// <summary>
        /// Math.Clamp throws when min exceeds max, where Unity's Mathf.Clamp returns a value
        /// without throwing.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    /// <summary>Saved data, kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        public static readonly SortedDictionary<string, object> data = new();
        public static int GetInt(string key, int defaultValue = 0) => data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => data[key] = value;
        public static float GetFloat(string key, float defaultValue = 0f) => data.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => data[key] = value;
    }

    public static class Application
    {
        public static int loadedLevel;
        public static void LoadLevel(string name) => Engine.Load(name);
        public static void LoadLevel(int index) => Engine.Load(Engine.scenes[index].name);
    }

    public static class Resources
    {
        /// <summary>The game's art is missing here: every resource is a blank placeholder object.</summary>
        public static Object Load(string path, Type systemTypeInstance) => new GameObject(path, false);
    }

    public static class Input
    {
        /// <summary>The device tilt, which the host sets.</summary>
        public static Vector3 acceleration;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public float fillAmount = 1f;
    }
}
