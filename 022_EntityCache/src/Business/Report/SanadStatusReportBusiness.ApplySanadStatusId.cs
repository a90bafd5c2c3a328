/*
 * Filters cached status-report error-time rows down to those the current cashier's user may see,
 * and writes a recomputed status id back onto a document. GetAllErrorTimeAsync reads rows from the
 * context's cache repository, resolves the current cashier and its user, then keeps each row whose
 * StatusId is marked Show in the access section matching its document type.
 * ApplySanadStatusIdAsync asks GetSanadStatusIdAsync for a status and stores it only when it is
 * positive and differs from the current one. Payment documents then also refresh their secondary
 * id through PardakhtBusiness.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using PacketParser.Access.SanadStatusAccess;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Services.PacketServices;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Services;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Accounting;
using PacketParser.Access;

namespace EntityCache.Business.Report;

public partial class SanadStatusReportBusiness : BaseBusiness<SanadStatusReportBusiness>,
        ISanadStatusReport
{
    public Document AsType { get; set; }


    #region "static methods"
    /// <summary>
    /// Returns the error-time rows the current user may view, grouped by document type in the order
    /// of the AddRange calls below rather than in repository order.
    /// </summary>
    public static async Task<IEnumerable<SanadStatusReportErrorTimeModel>> GetAllErrorTimeAsync(string contextGuid,
               CancellationToken token = default, string tranName = "")
    {
        try
        {
            List<SanadStatusReportErrorTimeModel> accessList = new List<SanadStatusReportErrorTimeModel>();

            var allStatus = await ClsCache.GetCache(contextGuid).CacheRepository.SanadStatusReport.GetAllErrorTimeAsync(token, tranName);
            // An empty or missing cache result yields null, not an empty list, so callers must
            // check for null.
            if (allStatus == null || !allStatus.Any())
            {
                return null;
            }

            // The cashier and user are looked up only after rows are known to exist, so an empty
            // cache costs no user lookup.
            var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token, tranName);
            var user = await cashier.GetUserAsync(token, tranName);

            // Each AddRange pairs one Document value with one access section, for example Sell
            // with Reception and OrderPreSell with PishFacotr. A Sell row with StatusId 3 is kept
            // only if Reception holds an entry with StatusId 3 and Show set. Rows whose AsType has
            // no matching call below are never added.
            accessList.AddRange(allStatus.Where(q => q.AsType == Document.Sell
                                                    && user.UserAccess.Reception.SanadStatusAccess.Where(a => a.Show)
                                                                            .Select(c => c.StatusId).Contains(q.StatusId)));

            accessList.AddRange(allStatus.Where(q => q.AsType == Document.Pardakht
                                                    && user.UserAccess.Pardakht.SanadStatusAccess.Where(a => a.Show)
                                                                            .Select(c => c.StatusId).Contains(q.StatusId)));

            accessList.AddRange(allStatus.Where(q => q.AsType == Document.OrderSell
                                                    && user.UserAccess.Sell.SanadStatusAccess.Where(a => a.Show)
                                                                            .Select(c => c.StatusId).Contains(q.StatusId)));


            accessList.AddRange(allStatus.Where(q => q.AsType == Document.OrderBackSell
                                                    && user.UserAccess.BackSell.SanadStatusAccess.Where(a => a.Show)
                                                                            .Select(c => c.StatusId).Contains(q.StatusId)));

            accessList.AddRange(allStatus.Where(q => q.AsType == Document.OrderBuy
                                                    && user.UserAccess.Buy.SanadStatusAccess.Where(a => a.Show)
                                                                            .Select(c => c.StatusId).Contains(q.StatusId)));

            accessList.AddRange(allStatus.Where(q => q.AsType == Document.OrderBackBuy
                                                    && user.UserAccess.BackBuy.SanadStatusAccess.Where(a => a.Show)
                                                                            .Select(c => c.StatusId).Contains(q.StatusId)));

            accessList.AddRange(allStatus.Where(q => q.AsType == Document.OrderPreSell
                                                     && user.UserAccess.PishFacotr.SanadStatusAccess.Where(a => a.Show)
                                                                              .Select(c => c.StatusId).Contains(q.StatusId)));

            accessList.AddRange(allStatus.Where(q => q.AsType == Document.OrderPreBuy
                                                     && user.UserAccess.PreBuy.SanadStatusAccess.Where(a => a.Show)
                                                                              .Select(c => c.StatusId).Contains(q.StatusId)));

            accessList.AddRange(allStatus.Where(q => q.AsType == Document.OrderZayeat
                                                     && user.UserAccess.Zayeat.SanadStatusAccess.Where(a => a.Show)
                                                                              .Select(c => c.StatusId).Contains(q.StatusId)));

            accessList.AddRange(allStatus.Where(q => q.AsType == Document.OrderAmaniKhoroj
                                                    && user.UserAccess.AmaniSadere.SanadStatusAccess.Where(a => a.Show)
                                                                            .Select(c => c.StatusId).Contains(q.StatusId)));


            accessList.AddRange(allStatus.Where(q => q.AsType == Document.OrderAmaniVorod
                                                    && user.UserAccess.AmaniVarede.SanadStatusAccess.Where(a => a.Show)
                                                                            .Select(c => c.StatusId).Contains(q.StatusId)));

            accessList.AddRange(allStatus.Where(q => q.AsType == Document.ManualSanad
                                                    && user.UserAccess.ManualSanad.SanadStatusAccess.Where(a => a.Show)
                                                                            .Select(c => c.StatusId).Contains(q.StatusId)));

            accessList.AddRange(allStatus.Where(q => q.AsType == Document.ChequeSanad
                                                    && user.UserAccess.Check.SanadStatusAccess.Where(a => a.Show)
                                                                            .Select(c => c.StatusId).Contains(q.StatusId)));

            accessList.AddRange(allStatus.Where(q => q.AsType == Document.AnbarGardaniSanad
                                                    && user.UserAccess.AnbarGardani.SanadStatusAccess.Where(a => a.Show)
                                                                            .Select(c => c.StatusId).Contains(q.StatusId)));

            // WarrantSanad rows are checked against the Resid section.
            accessList.AddRange(allStatus.Where(q => q.AsType == Document.WarrantSanad
                                                    && user.UserAccess.Resid.SanadStatusAccess.Where(a => a.Show)
                                                                            .Select(c => c.StatusId).Contains(q.StatusId)));

            // When rows exist but none pass the access checks, this is an empty list rather than
            // null.
            return accessList;
            
        }
        catch (Exception ex)
        {
            // The exception is logged and rethrown, so callers still see the failure.
            Log.Error(ex, "");
            throw;
        }
    }
    #endregion


    #region "static"
    /// <summary>
    /// Recomputes the status for a document from its cashier, type, current status and ChangeStatus
    /// flag, plus the system and optional tax result. It updates the document in place and never
    /// throws, because errors are only logged.
    /// </summary>
    internal static async Task ApplySanadStatusIdAsync(string contextGuid, IHasSanadStatusReport data,
        EnSystem system, CancellationToken token = default, string tranName = "", EnTaxResult? taxResult = null)
    {
        try
        {
            // A null document is ignored silently.
            if (data == null) 
                return;

            short statusId = await GetSanadStatusIdAsync(contextGuid, data.CashierGuid, data.AsType, data.StatusId, data.ChangeStatus,
                system, token, tranName, taxResult);
            // Zero or negative results and an unchanged status leave the document untouched, and
            // the secondary-id refresh below is skipped as well.
            if (statusId <= 0 || data.StatusId == statusId)
                return;

            // The status is assigned before the payment step, so if that step fails the new status
            // stays on the document.
            data.StatusId = statusId;

            if (data.AsType == Document.Pardakht && statusId != 0)
            {
                // A Pardakht document is assumed to be a PardakhtBusiness instance. Otherwise the
                // cast throws, and the exception is caught and logged below. The id from
                // GetId2Async is passed straight to SetId2.
                int fixedId = await ((PardakhtBusiness)data).GetId2Async(token, tranName);
                ((PardakhtBusiness)data).SetId2(fixedId, token);
            }
        }
        catch (Exception e)
        {
            // Unlike GetAllErrorTimeAsync, the exception is swallowed after logging, so callers
            // cannot tell whether the update succeeded.
            Log.Error(e, "");
        }
    }
    #endregion
} 
