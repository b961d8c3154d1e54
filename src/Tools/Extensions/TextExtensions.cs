namespace Planet.Tools.Extensions
{
    using System.Text.RegularExpressions;

    using UnityEngine;

    /// <summary>
    /// String and colour formatting for labels.
    /// </summary>
    public static class TextExtensions
    {
        /// <summary>
        /// Puts a space before each capital that follows a small letter or digit: "SolvingSteve"
        /// gives "Solving Steve".
        /// </summary>
        public static string SplitByCapitalLetter(this string text)
        {
            return Regex.Replace(text, "(?<=[a-z0-9])(?=[A-Z])", " ");
        }

        /// <summary>
        /// The NGUI colour tag for the colour, e.g. "[FF8000]" for orange; alpha is left out.
        /// </summary>
        public static string ToHex(this Color color)
        {
            return string.Format("[{0:X2}{1:X2}{2:X2}]", ToByte(color.r), ToByte(color.g), ToByte(color.b));
        }

        private static int ToByte(float channel)
        {
            return MathU.Clamp(MathU.RoundToInt(channel * 255f), 0, 255);
        }
    }
}
