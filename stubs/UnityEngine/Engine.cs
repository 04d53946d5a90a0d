// Stand-in for the Unity engine, written from what src/ calls: input, time, scenes and the frame
// loop with its plain box physics.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode
    {
        A, D, J, R, S, W, Space, Escape
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);
    }

    public static class Time
    {
        private static readonly Stopwatch clock = Stopwatch.StartNew();

        /// <summary>
        /// Fixed, so that runs repeat exactly; a test may set another frame rate.
        /// </summary>
        public static float deltaTime { get; set; } = 1.0f / 60.0f;
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }

    public static class GUILayout
    {
        /// <summary>
        /// The labels drawn in the last frame, one space apart.
        /// </summary>
        public static string Drawn = "";

        public static void Label(string text) => Drawn = Drawn.Length == 0 ? text : Drawn + " " + text;
    }

    /// <summary>
    /// The engine's own part: scenes registered by name with the code that builds them, and the frame.
    /// </summary>
    public static class Engine
    {
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly HashSet<Component> started = new HashSet<Component>();
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static string pendingScene;

        /// <summary>
        /// Name of the loaded scene; null before the first load.
        /// </summary>
        public static string Scene { get; private set; }

        public static void Register(string name, Action build) => scenes[name] = build;

        /// <summary>
        /// Runs one frame with the keys held in it; a scene load asked for in it happens at its end.
        /// </summary>
        public static void Frame(params KeyCode[] keys)
        {
            Input.heldBefore = Input.held;
            Input.held = new HashSet<KeyCode>(keys);
            foreach (Component component in Components().Where(started.Add).ToList())
            {
                Call(component, "Start");
            }
            Step();
            foreach (Component component in Components())
            {
                Call(component, "Update");
            }
            GUILayout.Drawn = "";
            foreach (Component component in Components())
            {
                Call(component, "OnGUI");
            }
            if (pendingScene == null) return;

            foreach (Component component in Components())
            {
                Call(component, "OnDisable");
            }
            Objects.Clear();
            started.Clear();
            Scene = pendingScene;
            pendingScene = null;
            scenes[Scene]();
        }

        internal static void Call(Component component, string method, params object[] args) =>
            component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, args);

        private static List<Component> Components() => Objects.SelectMany(o => o.components).ToList();

        /// <summary>
        /// How far two boxes, position ± localScale / 2, overlap on each axis; negative where apart.
        /// </summary>
        private static float[] Overlap(Transform a, Transform b) =>
            Enumerable.Range(0, 3).Select(i => (a.localScale[i] + b.localScale[i]) / 2 - MathF.Abs(a.position[i] - b.position[i])).ToArray();

        /// <summary>
        /// Moves each body and pushes it out of every collider it overlaps, deepest first, along the
        /// axis of least overlap.
        /// </summary>
        private static void Step()
        {
            List<Collider> colliders = Components().OfType<Collider>().ToList();
            foreach (Rigidbody body in Components().OfType<Rigidbody>())
            {
                Transform t = body.transform;
                if (body.useGravity) body.velocity.y -= 9.81f * Time.deltaTime;
                body.velocity *= MathF.Max(0, 1 - body.drag * Time.deltaTime);
                t.position += body.velocity * Time.deltaTime;

                HashSet<Collider> touching = new HashSet<Collider>();
                foreach (Collider collider in colliders.Where(c => c.gameObject != body.gameObject)
                    .OrderByDescending(c => Overlap(t, c.transform).Aggregate(1.0f, (p, o) => p * MathF.Max(o, 0))))
                {
                    float[] overlap = Overlap(t, collider.transform);
                    if (overlap.Min() <= 0) continue;

                    int axis = Array.IndexOf(overlap, overlap.Min());
                    t.position[axis] += t.position[axis] < collider.transform.position[axis] ? -overlap[axis] : overlap[axis];
                    body.velocity[axis] = 0;
                    touching.Add(collider);
                    if (body.touching.Contains(collider)) continue;

                    foreach (Component component in body.gameObject.components.ToList())
                    {
                        Call(component, "OnCollisionEnter", new Collision { gameObject = collider.gameObject });
                    }
                }
                body.touching = touching;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
