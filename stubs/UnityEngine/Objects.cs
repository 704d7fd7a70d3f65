// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, behaviours and
// transforms. Plain: no rendering and no physics; Engine.cs runs the life cycle. See README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        int id = ++lastId;
        string myName;
        internal bool destroyed;

        public virtual string name { get => myName; set => myName = value; }

        public int GetInstanceID() => id;

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => id;

        static bool Alive(Object o) => !(o is null) && !o.destroyed;

        // As in the engine, a destroyed object compares equal to null and is false as a bool.
        public static implicit operator bool(Object o) => Alive(o);

        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;

        public static bool operator !=(Object a, Object b) => !(a == b);

        internal Object Copy()
        {
            var copy = (Object)MemberwiseClone();
            copy.id = ++lastId;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (!Alive(obj))
                return;
            if (obj is GameObject go)
                go.DestroyTree();
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                Engine.Kill(c);
            }
            obj.destroyed = true;
        }

        /// <summary>
        /// The stand-in's Destroy already takes effect at once.
        /// </summary>
        public static void DestroyImmediate(Object obj) => Destroy(obj);

        /// <summary>
        /// Unity also clones a component passed here and returns the copy's matching component.
        /// This stub casts the original to GameObject, so any other kind of original ends in a
        /// NullReferenceException.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = (original as GameObject).CopyTree(null);
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake();
            return copy as T;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((target as GameObject) ?? (target as Component).gameObject).kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;
        public string tag = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            scene.Add(this);
            transform = (Transform)Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                Attach((Component)Activator.CreateInstance(type));
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal bool Kept => transform.parent == null ? kept : transform.parent.gameObject.Kept;

        /// <summary>
        /// Unity's GameObject.Find also accepts a hierarchy path such as parent/child. This stub
        /// only matches a whole name, taking the first active object in the order objects were
        /// added to the scene list.
        /// </summary>
        public static GameObject Find(string name) => scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Engine.Wake();
        }

        public bool CompareTag(string tag) => this.tag == tag;

        Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = (T)Attach(new T());
            Engine.Wake();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

        public T[] GetComponentsInChildren<T>() => !activeInHierarchy ? new T[0] :
            components.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();

        /// <summary>
        /// Calls the named method on every behaviour of this object, with the value when the
        /// method takes one.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                received |= Engine.Call(b, methodName, value);
            if (!received)
                Console.WriteLine("SendMessage " + methodName + " has no receiver!");
        }

        internal void DestroyTree()
        {
            foreach (Transform child in transform.children.ToList())
                child.gameObject.DestroyTree();
            transform.parent?.children.Remove(transform);
            scene.Remove(this);
            destroyed = true;
            foreach (Component c in components)
                Engine.Kill(c);
        }

        internal GameObject CopyTree(Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, active = active };
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components.Where(c => !(c is Transform)))
            {
                var clone = (Component)c.Copy();
                if (clone is MonoBehaviour b)
                    b.awoken = b.started = b.live = false;
                copy.Attach(clone);
            }
            foreach (Transform child in transform.children)
                child.gameObject.CopyTree(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Start(this, routine);

        public Coroutine StartCoroutine(string methodName) => Engine.Start(this, (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null), methodName);

        public void StopCoroutine(IEnumerator routine) => Engine.Stop(this, routine);

        /// <summary>
        /// Stops the coroutines that StartCoroutine(methodName) started.
        /// </summary>
        public void StopCoroutine(string methodName) => Engine.Stop(this, null, methodName);

        public void StopAllCoroutines() => Engine.Stop(this, null);

        public static void print(object message) => Console.WriteLine(message);
    }

    public class Transform : Component
    {
        Transform myParent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => myParent; set => SetParent(value); }

        /// <summary>
        /// Keeps the world position and rotation unless told otherwise, as the engine does.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            myParent?.children.Remove(this);
            myParent = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
            }
        }

        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            // Unlike Unity, neither accessor applies the parents' scale. Here a child's world
            // position is its parent's position plus the rotated local offset, with localScale
            // stored but left out.
            get => myParent is null ? localPosition : myParent.position + myParent.rotation * localPosition;
            set => localPosition = myParent is null ? value : Quaternion.Inverse(myParent.rotation) * (value - myParent.position);
        }

        public Quaternion rotation
        {
            get => myParent is null ? localRotation : myParent.rotation * localRotation;
            set => localRotation = myParent is null ? value : Quaternion.Inverse(myParent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 up => rotation * Vector3.up;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
