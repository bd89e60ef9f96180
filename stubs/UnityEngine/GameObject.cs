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

        public string tag = "Untagged";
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

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return _activeSelf; } }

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

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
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

        public Component GetComponent(string type)
        {
            foreach (Component c in _components)
            {
                if (!c._destroyed && c.GetType().Name == type)
                {
                    return c;
                }
            }
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in _components)
            {
                if (!c._destroyed && type.IsInstanceOfType(c))
                {
                    list.Add(c);
                }
            }
            return list.ToArray();
        }

        public T[] GetComponents<T>()
        {
            return Cast<T>(GetComponents(typeof(T)));
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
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

        public Component[] GetComponentsInChildren(Type type)
        {
            return GetComponentsInChildren(type, false);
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

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = _transform; t != null; t = t._parent)
            {
                if (t._gameObject.activeInHierarchy)
                {
                    Component c = t._gameObject.GetComponent(type);
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        public T GetComponentInParent<T>()
        {
            Component c = GetComponentInParent(typeof(T));
            return c == null ? default(T) : (T)(object)c;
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
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        // --- messages ---

        public void SendMessage(string methodName)
        {
            Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Engine.SendMessage(this, methodName, null, false, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Engine.SendMessage(this, methodName, value, true, options);
        }

        public void BroadcastMessage(string methodName)
        {
            Engine.BroadcastMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            Engine.BroadcastMessage(this, methodName, parameter, true, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            Engine.BroadcastMessage(this, methodName, null, false, options);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            Engine.BroadcastMessage(this, methodName, parameter, true, options);
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Engine.SendMessageUpwards(this, methodName, value, value != null, options);
        }

        // --- finding ---

        public static GameObject Find(string name)
        {
            return Engine.FindGameObject(name);
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.LiveGameObjects())
            {
                if (go.tag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Engine.LiveGameObjects())
            {
                if (go.tag == tag && go.activeInHierarchy)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }
    }
}
