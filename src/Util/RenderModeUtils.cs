/*
 * Each mode is applied by writing the _Mode float, the RenderType override tag, both blend
 * factors, depth writing, the three alpha keywords and the render queue together, so all of them
 * stay consistent with one another.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace Assets.Scripts.Util
{
    // Switches a Standard-shader material between its rendering modes, as the material inspector does.
    public static class RenderModeUtils
    {
        public enum Mode
        {
            Opaque,
            Cutout,
            Fade,
            Transparent
        }

        public static void SetupMaterialWithBlendMode(this Material material, Mode mode)
        {
            var blended = mode == Mode.Fade || mode == Mode.Transparent;
            // The cast stores the enum's position (0 to 3), so reordering Mode changes the values
            // written.
            material.SetFloat("_Mode", (float) mode);
            material.SetOverrideTag("RenderType", mode == Mode.Opaque ? "" : mode == Mode.Cutout ? "TransparentCutout" : "Transparent");
            // Fade blends with SrcAlpha/OneMinusSrcAlpha under _ALPHABLEND_ON. Transparent blends
            // with One/OneMinusSrcAlpha under _ALPHAPREMULTIPLY_ON. Both turn depth writing off.
            material.SetInt("_SrcBlend", (int) (mode == Mode.Fade ? BlendMode.SrcAlpha : BlendMode.One));
            material.SetInt("_DstBlend", (int) (blended ? BlendMode.OneMinusSrcAlpha : BlendMode.Zero));
            material.SetInt("_ZWrite", blended ? 0 : 1);
            SetKeyword(material, "_ALPHATEST_ON", mode == Mode.Cutout);
            SetKeyword(material, "_ALPHABLEND_ON", mode == Mode.Fade);
            SetKeyword(material, "_ALPHAPREMULTIPLY_ON", mode == Mode.Transparent);
            // -1 makes the material use its shader's own queue.
            material.renderQueue = mode == Mode.Opaque ? -1 : mode == Mode.Cutout ? (int) RenderQueue.AlphaTest : (int) RenderQueue.Transparent;
        }

        private static void SetKeyword(Material material, string keyword, bool enabled)
        {
            if (enabled)
                material.EnableKeyword(keyword);
            else
                material.DisableKeyword(keyword);
        }
    }
}
