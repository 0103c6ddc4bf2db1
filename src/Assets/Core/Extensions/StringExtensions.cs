/*
 * Parsing and string-building helpers that return null, or leave the builder as it is, instead of
 * throwing.
 */
using System.Globalization;
using System.Text;

namespace Assets.Core.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Parses with the invariant culture, so "1.5" gives 1.5 on any locale, while "1,5" or a
        /// null string gives null.
        /// </summary>
        public static float? ToFloat(this string value)
        {
            float result;
            return float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : (float?) null;
        }

        /// <summary>
        /// Null when the text isn't an integer or overflows Int32, as "3000000000" does.
        /// </summary>
        public static int? ToInt(this string value)
        {
            int result;
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : (int?) null;
        }

        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Returns the same builder either way, so calls can stay chained.
        /// </summary>
        public static StringBuilder AppendLineIf(this StringBuilder builder, bool condition, string line)
        {
            return condition ? builder.AppendLine(line) : builder;
        }
    }
}
