// Stand-in for the Unity engine (not Unity itself): objects, components and the scene hierarchy,
// only the members that src/ and host/ call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object {
        public string name;

        /// <summary>Copies the object with its children and components into the loaded scene at once.</summary>
        public static GameObject Instantiate(GameObject original) {
            return original.Copy(null);
        }

        /// <summary>Removes the object and its children at the end of the frame.</summary>
        public static void Destroy(GameObject obj) {
            Player.destroyed.Add(obj);
        }

        /// <summary>Components on active objects of the loaded scene only.</summary>
        public static T[] FindObjectsOfType<T>() where T : class {
            return Player.ActiveObjects().SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public static T FindObjectOfType<T>() where T : class {
            return FindObjectsOfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : class {
            return gameObject.GetComponent<T>();
        }

        /// <summary>The object itself, then its parents upwards.</summary>
        public T GetComponentInParent<T>() where T : class {
            return GetComponent<T>() ?? transform.parent?.GetComponentInParent<T>();
        }

        internal Component Clone(GameObject owner) {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component {
        internal bool started;
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>A new object is a root of the loaded scene.</summary>
        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Player.roots.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>The object itself, then its children downwards.</summary>
        public T GetComponentInChildren<T>() where T : class {
            return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        public void SetActive(bool value) {
            activeSelf = value;
        }

        internal GameObject Copy(Transform parent) {
            var copy = new GameObject(name);
            copy.SetActive(activeSelf);
            if (parent != null) {
                copy.transform.parent = parent;
            }
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.components.AddRange(components.Skip(1).Select(c => c.Clone(copy)));
            foreach (var child in transform.children.ToList()) {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Transform : Component {
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        Transform parentTransform;
        public Vector3 localScale = Vector3.one;

        /// <summary>World position: the parents' positions plus this one's own offset.</summary>
        public Vector3 position {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform parent {
            get { return parentTransform; }
            set {
                Player.roots.Remove(gameObject);
                parentTransform = value;
                value.children.Add(this);
            }
        }

        public Transform GetChild(int index) {
            return children[index];
        }

        public void Translate(Vector3 translation) {
            position = position + translation;
        }
    }
}
