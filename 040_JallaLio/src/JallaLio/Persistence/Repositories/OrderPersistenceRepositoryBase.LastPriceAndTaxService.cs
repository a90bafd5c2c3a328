/*
 * Keeps an order's per-product last-price rows in line with its items, and stores tax-service
 * tracking results on orders. SaveRemovedLastPriceAsync loads the order's last-price rows and
 * picks which products to correct. For each, it either deactivates the row or refreshes it from
 * the latest kardex entry for that party and product. SetTaxResultAsync sets each found order's
 * tax status and error text and appends the result to its JSON metadata. Both use the context
 * obtained for the given transaction name, and most failures end up in the returned
 * ReturnedSaveFuncInfo rather than being thrown.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Core.Repository;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.EventArgs;
using PacketParser.EventArgs.TaxService;
using Serilog;
using Log = Serilog.Log;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ty = JallaLio.Entities.Order;
using IEditableEntity = PacketParser.Entities.Interfaces.IEditableDelivery;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel.Design.Serialization;
using PacketParser.Models;

namespace JallaLio.Persistence.Repositories
{
    internal abstract partial class OrderPersistenceRepositoryBase : IOrderRepository, EntityCache.Core.IEntityRepository<OrderBusiness, OrderReportBusiness>, IEditableEntity, IDisposable
    {
        #region LastPrice
        /// <summary>
        /// به روز کردن
        /// فقط برای دوبلیکیت ثبت می شود 
        ///  DateM -> تاریخ ثبت سفارش
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveRemovedLastPriceAsync(OrderBusiness order, bool isRemoved, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo returned = new ReturnedSaveFuncInfo();
            try
            {
                // The product list is a deferred query that is re-run on each use. A null order or
                // null item list returns an empty result.
                var prdGuidList = order?.ListKala?.Select(q => q.ProductGuid);
                if (prdGuidList == null || !prdGuidList.Any())
                    return returned;
                var lastItems = await _lastPriceRepo.GetAllAsync(order.Guid, order.FactorType, token, tranName).ConfigureAwait(false);

                //ادد و ویرایش می کنیم قیمت دوبلیکیت ها را
                if (lastItems != null && lastItems.Any())
                {

                    //حذف های غلط را اصلاح می کنیم
                    IEnumerable<Guid> remover = isRemoved ? prdGuidList : null;
                    // When isRemoved is false, only products that have a last-price row but are no
                    // longer in the order are corrected. For example, rows for A, B and C with
                    // items A and B leave only C. When isRemoved is true, every product in the
                    // order is corrected.
                    if (!isRemoved)
                        remover = lastItems.Select(q => q.PrdGuid).Where(q => !prdGuidList.Any(p => p == q));
                    if (remover == null || !remover.Any())
                        return returned;

                    Acc_ModelContext trn = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                    foreach (Guid prdGuid in remover)
                    {
                        // The latest kardex entry for this party, product and factor type decides
                        // whether the row is deactivated or refreshed.
                        var lastSanad = await EntityCache.Business.Accounting.KardexBusiness.GetLastAsync(ContextGuid, order.TafsilGuid, prdGuid, order.FactorType, token: token, tranName: tranName).ConfigureAwait(false);
                        var item = lastItems.FirstOrDefault(q => q.PrdGuid == prdGuid);
                        // Products with no last-price row of their own are skipped.
                        if (item == null)
                            continue;
                        LastPrice last = await this._lastPriceRepo.MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                        // With no remaining kardex entry the row is deactivated. Both branches
                        // reset ServerStatus to 0.
                        if (lastSanad == null)
                        {
                            last.Status = false;
                            last.ServerStatus = 0;
                            var addReturned = await trn.AddOrUpdateAsync(last, last.TafsilGuid, last.PrdGuid).ConfigureAwait(false);
                            returned.AddReturnedValue(addReturned);
                        }
                        else
                        {
                            // Price and date are copied from the latest remaining entry.
                            last.Price = lastSanad.UnitPrice;
                            last.Date = lastSanad.DateM;
                            last.ServerStatus = 0;
                            var addReturned = await trn.AddOrUpdateAsync(last, last.TafsilGuid, last.PrdGuid).ConfigureAwait(false);
                            returned.AddReturnedValue(addReturned);

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Rows already added or updated on the context before the failure stay there. The
                // exception is only recorded.
                Log.Error(ex, "");
                returned.AddReturnedValue(ex);
            }
            return returned;
        }
        #endregion

        #region TaxService
        /// <summary>
        /// در زمان چک شدن وضیعت فاکتور در سیستم مودیان،در صورتی که چند پاسخ موجود باشد.در این متد پیغام خطاهای گزارش شده به فاکتور ذخیره می گردد
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetTaxResultAsync(string tranName, List<TaxInvoiceTrackingEventArgs> result)
        {

            // A missing transaction name is rejected before any tracing or context work starts.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using JaegerMonitor jaeger = new JaegerMonitor(nameof(SetTaxResultAsync));

            ReturnedSaveFuncInfo returned = new ReturnedSaveFuncInfo();
            try
            {
                Acc_ModelContext trn = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                // A null result list throws inside the try and is recorded as an error.
                foreach (var item in result)
                {
                    // Orders are found by key, and unknown ones are skipped without any note in
                    // the result.
                    var order = await trn.Order.FindAsync(item.OrderGuid).ConfigureAwait(false);
                    if (order == null)
                        continue;

                    // Codes and messages are joined in the same order, so line n of each belongs
                    // to the same error. With no errors the order returns to Question and both
                    // texts are cleared.
                    if (item?.Data?.Error?.Any() == true)
                    {
                        order.TaxResult = EnTaxResult.Failed;
                        order.TaxResultErrorCode = string.Join("\r\n", item.Data.Error.Select(q => q.Code).ToList());
                        order.TaxResultMessage = string.Join("\r\n", item.Data.Error.Select(q => q.Message).ToList());
                    }
                    else
                    {
                        order.TaxResult = EnTaxResult.Question;
                        order.TaxResultErrorCode = "";
                        order.TaxResultMessage = "";
                    }
                    // Missing or empty metadata is replaced by a new object. Each call appends to
                    // ResultList, so repeated checks build up a history of responses.
                    OrderMetaData metadata = null;
                    if (!string.IsNullOrEmpty(order.MetaData))
                        metadata = Json.FromJson<OrderMetaData>(order.MetaData);
                    if (metadata == null)
                        metadata = new OrderMetaData();

                    if (metadata.Tax == null)
                        metadata.Tax = new OrderTaxMetaData();

                    if (metadata.Tax.ResultList == null)
                        metadata.Tax.ResultList = new List<TaxInvoiceTrackingEventArgs>();

                    metadata.Tax.ResultList.Add(item);
                    order.MetaData = Json.ToStringJson(metadata, false);
                    order.Modified = DateTime.Now;
                    // The entry is marked Modified, so the change is written when that context
                    // saves.
                    trn.Entry(order).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                }
            }
            catch (ThreadAbortException)
            {
                // Thread aborts are passed on rather than recorded as a failed save.
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                returned.AddReturnedValue(ex);
            }
            return returned;
        }

        #endregion
    }
}
