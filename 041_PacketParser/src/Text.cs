using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace PacketParser
{
    /// <summary>
    /// Text helpers shared by every part: one spelling for Persian text (Arabic letters and
    /// Persian/Arabic digits folded to one form), splitting search text into words, and the forms
    /// that WordPress and Telegram accept.
    /// </summary>
    public static class Text
    {
        /// <summary>
        /// Separators used when the caller gives none: spaces, slashes, brackets, punctuation and
        /// the Persian question mark, comma and semicolon.
        /// </summary>
        internal const string DefaultSeparators = " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:";

        /// <summary>
        /// Keys of the Persian keyboard and the English key at the same place (the same table as
        /// CurrencyTextBox.FA2EN).
        /// </summary>
        private static readonly Dictionary<char, string> KeyboardMap = new Dictionary<char, string>
        {
            ['ا'] = "H", ['آ'] = "H", ['ب'] = "F", ['پ'] = "\\", ['ت'] = "J", ['ث'] = "E", ['ج'] = "[",
            ['چ'] = "]", ['ح'] = "P", ['خ'] = "O", ['د'] = "N", ['ذ'] = "B", ['ر'] = "V", ['ز'] = "C",
            ['س'] = "S", ['ش'] = "A", ['ص'] = "W", ['ض'] = "Q", ['ط'] = "X", ['ظ'] = "Z", ['ع'] = "U",
            ['غ'] = "Y", ['ف'] = "T", ['ق'] = "R", ['ک'] = ";", ['گ'] = "\"", ['ل'] = "G", ['م'] = "L",
            ['ن'] = "K", ['و'] = ",", ['ه'] = "I", ['ی'] = "D", ['ئ'] = "M"
        };

        private const string KeyboardPassThrough = "ABCDEFGHIJKLMNOPQRSTUVWXYZ-+=/\\1234567890";

        /// <summary>
        /// Decimal separator of the current culture, e.g. "." or "/".
        /// </summary>
        public static string DecimalPoint => CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

        /// <summary>
        /// Folds Arabic Yeh/Kaf/Heh forms to the Persian letters and Persian or Arabic digits to
        /// 0-9, so equal words compare equal. Null gives "".
        /// </summary>
        public static string FixString(string text)
        {
            if (string.IsNullOrEmpty(text))
                return "";
            var sb = new StringBuilder(text.Length);
            foreach (var c in text)
            {
                switch (c)
                {
                    case 'ي':
                    case 'ى':
                        sb.Append('ی');
                        break;
                    case 'ك':
                        sb.Append('ک');
                        break;
                    case 'ة':
                        sb.Append('ه');
                        break;
                    case '\u200c':
                        sb.Append(' ');
                        break;
                    default:
                        if (c >= '۰' && c <= '۹')
                            sb.Append((char)('0' + (c - '۰')));
                        else if (c >= '٠' && c <= '٩')
                            sb.Append((char)('0' + (c - '٠')));
                        else
                            sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Rounds to the given number of decimals (3 by default) and keeps the result inside what a
        /// decimal(precision, scale) column holds.
        /// </summary>
        public static decimal FixDecimal(decimal value, int precision = 18, int scale = 3)
        {
            var rounded = decimal.Round(value, scale, MidpointRounding.AwayFromZero);
            var digits = precision - scale;
            if (digits <= 0 || digits >= 28)
                return rounded;
            var max = (decimal)Math.Pow(10, digits) - 1;
            if (rounded > max) return max;
            if (rounded < -max) return -max;
            return rounded;
        }

        /// <summary>
        /// Keeps the digits of the text; every other character is replaced by <paramref name="empty"/>
        /// (removed by default). Persian digits count as digits. Null gives "".
        /// </summary>
        public static string RemoveNoNumbers(string text, string empty = "")
        {
            if (string.IsNullOrEmpty(text))
                return "";
            var sb = new StringBuilder(text.Length);
            foreach (var c in FixString(text))
            {
                if (c >= '0' && c <= '9')
                    sb.Append(c);
                else
                    sb.Append(empty);
            }
            return sb.ToString();
        }

        public static string RemoveNoNumbers(Version version, string empty = "")
        {
            return RemoveNoNumbers(version?.ToString(), empty);
        }

        /// <summary>
        /// Splits on any of the separator characters and drops empty parts.
        /// </summary>
        public static List<string> SplitString(string text, string separators = DefaultSeparators)
        {
            if (string.IsNullOrEmpty(text))
                return new List<string>();
            if (string.IsNullOrEmpty(separators))
                separators = DefaultSeparators;
            return text.Split(separators.ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        /// <summary>
        /// True when the text holds the search text, both taken in their FixString form. A null
        /// text holds nothing; an empty search is held by every text.
        /// </summary>
        public static bool StringComparisons(string text, string search, StringComparison comparison = StringComparison.OrdinalIgnoreCase)
        {
            if (string.IsNullOrEmpty(search))
                return true;
            if (text == null)
                return false;
            return FixString(text).IndexOf(FixString(search), comparison) >= 0;
        }

        public static bool StringComparisons(long value, string search, StringComparison comparison = StringComparison.OrdinalIgnoreCase)
        {
            return StringComparisons(value.ToString(CultureInfo.InvariantCulture), search, comparison);
        }

        public static bool IsStringOrNumber(char c)
        {
            return char.IsLetterOrDigit(c);
        }

        /// <summary>
        /// True when the text holds a Persian or Arabic letter.
        /// </summary>
        public static bool IsPersianText(string text)
        {
            if (string.IsNullOrEmpty(text))
                return false;
            return text.Any(c => c >= '\u0600' && c <= '\u06FF' && !(c >= '۰' && c <= '۹') && !(c >= '٠' && c <= '٩'));
        }

        /// <summary>
        /// The English key at the place of a Persian key (see KeyboardMap). Latin capitals, digits
        /// and - + = / \ stay as they are; any other character gives "".
        /// </summary>
        public static string Negasht(char c)
        {
            var text = FixString(c.ToString());
            if (text.Length == 1 && KeyboardMap.TryGetValue(text[0], out var mapped))
                return mapped;
            if (text.Length == 1 && KeyboardPassThrough.IndexOf(text[0]) >= 0)
                return text;
            return "";
        }

        /// <summary>
        /// Each Persian letter of the text replaced by its English key; other characters stay.
        /// </summary>
        public static string Negasht(string text)
        {
            if (string.IsNullOrEmpty(text))
                return "";
            var sb = new StringBuilder(text.Length);
            foreach (var c in FixString(text))
            {
                if (KeyboardMap.TryGetValue(c, out var mapped))
                    sb.Append(mapped);
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// A slug or SKU WordPress accepts: lower case, words joined by '-', only letters, digits
        /// and '-'. A counter above zero is added as "-n" so repeated names stay unique.
        /// </summary>
        public static string WordPressFixSlugOrSku(string text, int counter = 0)
        {
            var words = SplitString(FixString(text).Trim().ToLowerInvariant(), DefaultSeparators)
                .Select(w => new string(w.Where(char.IsLetterOrDigit).ToArray()))
                .Where(w => w.Length > 0);
            var slug = string.Join("-", words);
            if (counter > 0)
                slug += "-" + counter.ToString(CultureInfo.InvariantCulture);
            return slug;
        }

        /// <summary>
        /// A product or category name as WordPress stores it: FixString form, no HTML-reserved
        /// characters, single spaces.
        /// </summary>
        public static string WordPressFixName(string text)
        {
            var fixedText = FixString(text);
            fixedText = fixedText.Replace("&", " ").Replace("<", " ").Replace(">", " ").Replace("\"", " ");
            return Regex.Replace(fixedText, @"\s+", " ").Trim();
        }

        /// <summary>
        /// Text safe inside a Telegram message or hashtag: white space and the Markdown characters
        /// are replaced by <paramref name="replace"/>.
        /// </summary>
        public static string FixForTelegram(string text, string replace = "_")
        {
            if (string.IsNullOrEmpty(text))
                return "";
            const string special = "_*[]()~`>#+-=|{}.!";
            var sb = new StringBuilder(text.Length);
            foreach (var c in FixString(text).Trim())
            {
                if (char.IsWhiteSpace(c) || special.IndexOf(c) >= 0)
                    sb.Append(replace);
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Search-index words of a text: FixString, lower case, split at the separators, each word once.
        /// </summary>
        public static List<string> PrepareForIndexing(string text)
        {
            return SplitString(FixString(text).ToLowerInvariant(), DefaultSeparators).Distinct().ToList();
        }

        /// <summary>
        /// True for 13 digits whose last digit is the EAN-13 check digit of the first twelve.
        /// </summary>
        public static bool IsValidEAN13Barcode(string barcode)
        {
            if (string.IsNullOrEmpty(barcode) || barcode.Length != 13 || !barcode.All(c => c >= '0' && c <= '9'))
                return false;
            int sum = 0;
            for (int i = 0; i < 12; i++)
                sum += (barcode[i] - '0') * (i % 2 == 0 ? 1 : 3);
            int check = (10 - sum % 10) % 10;
            return check == barcode[12] - '0';
        }

        /// <summary>
        /// Name of the class held by a source file, taken from the file name.
        /// </summary>
        public static string GetClassName(string sourceFilePath)
        {
            if (string.IsNullOrEmpty(sourceFilePath))
                return "";
            return Path.GetFileNameWithoutExtension(sourceFilePath.Replace('\\', '/').Split('/').Last());
        }

        public static string JsonSerializer(object item)
        {
            return item == null ? "" : JsonConvert.SerializeObject(item);
        }

        /// <summary>
        /// Turns \uXXXX escapes (as servers return them in JSON error texts) back into characters.
        /// </summary>
        public static string UnicodeToCorrectString(string text)
        {
            if (string.IsNullOrEmpty(text))
                return "";
            return Regex.Replace(text, @"\\u([0-9a-fA-F]{4})", m => ((char)int.Parse(m.Groups[1].Value, NumberStyles.HexNumber)).ToString());
        }
    }
}
