// Stand-in for the Unity engine, not Unity itself: a plain version of the engine members that the
// scripts in src/ call (objects, behaviours and their messages, coroutines, the player loop, input,
// time, saved preferences), written from those callers. The host example drives PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        public string name;
        internal bool destroyed;

        // False for null and for a destroyed object, as the engine's objects are.
        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;

        public static void Destroy(Object o)
        {
            o.destroyed = true;
            if (o is GameObject g)
            {
                PlayerLoop.objects.Remove(g);
                foreach (Transform child in g.transform) Destroy(child.gameObject);
            }
        }

        public static T FindObjectOfType<T>() where T : Object =>
            PlayerLoop.Active().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public IEnumerable<Component> Components => components;

        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => PlayerLoop.Active().FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => PlayerLoop.Active().FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    // A child's position is kept relative to its parent, so children follow their parent.
    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Vector3 local;

        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => parent == null ? local : parent.position + local;
            set => local = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent)
        {
            var world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // Runs the routine up to its first yield at once, then the player loop resumes it.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine };
            PlayerLoop.coroutines.Add(coroutine);
            coroutine.Resume();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine) => coroutine.done = true;

        // Engine messages are found by name, private ones included.
        internal void Send(string message, params object[] args)
        {
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { method?.Invoke(this, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException); }
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal bool done;
        internal double resumeAt;

        internal void Resume()
        {
            if (done || !routine.MoveNext()) { done = true; return; }
            resumeAt = PlayerLoop.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // The host's side: scenes registered by name, frames of 1/60 s and a fixed step of 0.02 s.
    public static class PlayerLoop
    {
        public const float FrameTime = 1f / 60, FixedStep = 0.02f;
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string sceneName { get; private set; }
        public static bool quit;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static string pendingScene;
        static long frames, fixedSteps;

        internal static double time => frames / 60.0;
        public static IReadOnlyList<GameObject> Objects => objects;

        internal static List<GameObject> Active() => objects.Where(g => g.activeInHierarchy).ToList();

        static List<MonoBehaviour> Behaviours() => Active().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        internal static void SendAll(string message)
        {
            foreach (var b in Behaviours())
                if (!b.gameObject.destroyed) b.Send(message);
        }

        // The current scene's objects go and the registered builder makes the new scene's.
        public static void LoadScene(string name)
        {
            objects.Clear();
            coroutines.Clear();
            Physics2D.touching.Clear();
            pendingScene = null;
            sceneName = name;
            scenes[name]();
            StartNew();
        }

        static void StartNew()
        {
            foreach (var b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
        }

        public static void Frame()
        {
            StartNew();
            frames++;
            while ((fixedSteps + 1) * (double)FixedStep <= time + 1e-9)
            {
                fixedSteps++;
                SendAll("FixedUpdate");
                Physics2D.Step(FixedStep);
            }
            SendAll("Update");
            foreach (var c in coroutines.ToList())
                if (c.resumeAt <= time + 1e-6) c.Resume();
            coroutines.RemoveAll(c => c.done);
            Input.EndFrame();
            if (pendingScene != null) LoadScene(pendingScene);
        }

        public static void Run(float seconds)
        {
            for (var n = (int)Math.Round(seconds / FrameTime); n > 0 && !quit; n--) Frame();
        }
    }

    public static class Time
    {
        public static float deltaTime => PlayerLoop.FrameTime;
    }

    public static class Application
    {
        public static void Quit()
        {
            PlayerLoop.SendAll("OnApplicationQuit");
            PlayerLoop.quit = true;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    // The host presses and releases buttons between frames; Down and Up last one frame.
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

        public static bool GetButtonDown(string button) => down.Contains(button);
        public static bool GetButtonUp(string button) => up.Contains(button);
        public static bool GetButton(string button) => held.Contains(button);
        public static void Press(string button) { if (held.Add(button)) down.Add(button); }
        public static void Release(string button) { if (held.Remove(button)) up.Add(button); }
        internal static void EndFrame() { down.Clear(); up.Clear(); }
    }

    // Ints kept in a plain "key=value" file, so they last from one start to the next.
    public static class PlayerPrefs
    {
        static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "arcade-runner", "PlayerPrefs.txt");
        static Dictionary<string, int> values;

        public static string File { get => file; set { file = value; values = null; } }

        public static IReadOnlyDictionary<string, int> All => Values;

        static Dictionary<string, int> Values => values ??= System.IO.File.Exists(file)
            ? System.IO.File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            System.IO.File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##})");
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color green => new Color(0, 1, 0);
        public static Color red => new Color(1, 0, 0);
        public override string ToString() => Equals(green) ? "green" : Equals(red) ? "red" : FormattableString.Invariant($"RGBA({r}, {g}, {b}, {a})");
    }

    // Stands in for the screen: each trigger set and each change of a flag is printed.
    public class Animator : Component
    {
        readonly HashSet<string> triggers = new HashSet<string>();
        readonly Dictionary<string, bool> flags = new Dictionary<string, bool>();

        public void SetTrigger(string trigger)
        {
            triggers.Add(trigger);
            Console.WriteLine($"[{name}] trigger {trigger}");
        }

        public void ResetTrigger(string trigger) => triggers.Remove(trigger);

        public void SetBool(string flag, bool value)
        {
            if (!flags.TryGetValue(flag, out var old) || old != value) Console.WriteLine($"[{name}] {flag} = {value}");
            flags[flag] = value;
        }
    }

    // Stands in for the speakers: each sound played or stopped is printed.
    public class AudioSource : Component
    {
        public void Play() => Console.WriteLine($"[{name}] play");
        public void Stop() => Console.WriteLine($"[{name}] stop");
        public void PlayOneShot(AudioClip clip) => Console.WriteLine($"[{name}] play {clip.name}");
    }

    public class AudioClip : Object { }

    public struct Bounds
    {
        public Vector3 size;
    }

    public class SpriteRenderer : Component
    {
        public Bounds bounds;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is swapped at the end of the current frame.
        public static void LoadScene(string sceneName) => PlayerLoop.pendingScene = sceneName;
    }
}
