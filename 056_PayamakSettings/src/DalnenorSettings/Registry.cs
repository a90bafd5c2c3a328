/*
 * Named values are read and written under one fixed key in HKEY_CURRENT_USER. Every failure
 * becomes a logged default instead of an exception: "" for text, 0 for numbers, false for flags
 * and for a failed write. ReadInt and ReadBool both build on Read, so a missing key or value
 * reaches their parsing as "".
 */
using PacketParser.Entities;

namespace PayamakSettings.DalnenorSettings
{
    public class Registry
    {
        public static string Read(string key)
        {
            try
            {
                // GetValue returns the "" default for a missing value and null when the key itself
                // is absent; both end up as "".
                return Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Telvebex\Payamak", key, "")?.ToString() ?? "";
            }
            catch (System.Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return "";
            }
        }
        public static int ReadInt(string key)
        {
            try
            {
                var txt = Read(key);
                // TryParse leaves 0 when it fails, so "abc" and "" both give 0.
                int.TryParse(txt, out var val);
                return val;
            }
            catch (System.Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return 0;
            }
        }
        public static bool ReadBool(string key)
        {
            try
            {
                var txt = Read(key);
                // "" gives false without parsing, while other non-boolean text throws in
                // bool.Parse and is logged, also giving false.
                return txt != "" && bool.Parse(txt);
            }
            catch (System.Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }


        public static bool Write(string key, object value)
        {
            try
            {
                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\Telvebex\Payamak", key, value);
                return true;

            }
            catch (System.Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }

        }

    }
}
