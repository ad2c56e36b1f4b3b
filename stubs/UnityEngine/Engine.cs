// Stand-in for the Unity engine, not Unity itself: the player loop that the host runs frame by
// frame, scene loading, time, input, screen, application and console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: it registers scenes, sets the input and runs the frames.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool loading;

        public static bool quitRequested { get; internal set; }

        /// <summary>
        /// One frame: a pending scene load, Start, FixedUpdate, OnMouseDown, Update, coroutines,
        /// tweens, LateUpdate, then the destroys of the frame. Input pressed for it is cleared after.
        /// </summary>
        public static void Frame()
        {
            if (SceneManager.pending != null)
            {
                LoadScene();
            }
            Time.time += Time.deltaTime;
            foreach (Component component in Live().Where(c => !c.started))
            {
                if (IsLive(component))
                {
                    component.started = true;
                    component.SendMessage("Start");
                }
            }
            Send("FixedUpdate");
            if (Input.mouseDown)
            {
                Physics2D.Hit(Camera.main.ScreenToWorldPoint(Input.mousePosition), ~0)?.gameObject.components.ToList().ForEach(c => c.SendMessage("OnMouseDown"));
            }
            Send("Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.owner == null || !coroutine.owner.gameObject.activeInHierarchy || !coroutine.routine.MoveNext())
                {
                    coroutines.Remove(coroutine);
                }
            }
            PrimeTween.Tween.UpdateAll();
            Send("LateUpdate");
            while (destroyQueue.Count > 0)
            {
                Object target = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(target);
            }
            Input.mouseDown = false;
            Input.keysDown.Clear();
        }

        /// <summary>
        /// Runs frames for that many seconds of game time.
        /// </summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 0.0001f; t += Time.deltaTime)
            {
                Frame();
            }
        }

        public static void SetMouse(Vector3 screenPosition, bool leftButtonDown)
        {
            Input.mousePosition = screenPosition;
            Input.mouseDown = leftButtonDown;
        }

        public static void SetKeyDown(KeyCode key)
        {
            Input.keysDown.Add(key);
        }

        /// <summary>
        /// Every GameObject of the scene, parents before children.
        /// </summary>
        public static IEnumerable<GameObject> All()
        {
            return roots.ToArray().SelectMany(Tree);
        }

        private static IEnumerable<GameObject> Tree(GameObject go)
        {
            return new[] { go }.Concat(go.transform.Cast<Transform>().SelectMany(t => Tree(t.gameObject)));
        }

        /// <summary>
        /// The awoken components of active objects, enabled if they are behaviours.
        /// </summary>
        private static List<Component> Live()
        {
            return All().SelectMany(go => go.components).Where(IsLive).ToList();
        }

        private static bool IsLive(Component c) => c.awoken && !c.destroyed && c.gameObject.activeInHierarchy && (c is not Behaviour b || b.enabled);

        private static void Send(string message)
        {
            foreach (Component component in Live())
            {
                if (component.started && IsLive(component))
                {
                    component.SendMessage(message);
                }
            }
        }

        internal static void Awake(GameObject go)
        {
            if (loading || go.destroyed || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in go.components.ToArray())
            {
                if (!component.awoken)
                {
                    component.awoken = true;
                    component.SendMessage("Awake");
                }
            }
            foreach (Transform child in go.transform)
            {
                Awake(child.gameObject);
            }
        }

        private static void DestroyNow(Object target)
        {
            if (target.destroyed)
            {
                return;
            }
            if (target is Component component)
            {
                if (component.awoken)
                {
                    component.SendMessage("OnDestroy");
                }
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            var go = (GameObject)target;
            foreach (GameObject item in Tree(go).ToList())
            {
                foreach (Component c in item.components.Where(c => c.awoken).ToList())
                {
                    c.SendMessage("OnDestroy");
                }
            }
            foreach (GameObject item in Tree(go).ToList())
            {
                item.destroyed = true;
                item.components.ForEach(c => c.destroyed = true);
            }
            go.transform.SetParent(null);
            roots.Remove(go);
        }

        /// <summary>
        /// Destroys the old scene's objects, builds the new one with Awake held back so that its
        /// fields are set first, then awakes it.
        /// </summary>
        private static void LoadScene()
        {
            string name = SceneManager.pending;
            SceneManager.pending = null;
            roots.ToList().ForEach(DestroyNow);
            destroyQueue.Clear();
            coroutines.Clear();
            loading = true;
            SceneManager.active = name;
            SceneManager.scenes[name]();
            loading = false;
            roots.ToList().ForEach(Awake);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; set; } = 1f / 60f;
        public static float time { get; internal set; }
    }

    public static class Input
    {
        internal static bool mouseDown;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>
        /// Screen pixels from the bottom left.
        /// </summary>
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class Screen
    {
        public static int width { get; set; } = 1600;
        public static int height { get; set; } = 1000;
    }

    public static class Application
    {
        public static string persistentDataPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Landador");

        public static void Quit()
        {
            Engine.quitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pending;
        internal static string active;

        /// <summary>
        /// The host's part: the code that builds a scene, as a scene file would hold it.
        /// </summary>
        public static void Register(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// The scene loads at the start of the next frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }

        public static Scene GetActiveScene() => new Scene { name = active };
    }
}
