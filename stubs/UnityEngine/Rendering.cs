// Stand-in for the Unity engine (Light, ParticleSystem, LightmapSettings, LightmapData, TextAsset, Space): hold their values, nothing is lit or emitted.
using System.Text;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }
    public enum LightmapsMode { NonDirectional = 0, CombinedDirectional = 1, SeparateDirectional = 2, Single = 0, Dual = 1, Directional = 2 }

    public class Light : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
        bool m_Playing;

        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; } = 5f;
        public float gravityModifier { get; set; }
        public bool isPlaying { get { return m_Playing; } }
        /// <summary>
        /// Only this system plays, unlike Unity, where Play() with no argument also plays the
        /// children; Stop here likewise leaves the children playing.
        /// </summary>
        public void Play() { m_Playing = true; }
        public void Play(bool withChildren)
        {
            Play();
            if (withChildren)
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
                    child.m_Playing = true;
        }
        public void Stop() { m_Playing = false; }
    }

    public class LightmapData
    {
        public Texture2D lightmapFar { get; set; }
        public Texture2D lightmapNear { get; set; }
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
        public static LightmapsMode lightmapsMode { get; set; }
    }

    public class TextAsset : Object
    {
        public TextAsset() { bytes = new byte[0]; }

        public byte[] bytes { get; internal set; }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
    }
}
