/*
 * Formats float values as display text. TrimLRV and TrimURV give a range's lower and upper values
 * one shared decimal count, sized so that integer digits plus decimals make five. Format rounds
 * with a small bias and can drop trailing zeros.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace BradaTia.Instrument
{
    public class Utils
    {
        public static string TrimLRV(float lrv, float urv)
        {
            return TrimRange(lrv, urv, true);
        }

        public static string TrimURV(float lrv, float urv)
        {
            return TrimRange(lrv, urv, false);
        }

        private static string TrimRange(float lrv, float urv, bool isLRV)
        {
            // Example: lrv -10 and urv 250.5 have 2 and 3 integer digits, so l1 is 3 and l2 is 2,
            // and 250.5 prints as 250.5 once trailing zeros go. Six or more integer digits leave
            // no decimals.
            int l1 = Math.Max(Integerbits((long)lrv), Integerbits((long)urv));
            int l2 = l1 < 5 ? 5 - l1 : 0;
            return isLRV ? Format(lrv, l2, false) : Format(urv, l2, false);
        }

        /// <summary>
        /// 将数值转为带指定小数位的字符串
        /// </summary>
        /// <param name="value">数值</param>
        /// <param name="decimals">小数点后的位数</param>
        /// <param name="isDecimalsTextFixed">决定小数点后位数固定为表示方式@True时，如果为小数点后0则用0补齐；@False时，如果小数点后0则不显示0</param>
        /// <returns></returns>
        public static string Format(float value, int decimals, bool isDecimalsTextFixed)
        {
            // 值为不存在的数值，如Infinity、NaN
            if (decimals >= 0 && decimals < 15)
            {
                if (float.IsNaN(value) || float.IsInfinity(value))
                {
                    return "------";
                }
                string result = string.Empty;
                // Math.Round rounds ties to even, so the value is first nudged away from zero. For
                // example, 2.5 with 0 decimals becomes 2.51 and rounds to 3, not 2.
                double v = value > 0 ? value + Math.Pow(10.0, -(2 + decimals)) : value - Math.Pow(10.0, -(2 + decimals));
                v = Math.Round(v, decimals);
                if (isDecimalsTextFixed)
                    result = v.ToString(string.Format("F{0}", decimals));
                else
                {
                    result = v.ToString(string.Format("F{0}", decimals));
                    // Trailing zeros go first and then a bare point, so 3.00 becomes 3.
                    if (result.IndexOf(".") != -1)
                        result = v.ToString(string.Format("F{0}", decimals)).TrimEnd('0').TrimEnd('.');
                }
                return result;
            }
            else
                return value.ToString();
        }

        public static int Integerbits(Int64 value)
        {
            // Counts the decimal digits of the integer part, and zero counts as one digit.
            if (Math.Abs(value) == 0)
                return 1;
            else
                return (int)Math.Log10(Math.Abs((int)value)) + 1;
        }
    }
}
