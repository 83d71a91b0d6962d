// Stand-in for the game engine (UnityEngine): the host API that the example and the tests drive it
// with (EngineHost), the world it keeps (frames, lifecycle messages, scene loading, Instantiate) and
// SceneManager. Written from the callers, not from the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static float Step = 0.02f;

        public static void RegisterScene(string name, Action build) { World.scenes[name] = build; }

        public static void RunFrame() { World.Frame(); }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(Math.Round((double)seconds / Step, 3));
            for (int i = 0; i < frames; i++) World.Frame();
        }

        /// <summary>A root outside the scene; everything parented under it is outside too.</summary>
        public static GameObject MakePrefab(string name)
        {
            GameObject g = new GameObject(name);
            g.prefabRoot = true;
            g.buildPrefab = World.building != null;
            return g;
        }

        public static void SetAxis(string name, float value) { World.axes[name] = value; }

        public static bool Click(Button button)
        {
            if (!Reachable(button)) return false;
            try { button.onClick.Invoke(); }
            catch (Exception e) { World.LogException(e); }
            return true;
        }

        /// <summary>Drags a slider to the value; its onValueChanged runs.</summary>
        public static bool Slide(Slider slider, float value)
        {
            if (!Reachable(slider)) return false;
            slider.value = value;
            try { slider.onValueChanged.Invoke(value); }
            catch (Exception e) { World.LogException(e); }
            return true;
        }

        static bool Reachable(Behaviour control)
        {
            if (control == null || !control.enabled || !control.gameObject.activeInHierarchy || !control.gameObject.InScene) return false;
            // No input reaches a closed screen: a disabled Canvas on the control or above it.
            for (Transform t = control.transform; t != null; t = t.parent)
            {
                Canvas canvas = t.GetComponent<Canvas>();
                if (canvas != null && !canvas.enabled) return false;
            }
            return true;
        }

        public static void Reset()
        {
            foreach (GameObject g in World.objects)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            World.objects.Clear();
            World.components.Clear();
            World.destroyQueue.Clear();
            World.building = null;
            World.axes.Clear();
            Coroutines.Clear();
            Physics.Clear();
            iTween.Clear();
            Time.timeScale = 1;
            World.time = World.unscaledTime = 0;
            World.frame = 0;
        }
    }

    internal static class World
    {
        internal static int lastId, frame;
        internal static double time, unscaledTime;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        // Objects made while a scene builder runs (they get their messages when it ends).
        internal static List<GameObject> building;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static float Axis(string name)
        {
            float v;
            return axes.TryGetValue(name, out v) ? v : 0;
        }

        internal static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }

        internal static void Register(GameObject g)
        {
            objects.Add(g);
            if (building != null) { g.pending = true; building.Add(g); }
        }

        #region Frames
        internal static void Frame()
        {
            frame++;
            float s = EngineHost.Step, k = Time.timeScale;
            Time.unscaledDeltaTime = s;
            Time.deltaTime = s * k;
            time += (double)s * k;
            unscaledTime += s;
            if (k > 0)
            {
                // Exactly one physics step and one round of WaitForFixedUpdate resumes run per
                // frame while time runs, whereas Unity runs as many fixed steps as fit the elapsed
                // time, sometimes none and sometimes several.
                Physics.Step();
                Coroutines.Resume(true);
            }
            Component[] snapshot = components.ToArray();
            foreach (Component c in snapshot)
            {
                if (c is Behaviour b && b.live && !b.started && !b.Dead) { b.started = true; Send(b, "Start"); }
            }
            foreach (Component c in snapshot)
            {
                if (c is Behaviour b && b.live && b.started && !b.Dead) Send(b, "Update");
            }
            Coroutines.Resume(false);
            iTween.Advance();
            while (destroyQueue.Count > 0)
            {
                Object[] queue = destroyQueue.ToArray();
                destroyQueue.Clear();
                List<GameObject> trees = new List<GameObject>();
                foreach (Object o in queue)
                {
                    if (o is GameObject g) trees.Add(g);
                    else if (o is Component c && !(c is Transform)) DestroyComponent(c);
                }
                DestroyNow(trees);
            }
            Compact();
        }

        static void Compact()
        {
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.Dead);
        }
        #endregion

        #region Messages
        /// <summary>Calls the named message (private too, through the class hierarchy) if the type has it.</summary>
        internal static void Send(Component target, string message, object arg = null)
        {
            Type type = target.GetType();
            MethodInfo m;
            if (!messages.TryGetValue((type, message), out m))
            {
                int args = arg == null ? 0 : 1;
                for (Type t = type; m == null && t != null && t != typeof(Component); t = t.BaseType)
                {
                    foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (mi.Name == message && mi.GetParameters().Length == args) { m = mi; break; }
                    }
                }
                messages[(type, message)] = m;
            }
            if (m == null) return;
            try { m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new object[] { arg }, null); }
            catch (Exception e) { LogException(e); }
        }

        internal static void SendToObject(GameObject g, string message, object arg)
        {
            if (g.destroyed) return;
            foreach (Component c in g.components.ToArray())
            {
                if (c is Behaviour b && b.live && !b.Dead) Send(b, message, arg);
            }
        }

        /// <summary>Brings a behaviour's messages up to date: Awake when its object is first active,
        /// OnEnable/OnDisable when its effective state changes (coroutines end with the object).</summary>
        internal static void Refresh(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || b.m_GameObject.pending || b.destroyed) return;
            GameObject g = b.m_GameObject;
            if (!b.awoken && g.activeInHierarchy && g.InScene)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            bool live = b.awoken && !b.Dead && b.enabled && g.activeInHierarchy && g.InScene;
            if (live == b.live) return;
            b.live = live;
            if (!live && !(g.activeInHierarchy && g.InScene)) Coroutines.StopAll(b);
            Send(b, live ? "OnEnable" : "OnDisable");
        }

        internal static void RefreshTree(Transform t)
        {
            foreach (Component c in t.m_GameObject.components.ToArray()) Refresh(c);
            foreach (Transform child in t.children.ToArray()) RefreshTree(child);
        }

        /// <summary>New objects join the world: Awake on all active ones first, then OnEnable.</summary>
        internal static void Activate(List<GameObject> list)
        {
            foreach (GameObject g in list)
            {
                if (g.destroyed || !g.activeInHierarchy || !g.InScene) continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (c is Behaviour b && !b.awoken && !b.Dead) { b.awoken = true; Send(b, "Awake"); }
                }
            }
            foreach (GameObject g in list) g.pending = false;
            foreach (GameObject g in list)
            {
                foreach (Component c in g.components.ToArray()) Refresh(c);
            }
        }
        #endregion

        #region Destroying and loading
        static void Subtree(Transform t, List<GameObject> into)
        {
            into.Add(t.m_GameObject);
            foreach (Transform child in t.children) Subtree(child, into);
        }

        /// <summary>OnDisable on all first, then the objects are gone.</summary>
        static void DestroyNow(List<GameObject> roots)
        {
            // Destroyed behaviours get OnDisable here but no OnDestroy message, unlike Unity,
            // which also sends OnDestroy.
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject g in roots) if (!g.destroyed) Subtree(g.transform, all);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is Behaviour b && b.live) { b.live = false; Send(b, "OnDisable"); }
                }
            }
            foreach (GameObject g in all)
            {
                if (g.destroyed) continue;
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                }
                Transform p = g.transform.parentRef;
                if (!ReferenceEquals(p, null) && !p.m_GameObject.destroyed) p.children.Remove(g.transform);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.Dead) return;
            if (c is Behaviour b && b.live) { b.live = false; Send(b, "OnDisable"); }
            if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
            c.destroyed = true;
            c.m_GameObject.components.Remove(c);
        }

        internal static void LoadScene(string name)
        {
            // The scene changes at once, inside the call, whereas Unity's SceneManager.LoadScene
            // completes the load in the next frame.
            List<GameObject> doomed = new List<GameObject>();
            foreach (GameObject g in objects)
            {
                if (!g.destroyed && ReferenceEquals(g.transform.parentRef, null) && (g.prefabRoot ? g.buildPrefab : !g.dontDestroy)) doomed.Add(g);
            }
            DestroyNow(doomed);
            Compact();
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.Log("Scene '" + name + "' couldn't be loaded: no builder is registered under that name.");
                return;
            }
            List<GameObject> made = building = new List<GameObject>();
            try { build(); }
            finally { building = null; }
            Activate(made);
        }
        #endregion

        #region Instantiate
        internal static T Clone<T>(T original, Transform parent, bool posed, Vector3 position, Quaternion rotation) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<GameObject> made = new List<GameObject>();
            List<Component> pairs = new List<Component>();
            GameObject root = CloneTree(source.transform, map, made, pairs);
            root.name = source.name + "(Clone)";
            for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map, 0);
            Transform rt = root.transform;
            if (parent == null)
            {
                rt.m_LocalPosition = posed ? position : source.transform.position;
                rt.m_LocalRotation = posed ? rotation.normalized : source.transform.rotation;
            }
            else
            {
                rt.SetParent(parent, false);
                if (posed) { rt.position = position; rt.rotation = rotation; }
            }
            if (building == null) Activate(made);
            return original is GameObject ? (T)(Object)root : (T)map[original];
        }

        static GameObject CloneTree(Transform src, Dictionary<Object, Object> map, List<GameObject> made, List<Component> pairs)
        {
            GameObject s = src.m_GameObject;
            GameObject d = src is RectTransform ? new GameObject(s.name, typeof(RectTransform)) : new GameObject(s.name);
            d.pending = true;
            made.Add(d);
            d.tag = s.tag;
            d.layer = s.layer;
            d.m_Active = s.m_Active;
            Transform dt = d.transform;
            dt.m_LocalPosition = src.m_LocalPosition;
            dt.m_LocalRotation = src.m_LocalRotation;
            dt.m_LocalScale = src.m_LocalScale;
            if (src is RectTransform sr) ((RectTransform)dt).sizeDelta = sr.sizeDelta;
            map[s] = d;
            map[src] = dt;
            foreach (Component c in s.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                d.Attach(n);
                map[c] = n;
                pairs.Add(c);
                pairs.Add(n);
            }
            foreach (Transform child in src.children)
            {
                Transform ct = CloneTree(child, map, made, pairs).transform;
                ct.parentRef = dt;
                dt.children.Add(ct);
            }
            return d;
        }

        /// <summary>The fields the engine serializes: public or [SerializeField], instance, not
        /// [NonSerialized] or readonly, of a serializable type; base class fields first.</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] found;
            if (fieldCache.TryGetValue(type, out found)) return found;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                List<FieldInfo> level = new List<FieldInfo>();
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType)) level.Add(f);
                }
                list.InsertRange(0, level);
            }
            return fieldCache[type] = list.ToArray();
        }

        internal static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Element(t.GetGenericArguments()[0]);
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            bool marked = t.IsDefined(typeof(SerializableAttribute), false);
            if (t.IsValueType) return t.Namespace == "UnityEngine" || marked;
            return t.IsClass && !t.IsAbstract && marked && !typeof(Delegate).IsAssignableFrom(t);
        }

        static bool Element(Type e)
        {
            return !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && Serializable(e);
        }

        /// <summary>A fresh instance: the parameterless constructor when there is one, else uninitialised.</summary>
        internal static object New(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        // Engine objects inside the copied tree point at their copies; the rest is copied deeply.
        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null on the copy, whereas Unity's Instantiate fills a null field
            // of a [Serializable] class type with a new instance.
            if (v == null) return null;
            if (v is Object o) { Object copy; return map.TryGetValue(o, out copy) ? copy : o; }
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Array a)
            {
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return r;
            }
            if (v is IList list)
            {
                IList r = (IList)Activator.CreateInstance(t);
                foreach (object e in list) r.Add(CopyValue(e, map, depth));
                return r;
            }
            if (depth > 10) return null;
            object n = New(t);
            CopyFields(v, n, map, depth + 1);
            return n;
        }
        #endregion
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Ends the scene's objects (DontDestroyOnLoad ones stay), runs the registered builder,
        /// then Awake and OnEnable on what it made.</summary>
        public static void LoadScene(string sceneName) { World.LoadScene(sceneName); }
    }
}
