using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace FormCustom.Assistance.Formatters
{
    /// <summary>
    /// Grid cell formatter for quantities: every "d" in the format string is replaced with the
    /// number grouped by thousands and with only the decimals it has (2.500 shows as 2.5, 3.000 as 3).
    /// A value that is not a number is shown as its text.
    /// </summary>
    public class FloatFormatter : IFormatProvider, ICustomFormatter
    {
        private readonly Regex _formatParser = new Regex("d", RegexOptions.Compiled);

        public object GetFormat(Type formatType)
        {
            return typeof(ICustomFormatter).Equals(formatType) ? this : null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg == null)
                return "";
            decimal number;
            switch (arg)
            {
                case decimal dec: number = dec; break;
                case double d: number = (decimal)d; break;
                case float f: number = (decimal)f; break;
                case int i: number = i; break;
                case long l: number = l; break;
                case short s: number = s; break;
                default:
                    if (!decimal.TryParse(arg.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out number))
                        return arg.ToString();
                    break;
            }

            var text = number.ToString("#,0.##########", CultureInfo.InvariantCulture);
            return string.IsNullOrEmpty(format) ? text : _formatParser.Replace(format, text);
        }
    }
}
