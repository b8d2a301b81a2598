// Stand-in for Unity, not the engine: objects, components, behaviours and transforms as src/ uses them.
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
        /// Clones a prefab or scene object into the scene: active, awoken, named "X(Clone)".
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Casts the original to GameObject, so passing a component throws InvalidCastException
            // in this stub, whereas Unity clones the component's whole object and returns the
            // matching component.
            return (T)(Object)Engine.Clone((GameObject)(Object)original);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Active().SelectMany(go => go.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();
        internal bool active = true;

        /// <summary>
        /// A new object is in the scene, as in Unity; Engine.Prefab takes a template out of it.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            if (value)
            {
                Engine.Awaken(this);
            }
            else
            {
                // Deactivating stops the coroutines of this object and of its children.
                foreach (var behaviour in Engine.Subtree(this).SelectMany(go => go.components.OfType<MonoBehaviour>()))
                {
                    behaviour.StopAllCoroutines();
                }
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            components.Add(component);
            if (Engine.loaded && Engine.objects.Contains(this) && activeInHierarchy)
            {
                Engine.Awake(component);
            }
            return component;
        }

        public static GameObject Find(string name)
        {
            return Engine.Active().FirstOrDefault(go => go.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so switching it runs nothing, unlike Unity, where setting enabled on
        /// a behaviour calls its OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] internal List<Routine> routines = new List<Routine>();

        public static void print(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Runs the body to its first yield at once; the rest runs a step a frame.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Returns nothing in this stub, while Unity's StartCoroutine returns a Coroutine
            // handle that StopCoroutine also accepts.
            Start(routine, null);
        }

        public void StartCoroutine(string methodName)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Start((IEnumerator)method.Invoke(this, null), methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            routines.RemoveAll(r => r.body == routine);
        }

        public void StopCoroutine(string methodName)
        {
            routines.RemoveAll(r => r.methodName == methodName);
        }

        public void StopAllCoroutines()
        {
            routines.Clear();
        }

        void Start(IEnumerator body, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because " + name + " is inactive");
                return;
            }
            var routine = new Routine { body = body, methodName = methodName, frame = Engine.frame };
            routines.Add(routine);
            if (!routine.Next())
            {
                routines.Remove(routine);
            }
        }
    }

    class Routine
    {
        public IEnumerator body;
        public string methodName;
        public int frame;

        public bool Next()
        {
            bool more = false;
            Engine.Safely(() => more = body.MoveNext());
            return more;
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        Vector3 m_Right = new Vector3(1, 0, 0);
        [NonSerialized] Transform m_Parent;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        /// <summary>
        /// The world position adds the parents' positions; scale and rotation do not carry over.
        /// </summary>
        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
            set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Vector3 right
        {
            get { return m_Right; }
            set { m_Right = value.normalized; }
        }

        /// <summary>
        /// Setting the parent keeps the world position, as in Unity.
        /// </summary>
        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                Vector3 world = position;
                m_Parent?.children.Remove(this);
                m_Parent = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Transform Find(string n)
        {
            // Looks only at direct children with exactly this name; Unity's Transform.Find also
            // follows slash-separated paths down the hierarchy.
            return children.FirstOrDefault(child => child.name == n);
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.Scripting
{
    // Stand-in for Unity: keeps code from being stripped; nothing to do here.
    [AttributeUsage(AttributeTargets.All)]
    public class PreserveAttribute : Attribute
    {
    }
}
