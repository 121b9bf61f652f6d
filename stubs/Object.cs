// A stand-in for the Unity engine: objects, components and transforms, as far as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // Unity's null rule: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(GameObject obj, float t = 0)
        {
            if (obj != null)
            {
                Engine.doomed.Add((obj, Engine.time + t));
            }
        }

        public static void DontDestroyOnLoad(GameObject target)
        {
            target.kept = true;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            int first = Engine.objects.Count;
            GameObject clone = Copy(original, original.name + "(Clone)", position - original.transform.position);
            clone.transform.rotation = rotation;
            Engine.Awaken(first);
            return clone;
        }

        static GameObject Copy(GameObject original, string name, Vector3 shift)
        {
            GameObject copy = new GameObject(name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.position = original.transform.position + shift;
            copy.transform.rotation = original.transform.rotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components)
            {
                if (component is Transform)
                {
                    continue;
                }
                // MemberwiseClone copies fields shallowly, so an array or list field is one object
                // shared by prefab and clone; Unity's Instantiate gives the clone its own
                // serialized arrays and lists.
                Component c = (Component)component.MemberwiseClone();
                c.gameObject = copy;
                if (c is MonoBehaviour b)
                {
                    b.awoken = b.started = false;
                }
                copy.components.Add(c);
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, child.gameObject.name, shift).transform.SetParent(copy.transform);
            }
            return copy;
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake is not run here, while Unity runs Awake inside AddComponent.
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public static GameObject Find(string name)
        {
            // Only a whole name matches; Unity also reads a name with '/' as a path.
            return Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component
    {
        /// <summary>
        /// Positions never follow a parent here, so moving a parent leaves its children in place,
        /// unlike Unity.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Only direct children are searched; Unity also follows a '/' path deeper.
        /// </summary>
        public Transform Find(string name) => children.Find(c => c.gameObject.name == name);

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.Self ? rotation * translation : translation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
        {
            Quaternion turn = Quaternion.Euler(xAngle, yAngle, zAngle);
            rotation = relativeTo == Space.Self ? rotation * turn : turn * rotation;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, body = routine };
            Engine.coroutines.Add(c);
            Engine.Resume(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.coroutines.Remove(routine);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invocations.Add(new Invocation { owner = this, method = methodName, next = Engine.time + time, rate = repeatRate });
        }

        public void CancelInvoke()
        {
            Engine.invocations.RemoveAll(i => i.owner == this);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal double resumeAt;
        internal Coroutine waitFor;
    }

    class Invocation
    {
        internal MonoBehaviour owner;
        internal string method;
        internal double next;
        internal float rate;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
