// Stand-in for the game engine (Unity) as the host that runs the scripts: the frame loop, input,
// time, saved ints, level loading, the raycast that finds a tapped button, the 2D trigger events,
// and a text picture of the screen. Plain and deterministic: no rendering and no physics engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static HashSet<(Collider2D, Collider2D)> overlapping = new HashSet<(Collider2D, Collider2D)>();
        internal static int? pendingLevel;
        static bool inFrame;

        // What builds each level; a level with no builder stays empty.
        public static Dictionary<int, Action> levels = new Dictionary<int, Action>();

        public static void Step(float deltaTime)
        {
            inFrame = true;
            Time.deltaTime = Mathf.Min(deltaTime, Time.maximumDeltaTime);
            Time.time += Time.deltaTime;
            Input.mouseDown = Input.mouseHeld && !Input.mouseWasHeld;

            List<MonoBehaviour> fresh;
            while ((fresh = Scripts().Where(s => !started.Contains(s) && s.isActiveAndEnabled).ToList()).Count > 0) {
                foreach (var script in fresh) {
                    started.Add(script);
                    // Awake is never sent, and OnEnable goes only once per script, just before
                    // Start; Unity calls Awake first and sends OnEnable again each time a script
                    // is re-enabled.
                    Send(script, "OnEnable");
                    Send(script, "Start");
                }
            }
            foreach (var script in Scripts().Where(started.Contains).ToList()) {
                if (script.isActiveAndEnabled) Send(script, "Update");
            }
            // Only OnTriggerEnter2D is sent, between enabled BoxCollider2D boxes with no
            // Rigidbody2D needed; Unity also sends OnTriggerStay2D and OnTriggerExit2D, and needs
            // a Rigidbody2D on one side.
            CheckTriggers();
            // Bodies move at constant velocity with no gravity, drag or collisions, unlike Unity's
            // 2D physics.
            foreach (var body in Live().SelectMany(o => o.components.OfType<Rigidbody2D>()).Where(b => !b.isKinematic)) {
                body.position = body.position + body.velocity * Time.deltaTime;
            }

            Input.mouseWasHeld = Input.mouseHeld;
            Input.key = KeyCode.None;
            inFrame = false;
            if (pendingLevel.HasValue) Load();
        }

        public static void SetMouse(bool held, Vector3 position)
        {
            Input.mouseHeld = held;
            Input.mousePosition = position;
        }

        public static void PressKey(KeyCode key) { Input.key = key; }

        // The stand-in renderer's picture of the screen: the camera, then each active object that
        // shows a sprite or text.
        public static string Describe()
        {
            var text = new StringBuilder();
            var camera = Camera.main;
            if (camera != null) {
                var c = camera.backgroundColor;
                text.AppendLine(Format("camera {0:0.##} {1:0.##} size {2:0.##} background {3:0.##} {4:0.##} {5:0.##} volume {6:0.##}",
                    camera.transform.position.x, camera.transform.position.y, camera.orthographicSize, c.r, c.g, c.b, AudioListener.volume));
            }
            foreach (var gameObject in Live()) {
                var sprite = gameObject.GetComponent<SpriteRenderer>();
                var label = gameObject.GetComponent<TextMesh>();
                if (sprite == null && label == null) continue;
                Vector3 at = gameObject.transform.position;
                string shows = label != null ? "\"" + label.text + "\"" : sprite.sprite?.name ?? "-";
                float alpha = label != null ? label.color.a : sprite.color.a;
                text.AppendLine(Format("{0} {1:0.##} {2:0.##} {3} {4:0.##}", gameObject.name, at.x, at.y, shows, alpha));
            }
            return text.ToString().TrimEnd();
        }

        // Forgets every level, saved int, input and clock, as a new start of the program would.
        public static void Reset()
        {
            objects.Clear();
            started.Clear();
            overlapping.Clear();
            levels.Clear();
            pendingLevel = null;
            PlayerPrefs.DeleteAll();
            Time.time = 0f;
            Time.maximumDeltaTime = 0.3333333f;
            Input.mouseHeld = Input.mouseWasHeld = Input.mouseDown = false;
            Input.key = KeyCode.None;
            Application.loadedLevel = 0;
            Application.openedURL = null;
            Application.hasQuit = false;
            AudioListener.volume = 1f;
            Random.InitState(0);
        }

        internal static void RequestLevel(int index)
        {
            pendingLevel = index;
            if (!inFrame) Load();
        }

        static void Load()
        {
            int index = pendingLevel.Value;
            pendingLevel = null;
            // Scripts get OnDisable but never OnDestroy, which Unity also sends to the old level's
            // objects.
            foreach (var script in Scripts().Where(started.Contains).ToList()) Send(script, "OnDisable");
            objects.Clear();
            started.Clear();
            overlapping.Clear();
            Application.loadedLevel = index;
            if (levels.TryGetValue(index, out var build)) build();
            else Debug.Log("Level " + index + " loaded: it is not part of this code, so it stays empty");
        }

        static IEnumerable<GameObject> Live() => objects.Where(o => o.activeInHierarchy).ToList();

        static IEnumerable<MonoBehaviour> Scripts() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Send(Component target, string message, params object[] args)
        {
            var method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(target, method.GetParameters().Length == 0 ? null : args);
        }

        static void CheckTriggers()
        {
            var boxes = Live().SelectMany(o => o.components.OfType<BoxCollider2D>()).Where(b => b.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Count; i++) {
                for (int j = i + 1; j < boxes.Count; j++) {
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && Overlap(boxes[i], boxes[j])) now.Add((boxes[i], boxes[j]));
                }
            }
            foreach (var (a, b) in now.Where(pair => !overlapping.Contains(pair)).ToList()) {
                foreach (var script in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(script, "OnTriggerEnter2D", b);
                foreach (var script in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(script, "OnTriggerEnter2D", a);
            }
            overlapping = now;
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position, sa = a.transform.localScale, sb = b.transform.localScale;
            float ax = pa.x + a.offset.x * sa.x, ay = pa.y + a.offset.y * sa.y, bx = pb.x + b.offset.x * sb.x, by = pb.y + b.offset.y * sb.y;
            return Mathf.Abs(ax - bx) * 2f < Mathf.Abs(a.size.x * sa.x) + Mathf.Abs(b.size.x * sb.x)
                && Mathf.Abs(ay - by) * 2f < Mathf.Abs(a.size.y * sa.y) + Mathf.Abs(b.size.y * sb.y);
        }

        /// <summary>
        /// The ray's direction is ignored: only enabled BoxColliders whose x-y extent holds the ray
        /// origin are hit, toward +z, nearest front face first; Unity's Physics.Raycast follows the
        /// direction against any 3D collider.
        /// </summary>
        internal static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            foreach (var box in Live().SelectMany(o => o.components.OfType<BoxCollider>()).Where(b => b.enabled)) {
                Vector3 at = box.transform.position, scale = box.transform.localScale;
                float x = at.x + box.center.x * scale.x, y = at.y + box.center.y * scale.y;
                float distance = at.z + box.center.z * scale.z - Mathf.Abs(box.size.z * scale.z) / 2f - ray.origin.z;
                if (Mathf.Abs(ray.origin.x - x) * 2f <= Mathf.Abs(box.size.x * scale.x) && Mathf.Abs(ray.origin.y - y) * 2f <= Mathf.Abs(box.size.y * scale.y)
                    && distance >= 0f && distance < hit.distance) {
                    hit = new RaycastHit { collider = box, distance = distance };
                }
            }
            return hit.collider != null;
        }

        static string Format(string format, params object[] args) => string.Format(CultureInfo.InvariantCulture, format, args);
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float maximumDeltaTime = 0.3333333f;
    }

    public static class Input
    {
        internal static bool mouseHeld, mouseWasHeld, mouseDown;
        internal static KeyCode key;
        public static Vector3 mousePosition;
        /// <summary>
        /// Always empty, so no touch is ever seen, unlike Unity on a touch screen.
        /// </summary>
        public static Touch[] touches => new Touch[0];
        /// <summary>
        /// Only button 0 is modelled; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetKeyDown(KeyCode code) => code != KeyCode.None && key == code;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void DrawRay(Vector3 start, Vector3 direction, Color color) { }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();
        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static void DeleteKey(string key) { ints.Remove(key); }
        public static void DeleteAll() { ints.Clear(); }
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static int loadedLevel { get; internal set; }
        public static string openedURL { get; internal set; }
        public static bool hasQuit { get; internal set; }

        public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }

        /// <summary>
        /// Only logged and recorded; Unity hands the URL to the system.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Open URL: " + url);
            openedURL = url;
        }

        /// <summary>
        /// Only logged and flagged; Unity closes a built player.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Quit");
            hasQuit = true;
        }
    }

    public static class SystemInfo
    {
        public static string operatingSystem => Environment.OSVersion.ToString();
    }

    public static class LayerMask
    {
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "TrumpLimbs" };
        public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) =>
            Engine.Raycast(ray, out hitInfo) && hitInfo.distance <= maxDistance;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The old level's scripts get OnDisable and its objects go, at the end of the frame, then
        // the level's builder runs.
        public static void LoadScene(int sceneBuildIndex)
        {
            Debug.Log("Loading level " + sceneBuildIndex);
            Engine.RequestLevel(sceneBuildIndex);
        }
    }
}
