// Stand-in for the engine's player loop and scene loading, plus Host: the few members that the host
// program (the example) and the tests call to drive it: scenes, frames, input, contacts and output.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(Collider player, Collider other)> contacts = new List<(Collider, Collider)>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static bool building;
        internal static int pendingLoad = -1;
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static bool IsLive(GameObject g) { return !g.destroyed && !g.prefab; }
        internal static IEnumerable<GameObject> Active() { return objects.Where(g => g.activeSelf && IsLive(g)).ToList(); }
        internal static IEnumerable<T> ActiveComponents<T>() where T : Component
        {
            return Active().SelectMany(g => g.components.OfType<T>()).ToList();
        }

        internal static Component AddComponent(GameObject g, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = g;
            if (c is MonoBehaviour) SerializedDefaults(c);
            g.components.Add(c);
            if (IsLive(g) && !building && g.activeSelf) Wake(c);
            return c;
        }

        /// <summary>A saved scene holds empty arrays and strings where the inspector was left empty.</summary>
        private static void SerializedDefaults(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType == typeof(string)) f.SetValue(c, string.Empty);
            }
        }

        internal static void Wake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            if (!(c is MonoBehaviour b)) return;
            Call(b, "Awake");
            if (b.isEnabled && b.owner.activeSelf && !b.destroyed) Call(b, "OnEnable");
        }

        internal static void ActiveChanged(GameObject g)
        {
            if (!IsLive(g) || building) return;
            foreach (Component c in g.components.ToList())
            {
                if (!g.activeSelf) { if (c is MonoBehaviour b && b.awoken && b.isEnabled) Call(b, "OnDisable"); }
                else if (!c.awoken) Wake(c);
                else if (c is MonoBehaviour b && b.isEnabled) Call(b, "OnEnable");
            }
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            List<GameObject> tree = copy.transform.Tree().Select(t => t.gameObject).ToList();
            objects.AddRange(tree);
            if (!building)
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToList())
                        if (g.activeSelf) Wake(c);
            return original is GameObject ? copy : map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name, false) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            g.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParentRaw(g.transform);
            return g;
        }

        /// <summary>
        /// Fields are copied one for one (the engine's own and the scripts' public, serialized ones); references
        /// into the copied tree point at the copies.
        /// </summary>
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).isEnabled = b.isEnabled;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out Object copied)) value = copied;
                    // Only public fields of scripts are copied here. Unity's Instantiate instead
                    // copies serialized fields, so a private [SerializeField] field keeps its
                    // default in this stub, and a public [NonSerialized] field is copied.
                    if (!f.IsInitOnly && (f.IsPublic || t.Assembly == typeof(Object).Assembly)) f.SetValue(to, value);
                }
            }
        }

        internal static void DestroyNow(Object o)
        {
            // Destroying a Transform is silently ignored here; Unity refuses it with an error.
            if (o is null || o.destroyed || o is Transform) return;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in g.components.ToList()) Finish(c);
                objects.Remove(g);
                g.transform.SetParentRaw(null);
            }
            else if (o is Component c)
            {
                Finish(c);
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        private static void Finish(Component c)
        {
            if (c is MonoBehaviour b && b.awoken && IsLive(b.owner) && !b.destroyed)
            {
                if (b.isEnabled && b.owner.activeSelf) Call(b, "OnDisable");
                Call(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        internal static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                List<Object> batch = pendingDestroy.ToList();
                pendingDestroy.Clear();
                batch.ForEach(DestroyNow);
            }
        }

        internal static void Schedule(MonoBehaviour target, string method, float time) { invokes.Add((target, method, time)); }

        /// <summary>A message is found by name on the class and its base classes, public or not.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (methods.TryGetValue((type, name, argCount), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo[] candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name).ToArray();
                found = candidates.FirstOrDefault(m => m.GetParameters().Length == argCount) ?? candidates.FirstOrDefault();
            }
            return methods[(type, name, argCount)] = found;
        }

        /// <summary>Calls a message if the behaviour has it; an exception is reported and the frame goes on.</summary>
        internal static bool Call(MonoBehaviour b, string name, params object[] args) { return Call(b, name, args, out _); }
        internal static bool Call(MonoBehaviour b, string name, object[] args, out object result)
        {
            result = null;
            MethodInfo m = FindMethod(b.GetType(), name, args.Length);
            if (m == null) return false;
            object[] actual = m.GetParameters()
                .Select((p, i) => i < args.Length ? args[i] : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null)
                .ToArray();
            try
            {
                result = m.Invoke(m.IsStatic ? null : b, actual);
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException;
                MethodBase at = new StackTrace(inner).GetFrames().Select(f => f.GetMethod())
                    .FirstOrDefault(m => m?.DeclaringType != null && m.DeclaringType.Assembly != typeof(object).Assembly);
                Host.Print("[exception] " + inner.GetType().Name + ": " + inner.Message + " (" + b.GetType().Name + "." + name
                    + (at == null ? "" : ", at " + at.DeclaringType?.Name + "." + at.Name) + ")");
            }
            return true;
        }

        /// <summary>Sends one of the loop's own messages to every enabled, started behaviour of an active object.</summary>
        internal static void Message(string name)
        {
            foreach (MonoBehaviour b in ActiveComponents<MonoBehaviour>())
                if (b.owner.activeSelf && b.isEnabled && !b.destroyed && b.awoken && b.started) Call(b, name);
        }
        internal static void Message(GameObject g, string name, params object[] args)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                if (g.activeSelf && b.isEnabled && !b.destroyed && b.awoken) Call(b, name, args);
        }

        /// <summary>Time.time is the game time at the start of the frame; it grows by deltaTime after it.</summary>
        internal static void Frame()
        {
            Time.frameCount++;
            // deltaTime is always fixedDeltaTime times timeScale. In Unity it is the measured time
            // since the last frame.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            foreach (MonoBehaviour b in ActiveComponents<MonoBehaviour>())
            {
                if (b.started || !b.isEnabled || !b.awoken || !b.owner.activeSelf || b.destroyed) continue;
                b.started = true;
                Call(b, "Start");
            }
            foreach (var due in invokes.Where(i => i.time <= Time.time + 0.0001f).ToList())
            {
                invokes.Remove(due);
                if (!due.target.destroyed && IsLive(due.target.owner)) Call(due.target, due.method);
            }
            if (Time.timeScale > 0f)
            {
                // Exactly one FixedUpdate and one physics step run per frame while timeScale is
                // above zero. Unity runs as many fixed steps as the elapsed time needs, which may
                // be none or several.
                Message("FixedUpdate");
                foreach (Rigidbody body in ActiveComponents<Rigidbody>()) body.Step(Time.fixedDeltaTime);
                // Trigger stays come only from contacts registered by Host.Enter; no collider
                // overlap is ever computed, unlike Unity's physics.
                foreach (var c in contacts.ToList())
                {
                    if (!Touching(c)) continue;
                    Message(c.player.gameObject, "OnTriggerStay", c.other);
                    Message(c.other.gameObject, "OnTriggerStay", c.player);
                }
            }
            foreach (AudioSource source in ActiveComponents<AudioSource>()) source.Tick(Time.deltaTime);
            Message("Update");
            Host.Drawn.Clear();
            Message("OnGUI");
            Host.Rendered.Clear();
            // Nothing is drawn: each enabled camera only has its name recorded in Host.Rendered
            // before OnPostRender is sent to its object.
            foreach (Camera cam in ActiveComponents<Camera>().Where(c => c.enabled))
            {
                Host.Rendered.Add(cam.name);
                Message(cam.gameObject, "OnPostRender");
            }
            Input.EndFrame();
            Time.time += Time.deltaTime;
            FlushDestroys();
            if (pendingLoad >= 0) Load();
        }

        internal static bool Touching((Collider player, Collider other) c)
        {
            return !c.player.destroyed && !c.other.destroyed && c.player.gameObject.activeSelf && c.other.gameObject.activeSelf
                && IsLive(c.player.gameObject) && IsLive(c.other.gameObject);
        }

        /// <summary>Unloads all but the kept objects, builds the scene, then Awake, OnEnable and OnLevelWasLoaded.</summary>
        internal static void Load()
        {
            int index = pendingLoad;
            pendingLoad = -1;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
            contacts.RemoveAll(c => c.player.destroyed || c.other.destroyed);
            Application.loadedLevel = index;
            Application.loadedLevelName = scenes[index].name;
            int first = objects.Count;
            building = true;
            try { scenes[index].build(); }
            finally { building = false; }
            Host.Print("[scene] " + scenes[index].name);
            foreach (GameObject g in objects.Skip(first).ToList())
                foreach (Component c in g.components.ToList())
                    if (g.activeSelf && IsLive(g)) Wake(c);
            foreach (GameObject g in Active()) Message(g, "OnLevelWasLoaded", index);
            FlushDestroys();
        }
    }

    /// <summary>One entry of the frame's GUI draw list.</summary>
    public sealed class DrawCall
    {
        public string Kind, Text;
        public Rect Rect;
        public Texture Texture;
        public override string ToString()
        {
            if (Kind == "label") return "label \"" + Text.Replace("\n", "\\n") + "\" " + Rect;
            if (Kind == "texture") return "texture " + (Texture == null ? "null" : Texture.name == "" ? "unnamed" : Texture.name) + " " + Rect;
            return "button " + Rect;
        }
    }

    /// <summary>What the host program does: the build list, frames, input, contacts, and what a device would show.</summary>
    public static class Host
    {
        public static readonly List<string> Lines = new List<string>();
        public static readonly List<DrawCall> Drawn = new List<DrawCall>();
        public static readonly List<string> Rendered = new List<string>();
        public static bool QuitRequested { get; internal set; }

        public static void Print(string line)
        {
            Lines.Add(line);
            Console.WriteLine(line);
        }

        /// <summary>Clears everything the engine holds and sets the device up afresh.</summary>
        public static void Reset(int width, int height, bool editor, bool offline)
        {
            Engine.objects.Clear();
            Engine.pendingDestroy.Clear();
            Engine.invokes.Clear();
            Engine.contacts.Clear();
            Engine.scenes.Clear();
            Engine.pendingLoad = -1;
            Lines.Clear();
            Drawn.Clear();
            Rendered.Clear();
            QuitRequested = false;
            PlayerPrefs.prefs.Clear();
            Input.Clear();
            Time.time = Time.deltaTime = 0f;
            Time.timeScale = 1f;
            Time.frameCount = 0;
            Physics.gravity = new Vector3(0, -9.81f, 0);
            // Random is seeded with 1 on every reset, so runs repeat exactly. Unity seeds it
            // differently each run.
            Random.rng = new System.Random(1);
            GUI.skin = new GUISkin();
            GUI.contentColor = Color.white;
            Network.Reset();
            Screen.width = width;
            Screen.height = height;
            Application.isEditor = editor;
            Application.platform = editor ? RuntimePlatform.WindowsEditor : RuntimePlatform.Android;
            Application.internetReachability = offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.loadedLevel = -1;
            Application.loadedLevelName = string.Empty;
        }

        public static void AddScene(string name, Action build) { Engine.scenes.Add((name, build)); }
        public static IEnumerable<string> SceneNames { get { return Engine.scenes.Select(s => s.name); } }

        /// <summary>Loads a scene at once, as pressing Play on it does.</summary>
        public static void Load(string name)
        {
            Application.LoadLevel(name);
            if (Engine.pendingLoad >= 0) Engine.Load();
        }

        public static void Frame(int count = 1)
        {
            for (int i = 0; i < count && !QuitRequested; i++) Engine.Frame();
        }

        /// <summary>Keeps a builder's object and its children out of the running scene, as a prefab.</summary>
        public static GameObject Prefab(GameObject g)
        {
            foreach (Transform t in g.transform.Tree())
            {
                t.gameObject.prefab = true;
                Engine.objects.Remove(t.gameObject);
            }
            return g;
        }

        /// <summary>Every object of the running scene, active or not.</summary>
        public static IEnumerable<GameObject> Objects { get { return Engine.objects.Where(Engine.IsLive).ToList(); } }

        public static void Press(float x, float y) { Input.Press(x, Screen.height - y); }
        public static void Move(float x, float y) { Input.pointer = new Vector2(x, Screen.height - y); }
        public static void Release() { Input.ReleasePointer(); }
        public static void KeyDown(KeyCode key) { Input.keys.Add(key); Input.keysDown.Add(key); }
        public static void KeyUp(KeyCode key) { Input.keys.Remove(key); }
        public static void Tilt(Vector3 acceleration) { Input.acceleration = acceleration; }

        private static Collider PlayerCollider()
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            return player == null ? null : player.collider;
        }

        /// <summary>The object tagged Player enters the trigger of other: both are told, then Stay each physics step.</summary>
        public static void Enter(GameObject other)
        {
            Collider player = PlayerCollider();
            if (player == null || other.collider == null) return;
            Engine.contacts.Add((player, other.collider));
            Engine.Message(other, "OnTriggerEnter", player);
            Engine.Message(player.gameObject, "OnTriggerEnter", other.collider);
        }
        public static void Leave(GameObject other)
        {
            Collider player = PlayerCollider();
            if (player == null || other.collider == null) return;
            Engine.contacts.RemoveAll(c => c.player == player && c.other == other.collider);
            Engine.Message(other, "OnTriggerExit", player);
            Engine.Message(player.gameObject, "OnTriggerExit", other.collider);
        }
        /// <summary>The Player and other collide with the given impact.</summary>
        public static void Hit(GameObject other, float force)
        {
            Collider player = PlayerCollider();
            if (player == null || other.collider == null) return;
            var impact = new Vector3(force, 0, 0);
            Engine.Message(other, "OnCollisionEnter", new Collision(player, impact));
            Engine.Message(player.gameObject, "OnCollisionEnter", new Collision(other.collider, impact));
        }

        /// <summary>OnDrawGizmos to every active object, as the editor's scene view does.</summary>
        public static void Gizmos()
        {
            foreach (GameObject g in Engine.Active()) Engine.Message(g, "OnDrawGizmos");
            Engine.FlushDestroys();
        }

        /// <summary>Calls a method of a behaviour by name with the given arguments, as a message or an RPC arrives; returns its result.</summary>
        public static object Send(MonoBehaviour target, string method, object[] args)
        {
            Engine.Call(target, method, args, out object result);
            return result;
        }
        public static MethodInfo FindMethod(Type type, string method, int argCount) { return Engine.FindMethod(type, method, argCount); }
    }
}
