// Plain stand-in for the game engine's player loop: nothing is drawn, heard or simulated.
// EngineHost is the host's small API (scene builders, scene loading, frames, keys, reset); it sends the
// messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, Invoke, coroutines) in
// the engine's documented order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives the player loop as static state. LoadScene builds a registered scene and wakes its
    /// objects only after the builder returns. Each Frame then sends Start, fixed steps, Update,
    /// due Invoke calls, coroutines, LateUpdate and end-of-frame coroutines in turn, followed by
    /// any requested scene load. Messages are found by reflection, and script exceptions are
    /// collected in errors.
    /// </summary>
    public static class EngineHost
    {
        internal sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float repeat;
        }

        internal static readonly List<GameObject> m_objects = new List<GameObject>();
        internal static readonly List<Coroutine> m_coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> m_invokes = new List<Invocation>();
        private static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        private static List<GameObject> s_created;
        private static string s_pendingScene;
        private static float s_fixedAccumulator;
        private static int s_frame;
        internal static string s_activeScene = string.Empty;

        /// <summary>Every exception that a script threw; the engine logs them and goes on.</summary>
        public static readonly List<string> errors = new List<string>();

        public static IReadOnlyList<GameObject> objects { get { return m_objects; } }

        public static void RegisterScene(string name, Action builder) { s_builders[name] = builder; }

        /// <summary>Loads a scene at once (the engine's first scene).</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in m_objects.Where(g => g.transform.parent == null && !g.m_dontDestroy).ToList())
            {
                DestroyObject(go);
            }
            s_activeScene = name;
            if (!s_builders.TryGetValue(name, out Action builder))
            {
                Debug.Log("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            List<GameObject> created = s_created = new List<GameObject>();
            try
            {
                builder();
            }
            finally
            {
                s_created = null;
            }
            foreach (GameObject go in created)
            {
                foreach (Component c in go.m_components.ToList()) Wake(c);
            }
        }

        internal static void RequestLoad(string name) { s_pendingScene = name; }

        public static void PressKey(KeyCode key) { Input.s_held.Add(key); Input.s_down.Add(key); }

        public static void ReleaseKey(KeyCode key) { Input.s_held.Remove(key); Input.s_up.Add(key); }

        /// <summary>Lets time pass in frames of 1/60 s of real time.</summary>
        public static void Wait(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds * 60f));
            for (int i = 0; i < frames; i++) Frame(1f / 60f);
        }

        public static void Frame(float dt)
        {
            s_frame++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (Behaviour b in Running())
            {
                if (b.m_onEnabled && !b.m_started)
                {
                    b.m_started = true;
                    Send(b, "Start");
                }
            }

            float frameDelta = Time.deltaTime;
            s_fixedAccumulator += frameDelta;
            Time.deltaTime = Time.fixedDeltaTime;
            // Every fixed step still owed runs here, with no cap such as Unity's maximum allowed
            // timestep, so a long frame runs many FixedUpdates in a row.
            while (s_fixedAccumulator >= Time.fixedDeltaTime)
            {
                s_fixedAccumulator -= Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
            }
            Time.deltaTime = frameDelta;

            Broadcast("Update");

            foreach (Invocation inv in m_invokes.ToList())
            {
                if (!m_invokes.Contains(inv) || Time.time < inv.time) continue;
                if (inv.repeat >= 0f) inv.time += Math.Max(inv.repeat, 0.0001f);
                else m_invokes.Remove(inv);
                Send(inv.owner, inv.method);
            }

            foreach (Coroutine c in m_coroutines.ToList())
            {
                // Only null, WaitForSeconds, WaitForEndOfFrame and coroutines resume a routine
                // here. Any other yielded value, such as a number, never resumes it, while Unity
                // treats it as a wait for the next frame.
                if ((c.m_wait == null && c.m_yieldFrame < s_frame) || (c.m_wait is WaitForSeconds && Time.time >= c.m_wakeTime))
                {
                    Step(c);
                }
            }

            Broadcast("LateUpdate");

            foreach (Coroutine c in m_coroutines.Where(c => c.m_wait is WaitForEndOfFrame).ToList())
            {
                if (c.m_wait is WaitForEndOfFrame && c.m_yieldFrame <= s_frame && !c.m_done) Step(c);
            }

            if (s_pendingScene != null)
            {
                string scene = s_pendingScene;
                s_pendingScene = null;
                LoadScene(scene);
            }

            Input.s_down.Clear();
            Input.s_up.Clear();
        }

        /// <summary>Destroys every object and forgets all engine state between runs.</summary>
        public static void Reset()
        {
            foreach (GameObject go in m_objects.Where(g => g.transform.parent == null).ToList()) DestroyObject(go);
            m_objects.Clear();
            m_coroutines.Clear();
            m_invokes.Clear();
            s_builders.Clear();
            s_pendingScene = null;
            s_activeScene = string.Empty;
            s_fixedAccumulator = 0f;
            errors.Clear();
            Time.time = 0f;
            Time.timeScale = 1f;
            Input.s_held.Clear();
            Input.s_down.Clear();
            Input.s_up.Clear();
            Resources.s_cache.Clear();
        }

        /// <summary>SendMessage on every script of the object; argFor makes the argument of a method that takes one.</summary>
        public static bool SendMessage(GameObject go, string method, Func<Type, object> argFor)
        {
            bool found = false;
            foreach (MonoBehaviour mb in go.m_components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = FindMethod(mb.GetType(), method);
                if (m == null) continue;
                found = true;
                ParameterInfo[] ps = m.GetParameters();
                Call(mb, m, ps.Length == 0 ? null : new[] { argFor(ps[0].ParameterType) });
            }
            return found;
        }

        internal static void Register(GameObject go)
        {
            m_objects.Add(go);
            if (s_created != null) s_created.Add(go);
        }

        internal static void Wake(Component c)
        {
            if (c is Behaviour b) UpdateState(b);
        }

        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.m_components.ToList()) Wake(c);
            foreach (Transform child in go.transform.m_children.ToList()) Refresh(child.gameObject);
        }

        internal static void UpdateState(Behaviour b)
        {
            if (s_created != null && s_created.Contains(b.gameObject)) return;
            if (b.m_destroyed) return;
            bool active = b.gameObject.activeInHierarchy;
            if (!active) StopCoroutines(b);
            if (active && !b.m_awoken)
            {
                b.m_awoken = true;
                Send(b, "Awake");
            }
            bool want = b.gameObject.activeInHierarchy && b.enabled && b.m_awoken && !b.m_destroyed;
            if (want && !b.m_onEnabled)
            {
                b.m_onEnabled = true;
                Send(b, "OnEnable");
            }
            else if (!want && b.m_onEnabled)
            {
                b.m_onEnabled = false;
                Send(b, "OnDisable");
            }
        }

        internal static void DestroyObject(GameObject go)
        {
            if (go.m_destroyed) return;
            // OnDestroy is never sent here, unlike Unity, which calls it after OnDisable.
            foreach (Component c in go.m_components.ToList()) DestroyComponent(c);
            foreach (Transform child in go.transform.m_children.ToList()) DestroyObject(child.gameObject);
            go.m_destroyed = true;
            if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
            m_objects.Remove(go);
        }

        internal static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                StopCoroutines(b);
                if (b.m_onEnabled)
                {
                    b.m_onEnabled = false;
                    Send(b, "OnDisable");
                }
            }
            c.m_destroyed = true;
            m_invokes.RemoveAll(i => i.owner == (object)c);
            if (!(c is Transform)) c.gameObject.m_components.Remove(c);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            m_invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time, repeat = repeat });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, m_routine = routine };
            m_coroutines.Add(c);
            Step(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            while (!c.m_done)
            {
                bool more;
                try
                {
                    more = c.m_routine.MoveNext();
                }
                catch (Exception ex)
                {
                    LogException(ex, c.owner, "coroutine");
                    more = false;
                }
                if (c.m_done) return;
                if (!more)
                {
                    c.m_done = true;
                    m_coroutines.Remove(c);
                    foreach (Coroutine waiter in c.m_waiters.ToList()) Step(waiter);
                    return;
                }
                object y = c.m_routine.Current;
                if (y is IEnumerator nested) y = StartCoroutine(c.owner, nested);
                c.m_wait = y;
                c.m_yieldFrame = s_frame;
                if (y is WaitForSeconds w) c.m_wakeTime = Time.time + w.m_seconds;
                if (y is Coroutine child)
                {
                    if (child.m_done) continue;
                    child.m_waiters.Add(c);
                }
                return;
            }
        }

        internal static void StopCoroutines(Behaviour b)
        {
            foreach (Coroutine c in m_coroutines.Where(c => c.owner == (object)b).ToList()) c.Stop();
        }

        private static IEnumerable<Behaviour> Running()
        {
            return m_objects.SelectMany(g => g.m_components.OfType<Behaviour>()).ToList();
        }

        private static void Broadcast(string message)
        {
            foreach (Behaviour b in Running())
            {
                if (b.m_onEnabled && !b.m_destroyed) Send(b, message);
            }
        }

        private static void Send(Behaviour b, string message)
        {
            MethodInfo m = FindMethod(b.GetType(), message);
            if (m != null) Call(b, m, null);
        }

        private static void Call(Behaviour b, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(b, args);
            }
            catch (TargetInvocationException ex)
            {
                LogException(ex.InnerException, b, m.Name);
            }
        }

        /// <summary>A message is found by name, private ones too, from the object's own class up.</summary>
        private static MethodInfo FindMethod(Type type, string name)
        {
            if (s_methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(mi => mi.Name == name);
                if (found != null) break;
            }
            s_methods[(type, name)] = found;
            return found;
        }

        private static void LogException(Exception ex, Behaviour b, string where)
        {
            string line = ex.GetType().Name + ": " + ex.Message + " (" + b.GetType().Name + "." + where + ")";
            errors.Add(line + "\n" + ex.StackTrace);
            Console.WriteLine(line);
        }
    }
}
