using System;
using Microsoft.Win32;
using Serilog;

namespace FormCustom
{
    /// <summary>
    /// Whether .NET Framework 4.8 is installed, read from the Release value that its setup writes
    /// under HKLM\SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full (4.8 writes 528040 or more).
    /// </summary>
    public static class DetectNetFramwork
    {
        private const string SubKey = "SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full\\";
        private const int Release48 = 528040;

        /// <summary>False when the key or its Release value is missing or lower than 4.8's.</summary>
        public static bool GetVersionFromRegistry()
        {
            try
            {
                using (var ndpKey = Registry.LocalMachine.OpenSubKey(SubKey))
                {
                    var release = ndpKey?.GetValue("Release");
                    if (release == null) return false;
                    return Convert.ToInt32(release) >= Release48;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }
    }
}
