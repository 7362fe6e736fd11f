// Stand-in for the Unity engine (not served by any registry): only what the game's scripts call,
// plus Engine, which does the engine's part for the start in example/ (objects, frames, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal bool kept;

        public static implicit operator bool(Object o)
        {
            return (object)o != null && !o.destroyed;
        }

        public static void DestroyImmediate(Object o)
        {
            // Only a GameObject can be passed here, because a component fails this cast; in Unity,
            // DestroyImmediate on a component removes just that component.
            var go = (GameObject)o;
            go.destroyed = true;
            foreach (var c in go.components)
            {
                c.destroyed = true;
            }
            Engine.objects.Remove(go);
        }

        public static void DontDestroyOnLoad(Object o)
        {
            ((GameObject)o).kept = true;
        }
    }

    public class GameObject : Object
    {
        public string name;
        public bool activeInHierarchy = true;
        public readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            // Sets the flag directly and calls no OnEnable or OnDisable. In Unity,
            // activeInHierarchy also depends on the parents, and those callbacks run.
            activeInHierarchy = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            // Calls Awake even when the object is inactive; Unity waits to call Awake until the
            // object is first activated.
            Engine.Call(c, "Awake");
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        internal readonly List<KeyValuePair<string, IEnumerator>> coroutines = new List<KeyValuePair<string, IEnumerator>>();

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public void StartCoroutine(string methodName)
        {
            var routine = new KeyValuePair<string, IEnumerator>(methodName, (IEnumerator)Engine.Call(this, methodName));
            coroutines.Add(routine);
            Engine.Resume(this, routine);
        }

        public void StopCoroutine(string methodName)
        {
            coroutines.RemoveAll(c => c.Key == methodName);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // The engine's own part: the live objects, and one frame step as Unity runs it.
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();

        internal static object Call(Component c, string method)
        {
            var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m == null ? null : m.Invoke(c, null);
        }

        internal static void Resume(MonoBehaviour b, KeyValuePair<string, IEnumerator> routine)
        {
            if (!routine.Value.MoveNext())
            {
                b.coroutines.Remove(routine);
            }
        }

        // A new run of the program: every object goes, kept ones too.
        public static void Restart()
        {
            foreach (var go in objects.ToArray())
            {
                Object.DestroyImmediate(go);
            }
        }

        public static void Step(float frameTime)
        {
            Time.deltaTime = frameTime * Time.timeScale;
            var live = new List<MonoBehaviour>();
            foreach (var go in objects.ToArray())
            {
                foreach (var c in go.components)
                {
                    if (go.activeInHierarchy && c is MonoBehaviour b)
                    {
                        live.Add(b);
                    }
                }
            }
            foreach (var b in live.FindAll(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var method in new[] { "Update", "LateUpdate" })
            {
                foreach (var b in live)
                {
                    if (b)
                    {
                        Call(b, method);
                    }
                }
            }
            foreach (var b in live)
            {
                foreach (var routine in b.coroutines.ToArray())
                {
                    var wait = routine.Value.Current as WaitForSeconds;
                    if (wait != null && (wait.seconds -= Time.deltaTime) > 0)
                    {
                        continue;
                    }
                    if (b.coroutines.Contains(routine))
                    {
                        Resume(b, routine);
                    }
                }
            }
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// A plain field with no clamping; Unity's Slider keeps value between minValue and
        /// maxValue.
        /// </summary>
        public float value;
        public float maxValue = 1;
    }

    public class Text : MonoBehaviour
    {
        public string text;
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
        static Scene active;

        public static Scene GetActiveScene()
        {
            return active;
        }

        // Makes the scene active and destroys the objects not kept with DontDestroyOnLoad.
        public static void LoadScene(string name)
        {
            // Acts at once and builds nothing of the new scene; Unity finishes a LoadScene in the
            // next frame.
            active.name = name;
            foreach (var go in Engine.objects.ToArray())
            {
                if (!go.kept)
                {
                    Object.DestroyImmediate(go);
                }
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.SocialPlatforms
{
}
