// Stand-in for the Unity engine, not the engine itself: a scene of GameObjects with components,
// the Transform hierarchy and the frame loop that the host runs, with only the members that the
// game's scripts, the example start and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public int layer;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // The object itself and all its descendants, disabled components included, as in the engine.
        public T[] GetComponentsInChildren<T>() => transform.Family().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

        public static GameObject FindGameObjectWithTag(string tag) => scene.Find(g => g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentsInChildren<T>().FirstOrDefault();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { steps = routine });

        public void StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Engine.Members).Invoke(this, null));
    }

    /// <summary>
    /// A local pose under a parent; the world pose follows from the parent's (no scale).
    /// </summary>
    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition;
            set => localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 localEulerAngles { set => localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        public Vector3 forward => rotation * Vector3.forward;
        public Transform parent { get => _parent; set => SetParent(value); }

        // Keeps the world pose, as the engine does.
        public void SetParent(Transform parent)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            _parent?.children.Remove(this);
            _parent = parent;
            parent?.children.Add(this);
            position = p;
            rotation = r;
        }

        public void LookAt(Vector3 target)
        {
            Vector3 way = (target - position).normalized;
            if (way.magnitude > 0)
            {
                rotation = Quaternion.Euler(-MathF.Asin(way.y) * 180 / MathF.PI, MathF.Atan2(way.x, way.z) * 180 / MathF.PI, 0);
            }
        }

        internal IEnumerable<Transform> Family() => children.SelectMany(c => c.Family()).Prepend(this);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// The host's frame loop: Start, Update, coroutines, LateUpdate, then the engine's own step.
    /// </summary>
    public static class Engine
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal class Routine { public IEnumerator steps; public double resumeAt; public int frame; }
        static readonly List<Routine> routines = new List<Routine>();
        static readonly HashSet<string> logged = new HashSet<string>();
        static double now;
        static int frameCount;

        public static void Reset()
        {
            GameObject.scene.Clear();
            routines.Clear();
            logged.Clear();
            Time.timeScale = 1;
        }

        /// <summary>
        /// Only Start, Update, LateUpdate and coroutines run here; Awake, OnEnable, OnDisable and
        /// FixedUpdate, which Unity calls, never run.
        /// </summary>
        public static void Frame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            List<MonoBehaviour> behaviours = GameObject.scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => b.enabled && !b.started).ToList())
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.enabled && b.started).ToList())
            {
                Call(b, "Update");
            }
            // A coroutine goes on while its behaviour is disabled; WaitForSeconds counts scaled time.
            foreach (Routine r in routines.Where(r => r.frame < frameCount && now + 1e-6 >= r.resumeAt).ToList())
            {
                Step(r);
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.enabled && b.started).ToList())
            {
                Call(b, "LateUpdate");
            }
            foreach (NavMeshAgent agent in GameObject.scene.SelectMany(g => g.components.OfType<NavMeshAgent>()).Where(a => a.enabled).ToList())
            {
                agent.Move(Time.deltaTime);
            }
        }

        // Runs a coroutine to its next yield.
        internal static void Step(Routine r)
        {
            routines.Remove(r);
            try
            {
                if (!r.steps.MoveNext())
                {
                    return;
                }
            }
            catch (Exception e)
            {
                Log(e);
                return;
            }
            r.resumeAt = now + ((r.steps.Current as WaitForSeconds)?.seconds ?? 0);
            r.frame = frameCount;
            routines.Add(r);
        }

        // An exception in one script is logged (once, as a collapsed console shows it) and the frame goes on.
        static void Call(MonoBehaviour b, string method)
        {
            try
            {
                b.GetType().GetMethod(method, Members, Type.EmptyTypes)?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Log(e.InnerException);
            }
        }

        static void Log(Exception e)
        {
            string line = e.GetType().Name + ": " + e.Message + e.StackTrace?.Split('\n')[0];
            if (logged.Add(line))
            {
                Console.Error.WriteLine(line);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Debug
    {
        /// <summary>
        /// Prints to standard output, so messages mix with the example's screen lines, while Unity
        /// sends them to its console and log.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class SerializeField : Attribute { }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The types are ignored: AddComponent here adds nothing else, while Unity's AddComponent
        /// also adds each required component that is missing.
        /// </summary>
        public RequireComponent(params Type[] types) { }
    }

    /// <summary>
    /// Only these names exist and their numbers differ from Unity's, so Scene.Run rejects any other
    /// Unity key name.
    /// </summary>
    public enum KeyCode
    {
        None, Space, Return, Escape, LeftShift, RightShift,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }
}
