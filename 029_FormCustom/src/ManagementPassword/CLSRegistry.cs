/*
 * Reads and writes string values in the current user's registry, either directly under the
 * Telvebex key or under a subkey named by the upper-cased dll argument. Every method catches and
 * logs its exceptions, so a failed read returns an empty string and a failed write does nothing.
 */
using Microsoft.Win32;
using Serilog;
using System;

namespace FormCustom.ManagementPassword
{
    /// <summary>
    /// Settings live under HKCU\Software\Telvebex, so each Windows user has their own.
    /// </summary>
    public class CLSRegistry
    {
        public static string Read(string key)
        {
            try
            {
                var val = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Telvebex", key, "");
                // A missing value name yields the "" default, and a missing key makes GetValue
                // return null, which ?? also turns into "".
                return val?.ToString() ?? "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return "";
        }

        public static void Write(string key, string value)
        {
            try
            {
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\Telvebex", key, value);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public static string Read(string key, string dll)
        {
            try
            {
                // A missing subkey makes GetValue return null, so ToString throws and the catch
                // logs it before returning "". A null dll also ends up in the catch.
                return Registry.GetValue(@"HKEY_CURRENT_USER\Software\Telvebex\" + dll.ToUpperInvariant(), key, "").ToString();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return "";
            }
        }

        public static void Write(string key, string value, string dll)
        {
            try
            {
                // SetValue creates the subkey if it does not exist yet.
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\Telvebex\" + dll.ToUpperInvariant(), key, value);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
