// Stand-in for the Unity engine, not Unity itself: only the members the scripts use, so that they
// build and run here. Objects hold components, SendMessage calls a method by name and
// Engine.Frame runs Start, Update, FixedUpdate and the coroutines. There is no physics, rendering,
// audio or scene file: the host (the example or the tests) builds the objects and sends the
// trigger and input messages, then reads back what the scripts did.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public struct LayerMask
    {
    }

    public record struct Vector2(float x, float y)
    {
        public override string ToString() => $"({x}, {y})";
    }

    public record struct Vector3(float x, float y, float z)
    {
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezeAll = 7
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Input
    {
        // Set by the host.
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>
        /// An axis that was never set gives 0 here, while Unity throws for an axis that is not set
        /// up.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool destroyed { get; internal set; }
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public IEnumerable<Component> GetComponents() => components;

        // Calls the method, private or not, on each component of this object while it is active.
        public void SendMessage(string methodName, object value = null)
        {
            if (activeSelf && !destroyed)
            {
                components.ToList().ForEach(c => c.Receive(methodName, value));
            }
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string name => gameObject.name;

        public bool CompareTag(string tag) => gameObject.tag == tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // Sets a field as loading a scene does, [SerializeField] private ones included.
        public void SetField(string field, object value) =>
            GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(this, value);

        internal void Receive(string methodName, object value)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // A name that no component defines is ignored here, whereas Unity's default
            // SendMessage logs an error when nothing receives it.
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 eulerAngles;

        /// <summary>
        /// Adds the angles, and % keeps the sign, so turning −180 from 0 reads −180; Unity reports
        /// eulerAngles from 0 to 360.
        /// </summary>
        public void Rotate(float x, float y, float z) =>
            eulerAngles = new Vector3((eulerAngles.x + x) % 360f, (eulerAngles.y + y) % 360f, (eulerAngles.z + z) % 360f);

        public override string ToString() => $"position {position}, turned {eulerAngles.y}";
    }

    public class Collider2D : Component
    {
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyConstraints2D constraints;

        public override string ToString() => $"velocity {velocity}, {constraints}";
    }

    public class Animator : Component
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public readonly List<string> triggers = new List<string>();

        public void SetFloat(string name, float value) => floats[name] = value;

        public float GetFloat(string name) => floats.GetValueOrDefault(name);

        public void SetTrigger(string name) => triggers.Add(name);

        public override string ToString() =>
            string.Join(", ", floats.Select(f => $"{f.Key} = {f.Value}").Concat(triggers.Select(t => "trigger " + t)));
    }

    public class AudioSource : Component
    {
        public int plays;

        public void Play() => plays++;

        public override string ToString() => $"played {plays}";
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);

        /// <summary>
        /// Only sets a flag: the object stays in Engine.objects and keeps its components, while
        /// Unity removes it after the current update.
        /// </summary>
        public static void Destroy(GameObject obj) => obj.destroyed = true;
    }

    // The engine's loop, driven by the host: the objects, the clock, the frames and the coroutines.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(IEnumerator routine, float resumeAt)> waiting = new List<(IEnumerator, float)>();
        public static float time;

        public static void Reset()
        {
            objects.Clear();
            waiting.Clear();
            time = 0f;
            Input.axes.Clear();
            SceneManagement.SceneManager.loaded = null;
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                waiting.Add((routine, time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0f)));
            }
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeSelf && !o.destroyed).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

        /// <summary>
        /// Runs FixedUpdate exactly once per call, after Update, whatever deltaTime is; Unity runs
        /// it zero or more times per frame on a fixed timestep.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Receive("Start", null);
            }
            Behaviours().Where(b => b.started).ToList().ForEach(b => b.Receive("Update", null));
            Behaviours().Where(b => b.started).ToList().ForEach(b => b.Receive("FixedUpdate", null));
            time += deltaTime;
            foreach (var wait in waiting.Where(w => w.resumeAt <= time).ToList())
            {
                waiting.Remove(wait);
                Resume(wait.routine);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Read by the host: the scene last loaded.
        public static string loaded;

        /// <summary>
        /// Only records the name; Unity also unloads the current scene's objects.
        /// </summary>
        public static void LoadScene(string sceneName) => loaded = sceneName;
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase
    {
        Started,
        Performed,
        Canceled
    }

    public class InputAction
    {
        public readonly struct CallbackContext
        {
            public readonly InputActionPhase phase;

            public CallbackContext(InputActionPhase phase)
            {
                this.phase = phase;
            }

            public bool started => phase == InputActionPhase.Started;
        }
    }
}
