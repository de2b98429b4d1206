// Plain stand-in for the game engine (UnityEngine): nothing is drawn, heard or simulated.
// Objects, components and their messages run in the engine's documented order; see EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Mimics engine objects with plain lists: an Object counts as null once destroyed, GameObjects
    /// register with EngineHost and keep their Transform first among their components, and
    /// enabling, activating or reparenting asks EngineHost to resend lifecycle messages.
    /// </summary>
    public class Object
    {
        private string m_name;
        internal bool m_destroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object o)
        {
            // Destruction happens at once here, while Unity waits until the end of the current
            // frame, so there the object still answers as alive until then.
            if (o is GameObject go) EngineHost.DestroyObject(go);
            else if (o is Component c) EngineHost.DestroyComponent(c);
            else if (!ReferenceEquals(o, null)) o.m_destroyed = true;
        }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o is Component c ? c.gameObject : o as GameObject;
            // The whole root is kept here, while Unity accepts only a root object or a component
            // on one and warns otherwise.
            go.transform.root.gameObject.m_dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineHost.m_objects.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.m_components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_active = true;
        internal bool m_dontDestroy;
        public string tag = "Untagged";
        public int layer;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            m_components.Add(transform);
            EngineHost.Register(this);
        }

        public bool activeSelf { get { return m_active; } }

        public bool activeInHierarchy
        {
            get { return !m_destroyed && m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            m_active = value;
            EngineHost.Refresh(this);
        }

        public T GetComponent<T>() { return m_components.OfType<T>().FirstOrDefault(); }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            if (c is Transform t)
            {
                t.CopyFrom(transform);
                m_components[0] = t;
                transform = t;
            }
            else
            {
                m_components.Add(c);
            }
            EngineHost.Wake(c);
            return c;
        }

        public static GameObject Find(string name)
        {
            // Only an exact name matches here, while Unity also accepts a path with slashes.
            return EngineHost.m_objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineHost.m_objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(transform, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(Transform t, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            found.AddRange(t.gameObject.m_components.OfType<T>());
            foreach (Transform child in t.m_children) Collect(child, includeInactive, found);
        }
    }

    public class Behaviour : Component
    {
        private bool m_enabled = true;
        internal bool m_awoken;
        internal bool m_onEnabled;
        internal bool m_started;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                EngineHost.UpdateState(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineHost.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.Stop();
        }

        public void StopAllCoroutines() { EngineHost.StopCoroutines(this); }

        public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke(string methodName) { EngineHost.m_invokes.RemoveAll(i => i.owner == this && i.method == methodName); }

        public void CancelInvoke() { EngineHost.m_invokes.RemoveAll(i => i.owner == this); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class ScriptableObject : Object { }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        internal void CopyFrom(Transform t)
        {
            localPosition = t.localPosition;
            localScale = t.localScale;
            localRotation = t.localRotation;
            m_parent = t.m_parent;
            m_children.AddRange(t.m_children);
            if (m_parent != null) m_parent.m_children[m_parent.m_children.IndexOf(t)] = this;
            foreach (Transform c in m_children) c.m_parent = this;
        }

        public Vector3 position
        {
            // Only parent positions add up here. Parent rotation and scale are ignored, unlike
            // Unity.
            get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = m_parent == null ? value : value - m_parent.position; }
        }

        public Vector3 eulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value); }
        }

        public Transform root { get { return m_parent == null ? this : m_parent.root; } }

        public int childCount { get { return m_children.Count; } }

        public void SetParent(Transform p)
        {
            Vector3 world = position;
            if (m_parent != null) m_parent.m_children.Remove(this);
            m_parent = p;
            if (p != null) p.m_children.Add(this);
            position = world;
            EngineHost.Refresh(gameObject);
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.m_children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform GetChild(int index) { return m_children[index]; }

        public void Translate(Vector3 translation) { position += translation; }

        public IEnumerator GetEnumerator() { return m_children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform { }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator m_routine;
        internal object m_wait;
        internal float m_wakeTime;
        internal int m_yieldFrame;
        internal bool m_done;
        internal readonly List<Coroutine> m_waiters = new List<Coroutine>();

        internal void Stop()
        {
            m_done = true;
            EngineHost.m_coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds
    {
        internal float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }
}
