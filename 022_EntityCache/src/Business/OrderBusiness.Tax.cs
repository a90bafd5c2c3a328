/*
 * Records tax-service results on orders and sends tracking requests for sent invoices.
 * SetTaxResultAsync passes one result to the order repository inside a transaction, holding the
 * same _setTaxResultSemaphore as the batch overload, so results are written one at a time.
 * TrackingTaxOrderAsync keeps the orders that have a guid, reference number and uid, and sends one
 * tracking request for all of them.
 */
using EntityCache.Business.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs.TaxService;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class OrderBusiness
    {
        /// <summary>
        /// نتیجه ارسال یک فاکتور به سامانه مودیان: وضعیت، شماره مرجع، خطا و تاریخ ارسال روی فاکتور ثبت می شود.
        /// An empty tranName means this call owns the transaction; listeners of OnTaxResultChanged_static
        /// are told when it succeeded.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SetTaxResultAsync(string contextGuid, TaxInvoiceResultEventArgs result,
            EnSystem system = EnSystem.None, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            // A null result or empty order guid returns an empty result before any transaction,
            // lock or event.
            if (result == null || result.OrderGuid == Guid.Empty)
                return ret;

            var isNewTran = string.IsNullOrEmpty(tranName);
            if (isNewTran)
                tranName = Guid.NewGuid().ToString();
            var isSemaphoreTaken = false;
            try
            {
                // If the token is cancelled while waiting, WaitAsync throws, isSemaphoreTaken
                // stays false and the finally block does not release a lock this call never took.
                await _setTaxResultSemaphore.WaitAsync(token);
                isSemaphoreTaken = true;
                if (isNewTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000));
                // The repository write is skipped when opening the transaction failed.
                if (!ret.HasError)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IOrder.SetTaxResultAsync(result, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "", "SetTaxResultAsync");
            }
            finally
            {
                // The owned transaction is ended before the semaphore is released, so the next
                // caller sees committed or rolled-back data.
                if (isNewTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true, "SetTaxResultAsync"));
                if (isSemaphoreTaken)
                    _setTaxResultSemaphore.Release();
            }

            // Runs after the lock is released; listeners are notified only when no error was
            // recorded.
            var orderBusiness = ClsCache.GetCache(contextGuid).BusinessAggregator.OrderBusiness;
            if (!ret.HasError && orderBusiness?.OnTaxResultChanged_static != null)
                orderBusiness.OnTaxResultChanged_static.RaiseEvent(null, new System.EventArgs(), token, 60);
            return ret;
        }

        /// <summary>
        /// رهگیری فاکتورهای ارسال شده به سامانه مودیان: برای هر فاکتور که شماره مرجع و uid دارد درخواست
        /// رهگیری (با شناسه مالیاتی تنظیمات) به سرور فرستاده می شود؛ پاسخ با OnTaxServiceTrackResponse می رسد.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> TrackingTaxOrderAsync(string contextGuid, IEnumerable<OrderReportBusiness> orders,
            CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null orders sequence counts as empty, and requests the factory returns as null
                // are dropped.
                var list = (orders ?? Enumerable.Empty<OrderReportBusiness>())
                    .Where(q => q != null && q.Guid != Guid.Empty && !string.IsNullOrEmpty(q.TaxRefrenceNumber) && !string.IsNullOrEmpty(q.TaxUid))
                    .Select(q => InvoiceTrackingEventArgs.FactoryMethod(q.Guid.ToString(), q.TaxRefrenceNumber, q.TaxUid))
                    .Where(q => q != null).ToList();
                // Nothing to send, or a cancelled token, returns an empty result without reading
                // settings.
                if (!list.Any() || token.IsCancellationRequested)
                    return ret;

                var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid);
                if (setting?.TaxService?.TaxServiceEnable != true)
                    return ret.AddError(EnSystem.None, "ارسال به سامانه مودیان فعال نیست");

                // The client id comes from the tax settings; the call only queues the request.
                await ClsCache.GetCache(contextGuid).SendData(WebOrder.GenerateTaxTrackingRequest(setting.TaxService.ClientId, list), Priority.Normal);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "", "TrackingTaxOrderAsync");
            }
            return ret;
        }
    }
}
