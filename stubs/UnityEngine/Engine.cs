// Stand-in for the Unity engine (not Unity's code): the runtime that the player program drives.
// It loads scenes from builders registered by the player, runs frames (Awake, Start, Update,
// Invoke, coroutines, OnGUI), destroys objects at the end of a frame and clones prefabs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const int LIVE = 0, LOADING = 1, ASSET = 2;
        internal static int mode = LIVE;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static string pendingLevel;
        static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        /// <summary>Scene builders by scene name; a builder makes the scene's objects and sets their fields.</summary>
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        /// <summary>Assets that Resources.Load finds by path, case ignored.</summary>
        public static Dictionary<string, Object> resources = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        /// <summary>Where Debug and the stand-ins print.</summary>
        public static Action<string> Print = Console.WriteLine;

        /// <summary>Objects made inside build are assets: never awake, updated or found until instantiated.</summary>
        public static T Asset<T>(Func<T> build)
        {
            int old = mode;
            mode = ASSET;
            try { return build(); } finally { mode = old; }
        }

        public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(o => !o.destroyed); } }

        public static void LoadScene(string name)
        {
            mode = LOADING;
            int first = objects.Count;
            try { scenes[name](); } finally { mode = LIVE; }
            foreach (GameObject go in objects.Skip(first).ToArray()) AwakeTree(go, false);
        }

        public static void Frame(float dt)
        {
            Time.frameCount++;
            Time.realtimeSinceStartup += dt;
            // Each frame lasts exactly dt, scaled by timeScale, and realtimeSinceStartup also
            // advances by dt; Unity measures both from real elapsed time.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NextFrame();
            MonoBehaviour[] live = Behaviours(true);
            foreach (MonoBehaviour b in live)
                if (!b.started && Alive(b)) { b.started = true; CallAll(b, "Start", null); }
            foreach (MonoBehaviour b in live)
                if (b.started && Alive(b)) CallAll(b, "Update", null);
            foreach (MonoBehaviour b in Behaviours(false)) b.Tick();
            GUI.labels.Clear();
            // OnGUI runs once a frame here, right after the labels are cleared; Unity can call it
            // several times a frame, once per GUI event such as layout and repaint.
            foreach (MonoBehaviour b in Behaviours(true)) if (b.started) CallAll(b, "OnGUI", null);
            EndOfFrame();
        }

        /// <summary>OnApplicationPause(pause) on every running script.</summary>
        public static void Pause(bool pause) { Broadcast("OnApplicationPause", pause); }

        public static void Quit() { Broadcast("OnApplicationQuit", null); }

        static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour b in Behaviours(true)) CallAll(b, message, arg);
            EndOfFrame();
        }

        /// <summary>Destroys every object, kept ones too, and sets time, input and registries back.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear();
            destroyQueue.Clear();
            pendingLevel = null;
            scenes.Clear();
            resources.Clear();
            Time.time = Time.realtimeSinceStartup = Time.deltaTime = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            Input.Clear();
            GUI.labels.Clear();
            AudioListener.volume = 1;
            Social.Active = null;
        }

        internal static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] queue = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in queue) DestroyNow(o);
            }
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                foreach (GameObject go in objects.ToArray())
                    if (go.transform.parent == null && !go.keep) DestroyNow(go);
                LoadScene(level);
            }
        }

        static bool Alive(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && !b.gameObject.destroyed && b.gameObject.activeInHierarchy;
        }

        static MonoBehaviour[] Behaviours(bool activeOnly)
        {
            return objects.Where(o => !o.destroyed && (!activeOnly || o.activeInHierarchy))
                .SelectMany(o => o.components).OfType<MonoBehaviour>()
                .Where(b => b.awoken && !b.destroyed && (!activeOnly || b.enabled)).ToArray();
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject go = o as GameObject;
            if (go == null)
            {
                Component c = (Component)o;
                if (c is MonoBehaviour mb && mb.awoken) CallAll(mb, "OnDestroy", null);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken) CallAll(mb, "OnDestroy", null);
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
        }

        internal static void AwakeTree(GameObject go, bool children = true)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) Awake(c);
            if (children) foreach (Transform t in go.transform.children.ToArray()) AwakeTree(t.gameObject);
        }

        internal static void Awake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.awoken) return;
            mb.awoken = true;
            CallAll(mb, "Awake", null);
        }

        /// <summary>Copies a game object with its children and components; references inside the copied
        /// tree point at the copies.</summary>
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (Object o in map.Values.ToArray())
                if (o is MonoBehaviour mb) Remap(mb, map);
            // Unity's Instantiate awakes the copy at once; here that happens only in LIVE mode, so
            // a copy made inside Asset or during a scene build is not awoken by this call.
            if (mode == LIVE) AwakeTree(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            go.SetActive(src.activeSelf);
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localScale = src.transform.localScale;
            if (parent != null) go.transform.parent = parent;
            go.transform.localPosition = src.transform.localPosition;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component k = c.Copy();
                k.gameObject = go;
                if (k is MonoBehaviour mb) mb.ResetRuntime();
                go.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in src.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void Remap(MonoBehaviour c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object n)) f.SetValue(c, n);
                    else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        Array copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object ne)) copy.SetValue(ne, i);
                        f.SetValue(c, copy);
                    }
                }
            }
        }

        /// <summary>The method of that name, public or not, declared on the type or a base type.</summary>
        internal static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            var key = (type, name, withArg);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                MethodInfo[] all = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
                found = all.FirstOrDefault(m => m.GetParameters().Length == (withArg ? 1 : 0)) ?? all.FirstOrDefault(m => withArg || m.GetParameters()[0].IsOptional);
            }
            return methods[key] = found;
        }

        /// <summary>Calls the script's method of that name, if it has one; false when it has none.</summary>
        internal static bool CallAll(MonoBehaviour b, string name, object arg)
        {
            MethodInfo m = FindMethod(b.GetType(), name, arg != null);
            if (m == null) return false;
            Call(b, m, m.GetParameters().Length == 1 ? new[] { arg ?? Type.Missing } : null);
            return true;
        }

        /// <summary>An exception in a script is logged and the frame goes on, as in Unity.</summary>
        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        internal static void LogException(Exception e)
        {
            // Only the first stack line is kept, on one line with the type and message; Unity's
            // console keeps the whole stack trace.
            string at = (e.StackTrace ?? "").Split('\n').FirstOrDefault(l => l.Contains(" at ")) ?? "";
            Print("[exception] " + e.GetType().Name + ": " + e.Message + " " + at.Trim());
        }
    }
}
