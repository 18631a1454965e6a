// Stand-in for the Unity engine (not the engine): the frame loop that the start calls, and the small
// services the scripts use: time, screen, input, log, application, resources, textures, camera.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Not an engine class: what the start calls to play the engine's part.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float due;
            public int frame;
        }

        /// <summary>Empties the scene and clears the scripts' static references (their
        /// singletons, compiled beside this stand-in), as a fresh start of the engine does.</summary>
        public static void Reset()
        {
            objects.Clear();
            destroying.Clear();
            routines.Clear();
            Resources.prefabs.Clear();
            Input.touchCount = 0;
            Input.keys.Clear();
            Time.time = 0;
            Time.frameCount = 0;
            Application.quitting = false;
            foreach (Type t in typeof(Engine).Assembly.GetTypes())
                if (t.IsSubclassOf(typeof(MonoBehaviour)))
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly && !f.IsLiteral && typeof(Object).IsAssignableFrom(f.FieldType))
                            f.SetValue(null, null);
        }

        /// <summary>One frame: Start once, then Update, on the active behaviours; then the
        /// coroutines that are due; then the objects destroyed in the frame go.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy && go.inScene)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour)
                            live.Add((MonoBehaviour)c);
            foreach (MonoBehaviour b in live)
            {
                if (!b.started && b.gameObject.activeInHierarchy && !b.destroyed)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in live)
                if (b.gameObject.activeInHierarchy && !b.destroyed)
                    Call(b, "Update");
            foreach (Routine r in routines.ToArray())
            {
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
                    routines.Remove(r);
                else if (r.frame < Time.frameCount && Time.time >= r.due)
                    Step(r);
            }
            foreach (GameObject go in destroying.ToArray())
                Remove(go);
            destroying.Clear();
        }

        static void Remove(GameObject go)
        {
            foreach (Transform child in go.transform)
                Remove(child.gameObject);
            go.transform.Attach(null);
            go.destroyed = true;
            foreach (Component c in go.components)
                c.destroyed = true;
            objects.Remove(go);
        }

        internal static void Enable(GameObject go)
        {
            if (!go.activeInHierarchy || !go.inScene)
                return;
            foreach (Component c in go.components.ToArray())
                Call(c, "OnEnable");
            foreach (Transform child in go.transform)
                Enable(child.gameObject);
        }

        /// <summary>Calls a behaviour's method by name; an exception in it is printed and the
        /// frame goes on, as in the engine.</summary>
        internal static void Call(Component target, string name)
        {
            if (!(target is MonoBehaviour))
                return;
            string key = target.GetType().FullName + "." + name;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = target.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null)
                return;
            try
            {
                m.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Step(new Routine { owner = owner, body = body });
        }

        static void Step(Routine r)
        {
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            routines.Remove(r);
            if (!more)
                return;
            // Any yielded value other than WaitForSeconds, a nested IEnumerator included, only
            // waits one frame here; Unity runs a yielded coroutine to its end before resuming.
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.due = Time.time + (wait == null ? 0 : wait.seconds);
            r.frame = Time.frameCount;
            routines.Add(r);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        /// <summary>
        /// A writable fixed step set by the start, unlike Unity's read-only deltaTime, which is
        /// measured each frame.
        /// </summary>
        public static float deltaTime = 0.125f;
        public static float time;
        public static int frameCount;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
        /// <summary>
        /// Draws nothing, where Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Application
    {
        static string datapath;
        /// <summary>Set by Quit; not the engine's: the start ends its run on it.</summary>
        public static bool quitting;

        /// <summary>A real folder, made when first asked for; tests point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (datapath == null)
                    datapath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "voxelgame");
                Directory.CreateDirectory(datapath);
                return datapath;
            }
            set { datapath = value; }
        }

        public static void Quit() { quitting = true; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Escape = 27 }

    public struct Touch
    {
        public TouchPhase phase;
    }

    /// <summary>Set by the start for each frame.</summary>
    public static class Input
    {
        public static int touchCount;
        public static Touch touch;
        public static Vector3 mousePosition;
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        /// <summary>
        /// Ignores index and returns the single touch, where Unity returns the touch at that index.
        /// </summary>
        public static Touch GetTouch(int index) { return touch; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        /// <summary>The Resources folder of src/, copied beside the build.</summary>
        public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Not the engine's: the start registers the prefabs the engine would load.</summary>
        public static void Register(string path, GameObject prefab)
        {
            prefab.asset = true;
            prefabs[path] = prefab;
        }

        /// <summary>A registered prefab, else a file of that name under the folder: text as a
        /// TextAsset, an image as a Texture.</summary>
        public static Object Load(string path)
        {
            Object found;
            if (prefabs.TryGetValue(path, out found))
                return found;
            string dir = Path.Combine(folder, Path.GetDirectoryName(path));
            if (!Directory.Exists(dir))
                return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
            {
                if (file.EndsWith(".txt") || file.EndsWith(".bytes"))
                    return new TextAsset { name = path, text = File.ReadAllText(file) };
                // Any file other than .txt or .bytes comes back as a Texture, so .json or .csv
                // files, which Unity loads as TextAssets, give no text here.
                return new Texture { name = path };
            }
            return null;
        }

        /// <summary>
        /// Does nothing, unlike Unity, which frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object asset) { }
    }

    public enum TextureFormat { Alpha8 }

    public enum FilterMode { Point }

    public class Texture : Object
    {
        public FilterMode filterMode;
    }

    /// <summary>Keeps its own pixels; coordinates outside it repeat, as with the engine's default
    /// wrap mode.</summary>
    public class Texture2D : Texture
    {
        readonly int w, h;
        readonly Color[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            w = width;
            h = height;
            pixels = new Color[w * h];
        }
        int index(int x, int y) { return ((x % w) + w) % w + ((y % h) + h) % h * w; }
        public void SetPixel(int x, int y, Color color) { pixels[index(x, y)] = color; }
        public Color GetPixel(int x, int y) { return pixels[index(x, y)]; }
        public void Apply() { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public void SetTexture(string name, Texture texture) { textures[name] = texture; }
    }

    public class Projector : Behaviour
    {
        public Material material;
    }

    public class CharacterController : Component
    {
        /// <summary>
        /// Moves by the full motion with no collision, unlike Unity's CharacterController, which
        /// stops at colliders.
        /// </summary>
        public void Move(Vector3 motion) { transform.position += motion; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.inScene && go.GetComponent<Camera>() != null)
                        return go.GetComponent<Camera>();
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), aspect = (float)Screen.width / Screen.height;
            Vector3 d = new Vector3((p.x / Screen.width * 2 - 1) * t * aspect, (p.y / Screen.height * 2 - 1) * t, 1);
            // The ray starts at the camera's position, where Unity starts it on the near clip
            // plane.
            return new Ray(transform.position, transform.rotation * d);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), aspect = (float)Screen.width / Screen.height;
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((l.x / (l.z * t * aspect) + 1) * 0.5f * Screen.width, (l.y / (l.z * t) + 1) * 0.5f * Screen.height, l.z);
        }
    }
}
