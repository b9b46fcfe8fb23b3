// Stand-in for the Unity engine's art and rendering: Texture, Texture2D (blank pixels, real PNG encoding), RenderTexture, Sprite, Material, Renderer, MeshRenderer, SkinnedMeshRenderer, Light.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Keeps texture pixels as four bytes each, in memory, whatever the format, and creates the
    /// buffer on first use. ReadPixels fills its area with opaque black. EncodeToPNG writes a real
    /// PNG: it flips the rows, compresses them with zlib, and writes IHDR, IDAT and IEND chunks,
    /// each with its CRC. Materials keep textures and colours by name in dictionaries, and a
    /// renderer copies its material assets once, on first read.
    /// </summary>
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    /// <summary>A texture with pixels in memory. Nothing is drawn here, so pixels read from the screen are black.</summary>
    public class Texture2D : Texture
    {
        private readonly TextureFormat format;
        private byte[] rgba;

        internal Texture2D() { format = TextureFormat.RGBA32; }

        /// <summary>
        /// mipChain is ignored here, so no mip levels exist, unlike Unity, which builds them when
        /// it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
        }

        private byte[] Pixels
        {
            get { return rgba ?? (rgba = new byte[Math.Max(0, width) * Math.Max(0, height) * 4]); }
        }

        /// <summary>Copies a screen area into the texture at (destX, destY); the screen is never drawn, so it reads opaque black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            byte[] p = Pixels;
            int w = (int)source.width, h = (int)source.height;
            for (int y = Math.Max(0, destY); y < Math.Min(height, destY + h); y++)
                for (int x = Math.Max(0, destX); x < Math.Min(width, destX + w); x++)
                {
                    int i = (y * width + x) * 4;
                    p[i] = 0; p[i + 1] = 0; p[i + 2] = 0; p[i + 3] = 255;
                }
        }

        /// <summary>Uploads the pixels to the graphics card; there is none here.</summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24;
            int bpp = alpha ? 4 : 3;
            byte[] p = Pixels;
            var data = new MemoryStream();
            using (var z = new ZLibStream(data, CompressionLevel.Fastest, true))
            {
                var line = new byte[1 + width * bpp];
                for (int y = height - 1; y >= 0; y--)   // texture rows go bottom-up, PNG rows top-down
                {
                    for (int x = 0; x < width; x++)
                        Buffer.BlockCopy(p, (y * width + x) * 4, line, 1 + x * bpp, bpp);
                    z.Write(line, 0, line.Length);
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8;                      // bit depth
            header[9] = (byte)(alpha ? 6 : 2);  // colour type RGBA / RGB
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", data.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void Chunk(Stream s, string type, byte[] body)
        {
            var b = new byte[4];
            BigEndian(b, 0, (uint)body.Length);
            s.Write(b, 0, 4);
            byte[] t = Encoding.ASCII.GetBytes(type);
            s.Write(t, 0, 4);
            s.Write(body, 0, body.Length);
            uint crc = Crc(Crc(0xFFFFFFFFu, t), body) ^ 0xFFFFFFFFu;
            BigEndian(b, 0, crc);
            s.Write(b, 0, 4);
        }

        private static uint[] crcTable;

        private static uint Crc(uint crc, byte[] bytes)
        {
            if (crcTable == null)
            {
                var table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                crcTable = table;
            }
            foreach (byte x in bytes) crc = crcTable[(crc ^ x) & 0xFF] ^ (crc >> 8);
            return crc;
        }

        private static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }
    }

    public class RenderTexture : Texture
    {
        /// <summary>The render target that ReadPixels reads (null = the screen).</summary>
        public static RenderTexture active { get; set; }

        /// <summary>
        /// depth is ignored in this stub, unlike Unity, which gives the texture a depth buffer of
        /// that many bits.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        internal Sprite() { }
    }

    /// <summary>Shader properties by name; "_MainTex" is mainTexture.</summary>
    public class Material : Object
    {
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        internal Material() { }

        public Material(Material source)
        {
            name = source.name;
            foreach (var kv in source.textures) textures[kv.Key] = kv.Value;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
        }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetTexture(string name, Texture value) { textures[name] = value; }

        public Texture GetTexture(string name) { return textures.TryGetValue(name, out Texture t) ? t : null; }

        public void SetColor(string name, Color value) { colors[name] = value; }

    }

    public class Renderer : Component
    {
        [SerializeField] private Material[] m_Materials;

        [NonSerialized] private Material[] instances;

        /// <summary>This renderer's own copies of its material assets, made on first use; the same array each time.
        /// Setting it (or "materials" in a prefab description) gives the assets.</summary>
        public Material[] materials
        {
            get
            {
                if (instances == null)
                {
                    Material[] shared = m_Materials ?? new Material[0];
                    instances = new Material[shared.Length];
                    for (int i = 0; i < shared.Length; i++)
                        instances[i] = shared[i] == null ? null : new Material(shared[i]) { name = shared[i].name + " (Instance)" };
                }
                return instances;
            }
            set { m_Materials = value; instances = null; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Light : Behaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public Color color { get { return m_Color; } set { m_Color = value; } }
    }
}
