// Engine stand-in (not Unity): objects, components and the frame loop that a scene would run.
// Only the members the project's scripts call; Awake, Start, Update, coroutines and OnDestroy run
// in the order Unity runs them. Engine is the stand-in's own entry: the host runs frames with it.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal bool keepOnLoad;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;

        /// <summary>
        /// Marks the GameObject of any object, whether it is a child or not. Unity's
        /// DontDestroyOnLoad only works for root GameObjects.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            if (target == null) throw new System.ArgumentNullException(nameof(target), "The Object you want to keep is null");
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.keepOnLoad = true;
        }

        /// <summary>
        /// Destruction here happens at once: children, components and OnDestroy go immediately, and
        /// the object compares equal to null right after the call. Unity's Destroy waits until
        /// after the current Update loop to destroy the object.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) Destroy(child.gameObject);
                foreach (var c in go.components.ToArray()) Destroy(c);
                go.transform.SetParent(null);
                Engine.objects.Remove(go);
                go.destroyed = true;
                return;
            }
            var comp = (Component)obj;
            if (comp is MonoBehaviour mb)
            {
                if (mb.awoken) Engine.Call(mb, "OnDestroy");
                Engine.behaviours.Remove(mb);
            }
            comp.gameObject.components.Remove(comp);
            comp.destroyed = true;
        }
    }

    public class ScriptableObject : Object { }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(System.Type type)
        {
            var comp = (Component)System.Activator.CreateInstance(type, true);
            comp.gameObject = this;
            components.Add(comp);
            Engine.FillSerializable(comp, 0);
            comp.OnAdded();
            if (comp is MonoBehaviour mb)
            {
                Engine.behaviours.Add(mb);
                if (activeInHierarchy) Engine.Awake(mb);
            }
            return comp;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Only waking is modelled. Activating or deactivating sends no OnEnable or OnDisable, as
        /// Unity would, and changing the enabled flag sends none either.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (activeInHierarchy) Engine.AwakeTree(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        // Stand-in hook: a control added without a prefab builds the children of Unity's default control.
        internal protected virtual void OnAdded() { }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];

        // A path such as "a/b" walks down the hierarchy, as Unity's Find does.
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (var part in path.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.name == part);
                if (current == null) return null;
            }
            return current;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal int startFrame;
        internal bool done;

        // Runs until the next yield that waits; a yielded IEnumerator runs nested at once.
        internal void Step()
        {
            // Any yielded value other than an IEnumerator, null or a wait object alike, pauses for
            // exactly one frame. In Unity a wait object such as WaitForSeconds decides how long
            // the coroutine sleeps.
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                if (!top.MoveNext()) { stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                return;
            }
            done = true;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// This starts even on an inactive GameObject, where Unity refuses to start the coroutine
        /// and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, startFrame = Time.frameCount };
            co.stack.Push(routine);
            Engine.Run(co);
            if (!co.done) Engine.coroutines.Add(co);
            return co;
        }
    }

    /// <summary>
    /// The stand-in's player loop: the host calls Frame (or Frames) where Unity would run frames.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        public static void Frame()
        {
            Time.frameCount++;
            foreach (var b in behaviours.ToArray())
            {
                if (b.destroyed || b.started || !b.awoken || !b.isActiveAndEnabled) continue;
                b.started = true;
                if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
            }
            foreach (var b in behaviours.ToArray())
            {
                if (!b.destroyed && b.started && b.isActiveAndEnabled) Call(b, "Update");
            }
            foreach (var co in coroutines.ToArray())
            {
                // Only a destroyed owner ends a coroutine here. In Unity, deactivating the owner's
                // GameObject also stops its coroutines.
                if (co.owner.destroyed) co.done = true;
                else if (co.startFrame < Time.frameCount) Run(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        /// <summary>Destroys every object, as closing the player would (tests start from an empty scene).</summary>
        public static void Reset()
        {
            foreach (var go in objects.Where(o => o.transform.parent == null).ToArray()) Object.Destroy(go);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
        }

        internal static void Run(Coroutine co)
        {
            try { co.Step(); }
            catch (System.Exception e) { co.done = true; Debug.LogError(e); }
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake");
        }

        internal static void AwakeTree(GameObject go)
        {
            foreach (var mb in go.GetComponents<MonoBehaviour>()) Awake(mb);
            foreach (var child in go.transform.children.ToArray()) if (child.gameObject.activeSelf) AwakeTree(child.gameObject);
        }

        // Calls a message method (Awake, Start, ...) of any visibility, as Unity does; an exception is logged.
        internal static object Call(MonoBehaviour target, string message)
        {
            for (var t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                if (method == null) continue;
                try { return method.Invoke(target, null); }
                catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
            }
            return null;
        }

        // Unity's serializer gives every serialized field of a plain [Serializable] class or list type
        // an instance, so such fields are never null on an added component.
        internal static void FillSerializable(object target, int depth)
        {
            if (depth > 7) return;
            for (var t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Fields marked NonSerialized are filled too, and arrays stay null. Unity's
                    // serializer skips the former and gives serialized arrays an empty instance.
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    var ft = f.FieldType;
                    bool list = ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>);
                    bool plain = ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(System.SerializableAttribute), false)
                                 && ft.GetConstructor(System.Type.EmptyTypes) != null;
                    if (f.GetValue(target) != null || !(list || plain)) continue;
                    var value = System.Activator.CreateInstance(ft);
                    f.SetValue(target, value);
                    if (plain) FillSerializable(value, depth + 1);
                }
            }
        }
    }

    [System.AttributeUsage(System.AttributeTargets.All)]
    public class SerializeField : System.Attribute { }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class HideInInspector : System.Attribute { }

    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class AddComponentMenu : System.Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
