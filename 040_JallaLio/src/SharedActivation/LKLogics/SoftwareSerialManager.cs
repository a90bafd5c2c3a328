/*
 * Converts a text code into a number by replacing each letter with a fixed digit string, dropping
 * hyphens and reading at most the first ten resulting characters as a double.
 */
using System;
using Serilog;

namespace SharedActivation.LKLogics
{
    public class SoftwareSerialManager
    {
        /// <summary>
        /// Input is upper-cased first, so either case maps the same way. Because replacements only
        /// produce digits, no substitution affects a later one. Example: "ab-c" becomes "AB-C",
        /// then "20B-C", "2012-C", "2012-0", and finally 20120 once the hyphen is removed.
        /// Characters other than A to Z and hyphens pass through unchanged. Any exception is logged
        /// and yields 0.
        /// </summary>
        public static double Conv2Number(string InStr, bool flag = false)
        {
            try
            {
                InStr = InStr.ToUpper();
                InStr = InStr.Replace("A", "20");
                InStr = InStr.Replace("B", "12");
                InStr = InStr.Replace("C", "0");
                InStr = InStr.Replace("D", "18");
                InStr = InStr.Replace("E", "2");
                InStr = InStr.Replace("F", "0");
                InStr = InStr.Replace("G", "9");
                InStr = InStr.Replace("H", "7");
                InStr = InStr.Replace("I", "5");
                InStr = InStr.Replace("J", "23");
                InStr = InStr.Replace("K", "6");
                InStr = InStr.Replace("L", "3");
                InStr = InStr.Replace("M", "4");
                InStr = InStr.Replace("N", "6");
                InStr = InStr.Replace("O", "7");
                InStr = InStr.Replace("P", "8");
                InStr = InStr.Replace("Q", "9");
                InStr = InStr.Replace("R", "3");
                InStr = InStr.Replace("S", "2");
                InStr = InStr.Replace("T", "1");
                InStr = InStr.Replace("U", "2");
                InStr = InStr.Replace("V", "33");
                InStr = InStr.Replace("W", "20");
                InStr = InStr.Replace("X", "3");
                InStr = InStr.Replace("Y", "3");
                InStr = InStr.Replace("Z", "2");
                InStr = InStr.Replace("-", "");

                if (flag)
                {
                    // Ceiling of a value in [0, 8) plus 1 gives a prefix digit from 1 to 9. The
                    // ten-character cut comes afterwards, so on long input the prefix pushes the
                    // last character off.
                    InStr = (Convert.ToInt32(Math.Ceiling(new Random().NextDouble() * 8)) + 1) + InStr;
                }

                if (InStr.Length > 10)
                    InStr = InStr.Substring(0, 10);

                return PacketParser.Utilities.ParseToDouble(InStr);
            }
            catch (Exception x)
            {
                Log.Error(x, "");
            }

            return 0;
        }

        /// <summary>
        /// سازنده کلاس
        /// </summary>
        public SoftwareSerialManager()
        {
        }
    }
}
