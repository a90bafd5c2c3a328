/*
 * Static helpers that convert between double and string. DoubleToString writes a number with '/'
 * in place of '.', dropping a fraction of one to four zeros. StringToDouble cleans text with
 * PacketParser.Text helpers and parses it. Both catch any exception, log it through WebErrorLog
 * and return an empty string or 0.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities;
using System;
using System.Linq;
using static System.Math;

namespace FormCustom.CurrencyTextBox
{
    public class DoubleClass
    {
        public static string DoubleToString(double Value)
        {
            try
            {
                // Value.ToString() uses the current culture, so the replacement happens only where
                // that culture writes '.'. Example: 2.5 gives "2/5", while 3 gives "3" and matches
                // none of the endings below.
                string Txt = Value.ToString().Replace(".", "/");
                if (Txt.EndsWith("/0"))
                {
                    return Txt.Replace("/0", "");
                }
                else if (Txt.EndsWith("/00"))
                {
                    return Txt.Replace("/00", "");
                }
                else if (Txt.EndsWith("/000"))
                {
                    return Txt.Replace("/000", "");
                }
                else if (Txt.EndsWith("/0000"))
                {
                    return Txt.Replace("/0000", "");
                }
                else
                {
                    return Txt;
                }
            }

            catch (Exception exx)
            {
                Exception ex = exx;
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                return "";
            }
        }

        public static double StringToDouble(string Value)
        {
            try
            {
                if (Information.IsNothing(Value) || Operators.CompareString(Value.Trim(), "", false) == 0)
                {
                    return 0;
                }

                Value = PacketParser.Text.FixString(Value);
                Value = PacketParser.Text.RemoveNoNumbers(Value, ".");
                string[] arr = Value.Split(".".ToArray());
                if (Information.IsNothing(arr))
                {
                    return 0;
                }

                // More than one '.' splits into three or more parts, so "1.2.3" returns 0 instead
                // of being parsed.
                if (arr.Count() > 2)
                {
                    return 0;
                }

                double d = 0;
                // TryParse also uses the current culture and returns false, giving 0, on text it
                // cannot read.
                if (double.TryParse(Value, out d))
                {
                    return d;
                }

                return 0;
            }
            catch (Exception exx)
            {
                Exception EX = exx;
                WebErrorLog.ErrorLogInstance.StartLog(EX, "");
                return 0;
            }
        }

        public DoubleClass()
        {
        }
    }
}
