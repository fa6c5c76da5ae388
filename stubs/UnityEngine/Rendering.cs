// Stand-in for UnityEngine's rendering types (engine not available): Renderer, Material, Shader, Texture/Texture2D and Font keep
// their state and draw nothing; Texture2D holds its pixels in memory and encodes them as PNG.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3 }

    public class Renderer : Component
    {
        // The drawn extent in local space (a blank renderer has none); sprite stand-ins set it.
        internal Bounds localBounds;

        public bool enabled { get; set; } = true;
        internal override bool IsEnabled { get { return enabled; } }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public Bounds bounds
        {
            get
            {
                Vector3 c = localBounds.center, h = localBounds.extents, min = Vector3.one * float.MaxValue, max = -min;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 p = transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
                    min = Vector3.Min(min, p); max = Vector3.Max(max, p);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public sealed class Shader : Object
    {
        internal Shader() { }
    }

    public class Material : Object
    {
        internal Material() { }
        public Shader shader { get; set; }
    }

    public class Texture : Object
    {
        internal int w, h;
        public int width { get { return w; } }
        public int height { get { return h; } }
    }

    public sealed class Texture2D : Texture
    {
        Color[] pixels = new Color[0];
        internal Texture2D() { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            w = width; h = height;
            pixels = Enumerable.Repeat(new Color(1f, 1f, 1f, 1f), width * height).ToArray();
        }
        /// <summary>
        /// Apply is empty here, while Unity uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        // Nothing is rendered, so the screen reads as black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    if (destX + x >= 0 && destY + y >= 0 && destX + x < width && destY + y < height) pixels[(destY + y) * width + destX + x] = Color.black;
        }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
                }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] header = new byte[13];
            Be(header, 0, width); Be(header, 4, height); header[8] = 8; header[9] = 6;
            Chunk(png, "IHDR", header); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Be(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] b = new byte[data.Length + 12];
            Be(b, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
            data.CopyTo(b, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < b.Length - 4; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            Be(b, b.Length - 4, (int)~crc);
            s.Write(b, 0, b.Length);
        }
    }

    public sealed class Font : Object
    {
        internal Font() { }
    }
}
