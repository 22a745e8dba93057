// Stand-in for the Unity engine, not Unity itself: objects, components, messages found by name, the frame loop
// and scene loading, with only what the game's scripts call. Engine is the seam through which the start
// registers its scenes and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => a is null || b is null ? (a is null || a.destroyed) && (b is null || b.destroyed) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj)
        {
            if (obj is GameObject g)
            {
                foreach (var child in g.transform.children.ToList())
                    Destroy(child.gameObject);
                g.components.ForEach(c => c.destroyed = true);
                g.transform.parent?.children.Remove(g.transform);
                GameObject.all.Remove(g);
            }
            else if (obj is Component c)
                c.gameObject.components.Remove(c);
            obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).transform.root.gameObject.keep = true;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            copy.transform.localScale = original.transform.localScale;
            copy.transform.parent = parent;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object =>
            GameObject.all.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new();
        internal List<Component> components = new();
        internal bool keep;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string value) => tag == value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // While a scene is built, Awake waits until all its objects are set up, as Unity loads a scene before waking it.
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                if (Engine.loading)
                    Engine.waking.Add(behaviour);
                else
                    behaviour.Send("Awake");
            }
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string value) => gameObject.CompareTag(value);
    }

    // Position and rotation are kept relative to the parent; scale stays local.
    public class Transform : Component
    {
        internal List<Transform> children = new();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            set
            {
                var (worldPosition, worldRotation) = (position, rotation);
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
        public Transform root => parent is null ? this : parent.root;
        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Transform GetChild(int index) => children[index];
        public bool IsChildOf(Transform other) => this == other || parent is not null && parent.IsChildOf(other);
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Inverse(rotation) * (point - position);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public static void print(object message) => Debug.Log(message);
        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new Engine.Call { owner = this, method = methodName, time = Time.time + time, rate = repeatRate });

        // The first step runs at once; later steps run once a frame, after Update.
        public void StartCoroutine(string methodName)
        {
            if (Send(methodName) is IEnumerator routine && routine.MoveNext())
                Engine.coroutines.Add(new Engine.Call { owner = this, method = methodName, routine = routine, time = Engine.frame });
        }

        public void StopCoroutine(string methodName) => Engine.coroutines.RemoveAll(c => c.owner == this && c.method == methodName);

        // Calls a message by name, private ones too; destroyed or inactive behaviours get none. An exception is logged, as Unity does.
        internal object Send(string message, params object[] args)
        {
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || this == null || !gameObject.activeInHierarchy)
                return null;
            try
            {
                return method.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
                return null;
            }
        }
    }

    public static class Engine
    {
        // An Invoke due at time, or a coroutine started in frame time.
        internal class Call
        {
            public MonoBehaviour owner;
            public string method;
            public float time, rate;
            public IEnumerator routine;
        }

        public static Action<int> buildScene;
        internal static bool loading;
        internal static List<MonoBehaviour> waking = new();
        internal static List<Call> invokes = new(), coroutines = new();
        internal static int frame;

        // Ends every object, the kept ones too, and starts the clock again.
        public static void Reset()
        {
            foreach (var g in GameObject.all.ToList())
                Object.Destroy(g);
            invokes.Clear();
            coroutines.Clear();
            Time.time = 0;
            Application.hasQuit = false;
        }

        internal static void Load(int scene)
        {
            foreach (var g in GameObject.all.Where(g => !g.keep && g.transform.parent is null).ToList())
                Object.Destroy(g);
            loading = true;
            buildScene(scene);
            loading = false;
            var behaviours = waking.ToList();
            waking.Clear();
            behaviours.ForEach(b => b.Send("Awake"));
        }

        // One frame: Start where due, one FixedUpdate at a step equal to deltaTime, physics, Update, Invokes, coroutines.
        public static void Frame()
        {
            frame++;
            Time.time += Time.deltaTime;
            foreach (var b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            Each("FixedUpdate");
            Physics.Simulate();
            Each("Update");
            foreach (var call in invokes.Where(c => c.time <= Time.time).ToList())
            {
                call.owner.Send(call.method);
                if (call.rate < 0 || call.owner == null)
                    invokes.Remove(call);
                else
                    call.time += call.rate;
            }
            foreach (var call in coroutines.Where(c => c.time < frame).ToList())
                if (call.owner == null || call.owner.gameObject.activeInHierarchy && !call.routine.MoveNext())
                    coroutines.Remove(call);
            Input.pressedButton = -1;
        }

        static void Each(string message)
        {
            foreach (var b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.started))
                b.Send(message);
        }
    }

    public static class Time
    {
        public static float deltaTime = 0.02f;
        public static float time;
    }

    public static class Input
    {
        public static int pressedButton = -1;
        public static bool GetMouseButtonDown(int button) => button == pressedButton;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static bool hasQuit;
        public static void Quit() => hasQuit = true;
    }

    public static class Random
    {
        static readonly System.Random random = new();
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public record struct Scene(int buildIndex);

    public static class SceneManager
    {
        static int active;
        public static Scene GetActiveScene() => new(active);

        // Ends every object not kept with DontDestroyOnLoad, then builds the scene through the start's seam.
        public static void LoadScene(int sceneBuildIndex)
        {
            active = sceneBuildIndex;
            Engine.Load(sceneBuildIndex);
        }
    }
}
