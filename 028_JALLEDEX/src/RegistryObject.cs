using System;
using System.Collections.Generic;
using Microsoft.Win32;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace JALLEDEX
{
    /// <summary>
    /// The licence record of one package as the desktop keeps it in the registry (one JSON value per
    /// package under the program's key): the lock serial, the activation codes, the demo state and the
    /// client settings. It only stores what the activation code gives it; it decides nothing.
    /// Written from its users (CLSRegistry, CLSActivation, CheckActivation, Demo, Client).
    /// </summary>
    public class RegistryObject
    {
        /// <summary>The key the desktop keeps its licence values under (as CLSRegistry.WriteLKForErrorHandler).</summary>
        private const string KeyPath = @"HKEY_LOCAL_MACHINE\Software\Telvebex";

        public long LkSerial { get; set; }
        public bool IsDemo { get; set; }
        public string SoftwareType { get; set; } = "";
        public string NumberOfdays { get; set; } = "";
        public string NumberOfDemoRun { get; set; } = "";
        public string ClientSet { get; set; } = "";
        public string ClientNetNumber { get; set; } = "";
        public string ScaleNo { get; set; } = "";
        public DateTime? ActiveDate { get; set; }
        public DateTime? X12mx { get; set; }
        public Guid GuidClient { get; set; }
        /// <summary>The network clients that took this package's licence (FRMActivation clears it on a new activation).</summary>
        public List<Guid> ListOfClient { get; set; } = new List<Guid>();
        public string AccountingActivationCode { get; set; } = "";
        public string TolidActivationCode { get; set; } = "";
        public string BarcodeActivationCode { get; set; } = "";
        public string ScaleActivationCode { get; set; } = "";
        public string CallerIdActivationCode { get; set; } = "";
        public string SpecialActivationCode { get; set; } = "";
        public string HoghoghActivationCode { get; set; } = "";

        #region registry

        /// <summary>The JSON kept for the package; empty when there is none.</summary>
        public static ReturnedSaveFuncInfoWithValue<string> ReadRegistryKey(Package package)
            => ReadListFromObject(package.ToString());

        /// <summary>The text kept under a value name of the program's key (e.g. "LkInfoJson"); empty when there is none.</summary>
        public static ReturnedSaveFuncInfoWithValue<string> ReadListFromObject(string name)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<string> { value = "" };
            try
            {
                ret.value = Registry.GetValue(KeyPath, name, "")?.ToString() ?? "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public static ReturnedSaveFuncInfo WriteRegistryKey(string value, Package package)
            => WriteRegistryKey(value, package.ToString());

        public static ReturnedSaveFuncInfo WriteRegistryKey(string value, string name)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                Registry.SetValue(KeyPath, name, value ?? "");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>The record in the JSON text; null when the text is empty or not a record.</summary>
        public static RegistryObject FromJson(string json)
            => string.IsNullOrWhiteSpace(json) ? null : json.FromJson<RegistryObject>(false);

        public string ToString(bool indented) => this.ToStringJson(indented);

        public override string ToString() => ToString(false);

        /// <summary>Sets the value and writes the record under the package at once.</summary>
        private ReturnedSaveFuncInfo Save(Action set, Package package)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                set();
                ret.AddReturnedValue(WriteRegistryKey(ToString(false), package));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        private static ReturnedSaveFuncInfo Set(Action set)
        {
            var ret = new ReturnedSaveFuncInfo();
            try { set(); }
            catch (Exception ex) { ret.AddReturnedValue(ex); }
            return ret;
        }

        #endregion

        public long GetLkSerial() => LkSerial;
        public ReturnedSaveFuncInfo SetLkSerial(long value, Package package) => Save(() => LkSerial = value, package);

        public bool GetIsDemo() => IsDemo;
        public ReturnedSaveFuncInfo SetIsDemo(bool value, Package package) => Save(() => IsDemo = value, package);

        public string GetSoftwareType() => SoftwareType;
        public ReturnedSaveFuncInfo SetSoftwareType(string value, Package package) => Save(() => SoftwareType = value, package);

        public string GetNumberOfdays() => NumberOfdays;
        public ReturnedSaveFuncInfo SetNumberOfdays(string value, Package package) => Save(() => NumberOfdays = value, package);

        public string GetNumberOfDemoRun() => NumberOfDemoRun;
        public ReturnedSaveFuncInfo SetNumberOfDemoRun(string value, Package package) => Save(() => NumberOfDemoRun = value, package);

        public string GetClientSet() => ClientSet;
        public ReturnedSaveFuncInfo SetClientSet(string value, Package package) => Save(() => ClientSet = value, package);

        public string GetClientNetNumber() => ClientNetNumber;
        public ReturnedSaveFuncInfo SetClientNetNumber(string value, Package package) => Save(() => ClientNetNumber = value, package);

        public DateTime? GetActiveDate() => ActiveDate;
        public ReturnedSaveFuncInfo SetActiveDate(DateTime value, Package package) => Save(() => ActiveDate = value, package);

        public DateTime? GetX12mx() => X12mx;
        public ReturnedSaveFuncInfo SetX12mx(DateTime value, Package package) => Save(() => X12mx = value, package);

        public Guid GetGuidClient() => GuidClient;
        public ReturnedSaveFuncInfo SetGuidClient(Guid value, Package package) => Save(() => GuidClient = value, package);

        public string GetAccountingActivationCode() => AccountingActivationCode;
        public ReturnedSaveFuncInfo SetAccountingActivationCode(string value) => Set(() => AccountingActivationCode = value);

        public string GetTolidActivationCode() => TolidActivationCode;
        public ReturnedSaveFuncInfo SetTolidActivationCode(string value) => Set(() => TolidActivationCode = value);

        /// <summary>Wrapped, as CLSActivation.GetBarCodeActivationCode reads it.</summary>
        public ReturnedSaveFuncInfoWithValue<string> GetBarcodeActivationCode() => new ReturnedSaveFuncInfoWithValue<string> { value = BarcodeActivationCode };
        public ReturnedSaveFuncInfo SetBarcodeActivationCode(string value, Package package) => Save(() => BarcodeActivationCode = value, package);

        public string GetScaleActivationCode() => ScaleActivationCode;
        public ReturnedSaveFuncInfo SetScaleActivationCode(string value) => Set(() => ScaleActivationCode = value);

        public string GetCallerIdActivationCode() => CallerIdActivationCode;
        public ReturnedSaveFuncInfo SetCallerIdActivationCode(string value, Package package) => Save(() => CallerIdActivationCode = value, package);

        public string GetSpecialActivationCode() => SpecialActivationCode;
        public ReturnedSaveFuncInfo SetSpecialActivationCode(string value) => Set(() => SpecialActivationCode = value);

        public string GetHoghoghActivationCode() => HoghoghActivationCode;
        public ReturnedSaveFuncInfo SetHoghoghActivationCode(string value) => Set(() => HoghoghActivationCode = value);

        /// <summary>Drops every activation code (an expired or failed lock); the record is saved by its owner.</summary>
        public void CleanActivationCodes()
        {
            AccountingActivationCode = TolidActivationCode = BarcodeActivationCode = ScaleActivationCode =
                CallerIdActivationCode = SpecialActivationCode = HoghoghActivationCode = "";
        }
    }
}
