// Stand-in for the Unity engine (UnityEngine): the scene's objects and components, not the engine.
// Lifecycle messages (Awake, OnEnable, OnDisable) run as Unity runs them; Host runs Start and FixedUpdate.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        public virtual string name { get; set; }
        internal bool destroyed;

        public static bool operator ==(Object a, Object b) {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>
        /// Components are copied shallowly and child objects are left out; Unity clones the whole
        /// hierarchy and points references to the original's own parts at the clone instead.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            clone.transform.position = position;
            foreach (Component component in original.components.Where(c => c is not Transform)) {
                var copy = (Component)component.MemberwiseClone();
                copy.awake = copy.started = false;
                clone.Attach(copy);
            }
            return clone;
        }

        /// <summary>
        /// Only GameObjects are handled in this stub, and at once; Unity also destroys components
        /// and assets, and removes objects at the end of the frame.
        /// </summary>
        public static void Destroy(Object target) {
            if (target is not GameObject go || go.destroyed) return;
            for (int i = go.transform.childCount - 1; i >= 0; i--) Destroy(go.transform.GetChild(i).gameObject);
            if (go.activeSelf) go.SetActive(false);
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            Host.Scene.Remove(go);
        }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.Scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal readonly List<Component> components = new();

        public GameObject(string name = "GameObject", params Type[] components) {
            this.name = name;
            transform = (Transform)Activator.CreateInstance(components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
            Attach(transform);
            Host.Scene.Add(this);
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(type);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Enables or disables the behaviours of this object and of its active children.</summary>
        public void SetActive(bool value) {
            if (activeSelf == value) return;
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive != activeInHierarchy) Activate(value);
        }

        private void Activate(bool enable) {
            foreach (Component component in components.ToArray()) {
                // Awake waits here until a behaviour is enabled, unlike Unity, which runs Awake
                // when the object first becomes active even if the script is disabled.
                if (component is Behaviour { enabled: true }) Host.Activate(component, enable);
            }
            for (int i = 0; i < transform.childCount; i++) {
                if (transform.GetChild(i).gameObject.activeSelf) transform.GetChild(i).gameObject.Activate(enable);
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type) {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true)) {
                if (GetComponent(require.type) == null) AddComponent(require.type);
            }
            return Attach((Component)Activator.CreateInstance(type));
        }

        internal Component Attach(Component component) {
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy && component is Behaviour { enabled: true }) Host.Activate(component, true);
            return component;
        }

        public bool CompareTag(string value) => tag == value;

        public void SendMessage(string methodName, object value) => Send(methodName, value);
        public void SendMessage(string methodName) => Send(methodName);

        /// <summary>Calls the named method, private too, on each enabled behaviour of an active object.</summary>
        private void Send(string methodName, params object[] args) {
            if (!activeInHierarchy) return;
            foreach (Component component in components.ToArray()) {
                if (component is Behaviour { enabled: true }) Host.Call(component, methodName, args);
            }
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        internal bool awake, started;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public override string ToString() => name + " (" + GetType().FullName + ")";
    }

    public class Behaviour : Component {
        private bool _enabled = true;

        public bool enabled {
            get => _enabled;
            set {
                if (_enabled == value) return;
                _enabled = value;
                if (gameObject != null && gameObject.activeInHierarchy) Host.Activate(this, value);
            }
        }

        public bool isActiveAndEnabled => enabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour { }

    public class ScriptableObject : Object {
        public static ScriptableObject CreateInstance(Type type) {
            var instance = (ScriptableObject)Activator.CreateInstance(type);
            instance.name = type.Name;
            Host.Call(instance, "Awake");
            Host.Call(instance, "OnEnable");
            return instance;
        }

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
    }

    public class Transform : Component {
        private Transform _parent;
        private readonly List<Transform> _children = new();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 position {
            // Only the parent's position is added here; Unity also applies the parent's rotation
            // and scale.
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        /// <summary>Setting the parent keeps the world position, as Unity does.</summary>
        public Transform parent {
            get => _parent;
            set {
                Vector3 world = position;
                _parent?._children.Remove(this);
                _parent = value;
                _parent?._children.Add(this);
                position = world;
            }
        }

        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];
    }

    public class RectTransform : Transform {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }
}
