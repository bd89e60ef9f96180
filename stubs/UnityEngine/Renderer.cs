// Stand-in for the Unity engine's Renderer and MeshRenderer (not the real engine): draws nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        Material _material;

        // Like the engine, reading material gives this renderer its own copy of the shared one.
        public Material material
        {
            get
            {
                if (_material == null && sharedMaterial != null)
                {
                    _material = new Material(sharedMaterial);
                    sharedMaterial = _material;
                }
                return _material;
            }
            set
            {
                _material = value;
                sharedMaterial = value;
            }
        }

        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MeshRenderer : Renderer
    {
    }
}
