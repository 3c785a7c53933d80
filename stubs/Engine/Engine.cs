// Stand-in for the Unity engine core: the object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform), Instantiate and Destroy, the MonoBehaviour messages and
// coroutines, the scene's root objects, and Host, the frame loop the host program drives (not Unity API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        string m_Name = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : m_Name; }
            set
            {
                if (this is Component c)
                {
                    c.gameObject.name = value;
                }
                else
                {
                    m_Name = value;
                }
            }
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        internal static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        /// <summary>Unity's null: a destroyed object equals null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, null))
            {
                return !Alive(b);
            }
            if (ReferenceEquals(b, null))
            {
                return !Alive(a);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static void Destroy(Object obj)
        {
            Host.Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            Host.Destroy(obj, t);
        }

        /// <summary>Moves a root object out of the active scene's root list; it lives on.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            // A child object is ignored here without the warning Unity logs when DontDestroyOnLoad
            // is called on a non-root object.
            if (go != null && go.transform.parent == null)
            {
                go.dontDestroy = true;
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (!Alive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is GameObject || original is Component)
            {
                GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
                Dictionary<Object, Object> map = Cloner.Clone(source);
                return (T)map[original];
            }
            // Objects other than game objects and components get a shallow memberwise copy, so
            // reference fields such as lists and arrays stay shared with the original, where Unity
            // copies their serialized values.
            Object copy = (Object)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return (T)copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        internal bool blank;
        internal bool dontDestroy;
        bool m_Active = true;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            // Every object here gets a RectTransform as its transform, where Unity gives a plain
            // GameObject a Transform and gives a RectTransform only to UI objects, so a check for
            // RectTransform always succeeds in this stub.
            components.Add(new RectTransform { go = this });
            if (inScene)
            {
                Host.roots.Add(transform);
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy { get { return inScene && ActiveChain; } }

        internal bool ActiveChain
        {
            get { return m_Active && (transform.parent == null || transform.parent.gameObject.ActiveChain); }
        }

        public void SetActive(bool value)
        {
            if (value == m_Active)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_Active = value;
            Host.ActiveChanged(this, was);
        }

        internal void SetActiveRaw(bool value)
        {
            m_Active = value;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return Blanks.Answer<T>(this);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (T t in Find<T>(includeInactive))
            {
                return t;
            }
            return Blanks.Answer<T>(this);
        }

        internal T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (Component c in t.gameObject.components)
                {
                    if (c is T found)
                    {
                        return found;
                    }
                }
            }
            return Blanks.Answer<T>(this);
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        internal T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Find<T>(includeInactive).ToArray();
        }

        /// <summary>Components of type T here and below, depth first; inactive objects only when asked.</summary>
        IEnumerable<T> Find<T>(bool includeInactive)
        {
            if (!includeInactive && !ActiveChain)
            {
                yield break;
            }
            foreach (T t in components.OfType<T>().ToArray())
            {
                yield return t;
            }
            foreach (Transform child in transform.children.ToArray())
            {
                foreach (T t in child.gameObject.Find<T>(includeInactive))
                {
                    yield return t;
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return transform;
            }
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(c => require.type.IsInstanceOfType(c)))
                {
                    AddComponent(require.type);
                }
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.go = this;
            components.Add(component);
            if (blank)
            {
                Blanks.Fill(component);
            }
            if (component is MonoBehaviour behaviour && inScene)
            {
                Host.behaviours.Add(behaviour);
                if (activeInHierarchy)
                {
                    // Only Awake is sent when a behaviour is added; this stub never sends OnEnable
                    // or OnDisable, which Unity sends when an object or behaviour becomes enabled
                    // or disabled, and setting enabled calls nothing here.
                    Lifecycle.Awake(behaviour);
                }
            }
            return component;
        }

        /// <summary>Calls the named method (any access, no parameter or one) on every MonoBehaviour here.</summary>
        internal void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                MethodInfo method = Lifecycle.FindReceiver(behaviour.GetType(), methodName, value);
                if (method != null)
                {
                    received = true;
                    Lifecycle.Invoke(behaviour, method, method.GetParameters().Length == 0 ? null : new[] { value });
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            // Only the whole name is matched, so a path such as "Canvas/Panel" finds nothing here,
            // while Unity's GameObject.Find follows such a path down the hierarchy.
            return Host.ActiveObjects().FirstOrDefault(go => go.name == name);
        }

        public static GameObject FindWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws; there
            // is no tag list here, so any string is accepted.
            return Host.ActiveObjects().FirstOrDefault(go => go.tag == tag);
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }

        /// <summary>Placeholder art named after its owner (Image and SpriteRenderer).</summary>
        internal virtual void OnBlank() { }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Host.coroutines)
            {
                if (ReferenceEquals(c.owner, this) && c.routine == routine)
                {
                    c.done = true;
                }
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        /// <summary>Kept only: the stand-in's world math has no rotation.</summary>
        public Vector3 localEulerAngles { get; set; }
        public Transform parent { get { return m_Parent; } }
        public int childCount { get { return children.Count; } }

        internal Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + Vector3.Scale(lossyScale, point);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            return Divide(point - position, lossyScale);
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }

        public void Translate(Vector3 translation)
        {
            position = position + translation;
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            Vector3 worldPosition = position;
            Vector3 worldScale = lossyScale;
            Siblings?.Remove(this);
            m_Parent = p == null ? null : p;
            if (m_Parent != null)
            {
                m_Parent.children.Add(this);
            }
            else if (gameObject.inScene)
            {
                Host.roots.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                localScale = parent == null ? worldScale : Divide(worldScale, parent.lossyScale);
            }
            Host.ActiveChanged(gameObject, was);
        }

        List<Transform> Siblings
        {
            get { return parent != null ? parent.children : gameObject.inScene ? Host.roots : null; }
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public int GetSiblingIndex()
        {
            return Siblings == null ? 0 : Siblings.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> siblings = Siblings;
            if (siblings == null)
            {
                return;
            }
            siblings.Remove(this);
            siblings.Insert(Math.Clamp(index, 0, siblings.Count), this);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>A child by name, or a path of names split by '/'; a placeholder answers with a blank child.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (next == null)
                {
                    if (!t.gameObject.blank)
                    {
                        return null;
                    }
                    next = Blanks.Child(t.gameObject, part).transform;
                }
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        internal virtual void CopyFrom(Transform other)
        {
            localPosition = other.localPosition;
            localScale = other.localScale;
            localEulerAngles = other.localEulerAngles;
        }
    }

    /// <summary>Pivot and anchors in the middle: anchoredPosition is localPosition's x and y, and the
    /// rect is sizeDelta around the pivot.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect
        {
            get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
        }

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            RectTransform rt = (RectTransform)other;
            sizeDelta = rt.sizeDelta;
            anchorMin = rt.anchorMin;
            anchorMax = rt.anchorMax;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int resumeFrame;
        internal double resumeTime;
        internal object waitFor;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>No time scale here: game time is real time.</summary>
    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        volatile bool m_IsDone;

        public bool isDone
        {
            get { return m_IsDone; }
            internal set { m_IsDone = value; }
        }
    }

    /// <summary>Finds and sends the MonoBehaviour messages: the most derived declaration, any access.</summary>
    static class Lifecycle
    {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static MethodInfo Message(Type type, string name, Type[] parameters)
        {
            MethodInfo method;
            if (!messages.TryGetValue((type, name), out method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(name, Declared, null, parameters, null);
                }
                messages[(type, name)] = method;
            }
            return method;
        }

        internal static MethodInfo FindReceiver(Type type, string name, object value)
        {
            for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name == name && (ps.Length == 0 || ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))))
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        internal static object Send(MonoBehaviour behaviour, string name)
        {
            MethodInfo method = Message(behaviour.GetType(), name, Type.EmptyTypes);
            return method == null ? null : Invoke(behaviour, method, null);
        }

        internal static void SendPause(MonoBehaviour behaviour, bool paused)
        {
            MethodInfo method = Message(behaviour.GetType(), "OnApplicationPause", new[] { typeof(bool) });
            if (method != null)
            {
                Invoke(behaviour, method, new object[] { paused });
            }
        }

        internal static object Invoke(MonoBehaviour behaviour, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void Awake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
        }

        /// <summary>Awake for every behaviour not yet awake on the active objects of this tree.</summary>
        internal static void AwakeTree(GameObject go)
        {
            if (!Object.Alive(go) || !go.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
            {
                Awake(behaviour);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                AwakeTree(child.gameObject);
            }
        }
    }

    /// <summary>Instantiate's deep copy of an object tree: objects, components and their serialized
    /// field values, with references into the copied tree pointing at the copy.</summary>
    static class Cloner
    {
        internal static Dictionary<Object, Object> Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject root = Copy(original, null, map, pairs);
            foreach ((Component from, Component to) in pairs)
            {
                foreach (FieldInfo f in Serializer.Fields(from.GetType(), true))
                {
                    f.SetValue(to, Serializer.Copy(f.GetValue(from), map, 0));
                }
            }
            root.name = original.name + "(Clone)";
            Host.roots.Add(root.transform);
            foreach ((Component _, Component to) in pairs)
            {
                if (to is MonoBehaviour behaviour)
                {
                    Host.behaviours.Add(behaviour);
                }
            }
            Lifecycle.AwakeTree(root);
            return map;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject go = new GameObject(original.name, false) { tag = original.tag, blank = original.blank, inScene = true };
            go.SetActiveRaw(original.activeSelf);
            go.transform.CopyFrom(original.transform);
            map[original] = go;
            map[original.transform] = go.transform;
            if (parent != null)
            {
                go.transform.m_Parent = parent;
                parent.children.Add(go.transform);
            }
            foreach (Component c in original.components.Skip(1))
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = go;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, go.transform, map, pairs);
            }
            return go;
        }
    }

    /// <summary>The frame loop and scene state behind the engine (a stand-in API for the host and tests,
    /// not Unity's).</summary>
    public static class Host
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<(double, Object)> delayedDestroy = new List<(double, Object)>();
        internal static int frame;
        internal static double time;
        static int pendingRequests;

        /// <summary>Web requests in flight.</summary>
        public static int PendingRequests { get { return Volatile.Read(ref pendingRequests); } }

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        internal static void RequestStarted() { Interlocked.Increment(ref pendingRequests); }
        internal static void RequestEnded() { Interlocked.Decrement(ref pendingRequests); }

        /// <summary>One frame: Start for new behaviours, Update, coroutines, then the due destroys.</summary>
        public static void Step(float deltaSeconds)
        {
            frame++;
            time += deltaSeconds;
            Time.deltaTime = deltaSeconds;
            Input.BeginFrame();
            MonoBehaviour[] current = behaviours.ToArray();
            foreach (MonoBehaviour b in current)
            {
                if (Runs(b) && !b.started)
                {
                    b.started = true;
                    if (Lifecycle.Send(b, "Start") is IEnumerator routine)
                    {
                        StartCoroutine(b, routine);
                    }
                }
            }
            foreach (MonoBehaviour b in current)
            {
                if (Runs(b) && b.started)
                {
                    // Only Update is sent each frame; LateUpdate and FixedUpdate, which Unity also
                    // calls, are never sent in this stub.
                    Lifecycle.Send(b, "Update");
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && (!Object.Alive(c.owner) || !c.owner.gameObject.activeInHierarchy))
                {
                    c.done = true;
                }
                if (!c.done && c.resumeFrame <= frame && time + 1e-6 >= c.resumeTime
                    && !(c.waitFor is AsyncOperation op && !op.isDone) && !(c.waitFor is Coroutine inner && !inner.done))
                {
                    Advance(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
            foreach ((double, Object) due in delayedDestroy.Where(d => d.Item1 <= time + 1e-6).ToArray())
            {
                delayedDestroy.Remove(due);
                pendingDestroy.Add(due.Item2);
            }
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o);
                }
            }
            behaviours.RemoveAll(b => b.destroyed);
            Input.EndFrame();
        }

        static bool Runs(MonoBehaviour b)
        {
            return Object.Alive(b) && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
        }

        /// <summary>Mouse position now; a press or release is seen by the next frame.</summary>
        public static void SetMouse(Vector3 position, bool buttonDown)
        {
            Input.Set(position, buttonDown);
        }

        /// <summary>GetKeyDown(key) is true during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        /// <summary>OnApplicationPause(paused) to every active behaviour.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (Object.Alive(b) && b.awoken && b.gameObject.activeInHierarchy)
                {
                    Lifecycle.SendPause(b, paused);
                }
            }
        }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            Stack<Transform> todo = new Stack<Transform>(roots.AsEnumerable().Reverse());
            while (todo.Count > 0)
            {
                Transform t = todo.Pop();
                if (t.gameObject.activeSelf)
                {
                    yield return t.gameObject;
                    for (int i = t.children.Count - 1; i >= 0; i--)
                    {
                        todo.Push(t.children[i]);
                    }
                }
            }
        }

        /// <summary>Wakes what became active; stops the coroutines of what went inactive.</summary>
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now && !wasActive)
            {
                Lifecycle.AwakeTree(go);
            }
            else if (wasActive && !now)
            {
                foreach (Coroutine c in coroutines)
                {
                    if (!c.owner.gameObject.activeInHierarchy)
                    {
                        c.done = true;
                    }
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        /// <summary>Runs a coroutine to its next yield and notes what it waits for.</summary>
        static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || c.done)
            {
                c.done = true;
                return;
            }
            object yielded = c.routine.Current;
            c.resumeFrame = frame + 1;
            c.resumeTime = yielded is WaitForSeconds wait ? time + wait.seconds : yielded is WaitForSecondsRealtime real ? time + real.seconds : 0;
            // Any other yielded value, an IEnumerator included, only waits one frame here and is
            // never run; Unity runs a yielded IEnumerator as a nested coroutine and resumes the
            // outer one only when it ends.
            c.waitFor = yielded;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!Object.Alive(obj))
            {
                return;
            }
            if (t > 0)
            {
                delayedDestroy.Add((time + t, obj));
            }
            else
            {
                pendingDestroy.Add(obj);
            }
        }

        static void DestroyNow(Object o)
        {
            if (!Object.Alive(o))
            {
                return;
            }
            if (o is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                Collect(go, tree);
                foreach (GameObject g in tree)
                {
                    foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
                    {
                        SendDestroy(b);
                    }
                }
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
                roots.Remove(go.transform);
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                }
            }
            else if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    SendDestroy(b);
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                o.destroyed = true;
            }
        }

        static void SendDestroy(MonoBehaviour b)
        {
            if (b.awoken)
            {
                Lifecycle.Send(b, "OnDestroy");
            }
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, tree);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        /// <summary>The scene's root objects in order, less those kept by DontDestroyOnLoad.</summary>
        public GameObject[] GetRootGameObjects()
        {
            // Every Scene value, a default one included, reads the same root list, whereas Unity
            // throws for an invalid scene such as default(Scene).
            return Host.roots.Select(t => t.gameObject).Where(go => !go.dontDestroy).ToArray();
        }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene();
        }
    }
}
