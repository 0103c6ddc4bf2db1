// Stand-in for UnityEngine (Unity engine): Texture, Texture2D, RenderTexture, ImageConversion and texture enums.
// EncodeToJPG does NOT write real JPEG: it writes "UTEX" + width + height (int32) + deflated RGBA32 pixels,
// the one format LoadImage reads back.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
    public enum RenderTextureFormat { Default = 7 }
    public enum FilterMode { Bilinear = 1, Trilinear }

    public class Texture : Object
    {
        internal Color[] pixels = new Color[0];
        internal int w, h;

        public virtual int width { get => w; set => Reinit(value, h); }
        public virtual int height { get => h; set => Reinit(w, value); }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

        internal void Reinit(int width, int height)
        {
            w = Math.Max(0, width); h = Math.Max(0, height);
            pixels = new Color[w * h];
        }

        internal void Fill(Color c) { for (int i = 0; i < pixels.Length; i++) pixels[i] = c; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// The format and mipChain arguments are ignored: every texture keeps one Color per pixel
        /// and has no mip levels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            name = "";
            Reinit(width, height);
        }

        /// <summary>
        /// Unity clamps or repeats out-of-range coordinates according to the wrap mode. This stub
        /// silently drops such writes.
        /// </summary>
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = c; }
        public void SetPixels(Color[] colors)
        {
            if (colors.Length < pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, pixels, pixels.Length);
        }
        /// <summary>
        /// In Unity, Apply uploads pixel changes to the GPU. Here it does nothing, because SetPixel
        /// and SetPixels already write the only pixel array.
        /// </summary>
        public void Apply() { }

        public void ReadPixels(Rect source, int destX, int destY) => ReadPixels(source, destX, destY, true);
        /// <summary>
        /// recalculateMipMaps is ignored. When RenderTexture.active is null, Unity reads from the
        /// screen, but this stub writes clear pixels, just as it does for source pixels outside the
        /// active texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            Texture src = RenderTexture.active;
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                {
                    int sx = (int)source.x + i, sy = (int)source.y + j;
                    bool inside = src != null && sx >= 0 && sy >= 0 && sx < src.w && sy < src.h;
                    SetPixel(destX + i, destY + j, inside ? src.pixels[sy * src.w + sx] : Color.clear);
                }
        }
    }

    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> pool = new List<RenderTexture>();

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            name = ""; this.depth = depth; Reinit(width, height);
        }

        public static RenderTexture active { get; set; }
        public int depth { get; set; }

        public static RenderTexture GetTemporary(int width, int height) => GetTemporary(width, height, 0);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            var rt = pool.FirstOrDefault(t => t.w == width && t.h == height && t.depth == depthBuffer);
            if (rt == null) return new RenderTexture(width, height, depthBuffer);
            pool.Remove(rt);
            rt.Fill(Color.clear);
            return rt;
        }

        public static void ReleaseTemporary(RenderTexture temp) { if (temp != null && !pool.Contains(temp)) pool.Add(temp); }
    }

    public static class ImageConversion
    {
        const uint Magic = 0x58455455; // "UTEX"

        public static byte[] EncodeToJPG(this Texture2D tex) => Encode(tex);

        static byte[] Encode(Texture2D tex)
        {
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            bw.Write(Magic); bw.Write(tex.w); bw.Write(tex.h);
            using (var z = new DeflateStream(ms, CompressionLevel.Optimal, true))
                foreach (Color32 c in tex.pixels) { z.WriteByte(c.r); z.WriteByte(c.g); z.WriteByte(c.b); z.WriteByte(c.a); }
            return ms.ToArray();
        }

        public static bool LoadImage(this Texture2D tex, byte[] data) => LoadImage(tex, data, false);
        /// <summary>
        /// markNonReadable is ignored here; the texture's pixels stay readable after loading.
        /// </summary>
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable)
        {
            if (data == null || data.Length < 12) return false;
            var br = new BinaryReader(new MemoryStream(data));
            if (br.ReadUInt32() != Magic) return false;
            int w = br.ReadInt32(), h = br.ReadInt32();
            if (w < 0 || h < 0) return false;
            var raw = new byte[w * h * 4];
            using (var z = new DeflateStream(br.BaseStream, CompressionMode.Decompress))
            {
                int read = 0, n;
                while (read < raw.Length && (n = z.Read(raw, read, raw.Length - read)) > 0) read += n;
                if (read < raw.Length) return false;
            }
            tex.Reinit(w, h);
            for (int i = 0; i < w * h; i++) tex.pixels[i] = new Color32(raw[i * 4], raw[i * 4 + 1], raw[i * 4 + 2], raw[i * 4 + 3]);
            return true;
        }
    }
}
