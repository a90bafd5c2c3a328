/*
 * Initializes a context. It installs two bazsazi factories into shared static properties, then
 * awaits the Baje factory's pre-cache step and its cache initialization in turn for the filter's
 * context and connection string. Last, it writes a default local "Source" setting. Results and any
 * exception are gathered into one ReturnedSaveFuncInfo instead of being thrown.
 */
using AccountingDal.Interfaces;
using EntityCache;
using EntityCache.Business;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using AccountingDal.Settings.BazsaziData;
using AccountingUi.Bazsazi;
using AccountingUi.Bazsazi.BazsaziDataBaje;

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
                var bazsaziFactory = new BazsaziFactoryBaje();
                // These are static assignments, so they stay in place for every later caller after
                // this method returns.
                AccountingDal.Settings.BazsaziData.Bazsazi.AccountingBazsaziInstanceFactory = new BazsaziFactory();
                AccountingDal.Settings.BazsaziData.Bazsazi.BajeBazsaziInstanceFactory = bazsaziFactory;
                res.AddReturnedValue(await bazsaziFactory.Get(contextGuid, token).FendadorBeforeCacheInitAsync(filter.ConnectionString, true));
                res.AddReturnedValue(await bazsaziFactory.Get(contextGuid, token).InitCacheAsync(contextGuid, filter.ConnectionString, true, filter.Owner));
                // CheckSourceAsync logs and swallows its own errors, so a failed source check
                // never changes res.
                await CheckSourceAsync(contextGuid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The caller learns of a failure only by inspecting the returned res.
                res.AddReturnedValue(ex);
            }
            return res;
        }

        private async Task CheckSourceAsync(string contextGuid)
        {
            var SourceKey = "Source";
            try
            {
                // A missing setting falls back to "0", so an absent setting and a stored zero both
                // lead to writing 3. Any other value is left as it is.
                var old = Utilities.ParseToShort(await LocalSettingBusiness.GetAsync(contextGuid, SourceKey) ?? "0");
                if (old == 0)
                {
                    await LocalSettingBusiness.SaveAsync(contextGuid, SourceKey, ((short)3).ToString());
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
