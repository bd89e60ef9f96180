// Stand-in for the Unity engine's Material (not the real engine): a bag of named properties.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        Dictionary<string, object> _props = new Dictionary<string, object>();
        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "" : shader.name;
        }

        public void SetTexture(string propertyName, Texture texture) { _props[propertyName] = texture; }
    }
}
