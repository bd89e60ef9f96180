// Stand-in for the Unity engine's Behaviour (not the real engine): a component that can be enabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool _enabled = true;
        internal bool _awoken;
        internal bool _awakePending;   // created while Awake is deferred
        internal bool _enableSent;      // OnEnable sent and no OnDisable since
        internal bool _started;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                Engine.SyncEnabled(this);
            }
        }
    }
}
