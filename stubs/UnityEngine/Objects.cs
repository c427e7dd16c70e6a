// Stand-in for the Unity engine: objects, components, behaviours, coroutines and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Removes a GameObject from the scene at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // Anything other than a GameObject is ignored; Unity also destroys a component or
            // asset passed here.
            if (obj is GameObject gameObject)
                Engine.destroyed.Add(gameObject);
        }

        /// <summary>Copies the object with its components' field values and active state; the copy starts fresh.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag, active = original.active };
            foreach (Component component in original.components.Skip(1))
            {
                Component fresh = (Component)Activator.CreateInstance(component.GetType());
                for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(fresh, field.GetValue(component));
                copy.Attach(fresh);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.SetActive(copy.active);
            return copy;
        }

        /// <summary>The components of type T on the active objects of the scene.</summary>
        public static T[] FindObjectsOfType<T>() => Engine.Active<T>().ToArray();

        public static T FindObjectOfType<T>() => Engine.Active<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal readonly bool inScene;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            transform = Attach(new Transform());
            if (inScene)
                Engine.objects.Add(this);
        }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>Adds the component; a behaviour wakes at once when the object is active in the scene.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            SetActive(active);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Only Awake is sent on activation. Unity also calls OnEnable when a behaviour becomes
        /// active and OnDisable when it is deactivated, and this stub sends neither.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (active && inScene)
                foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
                {
                    behaviour.awoken = true;
                    behaviour.Send("Awake");
                }
        }

        public bool CompareTag(string tag) => this.tag == tag;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        // The stand-in has no hierarchy: children and parents are the object itself.
        public T GetComponentInChildren<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        private readonly List<(IEnumerator routine, float due)> coroutines = new List<(IEnumerator, float)>();
        private readonly List<(string method, float due)> invokes = new List<(string, float)>();

        /// <summary>Runs the routine to its first yield now, and on from each WaitForSeconds once it is due.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add((methodName, Time.time + time));
        }

        internal void RunDue()
        {
            foreach (var coroutine in coroutines.Where(c => Engine.Due(c.due)).ToList())
            {
                coroutines.Remove(coroutine);
                StartCoroutine(coroutine.routine);
            }
            foreach (var invoke in invokes.Where(i => Engine.Due(i.due)).ToList())
            {
                invokes.Remove(invoke);
                Send(invoke.method);
            }
        }

        /// <summary>Calls the script's method of that name, private or not, if it has one.</summary>
        internal void Send(string message, params object[] args)
        {
            // DoNotWrapExceptions lets a script's exception escape and end the Step; Unity logs it
            // and goes on with the other scripts.
            Engine.Message(GetType(), message)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = new Quaternion(value.y);
        }

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
        public void Translate(Vector3 translation) => position = position + rotation.Turn(translation);
        public void Rotate(Vector3 eulers) => rotation = new Quaternion(rotation.eulerAngles.y + eulers.y);
        public Vector3 TransformDirection(Vector3 direction) => rotation.Turn(direction);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored; Unity adds the required component when a component carrying this
        /// attribute is added.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
