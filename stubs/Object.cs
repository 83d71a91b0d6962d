// Stand-in for the game engine (UnityEngine): objects, game objects, components, behaviours,
// transforms, attributes, Time, Debug and Application as the project's scripts use them.
// Written from the callers, not from the engine. The world they live in is in EngineHost.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class Object
    {
        string m_Name;
        internal bool destroyed;
        internal readonly int id = ++World.lastId;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        internal virtual bool Dead { get { return destroyed; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.Dead; }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        // Collections compare by identity.
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>Removed at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) World.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject g = obj as GameObject;
            if (ReferenceEquals(g, null) && obj is Component c) g = c.gameObject;
            // Marks the root of the hierarchy even when called on a child, where Unity applies
            // DontDestroyOnLoad only to root objects and warns for others.
            if (!IsNull(g)) g.transform.root.gameObject.dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return World.Clone(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return World.Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return World.Clone(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return World.Clone(original, parent, true, position, rotation);
        }

        /// <summary>Components of type T (a class or an interface) on active scene objects.</summary>
        public static T[] FindObjectsOfType<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in World.components)
            {
                if (c is T t && !c.Dead && c.gameObject.activeInHierarchy && c.gameObject.InScene) found.Add(t);
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_Active = true;
        // prefabRoot: the root of a prefab (outside the scene); buildPrefab: made by a scene builder.
        internal bool prefabRoot, buildPrefab, dontDestroy, pending;

        /// <summary>
        /// Any string is accepted as a tag here, while Unity rejects a tag that is not defined in
        /// the project.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any integer is kept here, while Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            World.Register(this);
            m_Transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(m_Transform);
            foreach (Type t in components)
            {
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
            }
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }
        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.parentRef)
                {
                    if (!t.m_GameObject.m_Active) return false;
                }
                return true;
            }
        }

        // In the scene: not destroyed and not under a prefab root.
        internal bool InScene
        {
            get
            {
                if (destroyed) return false;
                Transform t = m_Transform;
                while (!ReferenceEquals(t.parentRef, null)) t = t.parentRef;
                return !t.m_GameObject.prefabRoot;
            }
        }

        public void SetActive(bool value)
        {
            if (destroyed || m_Active == value) return;
            m_Active = value;
            World.RefreshTree(m_Transform);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) { EnsureRect(); return m_Transform; }
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is UI.Graphic) EnsureRect();
            World.Refresh(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            components.Add(c);
            World.components.Add(c);
        }

        // UI elements live on a RectTransform: a plain Transform is swapped for one, keeping its place.
        internal void EnsureRect()
        {
            if (m_Transform is RectTransform) return;
            Transform old = m_Transform;
            RectTransform r = new RectTransform();
            r.m_GameObject = this;
            r.m_LocalPosition = old.m_LocalPosition;
            r.m_LocalRotation = old.m_LocalRotation;
            r.m_LocalScale = old.m_LocalScale;
            r.parentRef = old.parentRef;
            if (!ReferenceEquals(r.parentRef, null)) r.parentRef.children[r.parentRef.children.IndexOf(old)] = r;
            r.children.AddRange(old.children);
            foreach (Transform child in r.children) child.parentRef = r;
            components[components.IndexOf(old)] = r;
            World.components[World.components.IndexOf(old)] = r;
            m_Transform = r;
            old.destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components) if (c is T t) found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            // Walks up through inactive objects as well, while Unity's GetComponentInParent
            // without includeInactive skips inactive objects.
            for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.parentRef)
            {
                foreach (Component c in t.m_GameObject.components) if (c is T found) return found;
            }
            return default(T);
        }

        /// <summary>This object or an active descendant, depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            foreach (Component c in components) if (c is T found) return found;
            foreach (Transform child in m_Transform.children)
            {
                T r = child.m_GameObject.GetComponentInChildren<T>();
                if (r != null) return r;
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.m_Transform; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

        internal override bool Dead
        {
            get { return destroyed || ReferenceEquals(m_GameObject, null) || m_GameObject.destroyed; }
        }

        internal virtual bool SelfEnabled { get { return true; } }

        // Not destroyed, enabled, on an active object in the scene.
        internal bool Usable
        {
            get { return !Dead && SelfEnabled && m_GameObject.activeInHierarchy && m_GameObject.InScene; }
        }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        // live: OnEnable sent and OnDisable not yet.
        internal bool awoken, started, live;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                World.Refresh(this);
            }
        }

        internal override bool SelfEnabled { get { return m_Enabled; } }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs at once up to the first yield; belongs to this behaviour.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine); }

        /// <summary>Stops only that same enumerator object.</summary>
        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, routine); }

        public void StopAllCoroutines() { Coroutines.StopAll(this); }
    }

    public class Transform : Component
    {
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Transform parentRef;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get { return parentRef; } set { SetParent(value, true); } }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (!ReferenceEquals(t.parentRef, null)) t = t.parentRef;
                return t;
            }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value.normalized; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 position
        {
            get { return ReferenceEquals(parentRef, null) ? m_LocalPosition : parentRef.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = ReferenceEquals(parentRef, null) ? value : parentRef.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return ReferenceEquals(parentRef, null) ? m_LocalRotation : parentRef.rotation * m_LocalRotation; }
            set
            {
                m_LocalRotation = ReferenceEquals(parentRef, null) ? value.normalized
                    : (Quaternion.Inverse(parentRef.rotation) * value.normalized).normalized;
            }
        }

        public Vector3 lossyScale
        {
            get { return ReferenceEquals(parentRef, null) ? m_LocalScale : Vector3.Scale(parentRef.lossyScale, m_LocalScale); }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, point);
            return ReferenceEquals(parentRef, null) ? p : parentRef.TransformPoint(p);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            if (!ReferenceEquals(parentRef, null)) point = parentRef.InverseTransformPoint(point);
            Vector3 p = Quaternion.Inverse(m_LocalRotation) * (point - m_LocalPosition);
            return new Vector3(Div(p.x, m_LocalScale.x), Div(p.y, m_LocalScale.y), Div(p.z, m_LocalScale.z));
        }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public void SetParent(Transform p) { SetParent(p, true); }

        /// <summary>Keeps the world pose unless worldPositionStays is false (then the local pose stays).</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, null) || p.Dead) p = null;
            if (ReferenceEquals(p, parentRef) || Dead) return;
            for (Transform t = p; t != null; t = t.parentRef) if (ReferenceEquals(t, this)) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (!ReferenceEquals(parentRef, null)) parentRef.children.Remove(this);
            parentRef = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            World.RefreshTree(this);
        }

        /// <summary>Turns in local space by the given euler angles (degrees).</summary>
        public void Rotate(Vector3 eulers) { localRotation = m_LocalRotation * Quaternion.Euler(eulers); }
        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d);
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// The whole size is taken from sizeDelta, while in Unity sizeDelta is the size only when
        /// the anchors meet, and rect is placed by the pivot rather than always centred.
        /// </summary>
        public Vector2 sizeDelta;

        /// <summary>The size, centred on the pivot.</summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float unscaledDeltaTime { get; internal set; } = 0.02f;
        public static float time { get { return (float)World.time; } }
        public static float unscaledTime { get { return (float)World.unscaledTime; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
    }

    public enum SystemLanguage { English, Russian }

    public static class Application
    {
        public static SystemLanguage systemLanguage
        {
            get
            {
                // Only Russian is told apart and every other culture gives English, while Unity
                // reports the system's actual language from a much longer enum.
                return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English;
            }
        }
    }
}
