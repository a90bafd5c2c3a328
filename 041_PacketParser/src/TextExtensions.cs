/*
 * Each method forwards its arguments unchanged to the Text method of the same name and returns its
 * result, so null, empty and default handling is Text's own. The default parameter values here
 * repeat Text's; changing one side alone makes the extension and static call forms behave
 * differently.
 */
using PacketParser.Assistance.MultiLingual;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser
{
    /// <summary>
    /// The Text helpers in extension form ("text".FixString()). They live apart from Text so that
    /// files importing Text with using static can also call them by their bare names.
    /// </summary>
    public static class TextExtensions
    {
        /// <summary>
        /// Can be called on a null string, which gives "".
        /// </summary>
        public static string FixString(this string text)
            => Text.FixString(text);

        /// <summary>
        /// Example: 1234.56789m.FixDecimal() gives 1234.568; with precision 5 and scale 3 the cap
        /// is 10^2 - 1 = 99, so 150m gives 99.
        /// </summary>
        public static decimal FixDecimal(this decimal value, int precision = 18, int scale = 3)
            => Text.FixDecimal(value, precision, scale);

        public static string RemoveNoNumbers(this string text, string empty = "")
            => Text.RemoveNoNumbers(text, empty);

        public static string RemoveNoNumbers(this Version version, string empty = "")
            => Text.RemoveNoNumbers(version, empty);

        /// <summary>
        /// Empty separators fall back to Text.DefaultSeparators.
        /// </summary>
        public static List<string> SplitString(this string text, string separators = Text.DefaultSeparators)
            => Text.SplitString(text, separators);

        public static bool StringComparisons(this string text, string search, StringComparison comparison = StringComparison.OrdinalIgnoreCase)
            => Text.StringComparisons(text, search, comparison);

        public static bool StringComparisons(this long value, string search, StringComparison comparison = StringComparison.OrdinalIgnoreCase)
            => Text.StringComparisons(value, search, comparison);

        public static bool IsStringOrNumber(this char c)
            => Text.IsStringOrNumber(c);

        public static bool IsPersianText(this string text)
            => Text.IsPersianText(text);

        public static string Negasht(this char c)
            => Text.Negasht(c);

        /// <summary>
        /// Characters outside the keyboard table are kept here, while the char overload drops them
        /// ("").
        /// </summary>
        public static string Negasht(this string text)
            => Text.Negasht(text);

        /// <summary>
        /// Example: "Sale Item" with counter 2 gives "sale-item-2".
        /// </summary>
        public static string WordPressFixSlugOrSku(this string text, int counter = 0)
            => Text.WordPressFixSlugOrSku(text, counter);

        public static string WordPressFixName(this string text)
            => Text.WordPressFixName(text);

        public static string FixForTelegram(this string text, string replace = "_")
            => Text.FixForTelegram(text, replace);

        public static List<string> PrepareForIndexing(this string text)
            => Text.PrepareForIndexing(text);

        /// <summary>
        /// Example: "4006381333931" weights the first twelve digits 1,3,1,3... for a sum of 89, so
        /// the check digit is (10 - 9) % 10 = 1, which matches.
        /// </summary>
        public static bool IsValidEAN13Barcode(this string barcode)
            => Text.IsValidEAN13Barcode(barcode);
    }
}
