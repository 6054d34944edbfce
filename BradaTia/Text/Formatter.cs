using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace BradaTia.Text
{
    /// <summary>
    /// Number texts as the instrument shows them.
    /// </summary>
    public static class Formatter
    {
        /// <summary>The value with the given number of decimals.</summary>
        public static string Format(double value, int decimals)
        {
            return value.ToString("F" + Math.Max(0, decimals), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The value with the given decimals, fewer where the integer part would make the text
        /// longer than the given number of digits.
        /// </summary>
        public static string Format(double value, int digits, int decimals)
        {
            int room = digits - Integerbits((long)Math.Abs(value));
            return Format(value, Math.Min(decimals, room));
        }

        /// <summary>The number of digits of the integer part: 0 and 9 give 1, 100 gives 3.</summary>
        public static int Integerbits(long value)
        {
            return Math.Abs(value).ToString(CultureInfo.InvariantCulture).Length;
        }

        /// <summary>
        /// Decimals for a value: max for a one-digit integer part, one fewer for each further
        /// digit, never fewer than min.
        /// </summary>
        public static int DecimalBits(double value, int min, int max)
        {
            return Math.Max(min, max - (Integerbits((long)Math.Abs(value)) - 1));
        }

        public static bool IsNumber(string text)
        {
            double value;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        public static bool IsInteger(string text)
        {
            long value;
            return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Breaks text that has no space into lines that each fit the width in the font.
        /// </summary>
        public static string AutoNewline(string text, Font font, int width)
        {
            StringBuilder result = new StringBuilder();
            string line = string.Empty;
            foreach (char c in text)
            {
                if (line.Length > 0 && TextRenderer.MeasureText(line + c, font).Width > width)
                {
                    result.Append(line).Append(Environment.NewLine);
                    line = string.Empty;
                }
                line += c;
            }
            return result.Append(line).ToString();
        }

        /// <summary>The value quoted as an XPath string literal, e.g. O'Neil as "O'Neil".</summary>
        public static string XPathLiteral(string value)
        {
            if (value.IndexOf('\'') < 0) return "'" + value + "'";
            if (value.IndexOf('"') < 0) return "\"" + value + "\"";
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }
    }
}
