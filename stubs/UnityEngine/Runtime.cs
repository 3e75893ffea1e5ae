// Stand-in for the Unity engine's runtime services: time, screen, application, logging,
// Resources, PlayerPrefs, input, camera, physics, audio, particles, rendering, coroutine waits,
// scene loading, the event system, immediate-mode GUI and the UI components.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Stubs;

namespace UnityEngine
{
    public static class Time
    {
        // 60 frames a second of game time; no real waiting.
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size rather than the real screen's.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static string loadedLevelName { get; internal set; }
        public static string persistentDataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "save");

        public static void LoadLevel(string name)
        {
            Engine.pendingScene = name;
        }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.WriteLine("error: " + message);
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, null);
        }

        /// <summary>A file Resources/path.ext in the build output by its extension; else a blank placeholder of the asked type, or a prefab.</summary>
        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type;
            Object asset;
            if (cache.TryGetValue(key, out asset))
                return asset;
            string dir = Path.GetDirectoryName(Path.Combine(AppContext.BaseDirectory, "Resources", path));
            string name = Path.GetFileName(path);
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
            switch (Path.GetExtension(file))
            {
                case ".json":
                case ".txt":
                    asset = new TextAsset { text = File.ReadAllText(file) };
                    break;
                case ".wav":
                    asset = new AudioClip();
                    break;
                case ".mat":
                    asset = new Material();
                    break;
                default:
                    // Unity returns null for a missing asset, where this makes a blank one; only a
                    // type outside those listed gets null here.
                    if (type == typeof(Sprite))
                        asset = new Sprite();
                    else if (type == typeof(AudioClip))
                        asset = new AudioClip();
                    else if (type == typeof(Material))
                        asset = new Material();
                    else if (type == null || type == typeof(GameObject))
                        asset = new GameObject(name, true) { prefabPath = path };
                    break;
            }
            if (asset != null)
                asset.name = name;
            cache[key] = asset;
            return asset;
        }
    }

    /// <summary>String values in one file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != file)
                {
                    loadedFrom = file;
                    values = File.Exists(file)
                        ? File.ReadAllLines(file).Select(l => l.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        /// <summary>
        /// Values reach the file only here; Unity also writes them when the application quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
        }

        internal static void Forget()
        {
            values = null;
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended
    }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
    }

    /// <summary>Mouse state set by the driver; touch 0 mirrors the mouse.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get { return Engine.mousePosition; } }

        /// <summary>
        /// The button number is ignored: every button shares the one simulated mouse.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return Engine.mouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return Engine.mouseUp;
        }

        public static bool GetMouseButton(int button)
        {
            return Engine.mouseHeld;
        }

        /// <summary>
        /// Unity on a desktop reports no touches for the mouse; here any mouse activity counts as
        /// touch 0, reported Moved even when still.
        /// </summary>
        public static int touchCount { get { return Engine.mouseDown || Engine.mouseHeld || Engine.mouseUp ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            return new Touch { phase = Engine.mouseDown ? TouchPhase.Began : Engine.mouseUp ? TouchPhase.Ended : TouchPhase.Moved };
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Takes any camera on an active object, without Unity's check for the MainCamera tag.
        /// </summary>
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(); } }

        // A plain linear map: the viewport centre lies straight ahead, ten units across.
        public Vector3 ViewportToWorldPoint(Vector3 point)
        {
            return transform.position + new Vector3((point.x - 0.5f) * 10, (point.y - 0.5f) * 10, point.z);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class MeshCollider : Collider
    {
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>The nearest active object ahead with an enabled collider within 0.5 of the ray.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            Vector3 dir = direction.normalized;
            foreach (Collider c in Object.FindObjectsOfType<Collider>().Where(c => c.enabled))
            {
                Vector3 v = c.transform.position - origin;
                float t = Vector3.Dot(v, dir);
                // Each collider acts as a sphere of radius 0.5 at its transform's position,
                // whatever its shape: from the origin along +z, a collider at (0.3, 0, 4) is hit
                // at distance 4.
                if (t > 0 && t < hit.distance && (v - dir * t).magnitude <= 0.5f)
                    hit = new RaycastHit { collider = c, point = origin + dir * t, distance = t };
            }
            return hit.collider != null;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Nothing plays, and isPlaying stays true until Stop, where Unity clears it when the clip
        /// ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    /// <summary>Plays for 5 s of game time, Unity's default duration, from creation or Play.</summary>
    public class ParticleSystem : Component
    {
        float started = Time.time;

        public bool isStopped { get { return Time.time - started >= 5; } }

        public void Play()
        {
            started = Time.time;
        }
    }

    public class MeshRenderer : Component
    {
        Material shared;
        public Material material { get { return shared ?? (shared = new Material()); } set { shared = value; } }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// The coroutine resumes on the next frame, as for any yield but WaitForSeconds, not at the end
    /// of the current frame as in Unity.
    /// </summary>
    public class WaitForEndOfFrame
    {
    }

    public class AsyncOperation
    {
        internal string scene;
        bool allow;

        public float progress { get { return allow ? 1f : 0.9f; } }

        // The load happens at the end of the frame in which activation is allowed.
        public bool allowSceneActivation
        {
            get { return allow; }
            set
            {
                allow = value;
                if (value)
                    Engine.pendingScene = scene;
                else if (Engine.pendingScene == scene)
                    Engine.pendingScene = null;
            }
        }
    }

    public static class GUI
    {
        public static bool Button(Rect position, string text)
        {
            return Engine.guiLabel == text;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int index)
        {
            return new AsyncOperation { scene = Engine.SceneName(index), allowSceneActivation = true };
        }

        public static void LoadScene(int index)
        {
            Engine.pendingScene = Engine.SceneName(index);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        /// <summary>
        /// Never null, while Unity's is null with no event system in the scene.
        /// </summary>
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>True only for a press the driver marks as on the UI.</summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            return Engine.onUi;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Scrollbar : Component
    {
        public float size;
    }

    public class Button : Component
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call)
            {
                listeners.Add(call);
            }

            public void RemoveListener(Action call)
            {
                listeners.Remove(call);
            }

            public void Invoke()
            {
                foreach (Action call in listeners.ToList())
                    call();
            }
        }
    }
}
