// Stand-in for UnityEngine (Unity engine): Texture, Texture2D, RenderTexture, Sprite, ImageConversion and texture enums.
// EncodeToPNG/EncodeToJPG do NOT write real PNG or JPEG: they write "UTEX" + width + height (int32) + deflated RGBA32 pixels,
// the one format LoadImage reads back.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14, RGBAFloat = 20 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7, DefaultHDR = 9 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }

    public class Texture : Object
    {
        internal Color[] pixels = new Color[0];
        internal int w, h;

        public virtual int width { get => w; set => Reinit(value, h); }
        public virtual int height { get => h; set => Reinit(w, value); }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;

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
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            name = ""; format = textureFormat; mipmapCount = mipChain ? 1 + (int)Math.Log2(Math.Max(1, Math.Max(width, height))) : 1;
            Reinit(width, height);
        }

        public TextureFormat format { get; private set; }
        public int mipmapCount { get; private set; }

        static Texture2D Solid(Color c) { var t = new Texture2D(4, 4); t.Fill(c); return t; }
        public static Texture2D whiteTexture => Solid(Color.white);
        public static Texture2D blackTexture => Solid(Color.black);

        public Color GetPixel(int x, int y) => pixels.Length == 0 ? Color.clear : pixels[Math.Clamp(y, 0, h - 1) * w + Math.Clamp(x, 0, w - 1)];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = c; }
        public Color GetPixelBilinear(float u, float v) => GetPixel((int)(u * w), (int)(v * h));
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public Color[] GetPixels(int x, int y, int bw, int bh)
        {
            var r = new Color[bw * bh];
            for (int j = 0; j < bh; j++) for (int i = 0; i < bw; i++) r[j * bw + i] = GetPixel(x + i, y + j);
            return r;
        }
        public Color32[] GetPixels32() => pixels.Select(c => (Color32)c).ToArray();
        public void SetPixels(Color[] colors)
        {
            if (colors.Length < pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, pixels, pixels.Length);
        }
        public void SetPixels(int x, int y, int bw, int bh, Color[] colors)
        {
            for (int j = 0; j < bh; j++) for (int i = 0; i < bw; i++) SetPixel(x + i, y + j, colors[j * bw + i]);
        }
        public void SetPixels32(Color32[] colors) => SetPixels(colors.Select(c => (Color)c).ToArray());
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public bool Resize(int width, int height) { Reinit(width, height); return true; }
        public bool Reinitialize(int width, int height) { Reinit(width, height); return true; }

        public void ReadPixels(Rect source, int destX, int destY) => ReadPixels(source, destX, destY, true);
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
            name = ""; this.depth = depth; this.format = format; Reinit(width, height);
        }

        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;
        bool created;

        public bool Create() { created = true; return true; }
        public bool IsCreated() => created;
        public void Release() => created = false;
        public void DiscardContents() { }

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

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { name = "", texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
    }

    public static class ImageConversion
    {
        const uint Magic = 0x58455455; // "UTEX"

        public static byte[] EncodeToPNG(this Texture2D tex) => Encode(tex);
        public static byte[] EncodeToJPG(this Texture2D tex) => Encode(tex);
        public static byte[] EncodeToJPG(this Texture2D tex, int quality) => Encode(tex);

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
