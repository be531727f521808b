// Stand-in for the Unity engine (not Unity's code): objects, game objects, components and
// transforms, with the lifetime rules that the game's scripts rely on. Engine.cs runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object obj ? this == obj : o == null && destroyed; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        /// <summary>
        /// Only a GameObject can be cloned here: any other original fails the cast and throws,
        /// whereas Unity's Instantiate also accepts a lone component, copying its object and
        /// returning the copied component.
        /// </summary>
        public static Object Instantiate(Object original) { return Engine.Clone((GameObject)original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)(Object)Engine.Clone((GameObject)(Object)original); }

        public static void Destroy(Object obj)
        {
            if (obj != null && !Engine.destroyQueue.Contains(obj)) Engine.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj is Component c ? c.gameObject : (GameObject)obj;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.keep = true;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool isAsset, keep;
        bool _active = true;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            isAsset = Engine.mode == Engine.ASSET;
            if (!isAsset) Engine.objects.Add(this);
        }

        public bool activeSelf { get { return _active; } }

        public bool activeInHierarchy
        {
            get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            _active = value;
            if (value && !isAsset && Engine.mode == Engine.LIVE) Engine.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            if (!isAsset && Engine.mode == Engine.LIVE && activeInHierarchy) Engine.Awake(c);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed) return t;
            return null;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects)
                if (go.name == name && !go.destroyed && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>Calls the method of that name, public or not, on every script of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool found = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed && Engine.CallAll(mb, methodName, value)) found = true;
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        internal Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Invocation> invokes = new List<Invocation>();
        internal List<Routine> routines = new List<Routine>();

        internal class Invocation { public string method; public float due, repeat; }
        internal class Routine { public IEnumerator body; public float due; public int frame; }

        internal void ResetRuntime()
        {
            awoken = started = false;
            invokes = new List<Invocation>();
            routines = new List<Routine>();
        }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new Invocation { method = methodName, due = Time.time + time, repeat = repeatRate });
        }

        public bool IsInvoking(string methodName) { return invokes.Exists(i => i.method == methodName); }
        public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }
        public void CancelInvoke() { invokes.Clear(); }

        /// <summary>Runs the routine to its first yield at once, then on scaled time each frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Routine r = new Routine { body = routine };
            if (Step(r)) routines.Add(r);
            // The returned Coroutine is an empty object tied to nothing, so unlike Unity's it
            // cannot be yielded on to wait or passed to StopCoroutine.
            return new Coroutine();
        }

        internal bool Step(Routine r)
        {
            if (!r.body.MoveNext()) return false;
            // Only WaitForSeconds delays by time; any other yielded value, null or a nested
            // Coroutine included, resumes on the next frame, whereas Unity waits for a yielded
            // coroutine to finish.
            WaitForSeconds w = r.body.Current as WaitForSeconds;
            r.due = Time.time + (w != null ? w.seconds : 0);
            r.frame = Time.frameCount;
            return true;
        }

        internal void Tick()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (destroyed || !invokes.Contains(i) || Time.time < i.due) continue;
                if (i.repeat < 0) invokes.Remove(i); else i.due += i.repeat;
                MethodInfo m = Engine.FindMethod(GetType(), i.method, false);
                if (m != null) Engine.Call(this, m, null);
            }
            foreach (Routine r in routines.ToArray())
            {
                if (destroyed || r.frame == Time.frameCount || Time.time < r.due) continue;
                bool more;
                try { more = Step(r); }
                catch (Exception e) { Engine.LogException(e); more = false; }
                if (!more) routines.Remove(r);
            }
        }
    }

    public class Transform : Component
    {
        Vector3 _local;
        Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localScale = Vector3.one;

        public Vector3 localPosition { get { return _local; } set { _local = value; } }

        internal Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

        public Vector3 position
        {
            // World position here is the parent's position plus the scaled local offset with no
            // rotation term, as this Transform has no rotation; Unity's also rotates the offset by
            // the parent's rotation.
            get { return _parent == null ? _local : _parent.position + Vector3.Scale(_parent.lossyScale, _local); }
            set
            {
                if (_parent == null) { _local = value; return; }
                Vector3 s = _parent.lossyScale, d = value - _parent.position;
                _local = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 world = position;
                if (_parent != null) _parent.children.Remove(this);
                _parent = value;
                if (value != null) value.children.Add(this);
                position = world;
            }
        }

        public void Translate(Vector3 translation) { position += translation; }
    }
}
