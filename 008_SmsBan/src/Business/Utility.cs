using Serilog;
using System;
using System.Linq;
using System.Management;

namespace Sms_Ban.Business
{
    /// <summary>
    /// Helpers shared across the business layer.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// این متد پیام رسان که شماره <param name="mobileNumber"/> را گرفته است به فرمت متداول تبدیل می کند
        /// </summary>
        /// <param name="mobileNumber">شماره ای که باید به فرمت متداول تبدیل شود</param>
        /// <returns>شماره تلفن همراه به قالب متداول را از ورودی تبدیل می‌کند</returns>
        public static string FixMobileNumber(this String mobileNumber)
        {
            // Any exception is logged and the method falls through to return an empty string, so
            // callers never see a throw.
            try
            {
                // Null or empty input gives an empty string, never null.
                if (mobileNumber == null || mobileNumber.Length == 0) return "";
                var tmpString = "";
                // Keeps digits only, so "+98 912-345-6789" becomes "989123456789".
                foreach (char c in mobileNumber)
                {
                    if ("0123456789".Contains(c.ToString()))
                        tmpString += c.ToString();
                }
                if ((tmpString.Length == 11) && (tmpString.Substring(0, 2) == "09"))
                {
                    return tmpString;
                }
                // Ten digits starting with 9 lacks the leading zero: "9123456789" becomes
                // "09123456789".
                if ((tmpString.Length == 10) && (tmpString.Substring(0, 1) == "9"))
                {
                    return "0" + tmpString;
                }
                // Twelve digits with country code 98: "989123456789" keeps the last ten digits and
                // gets a leading zero, giving "09123456789".
                if (tmpString.Length == 12 && tmpString.Substring(0, 3) == "989")
                {
                    return "0" + tmpString.Substring(2, 10);
                }
                // Any other shape ends in an empty string, whether or not this branch is taken.
                if (tmpString.Length > 12 || tmpString.Length < 10)
                {
                    return "";
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            return "";
        }
    }
}
