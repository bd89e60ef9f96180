// Stand-in for the Unity engine's Component (not the real engine).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject == null ? null : _gameObject._transform; } }

        public override string name
        {
            get { return _gameObject == null ? base.name : _gameObject.name; }
            set { if (_gameObject != null) _gameObject.name = value; else base.name = value; }
        }

        public bool CompareTag(string tag)
        {
            // Any string is compared as it is, so a tag that is not defined simply gives false.
            // Unity reports an error for a tag that is not defined.
            return _gameObject.tag == tag;
        }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return _gameObject.GetComponentsInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }

        // legacy shortcuts
        public AudioSource audio { get { return _gameObject.audio; } }
        public Collider collider { get { return _gameObject.collider; } }
        public Animation animation { get { return _gameObject.animation; } }
        public ParticleEmitter particleEmitter { get { return _gameObject.particleEmitter; } }

        public void SendMessage(string methodName) { _gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { _gameObject.SendMessage(methodName, value); }
    }
}
