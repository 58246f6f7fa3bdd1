// Stand-in for the Unity engine's services and plain components: time, input, screen, application,
// log, preferences, resources, scenes, 2D physics, animation, audio and rendering data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1;
        public static float timeScale { get => scale; set => scale = value; }
        static float frameDelta;
        public static float deltaTime { get => Engine.inFixedUpdate ? (float)Engine.FixedStep : frameDelta; internal set => frameDelta = value; }
        public static float fixedDeltaTime => (float)Engine.FixedStep;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static Touch[] touches = new Touch[0];
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        /// <summary>The host's input: a key pressed for the coming frame, fingers on the screen.</summary>
        public static void PressKey(KeyCode key) => down.Add(key);
        public static void SetTouches(params Vector2[] positions) => touches = positions.Select(p => new Touch { position = p }).ToArray();
        internal static void EndFrame() => down.Clear();
        internal static void Clear() { down.Clear(); touches = new Touch[0]; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 here, unlike Unity, which reports the actual screen or window
        /// size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        public static int sleepTimeout { get; set; }
    }

    public enum SystemLanguage { Chinese = 6, English = 10, Korean = 23, ChineseSimplified = 40, ChineseTraditional = 41 }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;
        /// <summary>
        /// Always Android in this stub, whatever machine runs it.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string persistentDataPath { get; internal set; } = ".";
        internal static bool quitRequested;
        public static bool QuitRequested => quitRequested;
        /// <summary>
        /// Only logs the address; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        /// <summary>
        /// Logs and sets a flag for the host to read instead of closing the application as Unity
        /// does.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quitRequested = true;
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "device-" + Environment.MachineName;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Out.WriteLine(message);
        /// <summary>
        /// Empty: nothing is drawn, whereas Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    /// <summary>Kept in the file "prefs" in persistentDataPath, one "key, type, value" line each, written on each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, (string type, string value)> values = new Dictionary<string, (string, string)>();
        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs");

        internal static void Load()
        {
            values = new Dictionary<string, (string, string)>();
            if (!File.Exists(FilePath)) return;
            foreach (var line in File.ReadAllLines(FilePath))
            {
                var parts = line.Split('\t');
                if (parts.Length == 3) values[parts[0]] = (parts[1], parts[2]);
            }
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, values.Select(p => $"{p.Key}\t{p.Value.type}\t{p.Value.value}"));
        }

        /// <summary>Every saved preference, as the host's prefs command prints them.</summary>
        public static IEnumerable<string> Lines => values.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => $"{p.Key} = {p.Value.value}");

        /// <summary>
        /// Every set rewrites the whole file at once, whereas Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        static void Set(string key, string type, string value) { values[key] = (type, value); Save(); }
        static string Get(string key, string type) => values.TryGetValue(key, out var v) && v.type == type ? v.value : null;

        public static void SetInt(string key, int value) => Set(key, "int", value.ToString(CultureInfo.InvariantCulture));
        public static int GetInt(string key, int defaultValue = 0) => Get(key, "int") is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetString(string key, string value) => Set(key, "string", value);
        public static string GetString(string key, string defaultValue = "") => Get(key, "string") ?? defaultValue;
        public static void DeleteAll() { values.Clear(); Save(); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;path&gt;.* beside the game's assembly.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            // Any type other than TextAsset gives null here, even when the file exists; Unity
            // loads sprites, clips and other assets too.
            if (file == null || typeof(T) != typeof(TextAsset)) return null;
            return new TextAsset { name = path, text = File.ReadAllText(file) } as T;
        }
    }

    public class AsyncOperation
    {
        internal string sceneName;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    /// <summary>Mass 1, no gravity, no collision: each physics step moves and turns its Transform by its velocities.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>Degrees per second.</summary>
        public float angularVelocity;
        public Vector2 centerOfMass;
        public RigidbodyConstraints2D constraints;
        public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;
        public void AddTorque(float torque) => angularVelocity += torque * Time.fixedDeltaTime * Mathf.Rad2Deg;

        internal void Step(float dt)
        {
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) velocity.x = 0;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) velocity.y = 0;
            if ((constraints & RigidbodyConstraints2D.FreezeRotation) != 0) angularVelocity = 0;
            transform.position = transform.position + (Vector3)(velocity * dt);
            if (angularVelocity != 0) transform.rotation = Quaternion.AboutZ(transform.rotation.zDegrees + angularVelocity * dt);
        }
    }

    /// <summary>An axis-aligned box of size about its Transform's position plus offset.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = Vector2.one;
        public Vector2 offset;
    }

    public class Collision2D
    {
        public Collider2D collider { get; set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Vector2 normal;
        public float distance;
    }

    public static class Physics2D
    {
        /// <summary>The nearest hit on an active collider of those layers.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var best = new RaycastHit2D { distance = float.MaxValue };
            direction = direction.normalized;
            foreach (var c in Engine.FindAll<Collider2D>())
            {
                if (!c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                // The Transform's rotation is ignored, so a turned box is tested as if unturned,
                // unlike Unity's BoxCollider2D.
                Vector3 scale = c.transform.lossyScale;
                Vector2 center = (Vector2)c.transform.position + new Vector2(c.offset.x * scale.x, c.offset.y * scale.y);
                Vector2 half = new Vector2(Math.Abs(c.size.x * scale.x) / 2, Math.Abs(c.size.y * scale.y) / 2);
                if (!Enter(origin, direction, center - half, center + half, out float t, out Vector2 normal) || t > distance || t >= best.distance) continue;
                best = new RaycastHit2D { collider = c, point = origin + direction * t, normal = normal, distance = t };
            }
            return best.collider == null ? default : best;
        }

        static bool Enter(Vector2 o, Vector2 d, Vector2 min, Vector2 max, out float t, out Vector2 normal)
        {
            float near = float.MinValue, far = float.MaxValue;
            normal = -d;
            float[] oo = { o.x, o.y }, dd = { d.x, d.y }, lo = { min.x, min.y }, hi = { max.x, max.y };
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(dd[i]) < 1e-7f)
                {
                    if (oo[i] < lo[i] || oo[i] > hi[i]) { t = 0; return false; }
                    continue;
                }
                float t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
                float sign = -1;
                if (t1 > t2) { (t1, t2) = (t2, t1); sign = 1; }
                if (t1 > near) { near = t1; normal = i == 0 ? new Vector2(sign, 0) : new Vector2(0, sign); }
                far = Math.Min(far, t2);
            }
            if (near > far || far < 0) { t = 0; return false; }
            if (near < 0) { near = 0; normal = -d; }
            t = near;
            return true;
        }
    }

    /// <summary>Keeps its parameters and triggers.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1;
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = "trigger";
    }

    public class AudioClip : Object { }

    /// <summary>Remembers what it played.</summary>
    public class AudioSource : Behaviour
    {
        float vol = 1;
        public bool mute;
        public float volume { get => vol; set => vol = Math.Clamp(value, 0f, 1f); }
        public float pitch = 1;
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void Play() { isPlaying = true; played.Add(clip); }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip c) => played.Add(c);
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class Sprite : Object { }

    public class Font : Object { }

    public class Renderer : Component { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Asks the host for the named scene; the old one is dropped.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            // Progress is 0.9 at once; in Unity it climbs from 0 while loading and stays at 0.9
            // only while allowSceneActivation is false.
            var op = new AsyncOperation { sceneName = sceneName, progress = 0.9f };
            Engine.pendingOperation = op;
            return op;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (var l in listeners.ToList()) l();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public int resizeTextMaxSize = 40;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Outline : Behaviour { }

    public class ScrollRect : Behaviour { }

    public class InputField : Behaviour { }
}
