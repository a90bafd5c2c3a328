/*
 * Filters order report rows by the current cashier's access rights, and delegates
 * attachment-number and transfer-date operations on orders to the per-context cache repository.
 * ApplyAccessAsync narrows the rows in stages: by permitted tafsil groups, by hidden statuses,
 * then by per-document report rights. It calls CheckPreviewDaysAndAddIfHasAccess, which adds a row
 * to the result only if it passes the day check. ChangePriceAsync rewrites the prices of this
 * instance's ListKala lines. UpdateAttachmentNoAsync either joins the caller's named transaction
 * or opens and settles one of its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EntityCache.Business.Core;
using EntityCache.Business.Accounting;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Entities;
using EntityCache.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using Log = Serilog.Log;

namespace EntityCache.Business
{

    public partial class OrderBusiness : BaseSanadBusiness<OrderBusiness>, IOrder, IOrderV5
    {

        /// <summary>
        /// Restricts the rows only when system is cloud3N; any other system gets the input back
        /// unchanged. The result is a new list, except on early exits, where the input sequence is
        /// returned as is, or null is returned once the group filter leaves nothing.
        /// </summary>
        private static async Task<IEnumerable<OrderReportBusiness>> ApplyAccessAsync(string contextGuid, EnSystem system, IEnumerable<OrderReportBusiness> orders, CancellationToken token = default)
        {
            // Disposed in the outer finally, so the monitor ends on normal return, early return
            // and rethrow alike.
            JaegerMonitor monotor = new JaegerMonitor();
            try
            {
                List<OrderReportBusiness> ret = new List<OrderReportBusiness>();
                switch (system)
                {
                    case EnSystem.cloud3N:
                        CashierBusiness currentCashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token);
                        // With no current cashier there is no user whose rights could apply, so
                        // the rows pass through unfiltered.
                        if (currentCashier == null) return orders;

                        UserAccBusiness user = await currentCashier.GetUserAsync(token);
                        // A non-empty tafsil-group list acts as a whitelist: rows whose
                        // TafsilGroupGuid is empty or not in the list are dropped. An empty or
                        // null list applies no group restriction.
                        if (user.UserAccess.TafsilGroupJustListGuid?.Any() == true)
                            orders = orders?.Where(p => (p?.TafsilGroupGuid ?? Guid.Empty) != Guid.Empty && user.UserAccess.TafsilGroupJustListGuid.Contains(p.TafsilGroupGuid));

                        // This returns null, not an empty list, when the input is null or nothing
                        // is left after the group filter.
                        if (orders?.Any() != true)
                            return null;


                        IEnumerable<int> illegalStatus = null;
                        // The hidden-status set is taken from the first row's document type and
                        // then applied to every row. For example, if the first row is a
                        // SellFactor, the Sell status rights decide which statuses are hidden for
                        // all rows.
                        Document docType = orders.First().FactorType;
                        switch (docType)
                        {
                            case Document.SellFactor:
                                // Statuses whose access entry has Show set to false form the set
                                // to hide. The query is lazy and is read again by each later
                                // Contains call.
                                illegalStatus = user.UserAccess.Sell.SanadStatusAccess?.Where(q => !q.Show)?.Select(q => q.StatusId);
                                break;
                            case Document.Buy:
                                illegalStatus = user.UserAccess.Buy.SanadStatusAccess?.Where(q => !q.Show)?.Select(q => q.StatusId);
                                break;
                            case Document.BackBuy:
                                illegalStatus = user.UserAccess.BackBuy.SanadStatusAccess?.Where(q => !q.Show)?.Select(q => q.StatusId);
                                break;
                            case Document.BackSellFactor:
                                illegalStatus = user.UserAccess.BackSell.SanadStatusAccess?.Where(q => !q.Show)?.Select(q => q.StatusId);
                                break;
                            case Document.PishFactor:
                                illegalStatus = user.UserAccess.PishFacotr.SanadStatusAccess?.Where(q => !q.Show)?.Select(q => q.StatusId);
                                break;
                            case Document.PreBuy:
                                illegalStatus = user.UserAccess.PreBuy.SanadStatusAccess?.Where(q => !q.Show)?.Select(q => q.StatusId);
                                break;
                            // Document.Order rows are governed by the Zayeat access section, both
                            // here and in the report-rights switch below.
                            case Document.Order:
                                illegalStatus = user.UserAccess.Zayeat.SanadStatusAccess?.Where(q => !q.Show)?.Select(q => q.StatusId);
                                break;
                            case Document.AmaniVarede:
                                illegalStatus = user.UserAccess.AmaniVarede.SanadStatusAccess?.Where(q => !q.Show)?.Select(q => q.StatusId);
                                break;
                            case Document.AmaniSadere:
                                illegalStatus = user.UserAccess.AmaniSadere.SanadStatusAccess?.Where(q => !q.Show)?.Select(q => q.StatusId);
                                break;
                        }

                        // Rows with StatusId zero or below are kept even when their status would
                        // be hidden. For example, with hidden statuses {2, 5}, rows with status 5
                        // are dropped, while rows with 0 or 3 stay.
                        if (illegalStatus?.Any() == true)
                            orders = orders.Where(q => !illegalStatus.Contains(q.StatusId) || q.StatusId <= 0);

                        // A row is kept only if the user has full report rights for its document
                        // type, or has self-only rights and the row's UserAccGuid matches the
                        // cashier's Guid. Otherwise the row is silently dropped.
                        foreach (var order in orders)
                        {
                            if (order == null) continue;
                            switch (order.FactorType)
                            {
                                case Document.SellFactor:
                                    if (user.UserAccess.Sell.Sell_Report)
                                    {
                                        // Only sell rows honour the previous-day flag. Every other
                                        // document type passes true, so the date check never
                                        // excludes them.
                                        CheckPreviewDaysAndAddIfHasAccess(order, user.UserAccess.Sell.Sell_ReportPreviuseDay, ret);
                                    }
                                    else if (user.UserAccess.Sell.Sell_ReportSelf)
                                    {
                                        // Self-only access compares the row's UserAccGuid with the
                                        // cashier's own Guid.
                                        if (order.UserAccGuid == currentCashier.Guid)
                                            CheckPreviewDaysAndAddIfHasAccess(order, user.UserAccess.Sell.Sell_ReportPreviuseDay, ret);
                                    }

                                    break;
                                case Document.Buy:
                                    if (user.UserAccess.Buy.Buy_Report)
                                    {
                                        CheckPreviewDaysAndAddIfHasAccess(order, true, ret);
                                    }
                                    else if (user.UserAccess.Buy.Buy_ReportSelf)
                                    {
                                        if (order.UserAccGuid == currentCashier.Guid)
                                            CheckPreviewDaysAndAddIfHasAccess(order, true, ret);
                                    }

                                    break;
                                case Document.BackBuy:
                                    if (user.UserAccess.BackBuy.BackBuy_Report)
                                    {
                                        CheckPreviewDaysAndAddIfHasAccess(order, true, ret);
                                    }
                                    else if (user.UserAccess.BackBuy.BackBuy_ReportSelf)
                                    {
                                        if (order.UserAccGuid == currentCashier.Guid)
                                            CheckPreviewDaysAndAddIfHasAccess(order, true, ret);
                                    }

                                    break;
                                case Document.BackSellFactor:
                                    if (user.UserAccess.BackSell.BackSell_Report)
                                    {
                                        CheckPreviewDaysAndAddIfHasAccess(order, true, ret);
                                    }
                                    else if (user.UserAccess.BackSell.BackSell_ReportSelf)
                                    {
                                        if (order.UserAccGuid == currentCashier.Guid)
                                            CheckPreviewDaysAndAddIfHasAccess(order, true, ret);
                                    }

                                    break;
                                case Document.PishFactor:
                                    if (user.UserAccess.PishFacotr.PishFactor_Report)
                                    {
                                        CheckPreviewDaysAndAddIfHasAccess(order, true, ret);
                                    }
                                    else if (user.UserAccess.PishFacotr.PishFactor_ReportSelf)
                                    {
                                        if (order.UserAccGuid == currentCashier.Guid)
                                            CheckPreviewDaysAndAddIfHasAccess(order, true, ret);
                                    }

                                    break;
                                case Document.PreBuy:
                                    if (user.UserAccess.PreBuy.PreBuy_Report)
                                    {
                                        CheckPreviewDaysAndAddIfHasAccess(order, true, ret);
                                    }
                                    else if (user.UserAccess.PreBuy.PreBuy_ReportSelf)
                                    {
                                        if (order.UserAccGuid == currentCashier.Guid)
                                            CheckPreviewDaysAndAddIfHasAccess(order, true, ret);
                                    }

                                    break;
                                case Document.Order:
                                    if (user.UserAccess.Zayeat.Zayeat_Report)
                                    {
                                        CheckPreviewDaysAndAddIfHasAccess(order, true, ret);
                                    }
                                    else if (user.UserAccess.Zayeat.Zayeat_ReportSelf)
                                    {
                                        if (order.UserAccGuid == currentCashier.Guid)
                                            CheckPreviewDaysAndAddIfHasAccess(order, true, ret);
                                    }

                                    break;
                                case Document.AmaniVarede:
                                    if (user.UserAccess.AmaniVarede.AmaniVarede_Report)
                                    {
                                        CheckPreviewDaysAndAddIfHasAccess(order, true, ret);
                                    }
                                    else if (user.UserAccess.AmaniVarede.AmaniVarede_ReportSelf)
                                    {
                                        if (order.UserAccGuid == currentCashier.Guid)
                                            CheckPreviewDaysAndAddIfHasAccess(order, true, ret);
                                    }

                                    break;
                                case Document.AmaniSadere:
                                    if (user.UserAccess.AmaniSadere.AmaniSadere_Report)
                                    {
                                        CheckPreviewDaysAndAddIfHasAccess(order, true, ret);
                                    }
                                    else if (user.UserAccess.AmaniSadere.AmaniSadere_ReportSelf)
                                    {
                                        if (order.UserAccGuid == currentCashier.Guid)
                                            CheckPreviewDaysAndAddIfHasAccess(order, true, ret);
                                    }

                                    break;
                                default:
                                    // A document type with no access section is logged and left
                                    // out of the result rather than passed through.
                                    Log.Error($"نوع تعریف نشده\r\n {order.FactorType}");
                                    break;
                            }
                        }

                        break;
                    default:
                        return orders;

                }
                // Reached only for cloud3N; it holds just the rows added by
                // CheckPreviewDaysAndAddIfHasAccess.
                return ret;
            }
            catch (Exception e)
            {
                // Logs the exception and rethrows it, so callers still see the original failure.
                Log.Error(e, "");
                throw;
            }
            finally
            {
                monotor?.Dispose();
            }
        }

        /// <summary>
        /// Appends order to ret, unless reportPreviuseDay is false and the order is not dated
        /// today.
        /// </summary>
        private static void CheckPreviewDaysAndAddIfHasAccess(OrderReportBusiness order, bool reportPreviuseDay, List<OrderReportBusiness> ret)
        {
            try
            {
                if (reportPreviuseDay)
                {
                    ret.Add(order);
                }
                else
                {
                    // Compares only the calendar dates of the order and the local clock. An order
                    // dated yesterday at 23:59 is therefore excluded once the clock has passed
                    // midnight.
                    if (order.Date.Date == DateTime.Now.Date)
                        ret.Add(order);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        #region Cache Methods

        public static Task<List<Guid>> GetNotTransferedAsync(string contextGuid, Document factorType, CancellationToken token = default, string tranName = "")
        {
            // Looks up the cache for contextGuid and forwards the call to its order repository,
            // inside the named transaction when tranName is given.
            return ClsCache.GetCache(contextGuid).CacheRepository.IOrder.GetNotTransferedAsync(factorType, token, tranName);
        }

        public static Task<ReturnedSaveFuncInfo> UpdateTransferDateAsync(string contextGuid, OperationTransfer filter, CancellationToken token = default, string tranName = "")
        {
            // Same delegation as above, for stamping the transfer date of the orders selected by
            // filter.
            return ClsCache.GetCache(contextGuid).CacheRepository.IOrder.UpdateTransferDateAsync(filter, token, tranName);
        }

        /// <summary>
        /// Raises or lowers each line price of ListKala by percent, then optionally rounds it down
        /// to a multiple of kasrRial. A negative percent lowers prices.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ChangePriceAsync(decimal percent, bool changeProducts, bool changeServices, decimal kasrRial, CancellationToken token = default, EnSystem system = default)
        {
            JaegerMonitor monotor = new JaegerMonitor();
            try
            {
                ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
                try
                {
                    // Failures are collected into the returned result instead of thrown. Lines
                    // already repriced before an exception keep their new price.
                    foreach (OrderDetailBusiness item in ListKala)
                    {
                        if (item == null) continue;
                        ProductCompactBusiness prd = await item.GetPrdInfoAsync(system, token);
                        if (prd == null) continue;
                        // Lines are skipped by product type, so products or services can be left
                        // alone independently. Lines whose product info cannot be loaded are also
                        // skipped.
                        if (prd.Type == EnProductType.Product && !changeProducts) continue;
                        if (prd.Type == EnProductType.Service && !changeServices) continue;
                        // Math.Round on a decimal rounds halves to even. For example, price 12345
                        // at 10 percent gives 1234.5, which becomes 1234, so the new price is
                        // 13579.
                        decimal addition = Math.Round(item.Price * percent / 100, 0);
                        decimal newPrice = item.Price + addition;
                        if (kasrRial > 0)
                            newPrice -= newPrice % kasrRial;

                        await item.SetPriceAsync(system, newPrice, token);
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    // The exception goes into the result, so callers must check it for errors
                    // rather than rely on a throw.
                    res.AddReturnedValue(e);
                }
                return res;

            }
            finally
            {
                monotor?.Dispose();
            }
        }

        public static Task<int> NextAttachmentNoAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            // Asks the order repository of this context's cache for the next attachment number.
            return ClsCache.GetCache(contextGuid).CacheRepository.IOrder.NextAttachmentNoAsync(token, tranName);
        }
        /// <summary>
        /// Sets the same attachmentNo on each listed order and stops at the first failed update.
        /// Errors are reported in the returned result, not thrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> UpdateAttachmentNoAsync(string contextGuid, List<Guid> lstOrderGuid, int attachmentNo, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                // An empty tranName means the caller owns no transaction, so this method opens one
                // and settles it. Otherwise the caller commits or rolls back.
                bool autoCommit = string.IsNullOrEmpty(tranName);
                if (autoCommit)
                {
                    // A fresh Guid name keeps this internal transaction distinct from any other
                    // named one.
                    tranName = Guid.NewGuid().ToString();;
                }

                try
                {
                    if (autoCommit) // شروع داخلی و نیاز به کامیت و رول بک
                        ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                    foreach (Guid guid in lstOrderGuid)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IOrder.UpdateAttachmentNoAsync(guid, attachmentNo, token, tranName));
                        // Returning here still runs the inner finally. That finally adds the
                        // transaction outcome to the same ret object that is being returned.
                        if (ret.HasError)
                            return ret;
                    }
                }
                catch (Exception sumEX)
                {
                    Log.Error(sumEX, "");
                    // An exception, including one from a null list, is recorded as an error, so
                    // the finally below sees HasError set.
                    ret.AddReturnedValue(sumEX);
                }
                finally
                {
                    if (autoCommit) // شروع داخلی و نیاز به کامیت و رول بک
                        ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));

                }

                // The result carries every step's outcome, including, when the method owns the
                // transaction, how it was settled.
                return ret;
            }
            finally
            {
                monitor?.Dispose();
            }
        }

        #endregion
    }
}
