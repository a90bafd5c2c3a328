/*
 * Adds three members to the partial PardakhtBusiness class: an edit-permission check for the
 * current record, a repair pass that moves cash rows onto one fixed ledger code, and a loader for
 * print templates. The repair is static and guarded by a local setting flag, so once it finishes
 * without error later calls skip it. The permission check and the template loader read instance
 * state such as ContextGuid, StatusId and UserGuid, which must be set before they are called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Interfaces;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Access;
using PacketParser.Access.SanadStatusAccess;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using static PacketParser.Utilities;
using PacketParser.Utilities.Sanad;
using Serilog;
using SignalRCoreConnectionCore;

namespace EntityCache.Business
{
    public partial class PardakhtBusiness : BaseSanadBusiness<PardakhtBusiness>, IPardakht
    {
        /// <summary>
        /// Outside a cluster-server context the answer is just IsTemp. Otherwise the user reached
        /// through the current cashier needs either general update access, or self-update access
        /// with UserGuid equal to the cashier's Guid, and the record's status must allow edit.
        /// Missing access settings count as granted. Example: Pardakht_Update false,
        /// Pardakht_Update_Self true, matching guid and a status entry with Edit true gives true.
        /// </summary>
        private async Task<bool> CanUpdateAsync(CancellationToken token, string tranName)
        {
            #region Monitor

            using var monitor = new JaegerMonitor();

            #endregion

            try
            {
                if (ClsCache.GetCache(ContextGuid).Source != ENSource.ClusterServer)
                    return IsTemp;

                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, tranName: "")
                    ?? throw new NullReferenceException("cashier is Null!!");
                var user = await cashier.GetUserAsync(token, tranName) ?? throw new NullReferenceException("user is Null");

                // SingleOrDefault throws when several entries share the StatusId; the catch below
                // logs and rethrows it.
                var statusAccess = user.UserAccess?.Pardakht?.SanadStatusAccess?.SingleOrDefault(q => q.StatusId == StatusId);

                // A status with no access entry is not restricted.
                var statusCanEdit = statusAccess == null || statusAccess.Edit;

                // && binds tighter than ||, so the self-update case and the general update flag
                // are alternatives, and statusCanEdit gates both.
                return
                    (!(user.UserAccess?.Pardakht?.Pardakht_Update ?? true)
                    && (user.UserAccess?.Pardakht?.Pardakht_Update_Self ?? true) && UserGuid == cashier.Guid
                    || (user.UserAccess?.Pardakht?.Pardakht_Update ?? true))
                    && statusCanEdit
                    ;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Loads records that have cash totals and reassigns each cash row not already on CLSMoein7
        /// to it. It then saves each changed document and accumulates every result. Exceptions are
        /// logged and returned inside the result rather than thrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FixDataAsync(string contextGuid, EnSystem system, CancellationToken token = default)
        {
            const string authName = "UpdatePardakht";

            var returnResult = new ReturnedSaveFuncInfo();

            try
            {
                // Skips the work when the flag parses as true; when the setting is absent, a
                // cancelled token also ends the call here.
                if ((await LocalSettingBusiness.GetAsync(contextGuid, authName, true, token, ""))?.ParseToBoolean() ?? token.IsCancellationRequested)
                    return returnResult;

                var pardakhts =
                    await GetAllAsync(contextGuid,
                        system,
                        new KhazaneFilter()
                        {
                            HasSumNaghd = true
                        },
                        token,
                        "");

                // Having nothing to repair still counts as done, so the flag is set.
                if (pardakhts == null || !pardakhts.Any())
                {
                    _ = await LocalSettingBusiness.SaveAsync(contextGuid, authName,
                        true.ToString(),
                        isTemp: true);

                    return returnResult;
                }

                foreach (var p in pardakhts)
                {
                    var sanads = await GetAsync(contextGuid, p.Guid, true, token: token, tranName: "");


                    // Records whose document has no cash rows are skipped and not saved.
                    if (!(sanads?.Naghd?.Any() is true)) continue;

                    var w = sanads.Naghd.Where(q => q.MoeinGuid != ParentDefaults.MoeinCoding.CLSMoein7);

                    if (w?.Any() is not true)
                        continue;

                    foreach (var q in w)
                    {
                        q.MoeinGuid = ParentDefaults.MoeinCoding.CLSMoein7;
                    }

                    var value = returnResult;
                    // Each save result merges into the shared result, so one failure sets HasError
                    // without stopping the loop.
                    var returnSave =
                        await sanads
                            .SaveAsync(system, timeOutMinute: 10, token: token);

                    value.AddReturnedValue(returnSave);
                }


                // After a failed save the flag stays unset, so the repair runs again on the next
                // call.
                if (!returnResult.HasError)
                    _ = await LocalSettingBusiness.SaveAsync(contextGuid, authName,
                        true.ToString(),
                        isTemp: true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                returnResult.AddReturnedValue(ex);
            }
            return returnResult;
        }

        /// <summary>
        /// Returns the user's VoyageSanad print styles that have non-empty HTML, with that HTML
        /// entity-decoded.
        /// </summary>
        public async Task<List<AndroidPrintStyle>> GetPrintStylesAsync()
        {
            var user = await UserInformationBusiness.GetAsync(ContextGuid);

            var printStyles = user?.AndroidPrintStyles?.Where(p => p.PrintType == PrintType.VoyageSanad && !string.IsNullOrEmpty(p.Html));

            if (printStyles != null)
            {
                // The decoding changes the Html on the style objects of the user record itself.
                foreach (var x in printStyles)
                {
                    // &amp; is decoded last so that "&amp;lt;" becomes "&lt;" rather than "<".
                    x.Html = x.Html.Replace("&lt;", "<")
                                    .Replace("&gt;", ">")
                                    .Replace("&quot;", "\"")
                                    .Replace("&apos;", "'")
                                    .Replace("&amp;", "&");
                }
            }

            // The JSON round trip turns the lazy filter into a new List of separate objects.
            return printStyles.ToStringJson().FromJson<List<AndroidPrintStyle>>();
        }
    }
}
