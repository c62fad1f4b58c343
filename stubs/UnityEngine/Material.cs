// Stand-in for the Unity engine (UnityEngine.Material, Shader): hold their values, draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        // Any shader name is known: Find gives a blank shader of that name.
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }
    }

    public class Material : Object
    {
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        public Material(Shader shader) { this.shader = shader; }

        // A loaded material asset: the blank that Resources gives.
        Material() { }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Floats = new Dictionary<string, float>(source.m_Floats);
        }

        public Shader shader { get; set; }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public bool HasProperty(string propertyName)
        {
            // Answers from the values set so far plus _MainTex and _Color, not from the shader's
            // declared properties as in Unity.
            return m_Textures.ContainsKey(propertyName) || m_Colors.ContainsKey(propertyName) || m_Floats.ContainsKey(propertyName)
                || propertyName == "_MainTex" || propertyName == "_Color";
        }

        public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }

        public Texture GetTexture(string propertyName)
        {
            Texture t;
            return m_Textures.TryGetValue(propertyName, out t) ? t : null;
        }

        public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }

        public Color GetColor(string propertyName)
        {
            Color c;
            return m_Colors.TryGetValue(propertyName, out c) ? c : Color.white;
        }

        public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }

        public float GetFloat(string propertyName)
        {
            float f;
            return m_Floats.TryGetValue(propertyName, out f) ? f : 0f;
        }

        internal override Object CloneAsset() { return new Material(this); }
    }
}
