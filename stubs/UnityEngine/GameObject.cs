// Stand-in for the Unity engine's GameObject (not the real engine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal bool _dontDestroyOnLoad;

        /// <summary>
        /// Any string can be assigned to tag in this stub, unlike Unity, where setting a tag not
        /// defined in the Tag Manager throws.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is kept as the layer here, whereas Unity accepts only 0 to 31 and reports an
        /// error for other values.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            Engine.Register(this);
            Engine.RegisterComponent(_transform);
        }

        public Transform transform { get { return _transform; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = _transform; t != null; t = t._parent)
                {
                    if (!t._gameObject._activeSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        // Old API: reads as activeInHierarchy, writes as SetActive.
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            _activeSelf = value;
            Engine.HierarchyActivationChanged(this);
        }

        public void SetActiveRecursively(bool state)
        {
            List<GameObject> all = new List<GameObject>();
            Engine.CollectTree(this, all);
            foreach (GameObject go in all)
            {
                go._activeSelf = state;
            }
            Engine.HierarchyActivationChanged(this);
        }

        // --- components ---

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Engine.AddComponent(this, componentType);
        }

        public Component AddComponent(string className)
        {
            Type t = Engine.FindTypeByName(className, typeof(Component));
            if (t == null)
            {
                Debug.LogError("AddComponent: class '" + className + "' not found");
                return null;
            }
            return AddComponent(t);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (!c._destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            Component c = GetComponent(typeof(T));
            return c == null ? default(T) : (T)(object)c;
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<GameObject> all = new List<GameObject>();
            Engine.CollectTree(this, all);
            foreach (GameObject go in all)
            {
                if (!includeInactive && !go.activeInHierarchy)
                {
                    continue;
                }
                Component c = go.GetComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            Component c = GetComponentInChildren(typeof(T), includeInactive);
            return c == null ? default(T) : (T)(object)c;
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<GameObject> all = new List<GameObject>();
            Engine.CollectTree(this, all);
            List<Component> list = new List<Component>();
            foreach (GameObject go in all)
            {
                if (!includeInactive && !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go._components)
                {
                    if (!c._destroyed && type.IsInstanceOfType(c))
                    {
                        list.Add(c);
                    }
                }
            }
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
        }

        internal static T[] Cast<T>(Component[] cs)
        {
            T[] r = new T[cs.Length];
            for (int i = 0; i < cs.Length; i++)
            {
                r[i] = (T)(object)cs[i];
            }
            return r;
        }

        // legacy shortcuts
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

        // --- messages ---

        public void SendMessage(string methodName)
        {
            Engine.SendMessage(this, methodName, null, false);
        }

        public void SendMessage(string methodName, object value)
        {
            Engine.SendMessage(this, methodName, value, true);
        }

        // --- finding ---

        public static GameObject Find(string name)
        {
            return Engine.FindGameObject(name);
        }
    }
}
