// Stand-in for the Unity engine (UnityEngine.AudioSource, AudioClip, AudioListener, Microphone): hold their values and sample arrays; no sound device, no microphone.
using System;

namespace UnityEngine
{
    public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    public class AudioClip : Object
    {
        float[] m_Data = new float[0];

        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public float length { get { return frequency == 0 ? 0f : (float)samples / frequency; } }
        public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            AudioClip c = new AudioClip();
            c.name = name;
            c.samples = lengthSamples;
            c.channels = channels;
            c.frequency = frequency;
            c.m_Data = new float[lengthSamples * channels];
            return c;
        }

        // Copies interleaved samples out of the clip from the sample frame offsetSamples on.
        public bool GetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            int n = Math.Max(0, Math.Min(data.Length, m_Data.Length - start));
            Array.Copy(m_Data, start, data, 0, n);
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            int n = Math.Max(0, Math.Min(data.Length, m_Data.Length - start));
            Array.Copy(data, 0, m_Data, start, n);
            return true;
        }
    }

    // Plays into no device: the time runs with the frame loop, and a clip that does not loop ends after its length.
    public class AudioSource : Behaviour
    {
        float m_Time;
        float m_Stamp;
        bool m_Playing;

        AudioClip m_Clip;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { if (value != m_Clip) { m_Time = 0f; m_Stamp = Time.time; } m_Clip = value; }
        }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public AudioRolloffMode rolloffMode { get; set; }
        public float spatialBlend { get; set; }
        public float maxDistance { get; set; } = 500f;

        public float time
        {
            get
            {
                if (!m_Playing) return m_Time;
                float t = m_Time + (Time.time - m_Stamp) * pitch;
                float len = clip == null ? 0f : clip.length;
                if (loop && len > 0f) return t % len;
                return Math.Min(t, len);
            }
            set { m_Time = value; m_Stamp = Time.time; }
        }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || clip == null) return false;
                return loop || m_Time + (Time.time - m_Stamp) * pitch < clip.length;
            }
        }

        // Plays from the time set (as the engine does): from 0 after Stop, a new clip or the clip's end.
        public void Play()
        {
            if (m_Playing && !isPlaying) m_Time = 0f;
            m_Stamp = Time.time;
            m_Playing = true;
        }

        public void Pause()
        {
            m_Time = time;
            m_Playing = false;
        }

        public void Stop()
        {
            m_Time = 0f;
            m_Playing = false;
        }
    }

    public class AudioListener : Behaviour
    {
    }

    // No recording device: nothing records.
    public static class Microphone
    {
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency) { return null; }
        public static void End(string deviceName) { }
        public static bool IsRecording(string deviceName) { return false; }
        public static int GetPosition(string deviceName) { return 0; }
    }
}
