/*
 * Moves orders that have not yet been transferred from the contextGuidVersion5 store into the
 * contextGuid accounting store, one document category at a time. TransferAsync starts six category
 * workers at once and persists TransferSettings each time one of them finishes. Each worker lists
 * the untransferred GUIDs for its Document type and runs TransferSingleOrderAsync over them with a
 * bounded number in flight. As each order finishes, the worker reports progress through
 * UpdateOrderUiAsync. A per-category flag in TransferSettings records a clean run, so a category
 * whose flag is already true is skipped on the next call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Core;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Filters;
using PacketParser.Settings.Accounting;
using Serilog;

namespace SolraTix
{
    /// <summary>
    /// Stateless apart from the shared UI lock, so every member is static and concurrent calls of
    /// the category workers share only that lock, the aggregator and the settings object.
    /// </summary>
    public class clsOrder
    {
        /// <summary>
        /// Shared by all category workers; UpdateOrderUiAsync takes a semaphore from it keyed by
        /// the Document name, so progress updates of one category are serialised while different
        /// categories do not wait on each other.
        /// </summary>
        private static BaseLocks _uiUpdateLock = new BaseLocks(60);

        /// <summary>
        /// Runs all six category transfers concurrently and merges their results into one
        /// ReturnedSaveFuncInfo. Errors inside a worker are recorded in that worker's own result
        /// and do not stop the others, so the returned value can carry several errors at once.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> TransferAsync(string contextGuid, string contextGuidVersion5, TransferSqquestAggregator transferAggregator, TransferSettings sett)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // Task.Run moves each worker off the caller's context, so the six categories start
                // without waiting for one another; each worker reads its progress callback from
                // its own aggregator entry.
                List<Task<ReturnedSaveFuncInfo>> taskList = new List<Task<ReturnedSaveFuncInfo>>
                {
                    Task.Run(() => TransferOrderSellAsync(contextGuid, contextGuidVersion5, transferAggregator, sett,
                        transferAggregator.OrderSell.PercentageAction)),
                    Task.Run(() =>
                        TransferOrderBackSellAsync(contextGuid, contextGuidVersion5, transferAggregator, sett,
                            transferAggregator.OrderBackSell.PercentageAction)),
                    Task.Run(() => TransferOrderBuyAsync(contextGuid, contextGuidVersion5, transferAggregator, sett,
                        transferAggregator.OrderBuy.PercentageAction)),
                    Task.Run(() =>
                        TransferOrderBackBuyAsync(contextGuid, contextGuidVersion5, transferAggregator, sett,
                            transferAggregator.OrderBackBuy.PercentageAction)),
                    Task.Run(() => TransferOrderZayeatAsync(contextGuid, contextGuidVersion5, transferAggregator, sett,
                        transferAggregator.OrderZayeat.PercentageAction)),
                    Task.Run(() => TransferPishFactorAsync(contextGuid, contextGuidVersion5, transferAggregator, sett,
                        transferAggregator.PishFactor.PercentageAction))
                };

                // Takes results in completion order rather than list order, so a slow category
                // does not hold back recording of a fast one.
                while (taskList?.Any() ?? false)
                {
                    Task<ReturnedSaveFuncInfo> taskTmp = await Task.WhenAny(taskList);
                    taskList.Remove(taskTmp);

                    // Awaiting an already completed task only unwraps its result; the worker's own
                    // failures are already folded into that result, so this await does not
                    // normally throw.
                    res.AddReturnedValue(await taskTmp);

                    // Settings are saved after every finished category, not once at the end, so a
                    // category flag set in a worker's finally block is persisted even if a later
                    // category throws or the process stops early.
                    if (sett != null)
                        res.AddReturnedValue(await sett.SaveAsync(contextGuid));
                }
            }
            catch (Exception ex)
            {
                // Reached only for failures outside the workers, such as building the task list or
                // saving settings; the exception becomes part of the returned result instead of
                // propagating.
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Transfers every untransferred Document.ForoshFactor order with up to paralellTasks
        /// transfers in flight, defaulting to 10. Results from each order are merged into res, and
        /// the outcome is reported on transferwaiter. The finally block always runs, even on the
        /// early returns, and sets sett.OrderSell, signals OrderSell.TaskStatus and adds res to
        /// ReturnedResult, so anyone waiting on that status is released.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> TransferOrderSellAsync(string contextGuid,
            string contextGuidVersion5, TransferSqquestAggregator transferwaiter, TransferSettings sett,
            Action<PercenteCompletedEventArgs> percentCompleted, short paralellTasks = 10)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // A true flag means an earlier run finished without errors, so nothing is fetched
                // and the status is signalled as success straight away.
                if (sett.OrderSell)
                {
                    transferwaiter.OrderSell.TaskStatus.TrySetResult(!res.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(res);
                    return res;
                }
                transferwaiter.AddAccountInformation("شروع عملیات انتقال فاکتورهای فروش");
                List<Guid> guidList =
                    await OrderBusiness.GetNotTransferedAsync(contextGuidVersion5, Document.ForoshFactor);
                // Null and empty lists both return an empty, error-free result; the finally block
                // then marks the category as done.
                if (!(guidList?.Any() ?? false))
                    return res;
                
                // Holds the token source of the most recently queued progress update; replacing
                // and cancelling it tells any older update still waiting on the UI semaphore to
                // skip its message.
                CancellationTokenSource invokeToken = new CancellationTokenSource();
                int current = 0;
                List<Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>>> taskList =
                    new List<Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>>>();
                // current counts orders started, not orders finished, and is what the progress
                // message reports.
                foreach (Guid orderGuid in guidList)
                {
                    current++;
                    {
                        // Cancelling before each new order means at most the newest pending UI
                        // update shows its message; superseded ones only dispose their order.
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource();
                        CancellationToken invokeTkn = invokeToken.Token;
                        // The transfer starts as soon as it is added, because
                        // TransferSingleOrderAsync runs until its first await before the list even
                        // holds it.
                        taskList.Add(TransferSingleOrderAsync(contextGuid, contextGuidVersion5, orderGuid,
                            Document.ForoshFactor));

                        // Keeps at most paralellTasks transfers running. With 10 and 25 orders,
                        // the first nine are only queued, while the tenth and each later one first
                        // wait for any one transfer to finish. That leaves nine still running when
                        // the loop ends.
                        if (taskList.Count >= paralellTasks)
                        {
                            Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>> taskTmp = await Task.WhenAny(taskList);
                            taskList.Remove(taskTmp);
                            ReturnedSaveFuncInfoWithValue<OrderBusiness> dataBoken = await taskTmp;
                            res.AddReturnedValue(dataBoken);
                            // Not awaited, so the next order starts without waiting for the UI;
                            // ownership of dataBoken.value passes to this call, which disposes it
                            // even when the message is skipped.
                            UpdateOrderUiAsync(Document.ForoshFactor, percentCompleted, dataBoken.value, current,
                                guidList.Count, invokeTkn);
                        }
                    }
                }

                // Drains what the throttle left running; current already equals guidList.Count
                // here, so with 25 orders each of the last nine updates reports 25 of 25.
                while (taskList?.Any() ?? false)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource();
                    CancellationToken tkn = invokeToken.Token;
                    Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>> taskTmp = await Task.WhenAny(taskList);
                    taskList.Remove(taskTmp);
                    ReturnedSaveFuncInfoWithValue<OrderBusiness> dataBokenTmp = await taskTmp;
                    res.AddReturnedValue(dataBokenTmp);
                    UpdateOrderUiAsync(Document.ForoshFactor, percentCompleted, dataBokenTmp.value, current,
                        guidList.Count, tkn);
                }

                // The success count is the number of GUIDs listed, including any that
                // TransferSingleOrderAsync skipped because they were missing or already stamped.
                if (res.HasError)
                {
                    transferwaiter.AddOtherError("خطا در انتقال فاکتورهای فروش " + res.ErrorMessage);
                }
                else
                {
                    transferwaiter.AddAccountSuccess(
                        $"پایان عملیات انتقال فاکتورهای فروش با انتقال {guidList?.Count ?? 0} فاکتور");
                }
            }
            catch (Exception ex)
            {
                // Catches failures of the listing call or of the loop itself; per-order failures
                // never reach here because TransferSingleOrderAsync stores them in its result.
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
                transferwaiter.AddAccountError("خطا در انتقال لیست فاکتورهای فروش " + ex.Message);
            }
            finally
            {
                // Only a run with no error at all in res marks the category done; a single failed
                // order leaves the flag false so the whole category is scanned again next time.
                sett.OrderSell = !res.HasError;
                // TrySetResult sets the status only once; if the status is already completed, the
                // call does nothing rather than throw.
                transferwaiter.OrderSell.TaskStatus.TrySetResult(!res.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(res);
            }

            return res;
        }

        /// <summary>
        /// Builds a progress message from the order's display type, accounting id and full name and
        /// passes it to percentCompleted. The message is skipped if the token was cancelled while
        /// this call waited on the semaphore. The call owns order and always disposes it, so
        /// callers must not use the order after handing it over.
        /// </summary>
        private static async Task UpdateOrderUiAsync(Document type, Action<PercenteCompletedEventArgs> percentCompleted,
            OrderBusiness order, int current, int ordersCount, CancellationToken token)
        {
            // One semaphore per Document name, so at most one update per category runs at a time
            // and updates cannot overlap while they read order data.
            SemaphoreSlim semaphore = await _uiUpdateLock.GetSemaphoreAsync(type.ToString());
            await semaphore.WaitAsync();
            try
            {
                // Checked after acquiring the semaphore, so an update that queued behind others
                // and was superseded meanwhile returns without reading the order.
                if (token.IsCancellationRequested)
                    return;
                // A null order comes from TransferSingleOrderAsync when the source order was
                // missing or already transferred; there is nothing to show or dispose then.
                if (order == null)
                    return;
                int id2 = await order.GetId2Async(EnSystem.Accounting);
                string typeStr = await order.GetFullNameAsync(EnSystem.Accounting);
                string message = $"{type.GetDisplay()} شماره ({id2}) {typeStr}";
                // The event carries ordersCount as the total and current as the position; it gets
                // a default token, so listeners cannot cancel the transfer through it.
                percentCompleted?.Invoke(new PercenteCompletedEventArgs(ordersCount, current, message, default(CancellationToken)));
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed; because callers do not await this method, an
                // exception left to escape would go unobserved.
                Log.Error(ex, "");
            }
            finally
            {
                // Disposal and release sit in finally, so the order is freed and the semaphore
                // returned on every path, including the cancelled and failed ones.
                order?.Dispose();
                semaphore.Release();
            }
        }

        /// <summary>
        /// Transfers one order: loads it from the version-5 context, maps it into a new accounting
        /// order, saves that order and then stamps a transfer date on the source. A missing or
        /// already stamped order yields an empty, error-free result with a null value. Otherwise
        /// the loaded order is returned in value even when saving failed, and the caller then owns
        /// it.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>> TransferSingleOrderAsync(string contextGuid,
            string contextGuidVersion5, Guid orderGuid, Document orderType)
        {
            ReturnedSaveFuncInfoWithValue<OrderBusiness> ret =
                new ReturnedSaveFuncInfoWithValue<OrderBusiness>();
            OrderBusiness order = null;
            try
            {
                // The order is loaded by orderType as well as GUID, so the same GUID under another
                // Document type is not found here.
                order = await OrderBusiness.GetAsync(contextGuidVersion5, orderGuid, orderType);
                if (order == null)
                    return ret;
                // A source order that already has a transfer date is left alone, so running a
                // category again does not save it a second time.
                if (order.TransferDate.HasValue)
                    return ret;
                // Assigned before any save work, so from here the caller owns the order and the
                // finally block does not dispose it, even if a later step throws.
                ret.value = order;

                // The existing document number is read from the source and passed to SaveAsync for
                // the accounting copy.
                int oldSanadNo = await order.GetSanadNumberAsync(default);
                // The mapper fills a new OrderBusiness bound to contextGuid from the source order;
                // the source itself is not saved.
                OrderBusiness tr = await OrderMapper.Instance.MapAsync(contextGuid, order, new OrderBusiness(contextGuid));
                // Save failures are kept as errors in ret rather than thrown, so the check below
                // sees them.
                ret.AddReturnedValue(await tr.SaveAsync(EnSystem.Accounting, oldSanadNo));
                // The transfer record is keyed by type and source GUID and takes the local clock
                // time of this step.
                OperationTransfer opTr = new OperationTransfer
                {
                    ObjectType = orderType,
                    ObjectGuid = orderGuid,
                    TransferDate = DateTime.Now
                };
                // Without a successful save the source is not stamped, so it stays in the
                // untransferred list and is picked up again on the next run.
                if (ret.HasError)
                    return ret;
                // The stamp goes to the version-5 source context, not to contextGuid, which is
                // what GetNotTransferedAsync later filters on.
                ret.AddReturnedValue(await OrderBusiness.UpdateTransferDateAsync(contextGuidVersion5, opTr));
            }
            catch (Exception ex)
            {
                // Exceptions become part of ret, so one failing order does not abort its
                // category's loop.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // The source order is disposed here unless it is returned as the value; a returned
                // order is disposed after its progress update.
                if (ret.value == null)
                    order?.Dispose();
            }

            return ret;
        }



        /// <summary>
        /// Same scheme as TransferOrderSellAsync, applied to Document.BargozidanAzForoosh with up
        /// to 10 transfers in flight. Progress, outcome messages and the completion signal go
        /// through the OrderBackSell entry. The finally block records the result in
        /// sett.OrderBackSell.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> TransferOrderBackSellAsync(string contextGuid,
            string contextGuidVersion5, TransferSqquestAggregator transferwaiter, TransferSettings sett,
            Action<PercenteCompletedEventArgs> percentCompleted, short paralellTasks = 10)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // A true flag means a previous clean run, so this category is skipped and
                // signalled as success.
                if (sett.OrderBackSell)
                {
                    transferwaiter.OrderBackSell.TaskStatus.TrySetResult(!res.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(res);
                    return res;
                }

                transferwaiter.AddAccountInformation("شروع عملیات انتقال فاکتورهای برگشت از فروش");

                List<Guid> guidList =
                    await OrderBusiness.GetNotTransferedAsync(contextGuidVersion5, Document.BargozidanAzForoosh);
                // An empty list still ends with the finally block marking the category done.
                if (!(guidList?.Any() ?? false))
                    return res;
                CancellationTokenSource invokeToken = new CancellationTokenSource();
                int current = 0;
                List<Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>>> taskList =
                    new List<Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>>>();
                foreach (Guid orderGuid in guidList)
                {
                    current++;
                    {
                        // Supersedes the previous progress update so at most the newest one still
                        // waiting on the semaphore shows its message.
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource();
                        CancellationToken invokeTkn = invokeToken.Token;
                        taskList.Add(TransferSingleOrderAsync(contextGuid, contextGuidVersion5, orderGuid,
                            Document.BargozidanAzForoosh));

                        // Bounds concurrency the same way as the sales worker: once ten transfers
                        // are in flight, each new order first waits for one to finish.
                        if (taskList.Count >= paralellTasks)
                        {
                            Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>> taskTmp = await Task.WhenAny(taskList);
                            taskList.Remove(taskTmp);
                            ReturnedSaveFuncInfoWithValue<OrderBusiness> dataBoken = await taskTmp;
                            res.AddReturnedValue(dataBoken);
                            UpdateOrderUiAsync(Document.BargozidanAzForoosh, percentCompleted, dataBoken.value, current,
                                guidList.Count, invokeTkn);
                        }
                    }
                }
                // Waits for the remaining transfers; each of them reports current equal to the
                // total count.
                while (taskList?.Any() ?? false)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource();
                    CancellationToken tkn = invokeToken.Token;
                    Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>> taskTmp = await Task.WhenAny(taskList);
                    taskList.Remove(taskTmp);
                    ReturnedSaveFuncInfoWithValue<OrderBusiness> dataBokenTmp = await taskTmp;
                    res.AddReturnedValue(dataBokenTmp);
                    UpdateOrderUiAsync(Document.BargozidanAzForoosh, percentCompleted, dataBokenTmp.value, current,
                        guidList.Count, tkn);
                }

                // Any per-order error makes the whole category report an error and stay unmarked.
                if (res.HasError)
                {
                    transferwaiter.AddOtherError("خطا در انتقال فاکتورهای برگشت از فروش " + res.ErrorMessage);
                }
                else
                {
                    transferwaiter.AddAccountSuccess(
                        $"پایان عملیات انتقال فاکتور های برگشت از فروش با انتقال {guidList?.Count ?? 0} فاکتور");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
                transferwaiter.AddAccountError("خطا در انتقال لیست فاکتورهای برگشت از فروش " + ex.Message);
            }
            finally
            {
                // Persisted by TransferAsync after this worker completes.
                sett.OrderBackSell = !res.HasError;
                transferwaiter.OrderBackSell.TaskStatus.TrySetResult(!res.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(res);
            }

            return res;
        }

        /// <summary>
        /// Same scheme as TransferOrderSellAsync for Document.KharidFactor, but the default of one
        /// transfer in flight makes it strictly sequential. Each order is saved and stamped before
        /// the next one is loaded. Results go through the OrderBuy entry and sett.OrderBuy.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> TransferOrderBuyAsync(string contextGuid,
            string contextGuidVersion5, TransferSqquestAggregator transferwaiter, TransferSettings sett,
            Action<PercenteCompletedEventArgs> percentCompleted, short paralellTasks = 1)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // A true flag skips the category and signals success at once.
                if (sett.OrderBuy)
                {
                    transferwaiter.OrderBuy.TaskStatus.TrySetResult(!res.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(res);
                    return res;
                }

                transferwaiter.AddAccountInformation("شروع عملیات انتقال فاکتورهای خرید");
                List<Guid> guidList =
                    await OrderBusiness.GetNotTransferedAsync(contextGuidVersion5, Document.KharidFactor);
                if (!(guidList?.Any() ?? false))
                    return res;
                CancellationTokenSource invokeToken = new CancellationTokenSource();
                int current = 0;
                List<Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>>> taskList =
                    new List<Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>>>();
                foreach (Guid orderGuid in guidList)
                {
                    current++;
                    {
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource();
                        CancellationToken invokeTkn = invokeToken.Token;
                        taskList.Add(TransferSingleOrderAsync(contextGuid, contextGuidVersion5, orderGuid,
                            Document.KharidFactor));

                        // With paralellTasks of 1 this is true on every iteration, so each
                        // transfer is awaited right after it starts and the drain loop below finds
                        // the list empty.
                        if (taskList.Count >= paralellTasks)
                        {
                            Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>> taskTmp = await Task.WhenAny(taskList);
                            taskList.Remove(taskTmp);
                            ReturnedSaveFuncInfoWithValue<OrderBusiness> dataBoken = await taskTmp;
                            res.AddReturnedValue(dataBoken);
                            UpdateOrderUiAsync(Document.KharidFactor, percentCompleted, dataBoken.value, current,
                                guidList.Count, invokeTkn);
                        }
                    }
                }
                // Normally has nothing left to do at the default setting; it only matters when a
                // caller passes a larger limit.
                while (taskList?.Any() ?? false)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource();
                    CancellationToken tkn = invokeToken.Token;
                    Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>> taskTmp = await Task.WhenAny(taskList);
                    taskList.Remove(taskTmp);
                    ReturnedSaveFuncInfoWithValue<OrderBusiness> dataBokenTmp = await taskTmp;
                    res.AddReturnedValue(dataBokenTmp);
                    UpdateOrderUiAsync(Document.KharidFactor, percentCompleted, dataBokenTmp.value, current,
                        guidList.Count, tkn);
                }

                // The success count is the number of listed GUIDs, as in the other workers.
                if (res.HasError)
                {
                    transferwaiter.AddOtherError("خطا در انتقال فاکتورهای خرید " + res.ErrorMessage);
                }
                else
                {
                    transferwaiter.AddAccountSuccess(
                        $"پایان عملیات انتقال فاکتور های خرید با انتقال {guidList?.Count ?? 0} فاکتور");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
                transferwaiter.AddAccountError("خطا در انتقال لیست فاکتورهای خرید " + ex.Message);
            }
            finally
            {
                // Cleared on any error so that buy orders are retried on the next run.
                sett.OrderBuy = !res.HasError;
                transferwaiter.OrderBuy.TaskStatus.TrySetResult(!res.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(res);
            }

            return res;
        }

        /// <summary>
        /// Same scheme for Document.BargashtAzKharid, sequential by default since paralellTasks is
        /// 1. Results go through the OrderBackBuy entry and sett.OrderBackBuy.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> TransferOrderBackBuyAsync(string contextGuid,
            string contextGuidVersion5, TransferSqquestAggregator transferwaiter, TransferSettings sett,
            Action<PercenteCompletedEventArgs> percentCompleted, short paralellTasks = 1)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // A true flag means a previous clean run, so the category is skipped.
                if (sett.OrderBackBuy)
                {
                    transferwaiter.OrderBackBuy.TaskStatus.TrySetResult(!res.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(res);
                    return res;
                }

                transferwaiter.AddAccountInformation("شروع عملیات انتقال فاکتورهای برگشت از خرید");
                List<Guid> guidList =
                    await OrderBusiness.GetNotTransferedAsync(contextGuidVersion5, Document.BargashtAzKharid);
                if (!(guidList?.Any() ?? false))
                    return res;
                CancellationTokenSource invokeToken = new CancellationTokenSource();
                int current = 0;
                List<Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>>> taskList =
                    new List<Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>>>();
                foreach (Guid orderGuid in guidList)
                {
                    current++;
                    {
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource();
                        CancellationToken invokeTkn = invokeToken.Token;
                        taskList.Add(TransferSingleOrderAsync(contextGuid, contextGuidVersion5, orderGuid,
                            Document.BargashtAzKharid));

                        // At the default limit this awaits every transfer right after starting it,
                        // so orders finish in list order.
                        if (taskList.Count >= paralellTasks)
                        {
                            Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>> taskTmp = await Task.WhenAny(taskList);
                            taskList.Remove(taskTmp);
                            ReturnedSaveFuncInfoWithValue<OrderBusiness> dataBoken = await taskTmp;
                            res.AddReturnedValue(dataBoken);
                            UpdateOrderUiAsync(Document.BargashtAzKharid, percentCompleted, dataBoken.value, current,
                                guidList.Count, invokeTkn);
                        }
                    }
                }
                while (taskList?.Any() ?? false)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource();
                    CancellationToken tkn = invokeToken.Token;
                    Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>> taskTmp = await Task.WhenAny(taskList);
                    taskList.Remove(taskTmp);
                    ReturnedSaveFuncInfoWithValue<OrderBusiness> dataBokenTmp = await taskTmp;
                    res.AddReturnedValue(dataBokenTmp);
                    UpdateOrderUiAsync(Document.BargashtAzKharid, percentCompleted, dataBokenTmp.value, current,
                        guidList.Count, tkn);
                }

                // Reports the merged error messages of all failed orders, or the count of listed
                // orders on success.
                if (res.HasError)
                {
                    transferwaiter.AddOtherError("خطا در انتقال فاکتورهای برگشت از خرید " + res.ErrorMessage);
                }
                else
                {
                    transferwaiter.AddAccountSuccess(
                        $"پایان عملیات انتقال فاکتور های برگشت از خرید با انتقال {guidList?.Count ?? 0} فاکتور");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
                transferwaiter.AddAccountError("خطا در انتقال لیست فاکتورهای برگشت از خرید " + ex.Message);
            }
            finally
            {
                // Only a fully clean run keeps this category from being scanned again.
                sett.OrderBackBuy = !res.HasError;
                transferwaiter.OrderBackBuy.TaskStatus.TrySetResult(!res.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(res);
            }

            return res;
        }

        /// <summary>
        /// Same scheme for Document.FaktorZayeat, sequential by default with one transfer in
        /// flight. Results go through the OrderZayeat entry and sett.OrderZayeat.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> TransferOrderZayeatAsync(string contextGuid,
            string contextGuidVersion5, TransferSqquestAggregator transferwaiter, TransferSettings sett,
            Action<PercenteCompletedEventArgs> percentCompleted, short paralellTasks = 1)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // A true flag skips the category and signals success straight away.
                if (sett.OrderZayeat)
                {
                    transferwaiter.OrderZayeat.TaskStatus.TrySetResult(!res.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(res);
                    return res;
                }

                transferwaiter.AddAccountInformation("شروع عملیات انتقال فاکتورهای ضایعات");
                List<Guid> guidList =
                    await OrderBusiness.GetNotTransferedAsync(contextGuidVersion5, Document.FaktorZayeat);
                if (!(guidList?.Any() ?? false))
                    return res;
                CancellationTokenSource invokeToken = new CancellationTokenSource();
                int current = 0;
                List<Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>>> taskList =
                    new List<Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>>>();
                foreach (Guid orderGuid in guidList)
                {
                    current++;
                    {
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource();
                        CancellationToken invokeTkn = invokeToken.Token;
                        taskList.Add(TransferSingleOrderAsync(contextGuid, contextGuidVersion5, orderGuid,
                            Document.FaktorZayeat));

                        // With the default limit of 1, each order is transferred and its progress
                        // queued before the next order starts.
                        if (taskList.Count >= paralellTasks)
                        {
                            Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>> taskTmp = await Task.WhenAny(taskList);
                            taskList.Remove(taskTmp);
                            ReturnedSaveFuncInfoWithValue<OrderBusiness> dataBoken = await taskTmp;
                            res.AddReturnedValue(dataBoken);
                            UpdateOrderUiAsync(Document.FaktorZayeat, percentCompleted, dataBoken.value, current,
                                guidList.Count, invokeTkn);
                        }
                    }
                }
                while (taskList?.Any() ?? false)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource();
                    CancellationToken tkn = invokeToken.Token;
                    Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>> taskTmp = await Task.WhenAny(taskList);
                    taskList.Remove(taskTmp);
                    ReturnedSaveFuncInfoWithValue<OrderBusiness> dataBokenTmp = await taskTmp;
                    res.AddReturnedValue(dataBokenTmp);
                    UpdateOrderUiAsync(Document.FaktorZayeat, percentCompleted, dataBokenTmp.value, current,
                        guidList.Count, tkn);
                }

                // Chooses between the error and success messages using the merged result of every
                // order.
                if (res.HasError)
                {
                    transferwaiter.AddOtherError("خطا در انتقال فاکتورهای ضایعات " + res.ErrorMessage);
                }
                else
                {
                    transferwaiter.AddAccountSuccess(
                        $"پایان عملیات انتقال فاکتور های ضایعات با انتقال {guidList?.Count ?? 0} فاکتور");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
                transferwaiter.AddAccountError("خطا در انتقال لیست فاکتورهای ضایعات " + ex.Message);
            }
            finally
            {
                // Cleared on any error so this category is retried next time.
                sett.OrderZayeat = !res.HasError;
                transferwaiter.OrderZayeat.TaskStatus.TrySetResult(!res.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(res);
            }

            return res;
        }

        /// <summary>
        /// Same scheme for Document.PishFactor with up to 10 transfers in flight, as for sales.
        /// Results go through the PishFactor entry and sett.PishFactor.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> TransferPishFactorAsync(string contextGuid,
            string contextGuidVersion5, TransferSqquestAggregator transferwaiter, TransferSettings sett,
            Action<PercenteCompletedEventArgs> percentCompleted, short paralellTasks = 10)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // A true flag means a previous clean run, so nothing is fetched.
                if (sett.PishFactor)
                {
                    transferwaiter.PishFactor.TaskStatus.TrySetResult(!res.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(res);
                    return res;
                }

                transferwaiter.AddAccountInformation("شروع عملیات انتقال پیش فاکتورها");
                List<Guid> guidList =
                    await OrderBusiness.GetNotTransferedAsync(contextGuidVersion5, Document.PishFactor);
                if (!(guidList?.Any() ?? false))
                    return res;
                CancellationTokenSource invokeToken = new CancellationTokenSource();
                int current = 0;
                List<Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>>> taskList =
                    new List<Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>>>();
                foreach (Guid orderGuid in guidList)
                {
                    current++;
                    {
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource();
                        CancellationToken invokeTkn = invokeToken.Token;
                        taskList.Add(TransferSingleOrderAsync(contextGuid, contextGuidVersion5, orderGuid,
                            Document.PishFactor));

                        // Once ten transfers are running, each further order first waits for any
                        // one of them to complete.
                        if (taskList.Count >= paralellTasks)
                        {
                            Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>> taskTmp = await Task.WhenAny(taskList);
                            taskList.Remove(taskTmp);
                            ReturnedSaveFuncInfoWithValue<OrderBusiness> dataBoken = await taskTmp;
                            res.AddReturnedValue(dataBoken);
                            UpdateOrderUiAsync(Document.PishFactor, percentCompleted, dataBoken.value, current,
                                guidList.Count, invokeTkn);
                        }
                    }
                }
                // Drains the remaining transfers, each reporting the full count as its position.
                while (taskList?.Any() ?? false)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource();
                    CancellationToken tkn = invokeToken.Token;
                    Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>> taskTmp = await Task.WhenAny(taskList);
                    taskList.Remove(taskTmp);
                    ReturnedSaveFuncInfoWithValue<OrderBusiness> dataBokenTmp = await taskTmp;
                    res.AddReturnedValue(dataBokenTmp);
                    UpdateOrderUiAsync(Document.PishFactor, percentCompleted, dataBokenTmp.value, current,
                        guidList.Count, tkn);
                }

                if (res.HasError)
                {
                    transferwaiter.AddOtherError("خطا در انتقال پیش فاکتورها " + res.ErrorMessage);
                }
                else
                {
                    transferwaiter.AddAccountSuccess(
                        $"پایان عملیات انتقال پیش فاکتورها با انتقال {guidList?.Count ?? 0} فاکتور");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
                transferwaiter.AddAccountError("خطا در انتقال لیست پیش فاکتورها " + ex.Message);
            }
            finally
            {
                // Set on every path, including the early returns, so a run that found nothing to
                // transfer also marks the category done.
                sett.PishFactor = !res.HasError;
                transferwaiter.PishFactor.TaskStatus.TrySetResult(!res.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(res);
            }

            return res;
        }
    }
}
