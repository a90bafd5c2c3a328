/*
 * Turns the order sources found in storage into display models, and applies tax-service tracking
 * results to orders. For each result with a non-empty order guid, it finds the newest tax log
 * still waiting for an answer after IndexingSend, marks it Error or HasSeen, and saves it. It then
 * reloads the order, reapplies its status from the new tax state and saves it. A static semaphore
 * lets only one run do this at a time, and the call opens and settles its own transaction only
 * when no tranName is given. When nothing failed, OnTaxResultChanged_static is raised.
 */
using EntityCache.Business.Core;
using EntityCache.Business.OrderDepot;
using EntityCache.Entities;
using EntityCache.Interfaces;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs.TaxService;
using PacketParser.Filters;
using static PacketParser.Utilities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Log = Serilog.Log;
using PacketParser;

namespace EntityCache.Business
{
    public partial class OrderBusiness : BaseSanadBusiness<OrderBusiness>, IOrder, IOrderV5
    {
        /// <summary>The sources (ENSource) the documents were made from, for the source filter box (033 UcSourceNew); null when none.</summary>
        public static async Task<System.Collections.Generic.List<PacketParser.BusinessLayer.Models.SourceForDisplay>> GetAllExistingSourceAsync(string contextGuid, CancellationToken token, string tranName = "")
        {
            var sources = await ClsCache.GetCache(contextGuid).CacheRepository.IOrder.GetAllExistingSourceAsync(token, tranName);
            // A null or empty result from the repository gives null, not an empty list, so callers
            // must test for null.
            return sources?.Any() == true ? sources.Select(q => new PacketParser.BusinessLayer.Models.SourceForDisplay(q)).ToList() : null;
        }

        /// <summary>
        /// فاکتور ها که وضعیت مالیاتشون عوض می شود
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SetTaxResultAsync(string contextGuid, List<TaxInvoiceTrackingEventArgs> list,
           EnSystem system, CancellationToken token, string tranName = "")
        {
            var err = new ReturnedSaveFuncInfo();
            using (var pr = new JaegerMonitor())
            {
                // An empty tranName means this call owns the transaction: it makes a guid name,
                // begins the transaction below and settles it at the end. A caller's name joins
                // that transaction and leaves settling to the caller.
                bool isNewTran = string.IsNullOrEmpty(tranName);
                if (isNewTran)
                {
                    var guid = Guid.NewGuid();
                    tranName = guid.ToString();
                }
                bool isSemaphoreTaken = false;
                object error = null;
                try
                {
                    try
                    {
                        // Results without an order guid are dropped first. If none remain, neither
                        // the semaphore nor a transaction is taken.
                        list = list?.Where(q => q.OrderGuid != Guid.Empty).ToList();
                        if (list?.Any() == true)
                        {
                            await _setTaxResultSemaphore.WaitAsync();
                            // The flag ensures the release below happens only when the wait above
                            // completed.
                            isSemaphoreTaken = true;

                            if (isNewTran)
                                err.AddReturnedValue(
                                    await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000));

                            // If beginning the owned transaction failed, no result is processed.
                            if (!err.HasError)
                            {
                                foreach (var q in list)
                                {
                                    if (q?.OrderGuid == null || q?.OrderGuid == Guid.Empty)
                                    {
                                        continue;
                                    }

                                    // The filter uses both the order guid and the reference
                                    // number, so a result only matches logs of the submission it
                                    // answers.
                                    var existsList = await TaxOrderLogBusiness.GetAllAsync(contextGuid, new TaxOrderLogFilter()
                                    {
                                        OrderGuid = q.OrderGuid,
                                        TaxRefrencedNumber = q.ReferenceNumber,
                                    }, token, tranName);

                                    // Picks the newest log by InsertDate that went out as
                                    // IndexingSend and has no NewState yet. A repeated result for
                                    // a log already answered finds none and is skipped.
                                    TaxOrderLogBusiness log = existsList?.OrderByDescending(p => p.InsertDate)
                                        .FirstOrDefault(q => q.OldState == EnTaxResult.IndexingSend && q.NewState == null);
                                    if (log == null)
                                    {
                                        continue;
                                    }


                                    log.TaxDeliveryDate = DateTime.Now;
                                    // Any error entry sets Error. Codes and messages are joined
                                    // with CRLF in the same order, so line n of the code text
                                    // belongs to line n of the message text. Without errors the
                                    // state is HasSeen and both texts are cleared.
                                    if (q.Data?.Error?.Any() == true)
                                    {
                                        log.NewState = EnTaxResult.Error;
                                        log.TaxResultErrorCode = string.Join("\r\n", q.Data.Error.Select(q => q.Code).ToList());
                                        log.TaxResultMessage = string.Join("\r\n", q.Data.Error.Select(q => q.Message).ToList());
                                    }
                                    else
                                    {
                                        log.NewState = EnTaxResult.HasSeen;
                                        log.TaxResultErrorCode = "";
                                        log.TaxResultMessage = "";
                                    }

                                    log.ServerStatus = ServerStatusForClient.Editted;
                                    err.AddReturnedValue(
                                        await log.SaveAsync(system, true, token: token, tranName: tranName));
                                    // The first failed save stops the loop, and err.HasError then
                                    // reaches the transaction settle below.
                                    if (err.HasError)
                                    {
                                        break;
                                    }

                                    var order = await GetAsync(contextGuid, q.OrderGuid, Document.Payment, true, token, tranName);
                                    if (order == null)
                                    {
                                        // A log already saved for a missing order still stops the
                                        // loop with an error recorded in err.
                                        err.AddReturnedValue(new Exception("Order not found"), "", "SetTaxResultAsync");
                                        break;
                                    }

                                    // The order's status is worked out again from the state just
                                    // written to the log.
                                    await Report.SanadStatusReportBusiness.ApplySanadStatusIdAsync(contextGuid, order, EnSystem.None,
                                        token, tranName, log.NewState);

                                    order.Modified = DateTime.Now;
                                    err.AddReturnedValue(
                                        await ClsCache.GetCache(contextGuid).CacheRepository.IOrder.SaveAsync(order, 1, token, tranName));
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions here are logged and recorded in err rather than thrown, so
                        // the settle and the semaphore release below still run.
                        Log.Error(ex, "");
                        err.AddReturnedValue(ex, "", "SetTaxResultAsync");
                    }
                }
                catch (Exception ex)
                {
                    // Kept and rethrown only after cleanup and the event, at the end.
                    error = ex;
                }

                if (isNewTran)
                {
                    // Only an owned transaction is settled here, with err.HasError telling it
                    // whether the run failed.
                    err.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, err.HasError, true, "SetTaxResultAsync"));
                }

                if (isSemaphoreTaken)
                {
                    _setTaxResultSemaphore.Release();
                }

                var orderBusiness = ClsCache.GetCache(contextGuid).BusinessAggregator.OrderBusiness;
                // Listeners are notified only when every step succeeded.
                if (!err.HasError && orderBusiness?.OnTaxResultChanged_static != null)//اگر هیچ ارور نخورده اینونت رو بفرس
                {
                    orderBusiness.OnTaxResultChanged_static.RaiseEvent(null, new System.EventArgs(), token, 60);
                }

                //آخر تابع باید بیاد
                if (error != null)
                {
                    if (error is Exception)
                    {
                        // Rethrowing through ExceptionDispatchInfo keeps the exception's original
                        // stack trace.
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture((Exception)error).Throw();
                    }
                    else
                    {
                        throw (Exception)error;
                    }
                }
            }
            // err gathers the results of the transaction, every save and any caught exception.
            return err;
        }
    }
}
