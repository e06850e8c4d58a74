// A plain stand-in for the Unity engine, not Unity: objects, components, behaviours and their messages,
// only as far as the scripts in src/ and the host use them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Dead(a) && Dead(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        static bool Dead(Object o) => o is null || o.destroyed;
        internal Object Clone() => (Object)MemberwiseClone();
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destruction is immediate in this stub, unlike Unity, which destroys the object after the
        /// current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject g) Engine.Destroy(g);
            else if (obj is Component c && !c.destroyed)
            {
                if (c is Behaviour b && b.awoken && b.Live) b.Send("OnDisable");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        /// First component of type T on an object active in the hierarchy, in creation order.
        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        /// Copies a GameObject with its components and children; references into the original point at the copies.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var copy = ((GameObject)(Object)original).Copy(map);
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
                        else if (f.GetValue(c) is Object[] items && items.Any(i => i is not null && map.ContainsKey(i)))
                        {
                            var array = (Object[])items.Clone();
                            for (int i = 0; i < array.Length; i++)
                                if (array[i] is not null && map.TryGetValue(array[i], out var m)) array[i] = m;
                            f.SetValue(c, array);
                        }
                    }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake(copy);
            return (T)(Object)copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            components.Add(transform = new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            if (!value) Engine.Sleep(this);
            activeSelf = value;
            if (value) Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is Behaviour b)
            {
                Engine.behaviours.Add(b);
                if (activeInHierarchy) b.Wake();
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Tree().SelectMany(g => g.components).OfType<T>().ToArray();
        public bool CompareTag(string tag) => this.tag == tag;

        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);

        /// <summary>
        /// A message no script declares is silently ignored in this stub, unlike Unity, whose
        /// default options log an error when there is no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var b in components.OfType<Behaviour>().ToList()) b.Send(methodName, value);
        }

        /// This object, then its children depth first.
        internal IEnumerable<GameObject> Tree() =>
            new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.Tree()));

        internal GameObject Copy(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            foreach (var c in components.Skip(1))
            {
                var k = (Component)c.Clone();
                k.gameObject = copy;
                copy.components.Add(k);
                map[c] = k;
                if (k is Animator a) a.parameters = new Dictionary<string, float>(a.parameters);
                if (k is Behaviour b)
                {
                    b.awoken = b.started = false;
                    Engine.behaviours.Add(b);
                }
            }
            foreach (var child in transform.children.ToList()) child.gameObject.Copy(map).transform.parent = copy.transform;
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
    }

    public class Behaviour : Component
    {
        internal bool awoken, started;
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && !destroyed && gameObject.activeInHierarchy) Send(value ? "OnEnable" : "OnDisable");
            }
        }

        internal bool Live => !destroyed && isEnabled && gameObject.activeInHierarchy;

        /// Awake once, then OnEnable; held back while a scene is being built.
        internal void Wake()
        {
            if (Engine.loading) return;
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (Live) Send("OnEnable");
        }

        /// Calls a message the script declares, public or private; an exception is logged, as Unity's console does.
        internal void Send(string method, params object[] args)
        {
            // Unlike Unity, a message name is looked up only on the script's own type and its
            // public base types. A private method declared on a base class is not found.
            var m = Engine.Method(GetType(), method);
            if (m == null) return;
            try { m.Invoke(this, args); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            c.Step();
            if (!c.done) Engine.coroutines.Add(c);
            return c;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int frame;
        internal bool done;

        internal void Step()
        {
            try { done = !routine.MoveNext(); }
            catch (System.Exception e) { done = true; Debug.Log(e); }
            frame = Engine.frame;
            // Only WaitForSeconds delays in this stub. Any other yielded value, a nested coroutine
            // too, waits one frame, whereas Unity waits for a nested coroutine to finish.
            resumeAt = Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0f);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
