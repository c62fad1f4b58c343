// Stand-in for the Unity engine (UnityEngine.Texture and its kinds): plain pixel arrays, drawn by nothing; no camera is attached.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] m_Pixels;

        public Texture2D(int width, int height) { Resize(width, height); }

        void Resize(int w, int h)
        {
            base.width = w;
            base.height = h;
            m_Pixels = new Color[Math.Max(0, w * h)];
        }

        public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != m_Pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            m_Pixels = (Color[])colors.Clone();
        }

        /// <summary>
        /// Nothing is uploaded here, whereas Unity's Apply sends pixel changes to the graphics
        /// card.
        /// </summary>
        public void Apply() { }

        // The stand-in has no image decoder: the size is read from the PNG or JPEG header and the
        // pixels are left blank.
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (!ReadImageSize(data, out w, out h)) return false;
            Resize(w, h);
            return true;
        }

        static bool ReadImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null) return false;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == (byte)'P' && d[2] == (byte)'N' && d[3] == (byte)'G')
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return true;
            }
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF) return false;
                    byte marker = d[i + 1];
                    int len = (d[i + 2] << 8) | d[i + 3];
                    bool sof = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                    if (sof)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return true;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }

        // A real PNG (8-bit RGBA) of the pixels, rows from the top as PNG stores them.
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + width * 4];
                for (int y = height - 1; y >= 0; y--)
                {
                    for (int x = 0; x < width; x++)
                    {
                        Color32 c = m_Pixels[y * width + x];
                        row[1 + x * 4] = c.r; row[2 + x * 4] = c.g; row[3 + x * 4] = c.b; row[4 + x * 4] = c.a;
                    }
                    z.Write(row, 0, row.Length);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
            byte[] ihdr = new byte[13];
            WriteInt(ihdr, 0, width);
            WriteInt(ihdr, 4, height);
            ihdr[8] = 8; ihdr[9] = 6;
            WriteChunk(png, "IHDR", ihdr);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        // The stand-in has no JPEG encoder: the pixels are encoded as PNG.
        public byte[] EncodeToJPG() { return EncodeToPNG(); }

        static void WriteInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            WriteInt(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
            foreach (byte b in data) crc = Crc(crc, b);
            byte[] tail = new byte[4];
            WriteInt(tail, 0, (int)~crc);
            s.Write(tail, 0, 4);
        }

        static uint Crc(uint crc, byte b)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            return crc;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public int depth { get; set; }

        /// <summary>
        /// Frees nothing here, whereas Unity's Release frees the texture's graphics memory.
        /// </summary>
        public void Release() { }
    }

    public struct WebCamDevice
    {
        public string name { get; set; }
    }

    // No camera device: the texture keeps the requested size and blank pixels.
    public class WebCamTexture : Texture
    {
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.deviceName = deviceName;
            width = requestedWidth;
            height = requestedHeight;
        }

        public static WebCamDevice[] devices { get { return new WebCamDevice[0]; } }
        public string deviceName { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
        public Color[] GetPixels() { return new Color[width * height]; }
    }
}
