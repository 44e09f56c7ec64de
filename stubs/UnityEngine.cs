// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), not the
// game's code: only the members the scripts call. Engine.cs runs them as the engine would; every
// outside effect is one Debug.Log line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool dead;
        internal virtual bool gone => dead;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => a is null || a.gone ? b is null || b.gone : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => Engine.live.Where(g => g.activeSelf).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        /// <summary>
        /// The cast makes a Component argument throw InvalidCastException here. Unity accepts a
        /// component and keeps its GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.live.Add(this);
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            activeSelf = value;
            if (!Engine.building)
            {
                Debug.Log(name + (value ? " on" : " off"));
                Engine.Wake(this);
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// AddComponent here never calls Awake. Unity calls it at once on an active object. Here
        /// Awake comes from Engine.Wake when a scene opens or an object is turned on.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Only the object's own active flag is checked. Unity's Find also skips objects under an
        /// inactive parent.
        /// </summary>
        public static GameObject Find(string name) => Engine.live.FirstOrDefault(g => g.activeSelf && g.name == name);

        /// <summary>Calls the public method of that name on each script, with the argument or the method's defaults.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // GetMethod here finds only public methods, and no receiver throws. Unity's
            // SendMessage also reaches private methods and, by default, logs an error instead of
            // throwing.
            var receivers = components.OfType<MonoBehaviour>().Select(b => (b, m: b.GetType().GetMethod(methodName))).Where(r => r.m != null).ToList();
            if (receivers.Count == 0)
            {
                throw new MissingMethodException("SendMessage " + methodName + " has no receiver on " + name);
            }
            foreach (var (behaviour, method) in receivers)
            {
                var args = method.GetParameters().Select((p, i) => i == 0 && value != null ? Convert.ChangeType(value, p.ParameterType) : p.DefaultValue).ToArray();
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool gone => gameObject.gone;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        /// <summary>
        /// The parent is a plain field: setting it moves nothing and keeps no child list, unlike
        /// Unity's parent property.
        /// </summary>
        public Transform parent;
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                if (on != value && !Engine.building)
                {
                    Debug.Log(name + ": " + GetType().Name + (value ? " enabled" : " disabled"));
                }
                on = value;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// StartCoroutine returns nothing here; Unity's returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, body = routine });

        public void Invoke(string methodName, float time) => StartCoroutine(Delay(methodName, time));

        IEnumerator Delay(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Call(this, methodName);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) => Debug.Log(this.name + ": trigger " + name);
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log(name + ": play");
        }

        public void Stop()
        {
            isPlaying = false;
            Debug.Log(name + ": stop");
        }
    }

    public class Sprite : Object
    {
    }

    public class SerializeField : Attribute
    {
    }

    public static class Time
    {
        public static float timeScale = 1f;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        internal string scene;
        public float progress { get; internal set; }
        public bool allowSceneActivation = true;
    }

    /// <summary>Kept in a file when Engine.Reset names one, else in memory.</summary>
    public static class PlayerPrefs
    {
        internal static string file;
        static Dictionary<string, int> prefs;

        static Dictionary<string, int> Prefs => prefs ??= file != null && File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        internal static void Use(string path)
        {
            file = path;
            prefs = null;
        }

        public static int GetInt(string key) => Prefs.TryGetValue(key, out var value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            Prefs[key] = value;
            if (file != null)
            {
                File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
            }
        }
    }

    public static class Application
    {
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        public static void Quit()
        {
            Debug.Log("Quit");
            Engine.quit = true;
        }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keyDown == key;
    }

    /// <summary>Prints each line and keeps it in log.</summary>
    public static class Debug
    {
        public static readonly List<string> log = new List<string>();

        public static void Log(object message)
        {
            // A null message throws NullReferenceException here, where Unity logs "Null".
            log.Add(message.ToString());
            Console.WriteLine(message);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public Image image => GetComponent<Image>();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.scene };

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.next = sceneName;

        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.loading = new AsyncOperation { scene = sceneName };
    }
}
