using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;

using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>Saving the accounting settings from the object the callers hold (033 invoice grid, fiscal-year transfer).</summary>
    public static class AccGlobalSettingsExtensions
    {
        public static Task<ReturnedSaveFuncInfo> SaveAsync(this AccGlobalSettings setting, string context, bool canDelete = false, short retryCount = 10,
            CancellationToken token = default, string tranName = "")
            => LocalSettingBusiness.SaveAsync(context, AccGlobalSettings.GetKeyName(), setting?.ToString(), canDelete, retryCount, token, tranName);
    }
}
