// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and
// Transform. Unity 3 semantics: each GameObject has its own active flag (a parent does not switch its
// children), Destroy takes effect at the end of the frame, and a destroyed object compares equal to null.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string mName = string.Empty;
        internal bool destroyed;

        public virtual string name { get { return mName; } set { mName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && this == null; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, position, rotation);
        }
        public static void Destroy(Object obj) { if (!(obj is null) && !obj.destroyed) Engine.pendingDestroy.Add(obj); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
            if (g != null) g.keep = true;
        }
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject g in Engine.Active())
            {
                if (type.IsInstanceOfType(g)) found.Add(g);
                found.AddRange(g.components.Where(type.IsInstanceOfType));
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true, keep, prefab;
        private readonly Transform mTransform;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            mTransform = new Transform { gameObject = this };
            components.Add(mTransform);
            if (register) Engine.objects.Add(this);
        }

        public Transform transform { get { return mTransform; } }

        /// <summary>This object's own flag: OnEnable / OnDisable (and a first Awake) follow a change.</summary>
        public bool active
        {
            get { return activeSelf; }
            set
            {
                if (activeSelf == value) return;
                activeSelf = value;
                Engine.ActiveChanged(this);
            }
        }
        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform.children.ToList()) child.gameObject.SetActiveRecursively(state);
        }

        public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() where T : Component { return components.OfType<T>().Where(c => !c.destroyed).ToArray(); }
        public T GetComponentInChildren<T>() where T : Component { return transform.GetComponentInChildren<T>(); }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

        /// <summary>
        /// When no receiver is found, this stub writes the message through Debug.Log, whereas Unity
        /// reports an error.
        /// </summary>
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                received |= Engine.Call(b, methodName);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.Log("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }

        /// <summary>
        /// The whole name is compared here, whereas Unity reads a name containing '/' as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) { return Engine.Active().FirstOrDefault(g => g.name == name); }
        /// <summary>
        /// A tag that is not defined just finds nothing here, whereas Unity throws for an undefined
        /// tag. FindGameObjectsWithTag behaves the same way.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.Active().FirstOrDefault(g => g.tag == tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Active().Where(g => g.tag == tag).ToArray(); }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, started;

        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }

        public Renderer renderer { get { return owner.renderer; } }
        public AudioSource audio { get { return owner.audio; } }
        public Rigidbody rigidbody { get { return owner.rigidbody; } }
        public Collider collider { get { return owner.collider; } }
        public Camera camera { get { return owner.camera; } }
        public ParticleEmitter particleEmitter { get { return owner.particleEmitter; } }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour b && b.awoken && owner.activeSelf && Engine.IsLive(owner))
                    Engine.Call(b, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Calls the method by name after the given seconds of game time.</summary>
        public void Invoke(string methodName, float time) { Engine.Schedule(this, methodName, Time.time + time); }
    }

    public sealed class Transform : Component
    {
        private Transform mParent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>
        /// Both accessors ignore the parent's scale, whereas Unity also scales localPosition by it
        /// when converting between local and world space.
        /// </summary>
        public Vector3 position
        {
            get { return mParent == null ? localPosition : mParent.position + mParent.rotation * localPosition; }
            set { localPosition = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * (value - mParent.position); }
        }
        public Quaternion rotation
        {
            get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
            set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }
        /// <summary>Keeps the world position and rotation, as the engine does.</summary>
        public Transform parent
        {
            get { return mParent; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                SetParentRaw(value);
                position = p;
                rotation = r;
            }
        }
        internal void SetParentRaw(Transform value)
        {
            mParent?.children.Remove(this);
            mParent = value;
            value?.children.Add(this);
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }

        public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
        public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }

        internal IEnumerable<Transform> Tree() { return new[] { this }.Concat(children.ToList().SelectMany(c => c.Tree())); }

        public new T GetComponentInChildren<T>() where T : Component
        {
            return Tree().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return Tree().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<T>()).Where(c => c != null).ToArray();
        }
    }
}
