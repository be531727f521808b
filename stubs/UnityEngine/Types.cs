// Stand-in for the Unity engine (not Unity's code): values, time, input, screen, camera, physics,
// resources, audio, GUI, application, logging, random numbers and the Android bridge, with only
// the members that the game's scripts use. Time and input advance with Engine.Frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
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
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode { Space, UpArrow, DownArrow, RightArrow, LeftArrow }

    public enum RuntimePlatform { LinuxPlayer, Android }

    /// <summary>Advanced by Engine.Frame: deltaTime and time are scaled by timeScale, realtimeSinceStartup is not.</summary>
    public static class Time
    {
        public static float deltaTime, time, realtimeSinceStartup;
        public static float timeScale = 1;
        public static int frameCount;
    }

    /// <summary>Keys and touches queued by the player go down in the next frame.</summary>
    public static class Input
    {
        static List<KeyCode> keys = new List<KeyCode>(), nextKeys = new List<KeyCode>();
        static List<Touch> nextTouches = new List<Touch>();
        public static Touch[] touches { get; private set; } = new Touch[0];
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static void QueueKey(KeyCode key) { nextKeys.Add(key); }
        public static void QueueTouch(Touch touch) { nextTouches.Add(touch); }

        internal static void NextFrame()
        {
            keys = nextKeys;
            nextKeys = new List<KeyCode>();
            touches = nextTouches.ToArray();
            nextTouches.Clear();
        }

        internal static void Clear() { keys.Clear(); nextKeys.Clear(); nextTouches.Clear(); touches = new Touch[0]; }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed sizes that nothing in this stub updates, while Unity reports the real
        /// display's size.
        /// </summary>
        public static int width = 640, height = 1136;
    }

    /// <summary>The screen's centre is at the world's origin, one unit a pixel.</summary>
    public class Camera : Behaviour
    {
        public static Camera main { get; } = new Camera();
        public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, p.z); }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), Vector3.forward); }
    }

    public class BoxCollider : Component
    {
        public Vector3 center, size;

        internal bool Contains(Vector3 p)
        {
            Vector3 s = transform.lossyScale, c = transform.position + Vector3.Scale(s, center);
            return Math.Abs(p.x - c.x) <= Math.Abs(size.x * s.x) / 2 && Math.Abs(p.y - c.y) <= Math.Abs(size.y * s.y) / 2;
        }
    }

    public static class Physics
    {
        /// <summary>Hits the nearest active object whose BoxCollider contains the ray's point.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            // The ray's direction and the distance argument are ignored: a box is hit only if it
            // contains the ray's origin in x and y, and the lowest z wins, whereas Unity casts
            // along the ray up to distance.
            BoxCollider box = Engine.SceneObjects.Where(o => o.activeInHierarchy)
                .Select(o => o.GetComponent<BoxCollider>()).Where(b => b != null && b.Contains(ray.origin))
                .OrderBy(b => b.transform.position.z).FirstOrDefault();
            hit = new RaycastHit { transform = box != null ? box.transform : null };
            return box != null;
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            Engine.resources.TryGetValue(path, out Object o);
            return o;
        }

        /// <summary>An AudioClip that nothing registered is a blank placeholder clip.</summary>
        public static T Load<T>(string path) where T : Object
        {
            T o = Load(path) as T;
            // Unity would return null for a clip that has no asset at that path.
            if (o == null && typeof(T) == typeof(AudioClip)) o = (T)(Object)new AudioClip { name = path };
            return o;
        }
    }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    public class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>Play is logged; isPlaying lasts the clip's length, or until Stop when looping.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float volume = 1, pitch = 1;
        bool playing;
        float end;

        public bool isPlaying { get { return playing && (loop || Time.realtimeSinceStartup < end); } }

        public void Play()
        {
            // Nothing is heard: volume, pitch and mute are not read, and the clip's length is used
            // as is, unlike Unity, where pitch changes how long a clip plays.
            playing = true;
            end = Time.realtimeSinceStartup + (clip != null ? clip.length : 0);
            Engine.Print("[audio] play " + (clip != null ? clip.name : "nothing") + (loop ? " (loop)" : ""));
        }

        public void Stop()
        {
            if (playing) Engine.Print("[audio] stop " + (clip != null ? clip.name : "nothing"));
            playing = false;
        }
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Only a log line is printed and no particles are emitted, unlike Unity's Play.
        /// </summary>
        public void Play() { Engine.Print("[particles] " + name + " play"); }
    }

    public class TextAsset : Object
    {
        public string text;
        public TextAsset(string text) { this.text = text; }
    }

    public static class GUI
    {
        /// <summary>What OnGUI drew in the last frame, for the screen print.</summary>
        public static readonly List<string> labels = new List<string>();
        public static void Label(Rect position, string text) { labels.Add(text); }
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate;

        /// <summary>PERSISTENT_DATA_PATH, else "data" under the working folder; made when missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The named scene is built at the end of this frame.</summary>
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }
        public static void OpenURL(string url) { Engine.Print("[app] open " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print(message + ""); }
        public static void LogError(object message) { Engine.Print("[error] " + message); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        /// <summary>max is excluded.</summary>
        public static int Range(int min, int max) { return min >= max ? min : random.Next(min, max); }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine { }

    /// <summary>The Android activity's side: each call is only logged.</summary>
    public class AndroidJavaObject
    {
        string className;
        public AndroidJavaObject(string className) { this.className = className; }
        public void Call(string methodName, params object[] args)
        {
            Engine.Print("[android] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        /// <summary>
        /// Returns a new object named after the field rather than the static field's value, which
        /// Unity reads from Java.
        /// </summary>
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject { return (T)new AndroidJavaObject(fieldName); }
    }
}
