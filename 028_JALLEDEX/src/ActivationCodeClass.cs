/*
 * Parses activation-code strings by pulling digit pairs out of fixed positions, storing them in
 * the shared static fields and returning the code with those digits removed. Each call overwrites
 * fields left by earlier calls, so callers should read them right after the call they care about.
 */
using System;
using Serilog;

namespace JALLEDEX
{
    public class ActivationCodeClass
    {
        public static string ActivateCode;

        public static string SerialCode;

        public static string HardWareSerial;

        public static string Days;

        public static string CountOFScale;

        public static string ClientNetNumber;

        public static string ExpiredTime;

        public static string SoftType;

        public static string ReturnActiveCode(string ActivationCode)
        {
            try
            {
                // Codes of 10 to 12 characters are returned unchanged, with Days and
                // ClientNetNumber set to "00".
                if (ActivationCode.Length < 10)
                {
                    return null;
                }
                if (ActivationCode.Length > 12)
                {
                    if (ActivationCode.Length == 16)
                    {
                        // A 16-character code carries SoftType in its last and first characters;
                        // stripping them leaves 14 characters for the next step.
                        SoftType = Convert.ToString(ActivationCode.Substring(ActivationCode.Length - 1, 1) + ActivationCode.Substring(0, 1));
                        ActivationCode = ActivationCode.Remove(0, 1);
                        ActivationCode = ActivationCode.Remove(ActivationCode.Length - 1, 1);
                    }
                    else
                    {
                        SoftType = "00";
                    }
                    ClientNetNumber = Convert.ToString(ActivationCode.Substring(ActivationCode.Length - 1, 1) + ActivationCode.Substring(0, 1));
                    ActivationCode = ActivationCode.Remove(0, 1);
                    ActivationCode = ActivationCode.Remove(ActivationCode.Length - 1, 1);
                    // Indexes are taken after the outer characters are stripped, so a 16-character
                    // code gives 12 characters here.
                    Days = Convert.ToString(ActivationCode.Substring(11, 1) + ActivationCode.Substring(4, 1));
                    // The second Remove works on the already shortened string, so index 10 is
                    // position 11 before the first removal, the same digit read into Days.
                    ActivationCode = ActivationCode.Remove(4, 1).Remove(10, 1).ToString();
                    return ActivationCode;
                }
                Days = "00";
                ClientNetNumber = "00";
                return ActivationCode;
            }
            catch
            {
                // Inputs too short for these indexes throw and end here, returning an empty
                // string.
                return "";
            }
        }

        public static string ReturnScaleActiveCode(string ActivationCode)
        {
            try
            {
                if (ActivationCode.Length <= 10)
                {
                    return null;
                }
                ClientNetNumber = Convert.ToString(ActivationCode.Substring(0, 1) + ActivationCode.Substring(ActivationCode.Length - 1, 1));
                ActivationCode = ActivationCode.Remove(0, 1);
                ActivationCode = ActivationCode.Remove(ActivationCode.Length - 1, 1);
                CountOFScale = Convert.ToString(ActivationCode.Substring(12, 1) + ActivationCode.Substring(4, 1));
                Days = Convert.ToString(ActivationCode.Substring(13, 1) + ActivationCode.Substring(6, 1));
                // Each Remove shifts later characters left, so these calls drop positions 4, 6, 12
                // and 13: the four digits read above.
                ActivationCode = ActivationCode.Remove(4, 1).Remove(5, 1).Remove(10, 1).Remove(10, 1).ToString();
                return ActivationCode;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return "";
            }
        }
    }
}
