using PacketParser;
using PacketParser.AI;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Records.OccasionCalendar;
using PacketParser.Records.TaxService;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Attendance;
using PacketParser.Settings.Global;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// Static readers and writers of one context's local settings. Each value is a string kept
    /// under its key in the cache's ILocalSetting repository; the setting classes are stored as
    /// the JSON of their ToString under their KeyName and read back with their FromString.
    /// </summary>
    public partial class LocalSettingBusiness
    {
        private static global::EntityCache.Core.Repository.ILocalSettingRepository Repository(string context)
        {
            return ClsCache.GetCache(context)?.CacheRepository?.ILocalSetting;
        }

        /// <summary>
        /// The value stored under the key; null when the key is missing or no cache is
        /// registered for the context.
        /// </summary>
        public static async Task<string> GetAsync(string context, string key, bool printToLogIfKeyNotFound = false, CancellationToken token = default, string tranName = "")
        {
            var repo = Repository(context);
            var value = repo == null ? null : await repo.GetAsync(key, token, tranName).ConfigureAwait(false);
            if (value == null && printToLogIfKeyNotFound)
                Log.Warning($"local setting {key} was not found");
            return value;
        }

        public static string Get(string context, string key, CancellationToken token = default, string tranName = "")
        {
            return Repository(context)?.Get(key, token, tranName);
        }

        /// <summary>
        /// Stores the value under the key. With canDelete, an empty value removes the key
        /// instead.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveAsync(string context, string key, string value, bool canDelete = false, short retryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            var repo = Repository(context);
            if (repo == null)
                return ret.AddError(PacketParser.Entities.EnSystem.EntityCache, "Static cache or local setting repository is null", nameof(context));
            if (canDelete && string.IsNullOrEmpty(value))
                return ret.AddReturnedValue(await repo.RemoveAsync(key, retryCount, token, tranName).ConfigureAwait(false));
            return ret.AddReturnedValue(await repo.SaveAsync(key, value, retryCount, token, tranName).ConfigureAwait(false));
        }

        public static async Task<AccGlobalSettings> GetSettingAsync(string context, CancellationToken token = default, string tranName = "")
        {
            return AccGlobalSettings.FromString(await GetAsync(context, AccGlobalSettings.GetKeyName(), false, token, tranName).ConfigureAwait(false));
        }

        /// <summary>
        /// Synchronous form of GetSettingAsync for callers that cannot await.
        /// </summary>
        public static AccGlobalSettings GetSetting(string context, CancellationToken token = default, string tranName = "")
        {
            return AccGlobalSettings.FromString(Get(context, AccGlobalSettings.GetKeyName(), token, tranName));
        }

        public static Task<ReturnedSaveFuncInfo> SetSettingAsync(string context, AccGlobalSettings setting, bool canDelete = false, CancellationToken token = default, string tranName = "")
        {
            return SaveAsync(context, AccGlobalSettings.GetKeyName(), setting?.ToString(), canDelete, 10, token, tranName);
        }

        public static async Task<GALTEMEX_WebServiceSettings> GetWebServiceSettingsAsync(string context, CancellationToken token = default, string tranName = "")
        {
            // Nothing saved yet gives the default settings (no user name), which the website windows read.
            return GALTEMEX_WebServiceSettings.FromString(await GetAsync(context, GALTEMEX_WebServiceSettings.KeyName, false, token, tranName).ConfigureAwait(false)) ?? new GALTEMEX_WebServiceSettings();
        }

        public static async Task<ScaleSettings> GetScaleSettingsAsync(string context, CancellationToken token = default, bool printToLogIfKeyNotFound = false, string tranName = "")
        {
            return ScaleSettings.FromString(await GetAsync(context, ScaleSettings.KeyName, printToLogIfKeyNotFound, token, tranName).ConfigureAwait(false));
        }

        public static Task<ReturnedSaveFuncInfo> SetScaleSettingsAsync(string context, ScaleSettings setting, CancellationToken token = default, string tranName = "")
        {
            return SaveAsync(context, ScaleSettings.KeyName, setting?.ToString(), false, 10, token, tranName);
        }

        public static async Task<KioskSettings> GetKioskSettingsAsync(string context, CancellationToken token = default, string tranName = "")
        {
            // Nothing saved yet gives the default settings, which the settings window and the kiosk windows read.
            return KioskSettings.FromString(await GetAsync(context, KioskSettings.KeyName, false, token, tranName).ConfigureAwait(false)) ?? new KioskSettings();
        }

        public static Task<ReturnedSaveFuncInfo> SetKioskSettingsAsync(string context, KioskSettings setting, CancellationToken token = default, string tranName = "")
        {
            return SaveAsync(context, KioskSettings.KeyName, setting?.ToString(), false, 10, token, tranName);
        }

        public static async Task<TransferSettings> GetTransferSettingAsync(string context, CancellationToken token = default, string tranName = "")
        {
            return TransferSettings.FromString(await GetAsync(context, TransferSettings.KeyName, false, token, tranName).ConfigureAwait(false));
        }

        /// <summary>
        /// The cheque QR templates; null when none are stored. Reads always go through the cache
        /// repository, which falls back to the store on a miss, whatever isLoadCache says.
        /// </summary>
        public static async Task<ChequeQrSetting> GetChequeQrListAsync(string context, bool isLoadCache = true, CancellationToken token = default, string tranName = "")
        {
            var value = await GetAsync(context, ChequeQrSetting.KeyName, false, token, tranName).ConfigureAwait(false);
            return string.IsNullOrWhiteSpace(value) ? null : ChequeQrSetting.FromString(value);
        }

        public static Task<ReturnedSaveFuncInfo> SetChequeQrSettingsAsync(string context, ChequeQrSetting setting, CancellationToken token = default, string tranName = "")
        {
            return SaveAsync(context, ChequeQrSetting.KeyName, setting?.ToString(), false, 10, token, tranName);
        }

        /// <summary>
        /// The occasion messages already saved for the day of the date (key "OccasionCalendarSms_"
        /// and the date in the display calendar); empty when none are stored.
        /// </summary>
        public static async Task<List<OccasionCalendarSmsRecord>> GetOccasionCalendarSmsAsync(string context, DateTime date, CancellationToken token = default, string tranName = "")
        {
            var value = await GetAsync(context, "OccasionCalendarSms_" + Calendar.MiladiToCalture(date), false, token, tranName).ConfigureAwait(false);
            return string.IsNullOrWhiteSpace(value) ? new List<OccasionCalendarSmsRecord>() : Json.FromJson<List<OccasionCalendarSmsRecord>>(value) ?? new List<OccasionCalendarSmsRecord>();
        }

        /// <summary>
        /// The AI models last downloaded from the server (key "AIModels"); empty when none are stored.
        /// </summary>
        public static async Task<List<WebAIModel>> GetAIModelsAsync(string context, CancellationToken token = default, string tranName = "")
        {
            var value = await GetAsync(context, "AIModels", false, token, tranName).ConfigureAwait(false);
            return string.IsNullOrWhiteSpace(value) ? new List<WebAIModel>() : Json.FromJson<List<WebAIModel>>(value) ?? new List<WebAIModel>();
        }

        public static Task<ReturnedSaveFuncInfo> SetAIModelsAsync(string context, List<WebAIModel> models, CancellationToken token = default, string tranName = "")
            => SaveAsync(context, "AIModels", Json.ToStringJson(models), false, 10, token, tranName);

        /// <summary>
        /// The AI containers last downloaded from the server (key "AIContainers"); empty when none are stored.
        /// </summary>
        public static async Task<List<WebAIContainers>> GetAIContainersAsync(string context, CancellationToken token = default, string tranName = "")
        {
            var value = await GetAsync(context, "AIContainers", false, token, tranName).ConfigureAwait(false);
            return string.IsNullOrWhiteSpace(value) ? new List<WebAIContainers>() : Json.FromJson<List<WebAIContainers>>(value) ?? new List<WebAIContainers>();
        }

        public static Task<ReturnedSaveFuncInfo> SetAIContainersAsync(string context, List<WebAIContainers> containers, CancellationToken token = default, string tranName = "")
            => SaveAsync(context, "AIContainers", Json.ToStringJson(containers), false, 10, token, tranName);

        public static async Task<TaxUnits> GetTaxUnitsAsync(string context, CancellationToken token = default, string tranName = "")
        {
            var value = await GetAsync(context, TaxUnits.KeyName, false, token, tranName).ConfigureAwait(false);
            return string.IsNullOrWhiteSpace(value) ? new TaxUnits() : TaxUnits.FromString(value) ?? new TaxUnits();
        }

        public static Task<ReturnedSaveFuncInfo> SetTaxUnitsAsync(string context, TaxUnits setting, CancellationToken token = default, string tranName = "")
        {
            return SaveAsync(context, TaxUnits.KeyName, setting?.ToString(), false, 10, token, tranName);
        }

        /// <summary>
        /// Keeps the last answer of the tax service about an economic code, one value per taxpayer
        /// client id.
        /// </summary>
        public static Task<ReturnedSaveFuncInfo> SetTaxEconomicCodeRecordAsync(string context, TaxEconomicCodeRecord record, CancellationToken token = default, string tranName = "")
        {
            return SaveAsync(context, TaxEconomicCodeRecord.KeyName + "_" + record?.TaxClientId, Json.ToStringJson(record), false, 10, token, tranName);
        }

        private static string LastUnitKey(Guid cashierGuid, Document factorType)
        {
            return $"LastUnit_{cashierGuid}_{(short)factorType}";
        }

        /// <summary>
        /// The unit the cashier last used for the product in this kind of factor; Guid.Empty when
        /// none is stored.
        /// </summary>
        public static async Task<Guid> GetLastUnitGuidAsync(string context, Guid cashierGuid, Document factorType, Guid productGuid, CancellationToken token = default, string tranName = "")
        {
            var value = await GetAsync(context, LastUnitKey(cashierGuid, factorType), false, token, tranName).ConfigureAwait(false);
            var units = string.IsNullOrWhiteSpace(value) ? null : Json.FromJson<Dictionary<Guid, Guid>>(value);
            return units != null && units.TryGetValue(productGuid, out var unitGuid) ? unitGuid : Guid.Empty;
        }

        /// <summary>
        /// Records the unit of each product (product guid to unit guid) as the last one the cashier
        /// used in this kind of factor, keeping the stored units of other products.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SetLastUnitGuidAsync(string context, Guid cashierGuid, Document factorType, Dictionary<Guid, Guid> units, CancellationToken token = default, string tranName = "")
        {
            var key = LastUnitKey(cashierGuid, factorType);
            var value = await GetAsync(context, key, false, token, tranName).ConfigureAwait(false);
            var stored = (string.IsNullOrWhiteSpace(value) ? null : Json.FromJson<Dictionary<Guid, Guid>>(value)) ?? new Dictionary<Guid, Guid>();
            foreach (var unit in units ?? new Dictionary<Guid, Guid>())
                stored[unit.Key] = unit.Value;
            return await SaveAsync(context, key, Json.ToStringJson(stored), false, 10, token, tranName).ConfigureAwait(false);
        }

        /// <summary>
        /// The setting object stored under the key; a new one with its defaults when none is
        /// stored.
        /// </summary>
        private static async Task<T> GetObjectAsync<T>(string context, string key, Func<string, T> fromString, bool printToLogIfKeyNotFound, CancellationToken token, string tranName) where T : class, new()
        {
            var value = await GetAsync(context, key, printToLogIfKeyNotFound, token, tranName).ConfigureAwait(false);
            return string.IsNullOrWhiteSpace(value) ? new T() : fromString(value) ?? new T();
        }

        public static Task<TaxErrors> GetTaxErrorsAsync(string context, CancellationToken token = default, string tranName = "")
            => GetObjectAsync(context, TaxErrors.KeyName, TaxErrors.FromString, false, token, tranName);

        public static Task<ReturnedSaveFuncInfo> SetTaxErrorsAsync(string context, TaxErrors setting, CancellationToken token = default, string tranName = "")
            => SaveAsync(context, TaxErrors.KeyName, setting?.ToString(), false, 10, token, tranName);

        public static Task<TaxCurrency> GetTaxCurrencyAsync(string context, CancellationToken token = default, string tranName = "")
            => GetObjectAsync(context, TaxCurrency.KeyName, TaxCurrency.FromString, false, token, tranName);

        public static Task<ReturnedSaveFuncInfo> SetTaxCurrencySettingsAsync(string context, TaxCurrency setting, CancellationToken token = default, string tranName = "")
            => SaveAsync(context, TaxCurrency.KeyName, setting?.ToString(), false, 10, token, tranName);

        public static Task<TaxCustomInfo> GetTaxCustomInfoAsync(string context, CancellationToken token = default, string tranName = "")
            => GetObjectAsync(context, TaxCustomInfo.KeyName, TaxCustomInfo.FromString, false, token, tranName);

        public static Task<ReturnedSaveFuncInfo> SetTaxCustomInfoSettingsAsync(string context, TaxCustomInfo setting, CancellationToken token = default, string tranName = "")
            => SaveAsync(context, TaxCustomInfo.KeyName, setting?.ToString(), false, 10, token, tranName);

        public static Task<VersionUpdateSettings> GetVersionUpdateSettingsAsync(string context, CancellationToken token = default, bool printToLogIfKeyNotFound = false, string tranName = "")
            => GetObjectAsync(context, VersionUpdateSettings.KeyName, VersionUpdateSettings.FromString, printToLogIfKeyNotFound, token, tranName);

        public static Task<ReturnedSaveFuncInfo> SetVersionUpdateSettingsAsync(string context, VersionUpdateSettings setting, CancellationToken token = default, string tranName = "")
            => SaveAsync(context, VersionUpdateSettings.KeyName, setting?.ToString(), false, 10, token, tranName);

        /// <summary>
        /// The account-number (shaba) templates. Reads always go through the cache repository,
        /// which falls back to the store on a miss, whatever isLoadCache says.
        /// </summary>
        public static Task<ShabaNumberSetting> GetShabaListAsync(string context, bool isLoadCache = true, CancellationToken token = default, string tranName = "")
            => GetObjectAsync(context, ShabaNumberSetting.KeyName, ShabaNumberSetting.FromString, false, token, tranName);

        public static Task<ReturnedSaveFuncInfo> SetShabaSettingsAsync(string context, ShabaNumberSetting setting, CancellationToken token = default, string tranName = "")
            => SaveAsync(context, ShabaNumberSetting.KeyName, setting?.ToString(), false, 10, token, tranName);

        public static Task<DeviceServiceSettings> GetDeviceServiceSettingsAsync(string context, CancellationToken token = default, bool printToLogIfKeyNotFound = false, string tranName = "")
            => GetObjectAsync(context, DeviceServiceSettings.KeyName, DeviceServiceSettings.FromString, printToLogIfKeyNotFound, token, tranName);

        public static Task<ReturnedSaveFuncInfo> SetDeviceServiceSettingsAsync(string context, DeviceServiceSettings setting, CancellationToken token = default, string tranName = "")
            => SaveAsync(context, DeviceServiceSettings.KeyName, setting?.ToString(), false, 10, token, tranName);

        public static Task<BazsaziResultModel> GetBazsaziResultAsync(string context, CancellationToken token = default, string tranName = "")
            => GetObjectAsync(context, BazsaziResultModel.KeyName, BazsaziResultModel.FromString, false, token, tranName);

        public static Task<ReturnedSaveFuncInfo> SetBazsaziResultAsync(string context, BazsaziResultModel result, CancellationToken token = default, string tranName = "")
            => SaveAsync(context, BazsaziResultModel.KeyName, result?.ToString(), false, 10, token, tranName);

        /// <summary>
        /// Every setting of the context, e.g. to carry them into a new fiscal year.
        /// </summary>
        public static async Task<IEnumerable<LocalSettingBusiness>> GetAllAsync(string context, CancellationToken token = default, string tranName = "")
        {
            var repo = Repository(context);
            return repo == null ? new List<LocalSettingBusiness>() : await repo.GetAllAsync(token, tranName).ConfigureAwait(false);
        }

        /// <summary>
        /// Stores the settings in the context they name (the ContextGuid of the first one).
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<LocalSettingBusiness> newEntities, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            var list = newEntities?.Where(p => p != null).ToList() ?? new List<LocalSettingBusiness>();
            if (list.Count == 0)
                return ret;
            var repo = Repository(list[0].ContextGuid);
            if (repo == null)
                return ret.AddError(PacketParser.Entities.EnSystem.EntityCache, "Static cache or local setting repository is null", nameof(newEntities));
            return ret.AddReturnedValue(await repo.SaveRangeAsync(list, 10, token, tranName).ConfigureAwait(false));
        }
    }
}
