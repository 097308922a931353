// Stand-in for the game engine (UnityEngine): the scene's objects and components, the frame that
// calls the scripts (Awake, OnEnable, Start, Main, Update, coroutines), levels, input, screen and
// time. Plain: nothing is drawn or heard; the host (example/) builds the levels and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal virtual Object Copy() => (Object)MemberwiseClone();

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The original is cast to GameObject, so passing a component throws in this stub,
            // unlike Unity, where it copies the component's object and returns the copy's
            // component; the copy here is also always made active, while Unity keeps the
            // original's active state.
            var copy = GameObject.Clone((GameObject)original, null);
            copy.name += "(Clone)";
            copy.active = true;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var kept = target as GameObject ?? (target as Component)?.gameObject;
            if (kept != null)
                kept.kept = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool active = true;
        internal bool kept, destroyed;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
            Frame.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool Kept => kept || transform.parent != null && transform.parent.gameObject.Kept;
        public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));
        public AudioSource audio => (AudioSource)GetComponent(typeof(AudioSource));
        public Light light => (Light)GetComponent(typeof(Light));
        public Camera camera => (Camera)GetComponent(typeof(Camera));
        public Animation animation => (Animation)GetComponent(typeof(Animation));
        public GUITexture guiTexture => (GUITexture)GetComponent(typeof(GUITexture));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
        public Component[] GetComponents(Type type) => components.Where(type.IsInstanceOfType).ToArray();

        public static GameObject Find(string name) => Live().FirstOrDefault(g => g.name == name);
        public static GameObject FindWithTag(string tag) => Live().FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Live().Where(g => g.tag == tag).ToArray();
        static IEnumerable<GameObject> Live() => Frame.objects.Where(g => g.activeInHierarchy);

        public void SendMessage(string method, object value = null) => Send(new[] { this }, method, value);

        public void SendMessageUpwards(string method, object value = null)
        {
            var chain = new List<GameObject>();
            for (var t = transform; t != null; t = t.parent)
                chain.Add(t.gameObject);
            Send(chain, method, value);
        }

        public void BroadcastMessage(string method, object value = null) => Send(Descendants(), method, value);

        IEnumerable<GameObject> Descendants() =>
            new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Descendants()));

        static void Send(IEnumerable<GameObject> targets, string method, object value)
        {
            foreach (var behaviour in targets.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
                behaviour.Call(method, value);
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                var made = (Component)component.Copy();
                made.gameObject = copy;
                copy.components.Add(made);
            }
            foreach (var child in original.transform.children)
                Clone(child.gameObject, copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public Renderer renderer => gameObject.renderer;
        public AudioSource audio => gameObject.audio;
        public Light light => gameObject.light;
        public GUITexture guiTexture => gameObject.guiTexture;
        public GUIText guiText => (GUIText)GetComponent(typeof(GUIText));
        public ParticleEmitter particleEmitter => (ParticleEmitter)GetComponent(typeof(ParticleEmitter));

        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public void BroadcastMessage(string method, object value = null) => gameObject.BroadcastMessage(method, value);
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                var was = on;
                on = value;
                // Only turning on is handled: turning a script off calls no OnDisable here, unlike
                // Unity.
                if (value && !was && this is MonoBehaviour behaviour && behaviour.awoken)
                    behaviour.Call("OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Frame.StartCoroutine(this, routine);

        internal override Object Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            return copy;
        }

        // Calls the script's public method of that name, if it has one; a method that returns an
        // IEnumerator runs as a coroutine.
        internal void Call(string method, object value = null)
        {
            // Only public methods are found in this stub, whereas Unity also calls private message
            // methods such as a private Update.
            var found = GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance);
            if (found == null)
                return;
            var args = found.GetParameters().Length == 0 ? null : new[] { value };
            if (found.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine)
                StartCoroutine(routine);
        }
    }

    public class Transform : Component
    {
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => up;
            set
            {
                up?.children.Remove(this);
                up = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Parent scale is ignored here, so positions differ from Unity's wherever a parent's
            // localScale is not one.
            get => up == null ? localPosition : up.position + up.rotation * localPosition;
            set => localPosition = up == null ? value : Quaternion.Inverse(up.rotation) * (value - up.position);
        }

        public Quaternion rotation
        {
            get => up == null ? localRotation : up.rotation * localRotation;
            set => localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value;
        }

        public void LookAt(Vector3 point)
        {
            var d = point - position;
            var yaw = Math.Atan2(d.x, d.z) * 180 / Math.PI;
            var pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI;
            rotation = Quaternion.AngleAxis((float)yaw, Vector3.up) * Quaternion.AngleAxis((float)pitch, Vector3.right);
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo) =>
            rotation = relativeTo == Space.World
                ? Quaternion.AngleAxis(angle, axis) * rotation
                : rotation * Quaternion.AngleAxis(angle, axis);

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    }

    public enum Space { World, Self }

    public enum KeyCode { Mouse0, Backspace, Delete, LeftShift }

    public enum RuntimePlatform { LinuxPlayer, WindowsWebPlayer, OSXWebPlayer }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The attribute does nothing here, unlike Unity, which adds the required component when
        /// the script is added.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }

    // The frame, as the engine runs it; the host calls Run once per frame.
    public static class Frame
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float until;
            public int frame;
        }

        static List<MonoBehaviour> Live() => objects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        public static void Run(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            Input.NextFrame();
            // Awake runs at the start of the first frame an object is live, so an object made or
            // instantiated mid-frame wakes only in the next frame, unlike Unity, which calls Awake
            // at once.
            foreach (var b in Live().Where(b => !b.awoken))
            {
                b.awoken = true;
                b.Call("Awake");
                if (b.enabled)
                    b.Call("OnEnable");
            }
            foreach (var b in Live().Where(b => b.awoken && b.enabled && !b.started))
            {
                b.started = true;
                b.Call("Start");
                b.Call("Main");
            }
            foreach (var b in Live())
                if (b.started && b.enabled && b.gameObject.activeInHierarchy)
                    b.Call("Update");
            // Any yield other than WaitForSeconds resumes next frame, including a nested
            // coroutine, which Unity would wait for; routines also keep running when their object
            // is deactivated, which in Unity stops them.
            foreach (var r in routines.ToList())
                if (r.frame < Time.frameCount && Time.time >= r.until)
                    Step(r);
            if (Application.pending >= 0)
                Load();
        }

        public static void Quit()
        {
            foreach (var b in objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
                b.Call("OnApplicationQuit");
        }

        // Empties the engine, as a new start of the program finds it.
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            Input.ResetInputAxes();
            Application.pending = -1;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            routine.frame = Time.frameCount;
            if (!routine.steps.MoveNext())
                routines.Remove(routine);
            else
                routine.until = routine.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        static void Load()
        {
            var level = Application.pending;
            Application.pending = -1;
            foreach (var gone in objects.Where(g => !g.Kept).ToList())
            {
                gone.destroyed = true;
                objects.Remove(gone);
            }
            routines.RemoveAll(r => r.owner.gameObject.destroyed);
            Application.loadedLevel = level;
            Application.levels[level]();
        }
    }

    public static class Application
    {
        internal static int pending = -1;
        public static Action[] levels;
        public static RuntimePlatform platform;
        public static int loadedLevel { get; internal set; }

        public static void LoadLevel(int index) => pending = index;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        public static bool lockCursor;
        public static int width, height;
        public static bool fullScreen;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    // Keys are held by lowercase name (a KeyCode by its name) and axes set by name, by the host.
    public static class Input
    {
        public static readonly HashSet<string> keys = new HashSet<string>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<string> before = new HashSet<string>(), down = new HashSet<string>();

        internal static void NextFrame()
        {
            down = new HashSet<string>(keys.Except(before));
            before = new HashSet<string>(keys);
        }

        public static bool GetKey(KeyCode key) => keys.Contains(Name(key));
        public static bool GetKeyDown(string name) => down.Contains(name);
        public static bool GetKeyDown(KeyCode key) => down.Contains(Name(key));
        public static bool GetMouseButton(int button) => keys.Contains("mouse" + button);
        public static float GetAxis(string name) => axes.TryGetValue(name, out var value) ? value : 0;

        public static void ResetInputAxes()
        {
            keys.Clear();
            axes.Clear();
        }

        static string Name(KeyCode key) => key.ToString().ToLowerInvariant();
    }
}
