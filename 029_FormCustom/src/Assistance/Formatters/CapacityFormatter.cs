/*
 * Formats numbers as readable byte sizes by replacing every "c" in the format string with the
 * value written as Bytes, Kb or Mb. Format turns the argument into a nullable long, then runs the
 * regex with an evaluator that closes over that number. EvaluateMatch picks the unit from
 * thresholds of 1024.
 */
using System;
using System.Text.RegularExpressions;

using PacketParser;
using PacketParser.Entities;

namespace FormCustom.Assistance.Formatters {
    public class CapacityFormatter : IFormatProvider, ICustomFormatter
    {
        /// <summary>
        /// Matches a single lowercase "c", so every "c" in the format is replaced, even one inside
        /// a word.
        /// </summary>
        private Regex _formatParser;

        public CapacityFormatter()
        {
            this._formatParser = new Regex("c", RegexOptions.Compiled);
        }

        public object GetFormat(Type formatType)
        {
            // Returns itself only for ICustomFormatter, which is how string.Format sends its
            // arguments to Format.
            return typeof(ICustomFormatter).Equals(formatType) ? this : null;
        }


        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // A null format becomes "c", so the output is just the size.
            if (format == null) format = "c";
            long? num;
            if (arg is decimal?)
            {
                decimal? dec = (decimal?)(arg);
                // The cast truncates toward zero, e.g. 1536.9m becomes 1536; the float and double
                // branches do the same.
                num = dec.HasValue ? new long?((long)dec.GetValueOrDefault()) : ((long?)null);
                return _formatParser.Replace(format, GetMatchEvaluator(num));
            }
            if (arg is float?)
            {
                float? f = (float?)(arg);
                num = f.HasValue ? new long?((long)f.GetValueOrDefault()) : ((long?)null);
                return _formatParser.Replace(format, GetMatchEvaluator(num));
            }
            if (arg is double?)
            {
                double? d = (double?)(arg);
                num = d.HasValue ? new long?((long)d.GetValueOrDefault()) : ((long?)null);
                return _formatParser.Replace(format, GetMatchEvaluator(num));
            }
            if (arg is int?)
            {
                int? intValue = (int?)(arg);
                num = intValue.HasValue ? new long?((long)intValue.GetValueOrDefault()) : ((long?)null);
                return _formatParser.Replace(format, GetMatchEvaluator(num));
            }
            if (arg is short?)
            {
                short? shortValue = (short?)(arg);
                num = shortValue.HasValue ? new long?((long)shortValue.GetValueOrDefault()) : ((long?)null);
                return _formatParser.Replace(format, GetMatchEvaluator(num));
            }
            string text = arg != null ? arg.ToString() : null;
            // Any other type goes through ToString and ParseToLong with a default of 0; a null
            // argument leaves num null.
            num = text != null ? new long?(PacketParser.Utilities.ParseToLong(text, 0)) : ((long?)null);
            return _formatParser.Replace(format, GetMatchEvaluator(num));
        }


        private MatchEvaluator GetMatchEvaluator(long? number)
        {
            return delegate (Match m)
            {
                return EvaluateMatch(m, number);
            };
        }

        private string EvaluateMatch(Match match, long? number)
        {
            try
            {
                // A null number makes the evaluator return null for every match.
                if (null == number) return null;
                if (match.Value == "c")
                {
                    // Return "0" if `number` is < 0 by error.
                    bool wasNegative = number < 0;
                    number = Math.Abs(number.Value);

                    if (wasNegative)
                    {
                        return "0";
                    }

                    if (number < 1024)
                    {
                        return number.ToString() + "Bytes";
                    }

                    if (number.Value < 1024 * 1024)
                    {
                        // For example, 1536 gives 1.5, which prints as "1/5Kb" after the dot
                        // becomes "/"; ToString follows the current culture, so a comma separator
                        // is left unchanged.
                        return Math.Round(number.Value / 1024d, 2).ToString().Replace(".", "/").Replace("/00", "") + "Kb";
                    }

                    // Values from 1048576 up are shown in Mb, e.g. 3145728 gives "3Mb".
                    return Math.Round((((double)number.Value) / (1024 * 1024)), 2).ToString().Replace(".", "/").Replace("/00", "") + "Mb";
                }
                return match.Value;
            }
            catch (Exception ex)
            {
                _ = WebErrorLog.Instance.StartLog(ex);
                // Logs the error and then rethrows it, so the exception propagates out through
                // Regex.Replace and Format.
                throw;
            }
        }
    }
}
