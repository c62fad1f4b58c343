// Stand-in for the USpeak voice-chat plugin (MoPhoGames.USpeak.Core.USpeakAudioClipCompressor): packs a clip as 16-bit samples at the band's rate.
using System;
using UnityEngine;

namespace MoPhoGames.USpeak.Core
{
    public class USpeakAudioClipCompressor
    {
        /// <summary>The clip, mixed to one channel and resampled to the band's rate, as 16-bit little-endian samples.</summary>
        public static byte[] CompressAudioClip(AudioClip clip, out int sizeInBits, BandMode mode)
        {
            float[] data = new float[clip.samples * clip.channels];
            clip.GetData(data, 0);
            int rate = Frequency(mode);
            int count = (int)((long)clip.samples * rate / clip.frequency);
            byte[] bytes = new byte[count * 2];
            for (int i = 0; i < count; i++)
            {
                int source = (int)((long)i * clip.frequency / rate);
                float sum = 0f;
                for (int c = 0; c < clip.channels; c++)
                    sum += data[source * clip.channels + c];
                float sample = Math.Max(-1f, Math.Min(1f, sum / clip.channels));
                short s = (short)(sample * short.MaxValue);
                bytes[i * 2] = (byte)s;
                bytes[i * 2 + 1] = (byte)(s >> 8);
            }
            sizeInBits = bytes.Length * 8;
            return bytes;
        }

        /// <summary>A clip of the samples that CompressAudioClip packed; the first ones from offset (in bytes) on.</summary>
        public static AudioClip DecompressAudioClip(byte[] data, int offset, int channels, bool threeD, BandMode mode)
        {
            int count = (data.Length - offset) / 2;
            float[] samples = new float[count];
            for (int i = 0; i < count; i++)
            {
                short s = (short)(data[offset + i * 2] | (data[offset + i * 2 + 1] << 8));
                samples[i] = s / (float)short.MaxValue;
            }
            AudioClip clip = AudioClip.Create("USpeak", Math.Max(1, count / channels), channels, Frequency(mode), threeD, false);
            clip.SetData(samples, 0);
            return clip;
        }

        // The narrow band: 8 kHz, enough for speech.
        static int Frequency(BandMode mode)
        {
            return 8000;
        }
    }
}
