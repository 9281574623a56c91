// A plain stand-in for the Unity engine: the frame loop, time, input, the log, the screen and
// scene loading from the build list that the host sets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();

        public static void Frame()
        {
            SceneManagement.SceneManager.LoadPending();
            foreach (MonoBehaviour behaviour in Behaviours().Where(behaviour => !behaviour.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            // Runs FixedUpdate and one physics step once per frame whenever timeScale is above
            // zero, however much time has passed; Unity runs them as often as fixedDeltaTime fits
            // into the elapsed scaled time.
            if (Time.timeScale > 0)
            {
                Send("FixedUpdate");
                Physics2D.Step();
            }
            Send("Update");
            Send("LateUpdate");
            Input.down.Clear();
            foreach (GameObject gameObject in destroyed)
            {
                Remove(gameObject);
            }
            destroyed.Clear();
        }

        /// <summary>
        /// Keeps the object out of the scene: it neither runs nor collides; only its copies do.
        /// </summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            Remove(gameObject);
            return gameObject;
        }

        internal static void Send(GameObject gameObject, string message, params object[] arguments)
        {
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Send(behaviour, message, arguments);
            }
        }

        private static void Send(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(behaviour => behaviour.started))
            {
                Send(behaviour, message);
            }
        }

        private static void Send(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, arguments);
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        private static void Remove(GameObject gameObject)
        {
            objects.Remove(gameObject);
            foreach (Transform child in gameObject.transform.children)
            {
                Remove(child.gameObject);
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum KeyCode
    {
        W, A, S, D, Space, B, N, M, UpArrow, DownArrow, LeftArrow, RightArrow, Keypad0, Keypad1, Keypad2, Keypad3, Escape
    }

    public static class Input
    {
        private static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>
        /// Holds these keys from the next frame on and lets go of the others; a key that was not
        /// held is down for that one frame.
        /// </summary>
        public static void Hold(params KeyCode[] keys)
        {
            down.UnionWith(keys.Where(key => !held.Contains(key)));
            held = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message == null ? "Null" : Convert.ToString(message, CultureInfo.InvariantCulture));
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 in this stub, unlike Unity, where these follow the actual window
        /// or display.
        /// </summary>
        public const int width = 1920;
        public const int height = 1080;
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            // Only raises quitting; the stub itself never ends the program, unlike a Unity player
            // build.
            quitting?.Invoke();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>
        /// The build list: each scene's name, in order, with the builder that makes its objects.
        /// </summary>
        public static readonly List<(string name, Action build)> buildList = new List<(string name, Action build)>();
        private static Scene active;
        private static int pending = -1;

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            int index = buildList.FindIndex(scene => scene.name == sceneName);
            if (index < 0)
            {
                Console.WriteLine("Error: scene '" + sceneName + "' is not in the build list");
            }
            else
            {
                pending = index;
            }
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= buildList.Count)
            {
                Console.WriteLine("Error: scene " + sceneBuildIndex + " is not in the build list");
            }
            else
            {
                pending = sceneBuildIndex;
            }
        }

        internal static void LoadPending()
        {
            if (pending < 0)
            {
                return;
            }
            Engine.objects.Clear();
            Physics2D.ignored.Clear();
            Physics2D.touching.Clear();
            active = new Scene { name = buildList[pending].name, buildIndex = pending };
            pending = -1;
            buildList[active.buildIndex].build();
        }
    }
}
