/*
 * Spells a decimal in Persian words. The sign is written first. The integer part is split into
 * three-digit groups from the lowest, each group is spelled and given its scale word, and the
 * groups are joined with " و ". Any fraction is spelled as a whole number followed by the name of
 * its decimal place.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PacketParser.Assistance
{
    /// <summary>
    /// Writes numbers out in Persian words ("عدد به حروف"), as the amount and order labels show them:
    /// 1250 gives "یک هزار و دویست و پنجاه", -3 gives "منفی سه" and 2.5 gives "دو ممیز پنج دهم".
    /// </summary>
    public static class NumberManager
    {
        private static readonly string[] Ones = { "صفر", "یک", "دو", "سه", "چهار", "پنج", "شش", "هفت", "هشت", "نه" };
        private static readonly string[] Teens = { "ده", "یازده", "دوازده", "سیزده", "چهارده", "پانزده", "شانزده", "هفده", "هجده", "نوزده" };
        private static readonly string[] Tens = { "", "", "بیست", "سی", "چهل", "پنجاه", "شصت", "هفتاد", "هشتاد", "نود" };
        private static readonly string[] Hundreds = { "", "صد", "دویست", "سیصد", "چهارصد", "پانصد", "ششصد", "هفتصد", "هشتصد", "نهصد" };
        private static readonly string[] Scales = { "", "هزار", "میلیون", "میلیارد", "تریلیون", "تریلیارد", "کوادریلیون" };
        /// <summary>
        /// The index is the count of fraction digits, so at most six digits can be named.
        /// </summary>
        private static readonly string[] FractionNames = { "", "دهم", "صدم", "هزارم", "ده هزارم", "صد هزارم", "میلیونیم" };

        public static string AdadToHoroof(decimal number)
        {
            if (number < 0)
                return "منفی " + AdadToHoroof(-number);

            var integerPart = decimal.Truncate(number);
            var text = IntegerToWords(integerPart);

            // Turns the fraction into its digits: 0.05 gives "0.05", then ".05", then "05", read
            // as 5 with two digits, so "پنج صدم". A whole number leaves "" and returns the integer
            // text alone.
            var fraction = (number - integerPart).ToString(CultureInfo.InvariantCulture).TrimStart('0').TrimStart('.').TrimEnd('0');
            if (fraction.Length == 0)
                return text;
            // Digits past the sixth are dropped, not rounded.
            if (fraction.Length >= FractionNames.Length)
                fraction = fraction.Substring(0, FractionNames.Length - 1);
            return $"{text} ممیز {IntegerToWords(decimal.Parse(fraction, CultureInfo.InvariantCulture))} {FractionNames[fraction.Length]}";
        }

        private static string IntegerToWords(decimal number)
        {
            if (number == 0)
                return Ones[0];

            var parts = new List<string>();
            var scale = 0;
            // Each pass takes the lowest three digits: 2000005 gives groups 5, 0 and 2. The empty
            // group is skipped but still advances the scale, so the result is "دو میلیون و پنج".
            while (number > 0 && scale < Scales.Length)
            {
                var group = (int)(number % 1000);
                number = decimal.Truncate(number / 1000);
                if (group != 0)
                    parts.Add(scale == 0 ? GroupToWords(group) : $"{GroupToWords(group)} {Scales[scale]}");
                scale++;
            }

            parts.Reverse();
            return string.Join(" و ", parts);
        }

        private static string GroupToWords(int number)
        {
            var words = new List<string>();
            if (number >= 100)
            {
                // For example 115 gives "صد", then 15 takes the Teens branch, so the result is "صد
                // و پانزده".
                words.Add(Hundreds[number / 100]);
                number %= 100;
            }
            if (number >= 20)
            {
                words.Add(Tens[number / 10]);
                number %= 10;
            }
            else if (number >= 10)
            {
                words.Add(Teens[number - 10]);
                number = 0;
            }
            if (number > 0)
                words.Add(Ones[number]);
            return string.Join(" و ", words.Where(w => w.Length > 0));
        }
    }
}
