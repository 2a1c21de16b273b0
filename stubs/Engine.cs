// Stand-in for the game engine's object model (UnityEngine): objects, components, transforms,
// behaviours with their messages and coroutines, and the frame loop that the host steps.
// It is not the engine; it does only what the game's scripts rely on (see ../shared/host.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = "";
        public virtual string name { get { return _name; } set { _name = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && !this; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static Object Instantiate(Object original) { return Engine.Clone(original); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object clone = Engine.Clone(original);
            Transform t = clone is GameObject g ? g.transform : ((Component)clone).transform;
            t.position = position;
            t.rotation = rotation;
            return clone;
        }
        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.All.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }
        public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
        public static void DontDestroyOnLoad(Object obj)
        {
            // As in the engine, only a root object (with its children) is kept.
            GameObject go = obj is GameObject g ? g : ((Component)obj).gameObject;
            // A child object is left as it is here; Unity also logs a warning when
            // DontDestroyOnLoad is given an object that is not a root.
            if (go.transform.parent == null) go.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool kept;
        internal bool prefab;
        /// <summary>
        /// Any string is taken as a tag here, while Unity rejects setting a tag that is not defined
        /// in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool before = activeInHierarchy;
            active = value;
            if (before != activeInHierarchy) Engine.ActivationChanged(this, !before);
        }

        public T GetComponent<T>() { return (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return new T[0];
            return GetComponents<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
        }

        /// <summary>Whether this is a prefab, kept out of the scene (the stand-in's own flag).</summary>
        public bool isPrefab { get { return prefab; } }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            if (!Engine.building && !prefab && activeInHierarchy) Engine.Wake(c);
            return c;
        }

        /// <summary>
        /// Only the object's own name is compared here, so a path with slashes finds nothing;
        /// Unity's Find also accepts a hierarchy path, parent and child names joined by a slash.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(g => !g.prefab && g.name == name && g.activeInHierarchy);
        }

        public static GameObject FindWithTag(string tag)
        {
            // A tag that is not defined simply yields null here, where Unity throws for it.
            return Engine.objects.FirstOrDefault(g => !g.prefab && g.tag == tag && g.activeInHierarchy);
        }

        /// <summary>
        /// An object whose components lack the method gets nothing and no log here; Unity's
        /// SendMessage and BroadcastMessage by default require a receiver and log an error when
        /// none has the method.
        /// </summary>
        public void SendMessage(string method, object value = null)
        {
            foreach (Component c in components.ToArray()) Engine.Send(c, method, value);
        }

        public void BroadcastMessage(string method, object value = null)
        {
            if (!activeInHierarchy) return;
            SendMessage(method, value);
            foreach (Transform child in transform.children.ToArray()) child.gameObject.BroadcastMessage(method, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string method, object value = null) { gameObject.SendMessage(method, value); }
        public void BroadcastMessage(string method, object value = null) { gameObject.BroadcastMessage(method, value); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool awoken, started;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (gameObject != null && gameObject.activeInHierarchy && awoken)
                {
                    Engine.Send(this, value ? "OnEnable" : "OnDisable", null);
                }
            }
        }
        public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal string name;
        internal float waitUntil;
        internal bool done;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<KeyValuePair<float, string>> invokes = new List<KeyValuePair<float, string>>();

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Run(routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = (IEnumerator)Engine.Call(this, methodName, value, true);
            return routine == null ? null : Run(routine, methodName);
        }

        Coroutine Run(IEnumerator routine, string name)
        {
            Coroutine co = new Coroutine { name = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            Engine.Step(this, co);
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in coroutines.Where(c => c.name == methodName)) co.done = true;
            coroutines.RemoveAll(c => c.name == methodName);
        }

        public void StopCoroutine(Coroutine co)
        {
            if (co == null) return;
            co.done = true;
            coroutines.Remove(co);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines) co.done = true;
            coroutines.Clear();
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new KeyValuePair<float, string>(Time.time + time, methodName));
        }

        public void CancelInvoke() { invokes.Clear(); }
    }

    /// <summary>The frame loop and the scene: what the engine itself does between the scripts.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool building;
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> delayed = new List<KeyValuePair<float, Object>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Where the engine's printed lines go (Debug.Log, and what the stand-ins report).</summary>
        public static Action<string> Print = Console.WriteLine;

        /// <summary>Builds a scene by name; set by the host. Returns false for an unknown scene.</summary>
        public static Func<string, bool> SceneBuilder;
        public static List<string> SceneNames = new List<string>();
        internal static string pendingLoad;

        public static IEnumerable<GameObject> All { get { return objects.Where(g => !g.destroyed && !g.prefab); } }
        static int buildStart;
        /// <summary>The objects made since the scene being built began, prefabs and inactive ones too.</summary>
        public static IEnumerable<GameObject> Built { get { return objects.Skip(buildStart).Where(g => !g.destroyed); } }

        /// <summary>Clears the world, the clock and the input: a fresh engine, as at a new start.</summary>
        public static void Reset()
        {
            objects.Clear();
            Errors.Clear();
            toDestroy.Clear();
            delayed.Clear();
            pendingLoad = null;
            Time.Reset();
            Input.Reset();
            Physics.Reset();
        }

        /// <summary>Objects created from here on, until EndBuild, are woken together, as a scene load does.</summary>
        public static void BeginBuild() { building = true; buildStart = objects.Count; }

        public static void EndBuild()
        {
            building = false;
            List<GameObject> all = objects.Where(g => !g.prefab && !g.destroyed && g.activeInHierarchy).ToList();
            foreach (GameObject g in all)
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                    if (!b.awoken && g.activeInHierarchy) { b.awoken = true; Send(b, "Awake", null); }
            foreach (GameObject g in all)
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                    if (b.enabled && g.activeInHierarchy && !b.destroyed) Send(b, "OnEnable", null);
        }

        /// <summary>Marks an object and its children as a prefab: kept out of the scene, cloned by Instantiate.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.prefab = true;
            foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
            return go;
        }

        internal static void Wake(Component c)
        {
            if (c is Behaviour b && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake", null);
                if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Send(b, "OnEnable", null);
            }
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (building || go.prefab) return;
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                if (nowActive)
                {
                    if (!b.awoken) { b.awoken = true; Send(b, "Awake", null); }
                    if (b.enabled) Send(b, "OnEnable", null);
                }
                else if (b.awoken)
                {
                    if (b is MonoBehaviour mb) mb.StopAllCoroutines();
                    if (b.enabled) Send(b, "OnDisable", null);
                }
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.active) ActivationChanged(child.gameObject, nowActive);
        }

        static MethodInfo Find(Type type, string name, object value)
        {
            string key = type.FullName + "." + name + "/" + (value == null ? 0 : 1);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                    .OrderBy(m => (m.GetParameters().Length == 1) == (value != null) ? 0 : 1).FirstOrDefault();
            }
            methods[key] = found;
            return found;
        }

        internal static object Call(Component c, string name, object value, bool required)
        {
            MethodInfo m = Find(c.GetType(), name, value);
            if (m == null)
            {
                if (required) Debug.LogError("no method " + name + " on " + c.GetType().Name);
                return null;
            }
            Type parameter = m.GetParameters().Length == 0 ? null : m.GetParameters()[0].ParameterType;
            object[] args = parameter == null ? null
                : new[] { value == null || parameter.IsInstanceOfType(value) ? value : Convert.ChangeType(value, parameter) };
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                return null;
            }
        }

        /// <summary>A message by name, as the engine sends it: private methods too, ignored when absent.</summary>
        internal static void Send(Component c, string name, object value)
        {
            if (c.destroyed) return;
            try
            {
                object result = Call(c, name, value, false);
                if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Fail(e);
            }
        }

        /// <summary>Errors the scripts threw; the engine logs each and goes on, as the real one does.</summary>
        public static readonly List<string> Errors = new List<string>();

        public static void Fail(Exception e)
        {
            Errors.Add(e.ToString());
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
        }

        /// <summary>Runs a coroutine until its next yield.</summary>
        internal static void Step(MonoBehaviour owner, Coroutine co)
        {
            while (!co.done && co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Fail(e);
                    more = false;
                    co.stack.Clear();
                }
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
                else if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
                else co.waitUntil = 0f;
                return;
            }
            co.done = true;
            owner.coroutines.Remove(co);
        }

        internal static Object Clone(Object original)
        {
            GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = CloneTree(source, null, map);
            foreach (KeyValuePair<object, object> pair in map.ToList())
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            if (!building && copy.activeInHierarchy)
                foreach (GameObject go in map.Values.OfType<GameObject>().ToList())
                    if (go.activeInHierarchy)
                        foreach (Component c in go.components.ToList()) Wake(c);
            return original is GameObject ? (Object)copy : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name + (parent == null ? "(Clone)" : "")) { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyLocal(source.transform);
            if (parent != null) copy.transform.SetParentLocal(parent);
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType());
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            // Every instance field is copied here, private and non-serialized ones included;
            // Unity's Instantiate copies only serialized fields, so in Unity the other fields keep
            // the values the new instance was constructed with.
            for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name.Contains("k__BackingField") && (f.Name.Contains("gameObject"))) continue;
                    // Behaviour and MonoBehaviour fields are skipped, so the clone of a disabled
                    // behaviour comes out enabled; Unity keeps a component's enabled state in its
                    // clone.
                    if (f.DeclaringType == typeof(MonoBehaviour) || f.DeclaringType == typeof(Behaviour)) continue;
                    object v = f.GetValue(src);
                    if (v != null && map.TryGetValue(v, out object inClone)) v = inClone;
                    else if (v is Array a)
                    {
                        // An array's elements inside the copied tree point to their copies, as the engine does.
                        Array copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is object e && map.TryGetValue(e, out object m)) copy.SetValue(m, i);
                        v = copy;
                    }
                    f.SetValue(dst, v);
                }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            if (t > 0f) delayed.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
            else if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        /// <summary>Destroys at once, as DestroyImmediate does.</summary>
        public static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                bool wasActive = go.activeInHierarchy;
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList())
                {
                    if (c is Behaviour b && b.awoken && !go.prefab)
                    {
                        if (wasActive && b.enabled) Send(b, "OnDisable", null);
                        Send(b, "OnDestroy", null);
                    }
                    if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                    c.destroyed = true;
                }
                go.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.awoken)
                {
                    if (b.enabled && c.gameObject.activeInHierarchy) Send(b, "OnDisable", null);
                    Send(b, "OnDestroy", null);
                }
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return objects.Where(g => !g.prefab && g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
                .Where(b => b.enabled && b.awoken && !b.destroyed).ToList();
        }

        /// <summary>One frame: physics, Start and Update, coroutines and invokes, LateUpdate, destruction, a pending load.</summary>
        public static void Frame()
        {
            Time.Advance();
            Input.BeginFrame();
            Physics.Simulate();
            foreach (MonoBehaviour b in Running())
            {
                if (b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                // Start and Update alternate behaviour by behaviour here, so one behaviour's
                // Update can run before another's first Start in the same frame; Unity runs every
                // pending Start before any Update of that frame.
                if (!b.started) { b.started = true; Send(b, "Start", null); }
                if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Send(b, "Update", null);
            }
            foreach (MonoBehaviour b in objects.Where(g => !g.prefab && g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                if (b.destroyed || !b.gameObject.activeInHierarchy) continue;
                foreach (Coroutine co in b.coroutines.ToList())
                    if (!co.done && Time.time >= co.waitUntil) Step(b, co);
                foreach (KeyValuePair<float, string> inv in b.invokes.ToList())
                    if (Time.time >= inv.Key && b.invokes.Remove(inv)) Send(b, inv.Value, null);
            }
            foreach (MonoBehaviour b in Running())
                if (!b.destroyed && b.started) Send(b, "LateUpdate", null);
            foreach (KeyValuePair<float, Object> d in delayed.ToList())
                if (Time.time >= d.Key) { delayed.Remove(d); toDestroy.Add(d.Value); }
            DestroyPending();
            if (pendingLoad != null) LoadNow();
        }

        static void DestroyPending()
        {
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        static void LoadNow()
        {
            string scene = pendingLoad;
            bool first = Application.loadedLevelName == "";
            pendingLoad = null;
            foreach (GameObject g in objects.Where(g => !g.kept && g.transform.parent == null && !g.prefab).ToList()) DestroyNow(g);
            objects.RemoveAll(g => g.prefab && !g.kept);
            Application.loadedLevelName = scene;
            Time.levelStart = Time.time;
            BeginBuild();
            bool built = SceneBuilder != null && SceneBuilder(scene);
            EndBuild();
            // What destroyed itself in Awake (a second copy of a kept manager) is gone before Start.
            DestroyPending();
            int index = SceneNames.IndexOf(scene);
            if (built && !first)
                foreach (GameObject g in objects.Where(g => !g.prefab && g.activeInHierarchy).ToList())
                    foreach (Component c in g.components.ToList()) Send(c, "OnLevelWasLoaded", index);
        }
    }
}
