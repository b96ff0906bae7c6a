// A plain stand-in for the Unity engine (see README.md): objects, components and the hierarchy,
// with only the members this project's scripts call and what its console host needs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        static int count;
        internal readonly int id = ++count;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (IsNull(a) && IsNull(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = Engine.Clone(original, null);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Awaken(clone);
            return clone;
        }

        /// <summary>The clone keeps the original's local position, now under parent.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject clone = Engine.Clone(original, parent);
            Engine.Awaken(clone);
            return clone;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.destroyQueue.Add((t <= 0f ? double.MinValue : Time.time + t, obj));
        }

        /// <summary>The components of this type on active objects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Components<T>().ToArray();

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).keepOnLoad = true;
        }
    }

    public sealed class GameObject : Object
    {
        public Transform transform;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf = true;
        /// <summary>For the host: a prefab stays out of the scene; only its clones play.</summary>
        public bool isPrefab;
        internal bool keepOnLoad;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.objects.Add(this);
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && Engine.Live(o));

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag && Engine.Live(o)).ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = Attach((Component)Activator.CreateInstance(type));
            if (Engine.Live(this))
            {
                Engine.Send(component, "Awake");
            }
            return component;
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>Active objects only, this one first, then its children depth first.</summary>
        public T[] GetComponentsInChildren<T>() => Engine.Tree(this).Where(o => o.activeInHierarchy).SelectMany(o => o.components.Where(c => !c.destroyed).OfType<T>()).ToArray();

        /// <summary>Calls the method on every script of this object that has it.</summary>
        public void SendMessage(string methodName)
        {
            foreach (Component component in components.ToList())
            {
                Engine.Send(component, methodName);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Calls the named method of this script, private ones too, after time seconds of game time.</summary>
        public void Invoke(string methodName, float time) => Engine.timers.Add((Time.time + time, this, methodName));

        /// <summary>Drops this script's pending Invoke calls of that method.</summary>
        public void CancelInvoke(string methodName) => Engine.timers.RemoveAll(t => t.target == this && t.method == methodName);

        /// <summary>Runs the routine up to its first yield now, then on from each WaitForSeconds.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
            return new Coroutine();
        }
    }

    public class Coroutine
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        Quaternion local = Quaternion.identity;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Quaternion localRotation
        {
            get => local;
            set => local = value.Normalized();
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? local : parentTransform.rotation * local;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                SetParent(value);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        internal void SetParent(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        /// <summary>A direct child by name, active or not.</summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name && !c.gameObject.destroyed);

        /// <summary>Turns about the object's own axes, in degrees; its children turn with it.</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = local * Quaternion.Euler(xAngle, yAngle, zAngle);

        public Vector3 TransformPoint(Vector3 point) => position + rotation * point;
    }

    public class RectTransform : Transform
    {
    }
}
