// Stand-in for the Unity engine: only the members that src/ and the start call, with a plain player loop.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class SerializeField : System.Attribute { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        /// <summary>
        /// t is not clamped here, unlike Unity's Vector3.Lerp, which clamps it to 0..1.
        /// </summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a * (1 - t) + b * t;
    }

    public struct Quaternion { public static Quaternion identity; }

    public static class Mathf { public static float Clamp01(float value) => System.Math.Clamp(value, 0f, 1f); }

    public static class Time { public static float time, deltaTime; }

    public static class Random { public static int Range(int min, int max) => System.Random.Shared.Next(min, max); }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
        public static void LogWarning(object message) => Log(message);
        public static void LogError(object message) => Log(message);
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Writes public fields and public properties but not private [SerializeField] fields;
        /// Unity writes public and [SerializeField] fields and no properties.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint) =>
            JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true, WriteIndented = prettyPrint });
    }

    public static class PlayerLoop
    {
        public static readonly List<GameObject> scene = new();

        // Plays one frame: Start before a behaviour's first Update, then Update, due Invokes and coroutines.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (var behaviour in scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
                behaviour.Frame();
        }

        internal static void Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
    }

    public class Object
    {
        public static T FindObjectOfType<T>() => PlayerLoop.scene.SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        /// <summary>
        /// The rotation is ignored, and each component is a memberwise copy whose reference fields
        /// stay shared with the original; Unity copies serialized values.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject { tag = original.tag };
            copy.transform.position = position;
            foreach (var component in original.components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform = new();
        internal readonly List<Component> components = new();

        public GameObject() => PlayerLoop.scene.Add(this);
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string tag) => this.tag == tag;
        /// <summary>
        /// A method that no component has is skipped silently; Unity by default logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var component in components) PlayerLoop.Call(component, methodName, value);
        }
    }

    public class Transform
    {
        public Vector3 position;
        public Vector3 right => Vector3.right;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Collider : Component { }

    public class Collision { public GameObject gameObject; }

    public enum RigidbodyConstraints { None, FreezeRotation }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public RigidbodyConstraints constraints;
    }

    public class MonoBehaviour : Component
    {
        bool started;
        List<IEnumerator> coroutines = new();
        List<(string method, float time)> invokes = new();

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) coroutines.Add(routine);
        }

        public void Invoke(string methodName, float time) => invokes.Add((methodName, Time.time + time));

        internal void Frame()
        {
            var waiting = coroutines.ToList();
            if (!started) PlayerLoop.Call(this, "Start");
            started = true;
            PlayerLoop.Call(this, "Update");
            foreach (var due in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(due);
                PlayerLoop.Call(this, due.method);
            }
            // Whatever a coroutine yields, it resumes in the next frame; Unity waits as long as
            // the yielded value asks.
            foreach (var routine in waiting)
                if (!routine.MoveNext()) coroutines.Remove(routine);
        }
    }
}
