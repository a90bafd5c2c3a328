/*
 * Reads and writes string settings under a fixed HKEY_CURRENT_USER key, or under that key with an
 * upper-cased DLL name appended. Reads catch every exception and return an empty string. Writes
 * let exceptions reach the caller.
 */
using Microsoft.Win32;
using System;
using System.Data;

namespace CheckSettings
{
    public class CLSRegistry
    {
        /// <summary>
        /// خواندن مقدار تنظیم
        /// </summary>
        public static string Read(string Key)
        {
            try
            {
                // GetValue returns null when the key does not exist, so ToString throws and the
                // catch returns an empty string; a missing value name yields the "" default
                // instead.
                return Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Example Soft\\CheckPrint", Key, "").ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// خواندن مقدار تنظیم
        /// </summary>
        public static string Read(string Key,string DLL)
        {
            try
            {
                string _str = "";

                // The suffix is appended with no separator, so DLL "abc" reads "...CheckPrintABC";
                // a non-string value fails the cast and ends in the catch.
                _str = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Example Soft\\CheckPrint" + DLL.ToUpperInvariant(), Key, "");

                // A missing key makes GetValue return null.
                if (_str == null) { _str = ""; }

                return _str;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// ذخیره تنظیم
        /// </summary>
        public static void Write(string Key, string value)
        {
            Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\Software\\Example Soft\\CheckPrint", Key, value);
        }

        /// <summary>
        /// ذخیره تنظیم
        /// </summary>
        public static void Write(string Key, string value,string DLL)
        {
            // SetValue creates the suffixed key if it does not exist yet.
            Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\Software\\Example Soft\\CheckPrint" + DLL.ToUpperInvariant(), Key, value);
        }
    }

}
