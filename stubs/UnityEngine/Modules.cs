// Stand-in for the rest of UnityEngine that the game's scripts call: application, time, input, screen,
// PlayerPrefs, GUI, rendering objects, camera, physics, audio, particles and network. Plain: nothing is
// drawn, nothing collides by itself and no socket opens; each effect a device would show prints a line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, Android }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; } = string.Empty;
        public static bool isEditor { get; internal set; }
        public static bool isWebPlayer { get { return false; } }
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;
        public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>The load happens at the end of the frame.</summary>
        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= Engine.scenes.Count) Debug.Log("Level " + index + " couldn't be loaded: it is not in the build list");
            else Engine.pendingLoad = index;
        }
        /// <summary>
        /// A name not in the list gives index -1, so the logged message names level -1 rather than
        /// the name.
        /// </summary>
        public static void LoadLevel(string name) { LoadLevel(Engine.scenes.FindIndex(s => s.name == name)); }
        public static void Quit()
        {
            Host.Print("[quit]");
            Host.QuitRequested = true;
        }
        public static void OpenURL(string url) { Host.Print("[url] " + url); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 with no setter, unlike Unity, where the fixed step can be changed.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 480;
        public static int height { get; internal set; } = 800;
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Stand-in device"; } }
    }

    public enum iPhoneGeneration { Unknown, iPhone3G, iPhone3GS }
    public static class iPhoneSettings
    {
        public static iPhoneGeneration generation { get { return iPhoneGeneration.Unknown; } }
    }
    public static class iPhoneKeyboard
    {
        public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Print("[log] " + message); }
    }

    /// <summary>In memory for the run.</summary>
    public static class PlayerPrefs
    {
        internal static readonly SortedDictionary<string, int> prefs = new SortedDictionary<string, int>(StringComparer.Ordinal);
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return prefs.TryGetValue(key, out int v) ? v : defaultValue; }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        /// <summary>
        /// Empty: nothing reaches storage, so values are lost when the run ends, unlike Unity,
        /// which writes them to the device.
        /// </summary>
        public static void Save() { }
        /// <summary>KEY=VALUE, sorted by key (the host's view).</summary>
        public static IEnumerable<string> Dump() { return prefs.Select(p => p.Key + "=" + p.Value); }
    }

    /// <summary>
    /// Members take their declaration order as values (Backspace is 1, A is 16), not Unity's codes
    /// such as 8 for Backspace and 97 for A, so casts to or from int differ.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow
    }

    public struct Touch
    {
        /// <summary>
        /// Carries only position; Unity's Touch also has fingerId, phase and deltaPosition.
        /// </summary>
        public Vector2 position;
    }

    /// <summary>Set by the host. A held press is also touch 0; mousePosition has y from the bottom.</summary>
    public static class Input
    {
        internal static bool held, down, up;
        internal static Vector2 pointer;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return pointer; } }
        public static Vector3 acceleration { get; internal set; }
        public static int touchCount { get { return held ? 1 : 0; } }
        public static Touch[] touches { get { return held ? new[] { new Touch { position = pointer } } : new Touch[0]; } }
        /// <summary>
        /// Only button 0 is simulated; every other button index reads false.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        internal static void Press(float x, float y)
        {
            pointer = new Vector2(x, y);
            held = down = true;
        }
        internal static void ReleasePointer()
        {
            if (!held) return;
            held = false;
            up = true;
        }
        internal static void EndFrame()
        {
            down = up = false;
            keysDown.Clear();
        }
        internal static void Clear()
        {
            EndFrame();
            held = false;
            keys.Clear();
            pointer = new Vector2(0, 0);
            acceleration = Vector3.zero;
        }
    }

    public enum TextAnchor { UpperLeft, MiddleCenter }

    public class GUIStyleState
    {
        public Texture2D background;
    }
    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState();
        public TextAnchor alignment;
        public Font font;
    }
    public class GUISkin
    {
        public GUIStyle button = new GUIStyle(), label = new GUIStyle();
    }

    /// <summary>Records what is drawn in the frame's draw list; a button is true when this frame's click is released inside it.</summary>
    public static class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();
        public static Color contentColor { get; set; } = Color.white;

        public static void DrawTexture(Rect position, Texture image)
        {
            Host.Drawn.Add(new DrawCall { Kind = "texture", Rect = position, Texture = image });
        }
        public static void Label(Rect position, string text)
        {
            Host.Drawn.Add(new DrawCall { Kind = "label", Rect = position, Text = text });
        }
        public static bool Button(Rect position, Texture image)
        {
            Host.Drawn.Add(new DrawCall { Kind = "button", Rect = position, Texture = image });
            // True whenever the release lands inside, even if the press began elsewhere; Unity
            // also needs the press to start on the button.
            return Input.up && position.Contains(new Vector3(Input.pointer.x, Screen.height - Input.pointer.y));
        }
        public static bool Button(Rect position, string text)
        {
            bool clicked = Button(position, (Texture)null);
            Host.Drawn[Host.Drawn.Count - 1].Text = text;
            return clicked;
        }
    }

    public class Texture : Object
    {
        public int width { get; set; } = 1;
        public int height { get; set; } = 1;
    }
    public class Texture2D : Texture
    {
        private Color[] mPixels;
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            mPixels = Enumerable.Repeat(Color.white, width * height).ToArray();
        }
        public void SetPixel(int x, int y, Color color) { mPixels[y * width + x] = color; }
        public Color GetPixel(int x, int y) { return mPixels[y * width + x]; }
        public void SetPixels(Color[] colors) { mPixels = (Color[])colors.Clone(); }
        public void Apply() { }
    }
    public class Font : Object { }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> mColors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Vector2> mScales = new Dictionary<string, Vector2>();
        public Texture mainTexture { get; set; }
        public void SetColor(string property, Color color) { mColors[property] = color; }
        public Color GetColor(string property) { return mColors.TryGetValue(property, out Color c) ? c : Color.white; }
        public void SetTextureScale(string property, Vector2 scale) { mScales[property] = scale; }
        public Vector2 GetTextureScale(string property) { return mScales.TryGetValue(property, out Vector2 s) ? s : new Vector2(1, 1); }
    }

    public class Renderer : Component
    {
        private Material mMaterial;
        public bool enabled { get; set; } = true;
        public Material material
        {
            // The material made on first read keeps the renderer's name, where Unity names its
            // per-renderer copy with " (Instance)" appended.
            get { return mMaterial ?? (mMaterial = new Material { name = name }); }
            set { mMaterial = value; }
        }
    }
    public class MeshRenderer : Renderer { }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0, 0, 1, 1);

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return Engine.Active().Where(g => g.tag == "MainCamera").Select(g => g.camera).FirstOrDefault(c => c != null && c.enabled); }
        }
        public float aspect { get { return Screen.width * rect.width / (Screen.height * rect.height); } }
        public void Render() { Host.Rendered.Add(name); }

        /// <summary>Orthographic: the viewport's centre is the camera's position.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // The camera's rotation plays no part, unlike Unity, so a rotated camera still maps x
            // and y along the world axes.
            float nx = (p.x - rect.x * Screen.width) / (rect.width * Screen.width), ny = (p.y - rect.y * Screen.height) / (rect.height * Screen.height);
            Vector3 c = transform.position;
            return new Vector3(c.x + (nx * 2f - 1f) * orthographicSize * aspect, c.y + (ny * 2f - 1f) * orthographicSize, c.z + p.z);
        }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        /// <summary>Colliders whose bounds (position ± scale / 2) meet the sphere.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Engine.ActiveComponents<Collider>().Where(c =>
            {
                // Only position and localScale count: a parent's scale, the object's rotation and
                // the collider's own size and shape, which Unity uses, are ignored.
                Vector3 p = c.transform.position, h = c.transform.localScale / 2f;
                float dx = Math.Max(Math.Abs(position.x - p.x) - Math.Abs(h.x), 0f);
                float dy = Math.Max(Math.Abs(position.y - p.y) - Math.Abs(h.y), 0f);
                float dz = Math.Max(Math.Abs(position.z - p.z) - Math.Abs(h.z), 0f);
                return dx * dx + dy * dy + dz * dz <= radius * radius;
            }).ToArray();
        }
    }

    public sealed class Rigidbody : Component
    {
        private Vector3 mForce;
        private bool mSleeping;
        public float mass { get; set; } = 1f;
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;

        /// <summary>
        /// Adding force does not wake a sleeping body as it does in Unity; the force waits, and
        /// Step applies all of it in the first step after WakeUp.
        /// </summary>
        public void AddRelativeForce(Vector3 force) { mForce += transform.rotation * force; }
        public void AddRelativeForce(float x, float y, float z) { AddRelativeForce(new Vector3(x, y, z)); }
        public void Sleep() { mSleeping = true; }
        public void WakeUp() { mSleeping = false; }

        internal void Step(float dt)
        {
            if (mSleeping) return;
            velocity += ((useGravity ? Physics.gravity : Vector3.zero) + mForce / mass) * dt;
            transform.position += velocity * dt;
            mForce = Vector3.zero;
        }
    }

    public class Collider : Component { }

    public sealed class Collision
    {
        internal Collision(Collider collider, Vector3 impact)
        {
            this.collider = collider;
            impactForceSum = impact;
        }
        public Collider collider { get; }
        public Vector3 impactForceSum { get; }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    /// <summary>Play keeps isPlaying for the clip's length of game time (loop keeps it); PlayOneShot does not.</summary>
    public sealed class AudioSource : Behaviour
    {
        private float mRemaining;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip == null) return;
            Host.Print("[sound] " + clip.name);
            isPlaying = true;
            mRemaining = clip.length;
        }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1f); }
        /// <summary>
        /// volumeScale is ignored; only the clip's name is printed.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            if (oneShot != null) Host.Print("[sound] " + oneShot.name);
        }

        internal void Tick(float dt)
        {
            if (!isPlaying || (mRemaining -= dt) > 0f) return;
            if (loop && clip != null) mRemaining += clip.length;
            else isPlaying = false;
        }
    }

    public sealed class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
        public float minEmission { get; set; }
        public float maxEmission { get; set; }
        public float minEnergy { get; set; }
        public float maxEnergy { get; set; }
        public Vector3 localVelocity { get; set; }
        /// <summary>Bursts emitted by Emit (no particles are simulated).</summary>
        public int particleCount { get; private set; }
        public void Emit() { particleCount++; }
    }

    public sealed class GUIText : Behaviour
    {
        public string text { get; set; } = string.Empty;
    }
    public sealed class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
    }

    public enum NetworkPeerType { Disconnected, Server }

    public struct NetworkPlayer
    {
        public string ipAddress { get; internal set; }
        public int port { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RPC : Attribute { }

    /// <summary>No socket: InitializeServer only sets peerType and player.</summary>
    public static class Network
    {
        public static NetworkPeerType peerType { get; private set; }
        public static NetworkPlayer player { get; private set; }

        /// <summary>
        /// useNat is ignored and connections is only printed; the address is always 127.0.0.1.
        /// </summary>
        public static void InitializeServer(int connections, int listenPort, bool useNat)
        {
            peerType = NetworkPeerType.Server;
            player = new NetworkPlayer { ipAddress = "127.0.0.1", port = listenPort };
            Host.Print("[network] server on port " + listenPort + " for " + connections + " connections");
        }
        /// <summary>
        /// timeout is ignored; the reset is immediate.
        /// </summary>
        public static void Disconnect(int timeout)
        {
            Reset();
            Host.Print("[network] disconnected");
        }
        public static void RemoveRPCs(NetworkPlayer target, int group) { Host.Print("[network] RPCs of a player removed"); }
        internal static void Reset()
        {
            peerType = NetworkPeerType.Disconnected;
            player = new NetworkPlayer { ipAddress = "127.0.0.1", port = 0 };
        }
    }
}
