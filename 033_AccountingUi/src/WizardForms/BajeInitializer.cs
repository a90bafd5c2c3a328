/*
 * Sets up the accounting and Baje data factories for one context, loads the Baje cache, then
 * applies two one-time local settings. InitAsync runs the pre-cache step and the cache load, stops
 * if either reported an error, and otherwise runs CheckSourceAsync and then
 * UpdateAghsatMGroupServerStatusAsync. The two follow-up steps catch and log their own exceptions,
 * so they never turn the result into an error.
 */
using AccountingDal.Interfaces;
using AccountingDal.Settings.BazsaziData;
using AccountingUi.Bazsazi;
using static AccountingUi.Bazsazi.BazsaziDataBaje;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using static PacketParser.Extensions;
using static PacketParser.Utilities;
using Serilog;
using System;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.WizardForms
{
    public class BajeInitializer : IMaliYear
    {
        public async Task<ReturnedSaveFuncInfo> InitAsync(InitializerObject filter, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var contextGuid = filter.ContextGuid;
                BazsaziFactoryBaje factory = new BazsaziFactoryBaje();
                // Both factories are registered on Bazsazi before factory.Get is called below.
                AccountingDal.Settings.BazsaziData.Bazsazi.AccountingBazsaziInstanceFactory = (IBazsaziFactory)new BazsaziFactory();
                AccountingDal.Settings.BazsaziData.Bazsazi.BajeBazsaziInstanceFactory = factory;
                res.AddReturnedValue(await factory.Get(contextGuid, token).FendadorBeforeCacheInitAsync(filter.ConnectionString, true));
                res.AddReturnedValue(await ((BazsaziDataBaje)factory.Get(contextGuid, token)).InitCacheAsync(contextGuid, filter.ConnectionString, true, filter.Owner, null, filter.WebServiceUserName, filter.WebServicePassword));
                // res collects the results of both calls, so an error from either one skips the
                // follow-up steps.
                if (res.HasError)
                    return res;
                await CheckSourceAsync(contextGuid);
                await UpdateAghsatMGroupServerStatusAsync(contextGuid);
            }
            catch (Exception exp)
            {
                // The exception is logged and also added to res, so the caller gets an error
                // result instead of an exception.
                Log.Error(exp, "");
                res.AddReturnedValue(exp, "");
            }
            return res;
        }

        private async Task CheckSourceAsync(string contextGuid)
        {
            string key = "Source";
            try
            {
                // A missing setting counts as "0". For example, null becomes "0", which becomes 0,
                // so the default is saved; a stored 2 returns early and is kept.
                var source = (await EntityCache.Business.LocalSettingBusiness.GetAsync(contextGuid,
                    key, true, default, "") ?? "0").ParseToShort();
                if (source != 0)
                    return;
                // The value 3 is written only when the stored source is 0 or absent.
                short defaultSource = 3;
                await EntityCache.Business.LocalSettingBusiness.SaveAsync(contextGuid,
                    key, defaultSource.ToString(),
                    true, retryCount: 10, default);
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        private async Task UpdateAghsatMGroupServerStatusAsync(string contextGuid)
        {
            string key = "UpdateAghsatMGroupServerStatus";
            try
            {
                // A stored true means the update has already run. A missing setting counts as
                // false, so the update runs.
                if ((await EntityCache.Business.LocalSettingBusiness.GetAsync(contextGuid,
                    key, true, default, ""))?.ParseToBoolean() ?? false)
                    return;
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (var cmd = new SqlCommand("update Acc_AghsatM_Group set ServerStatus=1", cn))
                {
                    await cn.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                    cn.Close();
                    // The flag is saved only after the update succeeds, so an update that fails is
                    // tried again on the next initialization.
                    await EntityCache.Business.LocalSettingBusiness.SaveAsync(contextGuid,
                        key, true.ToString(), true, retryCount: 10, default);
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }
    }
}
