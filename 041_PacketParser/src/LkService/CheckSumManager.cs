/*
 * Computes and checks a single check digit for serial strings. CreateCheckSum cuts the serial to
 * its first 16 characters, or to 19 when it is 20 or more long. It reverses them, weights the
 * characters alternately by 3 and 1, and turns the sum into a digit. ValidCheckSum removes the
 * received digit from position 16 or 19, recomputes the digit over the rest through
 * CreateCheckSum, and compares the two.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PacketParser.LkService
{
    public class CheckSumManager
    {
        /// <summary>
        ///RandomIn ایجاد آرگومان چک
        /// </summary>
        public static string CreateCheckSum(string serial)
        {
            string result = "";
            try
            {
                // A serial shorter than 16 characters makes Substring throw, so the catch below
                // returns "".
                if (serial.Length < 20)
                {
                    serial = serial.Substring(0, 16);
                }
                else
                {
                    serial = serial.Substring(0, 19);
                }
                int Mod = 0, sum = 0;
                sum = 0;
                Mod = 3;
                var arr = serial.ToCharArray();
                // Reversing makes the weight 3 start at the rightmost character.
                Array.Reverse(arr);
                serial = new string(arr);
                foreach (var ch in serial)
                {
                    if (Utilities.ParseToInt(ch.ToString(), 0) >= 0 && Utilities.ParseToInt(ch.ToString(), 0) <= 9)
                    {
                        sum += (ch - '0') * Mod;
                        // The weight toggles only for characters that pass the check above.
                        if (Mod == 3)
                            Mod = 1;
                        else
                            Mod = 3;
                    }

                }
                // Example: for fifteen '0' characters followed by '1', the reversed first
                // character '1' has weight 3, so sum is 3 and cs is 10 - 3 = 7.
                int cs = Convert.ToInt32(10 - (sum % 10));
                // cs is 10 only when sum is a multiple of 10; the digit then becomes "0" so the
                // result stays one character.
                if (cs >= 10)
                {
                    result = "0";
                }
                else
                {
                    result = cs.ToString();
                }
            }
            catch (Exception ex)
            {
                // On any failure, including a null serial, the error is logged and "" is returned.
                WebErrorLog.Instance.Error(ex);
            }
            return result;
        }

        public static bool ValidCheckSum(string serial)
        {
            try
            {
                string recievedCheckSom = "";
                // For a 17-character serial, index 16 holds the check digit and the remaining 16
                // characters are what CreateCheckSum reads. For 20 or more characters, index 19 is
                // the check digit.
                if (serial.Length < 20)
                {
                    recievedCheckSom = serial.Substring(16, 1);
                    serial = serial.Remove(16, 1);
                }
                else
                {
                    recievedCheckSom = serial.Substring(19, 1);
                    serial = serial.Remove(19, 1);
                }
                var computeCheckSum = CheckSumManager.CreateCheckSum(serial);
                if ((recievedCheckSom ?? "") == (computeCheckSum.ToString() ?? ""))
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.Error(ex);
                // Serials too short to hold the check digit, and null serials, end here as
                // invalid.
                return false;
            }
        }
    }
}
