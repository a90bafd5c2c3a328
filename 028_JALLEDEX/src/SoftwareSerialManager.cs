using PacketParser.BusinessLayer;
using Serilog;
using System;
using System.Linq;

namespace JALLEDEX
{
    /// <summary>
    /// The software serials of this machine (accounting, attendance, scale), kept under the program's
    /// registry key. A new serial is made when the dongle changes (Demo.CheckLock); it only names the
    /// installation and grants nothing by itself.
    /// </summary>
    public class SoftwareSerialManager
    {
        internal static string _SoftwareSerial_Accounting = "";

        private const string AccountingName = "SoftwareSerial_Accounting";
        private const string HozorName = "SoftwareSerial_Hozor";
        private const string ScaleName = "SoftwareSerial_Scale";

        public static ReturnedSaveFuncInfoWithValue<string> Generate_SoftwareSerial_Accounting()
        {
            var ret = Generate(AccountingName);
            if (!ret.HasError) _SoftwareSerial_Accounting = ret.value;
            return ret;
        }

        public static ReturnedSaveFuncInfoWithValue<string> Generate_SoftwareSerial_Hozor() => Generate(HozorName);

        public static ReturnedSaveFuncInfoWithValue<string> Generate_SoftwareSerial_Scale() => Generate(ScaleName);

        public static ReturnedSaveFuncInfoWithValue<string> GetSoftwareSerial_Accounting() => Get(AccountingName);

        public static ReturnedSaveFuncInfoWithValue<string> GetSoftwareSerial_Hozor() => Get(HozorName);

        /// <summary>The attendance program's serial by the name it is kept under (the licence window asks by VersionHozor).</summary>
        public static ReturnedSaveFuncInfoWithValue<string> GetSoftwareSerial_Hozor(string version) => Get(version);

        public const string VersionHozor = HozorName;

        public static ReturnedSaveFuncInfoWithValue<string> GetSoftwareSerial_Scale() => Get(ScaleName);

        /// <summary>Keeps the serial given (a typed or a newly made one) under its name.</summary>
        public static ReturnedSaveFuncInfo SetSoftwareSerial_Accounting(string value)
        {
            var ret = Set(AccountingName, value);
            if (!ret.HasError) _SoftwareSerial_Accounting = value ?? "";
            return ret;
        }

        public static ReturnedSaveFuncInfo SetSoftwareSerial_Hozor(string value) => Set(HozorName, value);

        public static ReturnedSaveFuncInfo SetSoftwareSerial_Scale(string value) => Set(ScaleName, value);

        private static ReturnedSaveFuncInfo Set(string name, string value)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                ret.AddReturnedValue(RegistryObject.WriteRegistryKey(value ?? "", name));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>The kept serial; a new one is made when none is kept yet.</summary>
        private static ReturnedSaveFuncInfoWithValue<string> Get(string name)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<string> { value = "" };
            try
            {
                var kept = RegistryObject.ReadListFromObject(name);
                ret.AddReturnedValue(kept);
                ret.value = kept.value ?? "";
                if (string.IsNullOrEmpty(ret.value))
                {
                    var made = Generate(name);
                    ret.AddReturnedValue(made);
                    ret.value = made.value ?? "";
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>Ten digits taken from a new Guid, kept under the name.</summary>
        private static ReturnedSaveFuncInfoWithValue<string> Generate(string name)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<string> { value = "" };
            try
            {
                var digits = string.Concat(Guid.NewGuid().ToByteArray().Select(b => (b % 10).ToString()));
                ret.value = digits.Substring(digits.Length - 10);
                ret.AddReturnedValue(RegistryObject.WriteRegistryKey(ret.value, name));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
