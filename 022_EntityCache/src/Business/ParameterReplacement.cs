using System;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;

namespace EntityCache.Business
{
    /// <summary>
    /// پارامترهای قالب چاپ اندروید را با مقدار آنها جایگزین می کند. هر پارامتر در قالب به صورت
    /// نام میان دو ستاره نوشته می شود (*PRDName*). در قالب متنی (چاپگر حرارتی) ستاره های پس از نام
    /// پهنای ستون را نگه می دارند (*PRDName******): مقدار تا همان پهنا پر یا بریده می شود تا
    /// ستون ها به هم نریزند. در قالب تصویری (HTML) مقدار با کدگذاری HTML گذاشته می شود.
    /// </summary>
    public static class ParameterReplacement
    {
        private static readonly CultureInfo FaCulture = CultureInfo.CreateSpecificCulture("fa-IR");

        public static string SetParameter_StringImage(string name, string value, string template)
        {
            if (string.IsNullOrEmpty(template) || string.IsNullOrEmpty(name))
                return template;
            return template.Replace("*" + name + "*", WebUtility.HtmlEncode(value ?? ""));
        }

        public static string SetParameter_DecimalImage(string name, decimal value, string template)
            => SetParameter_StringImage(name, value.ToString("N0", FaCulture), template);

        /// <summary>
        /// isAccount: the value is an account balance; it is written as its size with its side, as
        /// CusCompactBusiness.AccountHorofiLong writes a customer's balance (positive: بستانکار).
        /// </summary>
        public static string SetParameter_DecimalImage(string name, decimal value, string template, bool isAccount)
        {
            if (!isAccount)
                return SetParameter_DecimalImage(name, value, template);
            var text = value == 0 ? "بی حساب"
                : Math.Abs(value).ToString("N0", FaCulture) + (value > 0 ? " بستانکار" : " بدهکار");
            return SetParameter_StringImage(name, text, template);
        }

        public static string SetParameter_StringText(string name, string value, string template)
        {
            if (string.IsNullOrEmpty(template) || string.IsNullOrEmpty(name))
                return template;
            value ??= "";
            return Regex.Replace(template, @"\*" + Regex.Escape(name) + @"\*+", m =>
            {
                var width = m.Value.Length;
                // A bare *Name* token takes the value as it is; a wider token fixes the column width.
                if (width == name.Length + 2)
                    return value;
                return value.Length >= width ? value.Substring(0, width) : value.PadRight(width);
            });
        }

        public static string SetParameter_DecimalText(string name, decimal value, string template)
            => SetParameter_StringText(name, value.ToString("N0", FaCulture), template);
    }
}
