// Stand-in for UnityEngine (Unity engine): RenderSettings, Graphics, Gizmos and UnityEngine.Rendering enums.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public enum FogMode { Linear = 1, ExponentialSquared = 3 }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static AmbientMode ambientMode { get; set; } = AmbientMode.Skybox;
        public static Color ambientSkyColor { get; set; } = new Color(0.212f, 0.227f, 0.259f, 1f);
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) => Blit(source, dest, null);
        /// <summary>
        /// The material is ignored, and this stub copies source pixels by nearest-neighbour
        /// sampling. Unity's Blit draws the source through the material's shader on the GPU.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            RenderTexture target = dest ?? RenderTexture.active;
            if (source == null || target == null || source.w == 0 || source.h == 0) return;
            for (int y = 0; y < target.h; y++)
                for (int x = 0; x < target.w; x++)
                    target.pixels[y * target.w + x] = source.pixels[y * source.h / target.h * source.w + x * source.w / target.w];
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}

namespace UnityEngine.Rendering
{
    public enum AmbientMode { Skybox = 0, Flat = 3 }
    public enum BlendMode { Zero, One, SrcAlpha = 5, OneMinusSrcAlpha = 10 }
    public enum RenderQueue { AlphaTest = 2450, Transparent = 3000 }
}
