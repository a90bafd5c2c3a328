/*
 * Gives each settings type a SaveAsync extension that stores it under a context id through
 * LocalSettingBusiness. Some types go to dedicated setters, while others are saved as their
 * ToString text under a fixed key. The awaitOnSemaphore, tryCount and tranName parameters are
 * accepted but never passed on, and only the AccGlobalSettings overload forwards its token.
 */
using EntityCache.Business;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using System.Threading.Tasks;

namespace EntityCache
{
    public static class ExtensionMethods
    {

        public static Task<ReturnedSaveFuncInfo> SaveAsync(this PacketParser.Settings.Accounting.AccGlobalSettings setting, string contextGuid, bool awaitOnSemaphore = true, short tryCount = 10, System.Threading.CancellationToken token = default(System.Threading.CancellationToken), string tranName = "")
        {
            // A constant true is passed as the third argument.
            return LocalSettingBusiness.SetSettingAsync(contextGuid, setting, true, token);
        }

        public static Task<ReturnedSaveFuncInfo> SaveAsync(this GALTEMEX_WebServiceSettings setting, string contextGuid, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            // When ToString returns null, ?. skips FixString and null is saved.
            return LocalSettingBusiness.SaveAsync(contextGuid, "AccGALTEMEX_WebServiceSettings", setting.ToString()?.FixString());
        }


        public async static Task<ReturnedSaveFuncInfo> SaveAsync(this ScaleSettings setting, string contextGuid, object sender, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            var result = await LocalSettingBusiness.SetScaleSettingsAsync(contextGuid, setting);

            // The change event is raised only after a save that reports no error.
            if (!result.HasError)
            {
                PacketParser.Settings.Accounting.ScaleEventAggregator.RaiseChanged(contextGuid, sender, System.EventArgs.Empty);
            }

            return result;
        }

        public static Task<ReturnedSaveFuncInfo> SaveAsync(this TransferSettings setting, string contextGuid, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            // The text is saved as it is, without the FixString step used for the GALTEMEX
            // settings.
            return LocalSettingBusiness.SaveAsync(contextGuid, "Acc_TranferSettings", setting.ToString());
        }

        public static Task<ReturnedSaveFuncInfo> SaveAsync(this KioskSettings setting, string contextGuid, object sender, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            // This overload takes a sender, but unlike the scale overload it raises no change
            // event.
            return LocalSettingBusiness.SetKioskSettingsAsync(contextGuid, setting);
        }
    }
}
