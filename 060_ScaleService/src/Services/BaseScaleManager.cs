/*
 * Keeps one scale device in step with the database. Start loads the scale's settings, may first
 * drain receipts the device still holds, then launches three background tasks. One task sends the
 * read-weight mode once. The other two loop: one writes queued PLU memories every 10 seconds, the
 * other reads queued sale receipts every 60 seconds, and each can be woken early through a
 * TaskCompletionSource. Queue rows are deleted only after the device call succeeds, so failed work
 * is retried on a later pass, and write outcomes are pushed to every SignalR client.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;
using PacketParser.Scale.Provider;
using PacketParser.Scale.Services;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static PacketParser.Scale.Entities.Interfaces.IScaleMessage_ReadSale;

namespace ScaleService.Services
{

    /// <summary>
    /// Derived managers only choose the command provider; every device call in this class goes
    /// through provider.
    /// </summary>
    public abstract class BaseScaleManager : IScaleManager
    {

        protected readonly MicroScaleInfo scaleInfo;
        protected readonly IHubContext<Hubs.ScaleHub, Hubs.IScaleNotificationClient> hubContext;
        protected readonly ILogger logger;
        protected readonly string connectionString;
        protected readonly IScaleCommandProvider provider;
        /// <summary>
        /// Force2ReadReceipt completes this to cut the receipt loop's wait short; the loop assigns
        /// a new instance after each wake, which is why the field is not readonly.
        /// </summary>
        protected TaskCompletionSource<bool> forceReadReceipt = new();
        protected TaskCompletionSource<bool> forceWriteMemories = new();



        public BaseScaleManager(
            MicroScaleInfo scaleInfo,
            IHubContext<Hubs.ScaleHub, Hubs.IScaleNotificationClient> hubContext,
            IScaleCommandProvider scaleCommandProvider,
            ILogger logger,
            ConnectionStringOptions conProvider)
        {
            this.scaleInfo = scaleInfo;
            this.hubContext = hubContext;
            this.provider = scaleCommandProvider;
            this.logger = logger;
            // Only the Default connection string is kept, and every database call below uses it.
            this.connectionString = conProvider.Default;
        }


        /// <summary>
        /// Start returns once the three tasks are scheduled and does not await them, so each task
        /// handles its own errors and only the token stops the loops.
        /// </summary>
        public async Task Start(CancellationToken token)
        {
            try
            {
                var scaleResult = ScaleDal_CSharp.Classes.ClsScaleInfo.LoadData(scaleInfo.Id, connectionString);
                // A null result, an error flag or a missing value logs and returns before any task
                // starts, so the scale is never polled.
                if (scaleResult == null || scaleResult.HasError || scaleResult.value == null)
                {
                    logger.Error("Could not load scale info for {@microInfo}", scaleInfo);
                    return;
                }

                var scale = scaleResult.value;

                // With SellJamandeh set, the drain is awaited first, so the loops start only after
                // it ends.
                if (scale.SellJamandeh)
                {
                    await ReadUnfetched(token);
                }

                var t1 = Task.Run(() => ReadReceiptsLooperAsync(scale, token));
                var t2 = Task.Run(() => WriteMemoriesLooperAsync(scale, token));
                var t3 = Task.Run(() => SetReadWeightStatusAsync(scale, token));

            }
            catch (Exception e)
            {
                logger.Error(e, "");
            }
        }

        /// <summary>
        /// Runs once: after a one-second pause it sends ReadWeightType for ScaleId, and failures go
        /// only to WebErrorLog. The delay ignores the token.
        /// </summary>
        private async Task SetReadWeightStatusAsync(IScaleInfo scale, CancellationToken token)
        {
            try
            {
                await Task.Delay(1000);
                await provider.ChangeReadWeightStatusAsync(
                    (int)scale.ScaleId,
                    scale.ReadWeightType,
                    token);
            }
            catch (Exception e1)
            {
                WebErrorLog.Instance.StartLog(e1);
            }
        }

        /// <summary>
        /// Calls ReadLastUnfetchedReciept by ScaleNumber until it returns null or throws, pausing
        /// one second after each call; two held receipts take three calls and about three seconds.
        /// </summary>
        private async Task ReadUnfetched(CancellationToken token)
        {
            try
            {
                var hasNext = true;
                while (hasNext)
                {
                    // Reset before each call so that a swallowed exception ends the loop just as a
                    // null receipt does.
                    hasNext = false;
                    try
                    {
                        var receipt = await provider.ReadLastUnfetchedReciept(
                        scaleInfo.ScaleNumber,
                        token);

                        if (receipt != null)
                        {
                            hasNext = true;
                        }
                    }
                    catch
                    { }

                    await Task.Delay(1000);
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "Error while fetching unfetched receipts from scale ({scaleNumber}, {ip})", scaleInfo.ScaleNumber, scaleInfo.Ip);
            }
        }

        private async Task WriteMemoriesLooperAsync(IScaleInfo scale, CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    // The delay is not tied to the token, so cancellation is seen only after the
                    // wait ends, up to 10 seconds later.
                    await Task.WhenAny(Task.Delay(10000), forceWriteMemories.Task);
                    // A completed task stays completed, so without a fresh source every later
                    // WhenAny would return at once and the loop would write without pause.
                    forceWriteMemories = new TaskCompletionSource<bool>();

                    if (token.IsCancellationRequested)
                    {
                        break;
                    }

                    await this.WriteMemoriesAsync(scale, token);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation ends the loop; any other exception is logged and the loop goes
                    // on to the next wait.
                    break;
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                }
            }
        }

        private async Task WriteMemoriesAsync(IScaleInfo scale, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                var svalue = await ScaleDal_CSharp.Classes.ClsScaleMessage_WriteMem.GetAllAsync(
                    scale.Id,
                    100,
                    true,
                    connectionString,
                    token);
                // An error result throws here and is logged by the outer catch, leaving the queue
                // untouched.
                svalue.throwExceptionIfError();
                if (svalue.value == null || !svalue.value.Any())
                {
                    return;
                }

                // The lists grow together: index i of pluList2 holds the memory number for the PLU
                // at index i of pluList.
                var pluList = new List<PluWritableMemory>();
                var pluList2 = new List<UInt32>();
                var items = svalue.value.ToList();
                foreach (var item in items)
                {
                    if (item != null)
                    {
                        try
                        {
                            // Rows outside 1 to 6000 are deleted and skipped, so they never reach
                            // the device; MemNo 0 or 6001 is dropped, 6000 is kept.
                            if (item.MemNo <= 0 || item.MemNo > 6000)
                            {
                                ScaleDal_CSharp.Classes.ClsScaleMessage_WriteMem.Delete(item.Id, true, connectionString);
                                continue;
                            }

                            var plu = ToPluWritableMemory(item);
                            pluList.Add(plu);
                            pluList2.Add((UInt32)item.MemNo);
                        }
                        catch (Exception e)
                        {
                            // One conversion failure ends the whole pass with nothing sent or
                            // deleted, so all rows are fetched again next time.
                            logger.Error(e, "Could convert {} to {}", "ClsScaleMessage_WriteMem", "PluWritableMemory");
                            return;
                        }
                    }
                }

                try
                {
                    var result = await provider.WritePluMemoryBatchAsync((int)scale.ScaleId, pluList2, pluList, token);

                    if (result.HasError)
                    {
                        // On an error result no row is deleted, so the same rows are retried on
                        // the next pass.
                        await hubContext.Clients.All.WriteMemoryError(items, new Exception(result.ErrorMessage));
                    }
                    else
                    {
                        foreach (var item in items)
                        {
                            var dresult = ScaleDal_CSharp.Classes.ClsScaleMessage_WriteMem.Delete(item.Id, true, connectionString);
                        }

                        await hubContext.Clients.All.WriteMemorySuccess(items);
                    }
                }
                catch (Exception e)
                {
                    logger.Error(e, "");
                    WebErrorLog.Instance.StartLog(e);
                    // An exception from the batch call goes to both logs and to clients, and again
                    // no row is deleted.
                    await hubContext.Clients.All.WriteMemoryError(items, e);
                }
            }
            catch (Exception e1)
            {
                logger.Error(e1, "Exception in FRMMain.WriteMemCommand Function  خطا در نوشتن  یک دستور سیستم در حافظه ترازو");
                res.AddReturnedValue(e1);
            }
        }


        // جدول فاکتور هایی که باید از ترازو خوانده شوند
        private async Task ReadReceiptsLooperAsync(IScaleInfo scale, CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    // Same pattern as the write loop but with a 60-second wait; the source is
                    // replaced after each wake for the same reason.
                    await Task.WhenAny(Task.Delay(60000), forceReadReceipt.Task);
                    forceReadReceipt = new TaskCompletionSource<bool>();

                    if (token.IsCancellationRequested)
                    {
                        break;
                    }

                    await this.ReadReceiptsAsync(scale, token);
                }
                catch (OperationCanceledException)
                {
                    break;
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                }
            }
        }

        /// <summary>
        /// Virtual so a derived manager can change how receipts are read; the managers shown here
        /// use this version.
        /// </summary>
        protected virtual async Task ReadReceiptsAsync(IScaleInfo scale, CancellationToken token)
        {
            try
            {
                var res = new ReturnedSaveFuncInfo();
                // The query takes only the connection string; each returned row gives the memory
                // id and count for one read.
                var svalue = ScaleDal_CSharp.Classes.ClsScaleMessage_ReadSale.GetAll(connectionString);
                // A null result, an empty list or a null provider makes the pass do nothing.
                if (svalue != null && svalue.value != null && svalue.value.Any() && provider != null)
                {
                    foreach (var item in svalue.value)
                    {
                        // Cancellation is checked between rows, so a read already started is left
                        // to the provider and its token.
                        if (token.IsCancellationRequested)
                        {
                            break;
                        }

                        try
                        {
                            _ = await provider.ReadReceiptBatch(
                                (int)scale.ScaleId,
                                item.MemId,
                                (int)item.Count,
                                token);

                            // A row is deleted only after ReadReceiptBatch returns without
                            // throwing, and its result is discarded; a failing row stays queued
                            // while the loop moves on.
                            ScaleDal_CSharp.Classes.ClsScaleMessage_ReadSale.Delete(item.Id, connectionString);
                        }
                        catch (Exception e)
                        {
                            logger.Error(e, "خطا در خواندن یک فاکتور ترازو");
                            res.AddReturnedValue(e);
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                logger.Error(e1, "Exception In FrmMain.WriteToHardTimer_Tick Function خطا در نوشتن یک دستور سیستم در حافظه ترازو");
            }

        }

        /// <summary>
        /// Maps one queued row to the device's PLU format with the same memory range as
        /// WriteMemoriesAsync; the caller treats any exception as a conversion failure.
        /// </summary>
        private PluWritableMemory ToPluWritableMemory(IScaleMessage_WriteMem mem)
        {
            if (mem == null)
            {
                throw new ArgumentNullException(nameof(mem));
            }

            if (mem.MemNo is < 1 or > 6000)
            {
                throw new InvalidOperationException($"Plu memory number must be between {1} and {6000}");
            }

            var res = new PluWritableMemory();
            // A barcode that fails the EAN-13 check is replaced by thirteen zeros.
            res.Barcode = mem.Barcode != null && PacketParser.Text.IsValidEAN13Barcode(mem.Barcode) ?
                mem.Barcode :
                "0000000000000";

            // Non-digits are stripped from Code before FixLength(5); a null Code or null result
            // gives an empty string, while a null Name stays null.
            res.ProductCode = (mem.Code == null ? null : PacketParser.Text.RemoveNoNumbers(mem.Code)?.FixLength(5)) ?? "";
            res.Name = mem.Name?.FixLength(20);
            // A price above 999999999 sets the source row's UnitPrice to 0 and leaves res.Price
            // unassigned; otherwise the decimal is truncated, so 1234.75 becomes 1234.
            if (mem.UnitPrice > 999999999m)
            {
                mem.UnitPrice = 0m;
            }
            else
            {
                res.Price = (int)mem.UnitPrice;
            }


            res.Type = mem.Vazni ? 
                PluWritableMemory.EntityType.WEIGHTENED : 
                PluWritableMemory.EntityType.BY_QUANTITY;

            return res;
        }

        public void Force2ReadReceipt()
        {
            // TrySetResult does nothing on a completed source, so several calls before the loop
            // wakes lead to one early pass.
            forceReadReceipt.TrySetResult(true);
        }

        public void Force2WriteMemories()
        {
            forceWriteMemories.TrySetResult(true);
        }
    }

}
