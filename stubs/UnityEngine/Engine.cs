// Stand-in for Unity's player loop: messages in Unity's order, coroutines, deferred destroys, the
// serializer's defaults, Instantiate, Time and Input. A host (the example or a test) drives it with
// Engine.Step, one call a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<Transform> Roots = new List<Transform>();
        static readonly List<MonoBehaviour> s_listBehaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_listCoroutines = new List<Coroutine>();
        static readonly List<Object> s_listToDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> s_dicMessages = new Dictionary<(Type, string), MethodInfo>();
        static double s_dTime;
        static double s_dFixedAccum;
        public const float FixedStep = 0.02f;

        public static int frameCount { get; private set; }
        internal static double TimeNow { get { return s_dTime; } }

        /// <summary>Forgets every object and all state kept by the stand-ins, as a new process would.</summary>
        public static void Reset()
        {
            Roots.Clear();
            s_listBehaviours.Clear();
            s_listCoroutines.Clear();
            s_listToDestroy.Clear();
            s_dTime = s_dFixedAccum = 0;
            frameCount = 0;
            Time.deltaTime = 0;
            Input.Clear();
            PlayerPrefs.Forget();
            Screen.orientation = ScreenOrientation.Portrait;
            SceneManagement.SceneManager.Forget();
            AndroidDevice.OpenedUrls.Clear();
            Services.Forget();
        }

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Step(float dt)
        {
            frameCount++;
            s_dTime += dt;
            Time.deltaTime = dt;
            Input.BeginFrame();
            SceneManagement.SceneManager.Tick();

            // An IEnumerator Start is invoked here like any other message and its result is
            // dropped, so its body never runs in this stub. Unity runs such a Start as a
            // coroutine.
            foreach (MonoBehaviour b in s_listBehaviours.ToArray())
            {
                if (!b.m_bStarted && IsLive(b))
                {
                    b.m_bStarted = true;
                    Send(b, "Start");
                }
            }

            s_dFixedAccum += dt;
            while (s_dFixedAccum >= FixedStep)
            {
                s_dFixedAccum -= FixedStep;
                Time.deltaTime = FixedStep;
                // During FixedUpdate, Time.time here is already the end-of-frame time, since
                // s_dTime was advanced by the whole dt above. In Unity, Time.time inside
                // FixedUpdate returns Time.fixedTime.
                SendToStarted("FixedUpdate");
            }
            Time.deltaTime = dt;

            SendToStarted("Update");

            foreach (Coroutine c in s_listCoroutines.ToArray())
            {
                if (c.m_bDone) continue;
                if (!IsLive(c.m_pOwner)) c.m_bDone = true;
                else if (c.IsReady()) Advance(c);
            }
            s_listCoroutines.RemoveAll(c => c.m_bDone);

            Object[] arrDestroy = s_listToDestroy.ToArray();
            s_listToDestroy.Clear();
            foreach (Object o in arrDestroy) DestroyNow(o);

            Input.EndFrame();
        }

        static bool IsLive(MonoBehaviour b) { return !b.m_bDestroyed && b.gameObject.activeInHierarchy; }

        static void SendToStarted(string sMessage)
        {
            foreach (MonoBehaviour b in s_listBehaviours.ToArray())
            {
                if (b.m_bStarted && IsLive(b)) Send(b, sMessage);
            }
        }

        /// <summary>Calls a message found by name on the type or its bases, public or not.</summary>
        internal static void Send(MonoBehaviour b, string sMessage)
        {
            Type t = b.GetType();
            if (!s_dicMessages.TryGetValue((t, sMessage), out MethodInfo m))
            {
                for (Type k = t; k != null && m == null; k = k.BaseType)
                {
                    m = k.GetMethod(sMessage, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                s_dicMessages[(t, sMessage)] = m;
            }
            if (m == null) return;
            try
            {
                m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                // Unity logs an exception in a message and goes on with the frame.
                Debug.LogError(e.InnerException);
            }
        }

        internal static Component CreateComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            go.m_listComponents.Add(c);
            if (c is MonoBehaviour b) s_listBehaviours.Add(b);
            return c;
        }

        /// <summary>Awake the first time, then OnEnable.</summary>
        internal static void Activate(Component c)
        {
            if (!(c is MonoBehaviour b) || b.m_bDestroyed) return;
            if (!b.m_bAwoken)
            {
                b.m_bAwoken = true;
                Send(b, "Awake");
            }
            if (IsLive(b)) Send(b, "OnEnable");
        }

        /// <summary>The object's active-in-hierarchy state has flipped: tell it and the children it carries along.</summary>
        internal static void OnActiveChanged(GameObject go, bool bNowActive)
        {
            List<GameObject> list = new List<GameObject> { go };
            foreach (Transform t in go.transform.m_listChildren) Collect(t.gameObject, list);
            foreach (GameObject o in list)
            {
                if (o.activeInHierarchy != bNowActive) continue;
                foreach (Component c in o.m_listComponents.ToArray())
                {
                    if (bNowActive) Activate(c);
                    else if (c is MonoBehaviour b && b.m_bAwoken && !b.m_bDestroyed) Deactivate(b);
                }
            }
        }

        static void Deactivate(MonoBehaviour b)
        {
            StopCoroutines(b);
            Send(b, "OnDisable");
        }

        internal static void StopCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine c in s_listCoroutines)
            {
                if (c.m_pOwner == b) c.m_bDone = true;
            }
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            if (!go.m_bActiveSelf) return;
            list.Add(go);
            foreach (Transform t in go.transform.m_listChildren) Collect(t.gameObject, list);
        }

        /// <summary>Every object of the scene, roots in order and children depth first (the draw order).</summary>
        public static IEnumerable<GameObject> AllObjects()
        {
            foreach (Transform root in Roots.ToArray())
            {
                foreach (GameObject go in Walk(root)) yield return go;
            }
        }

        static IEnumerable<GameObject> Walk(Transform t)
        {
            yield return t.gameObject;
            foreach (Transform child in t.m_listChildren.ToArray())
            {
                foreach (GameObject go in Walk(child)) yield return go;
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null) s_listToDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) OnActiveChanged(go, false);
                foreach (GameObject o in Walk(go.transform).ToList())
                {
                    foreach (Component c in o.m_listComponents.ToArray())
                    {
                        if (c is MonoBehaviour b && b.m_bAwoken) Send(b, "OnDestroy");
                    }
                    o.m_bDestroyed = true;
                    foreach (Component c in o.m_listComponents) c.m_bDestroyed = true;
                }
                go.transform.Siblings.Remove(go.transform);
            }
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour b)
                {
                    if (IsLive(b)) Deactivate(b);
                    if (b.m_bAwoken) Send(b, "OnDestroy");
                }
                comp.m_bDestroyed = true;
                comp.gameObject.m_listComponents.Remove(comp);
            }
            else
            {
                obj.m_bDestroyed = true;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_pOwner = owner, m_pRoutine = routine };
            Advance(c);
            if (!c.m_bDone) s_listCoroutines.Add(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool bMore;
            try
            {
                bMore = c.m_pRoutine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                bMore = false;
            }
            if (!bMore)
            {
                c.m_bDone = true;
                return;
            }
            object y = c.m_pRoutine.Current;
            c.m_nResumeFrame = frameCount + 1;
            // Anything yielded other than WaitForSeconds or a CustomYieldInstruction only waits
            // one frame here. In Unity, yielding a Coroutine, for example the result of
            // StartCoroutine, waits until that coroutine finishes.
            c.m_dResumeTime = y is WaitForSeconds w ? s_dTime + w.m_fSeconds : 0;
            c.m_pWaitOn = y as CustomYieldInstruction;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour m_pOwner;
        internal IEnumerator m_pRoutine;
        internal bool m_bDone;
        internal int m_nResumeFrame;
        internal double m_dResumeTime;
        internal CustomYieldInstruction m_pWaitOn;

        internal bool IsReady()
        {
            return Engine.frameCount >= m_nResumeFrame && Engine.TimeNow >= m_dResumeTime - 1e-6
                && (m_pWaitOn == null || !m_pWaitOn.keepWaiting);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_fSeconds;
        public WaitForSeconds(float seconds) { m_fSeconds = seconds; }
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    /// <summary>What Unity's serializer does for a new component: empty events, lists, arrays and [Serializable] classes.</summary>
    internal static class Serializer
    {
        internal static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized) yield return f;
                }
            }
        }

        internal static void ApplyDefaults(Component c)
        {
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                if (f.GetValue(c) != null) continue;
                Type t = f.FieldType;
                if (t.IsArray)
                {
                    f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (typeof(Events.UnityEvent).IsAssignableFrom(t)
                    || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    || (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
                        && t.GetConstructor(Type.EmptyTypes) != null))
                {
                    f.SetValue(c, Activator.CreateInstance(t));
                }
            }
        }
    }

    /// <summary>Instantiate: a copy of the object with its children and components.</summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(src, map);
            copy.name = src.name + "(Clone)";
            // Held back from the scene while the fields are copied, so no message sees a half-made clone.
            copy.m_bIsPrefab = true;
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (!(pair.Key is Component from) || from is Transform) continue;
                foreach (FieldInfo f in Serializer.Fields(from.GetType()))
                {
                    f.SetValue(pair.Value, Map(f.GetValue(from), f.FieldType, map));
                }
            }
            copy.m_bIsPrefab = false;
            if (copy.activeInHierarchy) Engine.OnActiveChanged(copy, true);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name) { m_bActiveSelf = src.m_bActiveSelf, m_bIsPrefab = true };
            map[src] = go;
            map[src.transform] = go.transform;
            RectTransform from = (RectTransform)src.transform, to = (RectTransform)go.transform;
            to.position = from.position;
            to.localScale = from.localScale;
            to.rotation = from.rotation;
            to.sizeDelta = from.sizeDelta;
            foreach (Component c in src.m_listComponents)
            {
                if (!(c is Transform)) map[c] = Engine.CreateComponent(go, c.GetType());
            }
            foreach (Transform child in src.transform.m_listChildren.ToArray())
            {
                GameObject goChild = CopyTree(child.gameObject, map);
                goChild.transform.SetParent(go.transform, false);
                goChild.m_bIsPrefab = false;
            }
            return go;
        }

        static object Map(object value, Type t, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Events.UnityEvent) return Activator.CreateInstance(value.GetType());
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array arr)
            {
                Array a = (Array)arr.Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Map(arr.GetValue(i), null, map), i);
                return a;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList l = (IList)Activator.CreateInstance(value.GetType());
                foreach (object e in list) l.Add(Map(e, null, map));
                return l;
            }
            // Instances of [Serializable] classes and other plain references are returned as they
            // are, so the clone shares them with the original. Unity's Instantiate gives the clone
            // its own copy of serialized class fields.
            return value;
        }
    }

    public static class Time
    {
        static readonly Stopwatch s_pClock = Stopwatch.StartNew();
        public static float deltaTime { get; internal set; }
        public static float time { get { return (float)Engine.TimeNow; } }
        public static float realtimeSinceStartup { get { return (float)s_pClock.Elapsed.TotalSeconds; } }
    }

    /// <summary>
    /// Only these keys exist, numbered from 0 in this order. Unity's KeyCode values differ, for
    /// example A is 97, so an int cast does not match Unity.
    /// </summary>
    public enum KeyCode { None, A, I, Escape, LeftArrow, RightArrow }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_pendingDown = new HashSet<KeyCode>(), s_pendingUp = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();

        /// <summary>Host call: GetKeyDown is true during the next frame.</summary>
        public static void PressKey(KeyCode key) { s_pendingDown.Add(key); }
        /// <summary>Host call: GetKeyUp is true during the next frame.</summary>
        public static void ReleaseKey(KeyCode key) { s_pendingUp.Add(key); }

        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }

        internal static void BeginFrame()
        {
            s_down.UnionWith(s_pendingDown);
            s_up.UnionWith(s_pendingUp);
            s_pendingDown.Clear();
            s_pendingUp.Clear();
        }

        internal static void EndFrame()
        {
            s_down.Clear();
            s_up.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            s_pendingDown.Clear();
            s_pendingUp.Clear();
        }
    }
}
