/*
 * Extension helpers for UnityEngine.Color: parsing hex strings into colours, replacing alpha, and
 * reading hue in whole degrees.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Assets.Scripts
{
    public static class ColorExtensions
    {
        // Parses "0xRRGGBB" or "0xRRGGBBAA" (also with '#' or no prefix).
        public static Color hexToColor(this string hex)
        {
            hex = hex.Trim();
            if (hex.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                hex = hex.Substring(2);
            hex = hex.TrimStart('#');
            // Example: "#FF8000" becomes "FF8000" and parses as 0xFF8000. Six digits or fewer are
            // shifted left one byte and given alpha FF, giving 0xFF8000FF, which splits into R=FF,
            // G=80, B=00, A=FF.
            var value = uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            if (hex.Length <= 6)
                value = (value << 8) | 0xFF;
            return new Color32((byte) (value >> 24), (byte) (value >> 16), (byte) (value >> 8), (byte) value);
        }

        public static Color SetAlpha(this Color color, float alpha)
        {
            return new Color(color.r, color.g, color.b, alpha);
        }

        // Hue in degrees, 0..360.
        public static int getHue(this Color color)
        {
            float h, s, v;
            Color.RGBToHSV(color, out h, out s, out v);
            // RGBToHSV reports hue in 0..1, so it is scaled by 360 and rounded.
            return Mathf.RoundToInt(h * 360f);
        }
    }
}
