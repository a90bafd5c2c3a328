/*
 * Reads and writes string values under one fixed per-user registry key, logging and swallowing any
 * exception instead of throwing. ReadBool builds on Read and Write: it writes a missing value back
 * as its default so that later reads find it.
 */
using Serilog;
using PacketParser;

namespace Modem.Settings
{
    public class CLSRegistry
    {
        public static bool ReadBool(string key, bool def)
        {
            // Starts as false, so if bool.Parse throws on text such as "yes", the method returns
            // false rather than def.
            bool returnedVal = false;
            try
            {
                var val = Read(key);
                if (string.IsNullOrEmpty(val))
                {
                    // bool.ToString writes "True" or "False", which bool.Parse reads back on later
                    // calls.
                    Write(key, def.ToString());
                    return def;
                }
                else
                {
                    returnedVal = bool.Parse(val);
                }
            }
            catch (System.Exception e)
            {
                Log.Error(e, "");
            }
            return returnedVal;
        }


        public static string Read(string Key)
        {
            try
            {
                // The "" default covers a missing value name, and Convert.ToString turns a null
                // result for a missing key into an empty string, so callers test only for empty.
                return System.Convert.ToString(Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Telvebex_Modem", Key, ""));
            }
            catch (System.Exception e)
            {
                Log.Error(e, "");
              
                return "";
            }
        }

        public static void Write(string Key, string value)
        {
            try
            {
                // Registry.SetValue rejects a null value, so null is stored as an empty string.
                if (value == null) value = "";
                Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\Software\\Telvebex_Modem", Key,
                    value);
            }
            catch (System.Exception e)
            {
                Log.Error(e, "");
            }
        }
    }
}
