/*
 * Helpers for the updater: reading file versions as numbers, converting Western digits to
 * Arabic-Indic ones, and storing and reading the sync status and scheduled dates in the registry.
 * Every method catches its own exceptions; readers return a fallback (0, the input, None or a
 * date), and writers only log the error.
 */
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Internet_UpdateOrgin.Classes
{
    public static class Utilities
    {
        /// <summary>
        /// Resolves fileName against the startup folder; a missing file or any error gives 0,
        /// otherwise the version string is converted by VersionStringToLong.
        /// </summary>
        public static decimal LocalFileVersionInt(this string fileName)
        {
            try
            {
                string file = Path.Combine(Application.StartupPath, fileName);
                if (!File.Exists(file))
                {
                    _ = Logger.LoggerInstance.SaveLog($"LocalFileVersionInt({fileName}):{0} =>notExists");
                    return 0;
                }
                string version = FileVersionInfo.GetVersionInfo(file).FileVersion;
                _ = Logger.LoggerInstance.SaveLog("LocalFileVersionInt(" + fileName + "):" + version + " =>notExists");
                return PacketParser.Utilities.VersionStringToLong(version);
            }
            catch (Exception ex)
            {
                _ = WebErrorLog.ErrorLogInstance.StartLog(ex);
                _ = Logger.LoggerInstance.SaveLog($"LocalFileVersionInt({fileName}):{0} =>exception:{ex.Message}");
                return 0;
            }
        }
        public static int TempFileVersionInt(string fileName)
        {
            try
            {
                if (!File.Exists(fileName)) return 0;
                string v = FileVersionInfo.GetVersionInfo(fileName).FileVersion;
                if (v == null) return 0;
                v = v.Split('.').Aggregate("", (current, t) => current + t);
                return int.Parse(v);
            }
            catch (Exception ex)
            {
                _ = WebErrorLog.ErrorLogInstance.StartLog(ex);
                return 0;
            }
        }

        /// <summary>
        /// Maps each Western digit to the Arabic-Indic digit of the same value.
        /// </summary>
        private static Dictionary<string, string> dic = new Dictionary<string, string>
        {
            {"0", "٠" },
            {"1", "١" },
            {"2", "٢" },
            {"3", "٣" },
            {"4", "٤" },
            {"5", "٥" },
            {"6", "٦" },
            {"7", "٧" },
            {"8", "٨" },
            {"9", "٩" }
        };
        /// <summary>
        /// Replaces the input digit by digit, so "15" becomes "١٥" and other characters pass
        /// through; a null input fails on the first Replace and is returned as null after logging.
        /// </summary>
        public static string ConvertToPersian(this string str)
        {
            try
            {
                foreach (var item in dic)
                {
                    str = str.Replace(item.Key, item.Value);
                }
                return str;
            }
            catch (Exception ex)
            {
                _ = WebErrorLog.ErrorLogInstance.StartLog(ex);
                return str;
            }
        }

        /// <summary>
        /// Stores the status as its integer value written as a registry string, the form that
        /// GetValue parses back.
        /// </summary>
        public static void SaveNextUpdateTime(string keyName, string valueName, UpdateDateTimeStatus value)
        {
            try
            {
                Microsoft.Win32.Registry.SetValue(keyName, valueName, (int)value, Microsoft.Win32.RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                _ = WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// A missing key or value reads as null or "0", and zero, negative or unparsable text gives
        /// None; positive numbers are cast to the enum as they are.
        /// </summary>
        public static UpdateDateTimeStatus GetValue(string keyName, string valueName)
        {
            try
            {
                var val = PacketParser.Utilities.ParseToInt(Microsoft.Win32.Registry.GetValue(keyName, valueName, "0")?.ToString() ?? "", 0);
                if (val > 0)
                {
                    return (UpdateDateTimeStatus)val;
                }
                return UpdateDateTimeStatus.None;
            }
            catch (Exception ex)
            {
                _ = WebErrorLog.ErrorLogInstance.StartLog(ex);
                return UpdateDateTimeStatus.None;
            }
        }
        /// <summary>
        /// Stores the DateTime in its 64-bit ToBinary form as a QWORD, which keeps the Kind and
        /// lets GetDate restore it with FromBinary.
        /// </summary>
        public static void SetDate(string keyName, string valueName, DateTime dateTime)
        {
            try
            {
                var binaryValue = dateTime.ToBinary();
                Microsoft.Win32.Registry.SetValue(keyName, valueName, binaryValue, Microsoft.Win32.RegistryValueKind.QWord);
            }
            catch (Exception ex)
            {
                _ = WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// A missing value converts to 0 and yields today's midnight, while a read or conversion
        /// error yields yesterday's midnight. Both fall before DateTime.Now except at exactly
        /// midnight, so callers comparing with the current time treat them as already due.
        /// </summary>
        public static DateTime GetDate(string keyName, string valueName)
        {
            try
            {
                var value = Convert.ToInt64(Microsoft.Win32.Registry.GetValue(keyName, valueName, null));
                if (value == 0) return DateTime.Now.Date;
                return DateTime.FromBinary(value);
            }
            catch
            {
                return DateTime.Now.Date.AddDays(-1);
            }
        }
    }
}
