using UnityEngine;

namespace System.Extensions
{
    public static class ColorExtensions
    {
        // "0xRRGGBB", with "AA" appended when the colour is not opaque; read back by hexToColor.
        public static string colorToHex(this Color color)
        {
            Color32 c = color;
            return "0x" + c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2") + (c.a < 255 ? c.a.ToString("X2") : "");
        }

        public static Color hexToColor(string hex)
        {
            return Assets.Scripts.ColorExtensions.hexToColor(hex);
        }

        // Multiplies hue, saturation and value.
        public static Color TransformHSV(this Color color, float h, float s, float v)
        {
            float hue, saturation, value;
            Color.RGBToHSV(color, out hue, out saturation, out value);
            var result = Color.HSVToRGB(hue * h % 1f, Mathf.Clamp01(saturation * s), Mathf.Clamp01(value * v));
            result.a = color.a;
            return result;
        }
    }
}
