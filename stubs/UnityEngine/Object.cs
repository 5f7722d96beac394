// Stand-in for UnityEngine's object model: Object, GameObject, Component, MonoBehaviour, Transform
// and RectTransform. Written from the calls the game's scripts make; the frame loop is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string m_sName;
        internal bool m_bDestroyed;

        public virtual string name { get { return m_sName; } set { m_sName = value; } }

        static bool IsNull(Object o) { return o is null || o.m_bDestroyed; }

        // A destroyed object compares equal to null and is false as a bool, as in Unity.
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Gives only the name. Unity's Object.ToString also appends the type in parentheses.
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }
        public static void DestroyObject(Object obj) { Engine.Destroy(obj); }
        // No scene is ever unloaded here, so this only marks nothing.
        public static void DontDestroyOnLoad(Object obj) { }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_listComponents = new List<Component>();
        internal bool m_bActiveSelf = true;
        internal bool m_bIsPrefab;

        public Transform transform { get; }

        public GameObject() : this("GameObject") { }

        public GameObject(string name)
        {
            this.name = name;
            // Every GameObject here gets a RectTransform, and Cloner depends on that cast. Unity's
            // new GameObject gets a plain Transform.
            transform = new RectTransform { gameObject = this };
            m_listComponents.Add(transform);
            Engine.Roots.Add(transform);
        }

        /// <summary>A prefab is not in the scene: it and its children get no messages, its clones come out active.</summary>
        public static GameObject CreatePrefab(string name)
        {
            return new GameObject(name) { m_bIsPrefab = true };
        }

        public bool activeSelf { get { return m_bActiveSelf; } }
        public bool active { get { return activeInHierarchy; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_bDestroyed || !m_bActiveSelf) return false;
                Transform p = transform.parent;
                return p == null ? !m_bIsPrefab : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_bDestroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (m_bActiveSelf == value) return;
            bool bBefore = activeInHierarchy;
            m_bActiveSelf = value;
            if (bBefore != activeInHierarchy) Engine.OnActiveChanged(this, !bBefore);
        }

        public T AddComponent<T>() where T : Component
        {
            Component c = Engine.CreateComponent(this, typeof(T));
            Serializer.ApplyDefaults(c);
            if (activeInHierarchy) Engine.Activate(c);
            return (T)c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_listComponents)
            {
                if (!c.m_bDestroyed && c is T t) return t;
            }
            return default(T);
        }

        /// <summary>
        /// Searches inactive objects too. Unity's GetComponentInChildren, by default, returns only
        /// components found on active GameObjects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T t = GetComponent<T>();
            if (t != null) return t;
            foreach (Transform child in transform)
            {
                t = child.gameObject.GetComponentInChildren<T>();
                if (t != null) return t;
            }
            return default(T);
        }

        /// <summary>The first active object of that name, in hierarchy order.</summary>
        public static GameObject Find(string name)
        {
            // Compares the plain name only. Unity's Find also accepts a path with slashes.
            foreach (GameObject go in Engine.AllObjects())
            {
                if (go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class MonoBehaviour : Component
    {
        internal bool m_bAwoken;
        internal bool m_bStarted;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this); }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        Transform m_pParent;
        internal readonly List<Transform> m_listChildren = new List<Transform>();

        // One position per object: no matrices through the hierarchy.
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent { get { return m_pParent; } }
        public int childCount { get { return m_listChildren.Count; } }
        public Transform GetChild(int index) { return m_listChildren[index]; }
        internal List<Transform> Siblings { get { return m_pParent != null ? m_pParent.m_listChildren : Engine.Roots; } }

        public void SetParent(Transform p) { SetParent(p, true); }

        /// <summary>The same parent again keeps the sibling place.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_pParent) return;
            bool bBefore = gameObject.activeInHierarchy;
            Siblings.Remove(this);
            // worldPositionStays is ignored, so the world position never changes here. In Unity,
            // false keeps the local position, which moves the object in world space.
            m_pParent = p;
            Siblings.Add(this);
            if (bBefore != gameObject.activeInHierarchy) Engine.OnActiveChanged(gameObject, !bBefore);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public void SetSiblingIndex(int index)
        {
            List<Transform> list = Siblings;
            list.Remove(this);
            list.Insert(Math.Clamp(index, 0, list.Count), this);
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulers);
            rotation = relativeTo == Space.Self ? rotation * q : q * rotation;
        }

        public IEnumerator GetEnumerator() { return new List<Transform>(m_listChildren).GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            // Returns the world position. Unity's anchoredPosition is relative to the anchors.
            get { return position; }
            set { position = new Vector3(value.x, value.y, position.z); }
        }
        public Vector2 sizeDelta;
    }
}
