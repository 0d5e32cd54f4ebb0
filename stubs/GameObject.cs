// Stand-in for UnityEngine.GameObject and Transform: the scene's tree of objects and their
// components; translation only.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        private readonly Transform ownTransform;
        private bool active = true;

        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when a tag is set that the project
        /// has not defined.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform();
            ownTransform.owner = this;
            components.Add(ownTransform);
            Host.objects.Add(this);
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && ((object)transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// False for a destroyed object and for a prefab asset and its children.
        /// </summary>
        internal bool InScene
        {
            get
            {
                var root = transform;
                while ((object)root.parent != null)
                {
                    root = root.parent;
                }
                return !destroyed && !root.gameObject.isAsset;
            }
        }

        public void SetActive(bool value)
        {
            active = value;
            Host.Sync(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.owner = this;
            components.Add(component);
            Host.Prepare(component, null);
            Host.Sync(component);
            return component;
        }

        public T GetComponent<T>()
        {
            var found = GetComponents<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (var component in components)
            {
                if (component is T && !component.destroyed)
                {
                    found.Add((T)(object)component);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var current = transform; (object)current != null; current = current.parent)
            {
                var found = current.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// An undefined tag gives an empty array in this stub; Unity throws for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            foreach (var gameObject in Host.SceneObjects())
            {
                if (gameObject.tag == tag)
                {
                    found.Add(gameObject);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// If no component has a method of that name, nothing happens here, whereas Unity by
        /// default logs an error for a message that nothing receives.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (var component in components.ToArray())
            {
                Host.Send(component, methodName);
            }
        }

        /// <summary>
        /// Copies this tree without sending messages; Instantiate sends them once it is placed.
        /// </summary>
        internal GameObject CloneTree(Dictionary<Object, Object> clones)
        {
            var clone = new GameObject(name);
            clone.tag = tag;
            clone.active = active;
            clone.isAsset = true;
            clone.transform.localPosition = transform.localPosition;
            clones[this] = clone;
            clones[transform] = clone.transform;
            foreach (var component in components)
            {
                if (component != transform)
                {
                    var copy = component.CloneTo(clone);
                    clone.components.Add(copy);
                    clones[component] = copy;
                }
            }
            foreach (var child in transform.children)
            {
                child.gameObject.CloneTree(clones).transform.SetParent(clone.transform, false);
            }
            clone.isAsset = false;
            return clone;
        }
    }

    public class Transform : Component
    {
        internal Vector3 localPosition;
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 position
        {
            get { return (object)parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = (object)parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get { return Matrix4x4.Translate(position); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var worldPosition = position;
            if ((object)parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if ((object)newParent != null)
            {
                newParent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
            }
            Host.Sync(gameObject);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            return position - this.position;
        }
    }
}
