// Stand-in for the Unity engine's Material (not the real engine): a bag of named properties.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        Dictionary<string, object> _props = new Dictionary<string, object>();
        public Shader shader;
        public int renderQueue = 2000;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "" : shader.name;
        }

        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            _props = new Dictionary<string, object>(source._props);
            name = source.name;
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public bool HasProperty(string propertyName) { return _props.ContainsKey(propertyName); }

        public void SetColor(string propertyName, Color color) { _props[propertyName] = color; }
        public Color GetColor(string propertyName) { object v; return _props.TryGetValue(propertyName, out v) && v is Color ? (Color)v : Color.white; }
        public void SetTexture(string propertyName, Texture texture) { _props[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { object v; return _props.TryGetValue(propertyName, out v) ? v as Texture : null; }
        public void SetFloat(string propertyName, float value) { _props[propertyName] = value; }
        public float GetFloat(string propertyName) { object v; return _props.TryGetValue(propertyName, out v) && v is float ? (float)v : 0f; }
        public void SetVector(string propertyName, Vector4 vector) { _props[propertyName] = vector; }
        public Vector4 GetVector(string propertyName) { object v; return _props.TryGetValue(propertyName, out v) && v is Vector4 ? (Vector4)v : Vector4.zero; }
    }
}
