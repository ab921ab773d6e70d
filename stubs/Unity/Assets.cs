// Stand-in for UnityEngine (Unity engine): assets as blank placeholders (Sprite, Texture, Texture2D, AudioClip, Material, TextAsset, Font).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        Texture2D m_Texture;

        public Sprite()
        {
        }

        // A blank sprite has a blank texture under the sprite's name.
        public Texture2D texture
        {
            get
            {
                if (m_Texture == null)
                    m_Texture = new Texture2D { name = name };
                return m_Texture;
            }
        }
    }

    public class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;

        public virtual int width { get { return m_Width; } }
        public virtual int height { get { return m_Height; } }
    }

    public sealed class Texture2D : Texture
    {
        /// <summary>
        /// Unity has no parameterless Texture2D constructor; this one makes a 1×1 RGBA32 texture
        /// without a mip chain.
        /// </summary>
        public Texture2D() : this(1, 1, TextureFormat.RGBA32, false)
        {
        }

        /// <summary>
        /// Only the width and height are kept. The format and mipChain arguments are ignored,
        /// whereas Unity allocates the texture in that format, with or without mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
        }

        // No screen here: the pixels stay blank.
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        /// <summary>
        /// Does nothing here, whereas Unity uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        // A valid PNG of the texture's size, every pixel black (8-bit RGB).
        public byte[] EncodeToPNG()
        {
            int w = Math.Max(1, m_Width), h = Math.Max(1, m_Height);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);

            var ihdr = new byte[13];
            WriteInt(ihdr, 0, w);
            WriteInt(ihdr, 4, h);
            ihdr[8] = 8;  // bit depth
            ihdr[9] = 2;  // color type RGB
            WriteChunk(png, "IHDR", ihdr);

            var raw = new byte[(w * 3 + 1) * h];  // each row: filter byte 0, then black pixels
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true))
                zs.Write(raw, 0, raw.Length);
            WriteChunk(png, "IDAT", z.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            var len = new byte[4];
            WriteInt(len, 0, data.Length);
            s.Write(len, 0, 4);
            byte[] typeBytes = Encoding.ASCII.GetBytes(type);
            s.Write(typeBytes, 0, 4);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFFu;
            crc = Crc(crc, typeBytes);
            crc = Crc(crc, data);
            var crcBytes = new byte[4];
            WriteInt(crcBytes, 0, (int)(crc ^ 0xFFFFFFFFu));
            s.Write(crcBytes, 0, 4);
        }

        static uint[] crcTable;

        static uint Crc(uint crc, byte[] data)
        {
            if (crcTable == null)
            {
                var table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                crcTable = table;
            }
            foreach (byte b in data)
                crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc;
        }
    }

    public sealed class AudioClip : Object
    {
        // A blank clip plays for one second.
        public float length { get; internal set; } = 1f;
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            foreach (var pair in source.floats)
                floats[pair.Key] = pair.Value;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset()
        {
            text = "";
        }

        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; internal set; }
    }

    public sealed class Font : Object
    {
        public Font()
        {
        }
    }
}
