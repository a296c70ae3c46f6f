// Stand-in for the Unity engine (the host, not rebuilt): objects, components and their lifecycle, and Engine, the host's driving part.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new();
        internal static readonly List<(float time, MonoBehaviour target, string method)> invokes = new();
        internal static readonly List<Object> destroyQueue = new();
        internal static float time;

        internal static List<T> All<T>() => scene.SelectMany(o => o.components).OfType<T>().ToList();

        public static void Clear()
        {
            scene.Clear();
            invokes.Clear();
            Physics.contacts.Clear();
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Graphics.drawn.Clear();
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (var behaviour in Behaviours()) behaviour.Call("FixedUpdate");
            Physics.Step(deltaTime);
            foreach (var behaviour in Behaviours()) behaviour.Call("Update");
            foreach (var behaviour in Behaviours()) behaviour.Call("LateUpdate");
            time += deltaTime;
            foreach (var due in invokes.Where(i => i.time <= time).ToList())
            {
                invokes.Remove(due);
                if (!due.target.destroyed) due.target.Call(due.method);
            }
            foreach (var gameObject in destroyQueue.OfType<GameObject>())
            {
                scene.Remove(gameObject);
                gameObject.components.ForEach(c => c.destroyed = true);
            }
            destroyQueue.ForEach(o => o.destroyed = true);
            destroyQueue.Clear();
            Time.frameCount++;
        }

        static List<MonoBehaviour> Behaviours() => All<MonoBehaviour>().Where(b => b.enabled).ToList();
    }

    public class Object
    {
        internal bool destroyed;

        public static bool operator ==(Object a, Object b) => a is { destroyed: false } ? ReferenceEquals(a, b) : b is not { destroyed: false };
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj) => Engine.destroyQueue.Add(obj);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject { layer = original.layer };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var component in original.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType());
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            for (int i = 1; i < copy.components.Count; i++)
                for (var type = copy.components[i].GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsInitOnly || !field.IsPublic && !field.IsDefined(typeof(SerializeField))) continue;
                        var value = field.GetValue(original.components[i]);
                        if (value is Component c && ReferenceEquals(c.gameObject, original)) value = copy.components[original.components.IndexOf(c)];
                        else if (ReferenceEquals(value, original)) value = copy;
                        field.SetValue(copy.components[i], value);
                    }
            copy.components.ForEach(c => c.Call("Awake"));
            return copy;
        }
    }

    public class GameObject : Object
    {
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new();

        public GameObject(bool prefab = false)
        {
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (!prefab) Engine.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (Engine.scene.Contains(this)) component.Call("Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Calls the method on every component, Transform included, and does nothing when none has
        /// it, unlike Unity, which only reaches MonoBehaviours and by default logs an error for a
        /// missing receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null) => components.ToList().ForEach(c => c.Call(methodName, value));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal void Call(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * new Vector3(1, 0, 0);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                // Only disabling sends a message here; Unity also calls OnEnable when a behaviour
                // is enabled again.
                if (isEnabled && !value) Call("OnDisable");
                isEnabled = value;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void Invoke(string methodName, float time) => Engine.invokes.Add((Engine.time + time, this, methodName));
    }

    public class ScriptableObject : Object { }
    public class Mesh : Object { }
    public class Material : Object { }

    public class Camera : Component
    {
        /// <summary>
        /// Returns the first camera in the scene, whatever its tag; Unity's main needs the
        /// MainCamera tag.
        /// </summary>
        public static Camera main => Engine.All<Camera>().FirstOrDefault();
    }

    public class Animator : Component
    {
        public readonly Dictionary<int, object> parameters = new();
        public static int StringToHash(string name) => name.GetHashCode();
        public void SetBool(int id, bool value) => parameters[id] = value;
        public void SetFloat(int id, float value) => parameters[id] = value;
        /// <summary>
        /// A trigger stays true until it is overwritten; Unity's Animator resets a trigger once a
        /// transition consumes it.
        /// </summary>
        public void SetTrigger(int id) => parameters[id] = true;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Graphics
    {
        public static readonly List<(Mesh mesh, Vector3 position, Material material)> drawn = new();
        /// <summary>
        /// Only records the call, dropping rotation and layer; nothing is rendered, and
        /// Engine.Frame clears the list at the start of each frame.
        /// </summary>
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer) => drawn.Add((mesh, position, material));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawRay(Vector3 start, Vector3 direction, Color color, float duration) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public class SerializeField : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class CreateAssetMenuAttribute : Attribute { }
    public class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public class BaseEventData { }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T>(T handler, BaseEventData eventData);

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            // Takes every matching component, disabled ones included, and lets exceptions through;
            // Unity's ExecuteEvents skips inactive or disabled behaviours and logs exceptions.
            var handlers = target.components.OfType<T>().ToList();
            handlers.ForEach(h => functor(h, eventData));
            return handlers.Count > 0;
        }
    }
}

namespace UnityEngine.SceneManagement { class SceneManager { } }
namespace UnityEngine.Serialization { class FormerlySerializedAsAttribute { } }
