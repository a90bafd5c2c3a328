/*
 * A one-time data migration and two per-document helpers for payments. FixDataAsync runs unless
 * the local setting "UpdatePardakht" already parses as true. It loads every payment that has cash
 * lines, points each cash line's Moein at CLSMoein7, and saves the payment. It sets the flag only
 * when no save reported an error. GetPrintStylesAsync decodes HTML entities in the user's payment
 * print templates, and CanUpdateAsync decides edit permission from the current cashier's access
 * rights.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Business.Core;
using EntityCache.Cache;
using EntityCache.Entities;
using EntityCache.Interfaces;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Access.SanadStatusAccess;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using Serilog;
using Log = Serilog.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class PardakhtBusiness :
        BaseSanadBusiness<PardakhtBusiness>, IPardakht
        , ISyncFromClient2Server<PardakhtBusiness>
    {

        public static async Task<ReturnedSaveFuncInfo> FixDataAsync(string contextGuid, CancellationToken token, EnSystem system)
        {
            var returnedData = new ReturnedSaveFuncInfo();
            var callername = "UpdatePardakht";
            try
            {
                // If the flag parses as true, the fix has already run, so an empty result is
                // returned.
                var setting = await LocalSettingBusiness.GetAsync(contextGuid, callername, true, token);
                if (setting != null && PacketParser.Utilities.ParseToBoolean(setting))
                    return returnedData;

                var pardakhts =
                    (await PardakhtBusiness.GetAllAsync(contextGuid, system, new KhazaneFilter
                        { HasSumNaghd = true }, token));
                if (pardakhts == null || !pardakhts.Any())
                {
                    // An empty result still sets the flag, so this query is not repeated on later
                    // starts.
                    await LocalSettingBusiness.SaveAsync(contextGuid, callername, true.ToString(), true, 10, default(CancellationToken));
                    return returnedData;
                }
                foreach (var item in pardakhts)
                {
                    // The filtered list is only used for Guids; the full payment is reloaded so
                    // its Naghd lines are present before editing and saving.
                    var pardakht = await PardakhtBusiness.GetAsync(contextGuid, item.Guid, true, token);
                    if (!(pardakht?.Naghd?.Any() == true))
                        continue;
                    // Only lines not already on CLSMoein7 are kept, so a payment whose cash lines
                    // all match is skipped without a save.
                    var naghds = pardakht.Naghd
                            .Where(x => x.MoeinGuid != ParentDefaults.MoeinCoding.CLSMoein7);
                    if (naghds == null || !naghds.Any())
                        continue;
                    foreach (var naghdItem in naghds)
                    {
                        naghdItem.MoeinGuid = ParentDefaults.MoeinCoding.CLSMoein7;
                    }

                    // tempReturn is the same object as returnedData, so each save result collects
                    // there and feeds the HasError check below.
                    var tempReturn = returnedData;
                    var result = await pardakht.SaveAsync(system, false, token: token);

                    tempReturn.AddReturnedValue(result, ReturnedState.SUCCESSFULL);
                }
                if (!returnedData.HasError)
                {
                    await LocalSettingBusiness.SaveAsync(contextGuid, callername, true.ToString(), true, 10, default(CancellationToken));
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is recorded in the result, so HasError stays true and the flag is
                // not set.
                returnedData.AddReturnedValue(ex);
            }

            return returnedData;
        }

        public async Task<List<AndroidPrintStyle>> GetPrintStylesAsync()
        {
            var personal = await UserInformationBusiness.GetAsync(ContextGuid);
            // Only payment-type styles with non-empty HTML are kept, and a missing user or style
            // list gives null here.
            var printtypes = personal
                ?.AndroidPrintStyles
                ?.Where(p => p.PrintType == PrintType.Payement
                    && !string.IsNullOrEmpty(p.Html));

            if (printtypes != null)
            {
                foreach (var item in printtypes)
                {
                    // &amp; is replaced last so that text like "&amp;lt;" ends as "&lt;" rather
                    // than being decoded twice into "<".
                    item.Html = item.Html
                        .Replace(@"&lt;", @"<")
                        .Replace(@"&gt;", @">")
                        .Replace(@"&quot;", "\"")
                        .Replace(@"&apos;", @"'")
                        .Replace(@"&amp;", "&");
                }
            }

            // The decoded styles go through Json serialization and back to build the returned
            // list.
            var list = Json.FromJson<List<AndroidPrintStyle>>(Json.ToStringJson(printtypes));
            return list;
        }

        public async Task<bool> CanUpdateAsync(CancellationToken token, string tranName = "")
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    if (ClsCache.GetCache(ContextGuid).Source == ENSource.Client)
                    {
                        var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid) ?? throw new NullReferenceException("cashier is Null!!");
                        var user = await cashier.GetUserAsync(token, tranName) ?? throw new NullReferenceException("user is Null");
                        // SingleOrDefault throws if two entries share this StatusId, and that
                        // exception is logged and rethrown below. A missing entry counts as
                        // allowed.
                        var access = user.UserAccess?.Pardakht?.SanadStatusAccess?.SingleOrDefault(q => q.StatusId == this.StatusId);
                        var isStatusMine = (access == null || access.Edit);
                        // The checks use "!= false", so a null right counts as granted. For
                        // example, if Pardakht_Update is false, Pardakht_Update_Self is null and
                        // UserGuid equals the cashier's Guid, the result is true.
                        return (user.UserAccess?.Pardakht?.Pardakht_Update != false ||
                                ((user.UserAccess?.Pardakht?.Pardakht_Update_Self != false)
                                 && this.UserGuid == cashier.Guid))
                               && isStatusMine;

                    }
                    // Outside the client source, only a temporary payment can be updated.
                    return IsTemp;

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }
    }
}
