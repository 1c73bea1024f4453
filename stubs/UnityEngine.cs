// A plain stand-in for the Unity engine, not Unity itself: the scene objects, components and player
// loop that the game's scripts and the example call, and nothing more.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Copies the object (not its components, which no prefab here has) under parent, at the
        /// original's position taken as local to it.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.SetActive(original.activeSelf);
            copy.transform.position = parent.position + original.transform.position;
            copy.transform.SetParent(parent);
            return copy;
        }

        /// <summary>
        /// Takes a GameObject and its children out of the scene.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject gameObject = (GameObject)obj;
            gameObject.transform.SetParent(null);
            PlayerLoop.Remove(gameObject);
        }
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.scene.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return PlayerLoop.scene.Find(o => o.name == name && o.activeInHierarchy);
        }

        /// <summary>
        /// Calls the method of that name, with the value, on each script of this object that has it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>())
            {
                behaviour.Call(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }
    }

    /// <summary>
    /// Position and rotation are kept in world space; a child does not follow its parent.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = new Quaternion(0, 0, 0, 1);
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public Transform Find(string name)
        {
            return children.Find(child => child.name == name);
        }

        public void DetachChildren()
        {
            foreach (Transform child in children.ToArray())
            {
                child.SetParent(null);
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Calls the method of that name once that much scaled time has passed.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            PlayerLoop.invokes.Add((this, methodName, Time.time + time));
        }

        /// <summary>
        /// The player loop steps the routine once each frame, from this frame on, until it ends.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            PlayerLoop.coroutines.Add(routine);
        }

        internal void Call(string methodName, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : args);
        }
    }

    /// <summary>
    /// Runs the scene one frame at a time, as the engine's player loop would.
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<(MonoBehaviour behaviour, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<IEnumerator> coroutines = new List<IEnumerator>();

        /// <summary>
        /// Empties the scene and puts time back at scale 1, as at the start of a new game.
        /// </summary>
        public static void NewScene()
        {
            scene.Clear();
            invokes.Clear();
            coroutines.Clear();
            Input.Clear();
            Time.time = 0;
            Time.timeScale = 1;
        }

        /// <summary>
        /// One frame of that many seconds: Start for the scripts that have not started, Update, the
        /// Invokes that are due and one step of each coroutine.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Running().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in Running())
            {
                behaviour.Call("Update");
            }
            foreach (var due in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList())
            {
                invokes.Remove(due);
                due.behaviour.Call(due.method);
            }
            foreach (IEnumerator routine in coroutines.ToList())
            {
                if (!routine.MoveNext())
                {
                    coroutines.Remove(routine);
                }
            }
            Input.Clear();
        }

        static List<MonoBehaviour> Running()
        {
            return scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        internal static void Remove(GameObject gameObject)
        {
            scene.Remove(gameObject);
            foreach (Transform child in gameObject.transform.children.ToList())
            {
                Remove(child.gameObject);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime, time;
        public static float timeScale = 1;
    }

    /// <summary>
    /// Buttons are down for one frame: the example presses them before it runs the frame.
    /// </summary>
    public static class Input
    {
        static readonly Dictionary<string, float> pressed = new Dictionary<string, float>();

        public static void PressButton(string buttonName, float axis)
        {
            pressed[buttonName] = axis;
        }

        public static bool GetButtonDown(string buttonName)
        {
            return pressed.ContainsKey(buttonName);
        }

        public static float GetAxisRaw(string axisName)
        {
            return pressed.TryGetValue(axisName, out float axis) ? axis : 0;
        }

        internal static void Clear()
        {
            pressed.Clear();
        }
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    /// <summary>
    /// An orthographic camera looking along z.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => PlayerLoop.scene.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            float halfWidth = orthographicSize * Screen.width / Screen.height;
            return new Vector3(transform.position.x + (point.x / Screen.width * 2 - 1) * halfWidth,
                transform.position.y + (point.y / Screen.height * 2 - 1) * orthographicSize,
                transform.position.z + point.z);
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }
}
