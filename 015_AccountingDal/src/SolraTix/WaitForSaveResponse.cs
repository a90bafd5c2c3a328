/*
 * Waits for save acknowledgements, one wait per entity kind, each for the partition given to the
 * constructor. Each Wait method subscribes a private handler to the matching OnSaveResponse event
 * on the supplied WebContextHolder and puts a fresh TaskCompletionSource in that kind's field. It
 * then races that task against a Task.Delay of TimeOut milliseconds. The handler completes the
 * field's task when the first save response carries this instance's PartitionId, so the wait
 * returns true; if the delay finishes first it returns false. A finally block always removes the
 * subscription, and exceptions are logged and turned into false.
 */
using ClientHub;
using PacketParser.Entities;
using PacketParser.Entities.CompositeKeys;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace SolraTix
{
    /// <summary>
    /// Holds one partition id, one timeout and one completion source per entity kind, so one
    /// instance can wait on several kinds, one after another or side by side, as long as each kind
    /// has only one wait running at a time.
    /// </summary>
    public class WaitForSaveResponse
    {
        /// <summary>
        /// Compared with SaveResponses[0].PartitionId in every handler. A response for any other
        /// partition is ignored and leaves the wait running.
        /// </summary>
        private short PartitionId { get; set; }
        /// <summary>
        /// Passed to Task.Delay as milliseconds. 0 gives a delay that has already finished, so a
        /// wait returns true only if its completion task is already done; -1 waits forever. Any
        /// other negative value makes Task.Delay throw, which the catch turns into false.
        /// </summary>
        private int TimeOut { get; set; }
        /// <summary>
        /// Only the HesabTree and LastPrice waits pass this token to Task.Delay; the other waits
        /// ignore it.
        /// </summary>
        private CancellationToken Token { get; set; }
        /// <summary>
        /// Each of these fields is replaced at the start of its Wait method and completed by its
        /// handler. The initial instances only exist so that no handler finds a null field.
        /// </summary>
        private TaskCompletionSource<bool> TaskCustomerCompletion = new TaskCompletionSource<bool>();
        private TaskCompletionSource<bool> TaskProductsCompletion = new TaskCompletionSource<bool>();
        private TaskCompletionSource<bool> TaskHesabtreeCompletion = new TaskCompletionSource<bool>();
        private TaskCompletionSource<bool> TaskAghsatAshkhashCompletion = new TaskCompletionSource<bool>();
        private TaskCompletionSource<bool> TaskAghsatShakhsiCompletion = new TaskCompletionSource<bool>();
        private TaskCompletionSource<bool> TaskViewCheckShCompletion = new TaskCompletionSource<bool>();
        private TaskCompletionSource<bool> TaskViewCheckMCompletion = new TaskCompletionSource<bool>();
        private TaskCompletionSource<bool> TaskLastPriceCompletion = new TaskCompletionSource<bool>();
        private TaskCompletionSource<bool> TaskCusGroupCompletion = new TaskCompletionSource<bool>();
        private TaskCompletionSource<bool> TaskCusTitleCompletion = new TaskCompletionSource<bool>();
        private TaskCompletionSource<bool> TaskDepotCompletion = new TaskCompletionSource<bool>();
        private TaskCompletionSource<bool> TaskPrdGroupCompletion = new TaskCompletionSource<bool>();
        private TaskCompletionSource<bool> TaskPrdVahedCompletion = new TaskCompletionSource<bool>();
        private TaskCompletionSource<bool> TaskVisitCompletion = new TaskCompletionSource<bool>();
        private TaskCompletionSource<bool> TaskTafsilLevelCompletion = new TaskCompletionSource<bool>();
        /// <summary>
        /// Only stores the partition, timeout and token. The buffer argument is not kept, and the
        /// try/catch just logs anything thrown during assignment.
        /// </summary>
        public WaitForSaveResponse(short partitionId, int timeOut, ClientHub.Buffer buffer, CancellationToken token)
        {
            try
            {
                PartitionId = partitionId;
                TimeOut = timeOut;
                Token = token;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Returns true if a customer save response for PartitionId arrives within TimeOut
        /// milliseconds, and false on timeout or on any error other than cancellation.
        /// </summary>
        public async Task<bool> WaitForCustomerSyncDonePacket(WebContextHolder context)
        {
            using (var monitor = new JaegerMonitor("WaitForCustomerSyncDonePacket"))
            {
                try
                {
                    // The handler is attached before the wait starts. The finally block detaches
                    // it on every exit path, so later events no longer reach this instance.
                    context.WebCus.OnSaveResponse += CustomerInstance_OnSaveResponse;
                    // A new source is needed for each call, because one that has already completed
                    // would make WhenAny return at once and report success from an earlier
                    // response.
                    TaskCustomerCompletion = new TaskCompletionSource<bool>();
                    // WhenAny never throws for its inputs; it returns whichever task finished
                    // first. Comparing the result with the completion task tells a response apart
                    // from a timeout. Example: with TimeOut 5000, a matching response after 1200
                    // ms returns true, and none within 5000 ms returns false.
                    if (await Task.WhenAny(TaskCustomerCompletion.Task, Task.Delay(TimeOut)) == TaskCustomerCompletion.Task)
                        return true;
                    else
                        return false;
                }
                catch (OperationCanceledException)
                {
                    // Unlike the other waits, this one lets cancellation exceptions reach the
                    // caller instead of logging them and returning false.
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return false;
                }
                finally
                {
                    // Detaching here means that a response arriving after a timeout no longer
                    // reaches this instance.
                    context.WebCus.OnSaveResponse -= CustomerInstance_OnSaveResponse;
                }
            }
        }
        /// <summary>
        /// Same pattern as the customer wait, applied to WebProduct with TaskProductsCompletion.
        /// Every exception, cancellation included, is logged and returns false.
        /// </summary>
        public async Task<bool> WaitForProductsSyncDonePacket(WebContextHolder context)
        {
            using (var monitor = new JaegerMonitor("WaitForProductsSyncDonePacket"))
            {
                try
                {
                    context.WebProduct.OnSaveResponse += ProductInstance_OnSaveResponse;
                    TaskProductsCompletion = new TaskCompletionSource<bool>();
                    if (await Task.WhenAny(TaskProductsCompletion.Task, Task.Delay(TimeOut)) == TaskProductsCompletion.Task)
                        return true;
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return false;
                }
                finally
                {
                    context.WebProduct.OnSaveResponse -= ProductInstance_OnSaveResponse;
                }
            }
        }
        /// <summary>
        /// Same pattern for WebHesabTree, except that the delay also watches Token.
        /// </summary>
        public async Task<bool> WaitForHesasbTreeSyncDonePacket(WebContextHolder context)
        {
            using (var monitor = new JaegerMonitor("WaitForHesasbTreeSyncDonePacket"))
            {
                try
                {
                    context.WebHesabTree.OnSaveResponse += HesabTreeInstance_OnSaveResponse;
                    TaskHesabtreeCompletion = new TaskCompletionSource<bool>();
                    // If Token is cancelled, the delay task ends as cancelled and WhenAny returns
                    // it without throwing, so the method returns false just as on a timeout.
                    if (await Task.WhenAny(TaskHesabtreeCompletion.Task, Task.Delay(TimeOut, Token)) == TaskHesabtreeCompletion.Task)
                        return true;
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return false;
                }
                finally
                {
                    context.WebHesabTree.OnSaveResponse -= HesabTreeInstance_OnSaveResponse;
                }
            }
        }
        /// <summary>
        /// Same pattern for WebAghsatAshkhas, using the TaskAghsatAshkhashCompletion field, which
        /// AghsatAshkhasInstance_OnSaveResponse completes.
        /// </summary>
        public async Task<bool> WaitForAghsatAshkhasSyncDonePacket(WebContextHolder context)
        {
            using (var monitor = new JaegerMonitor("WaitForAghsatAshkhasSyncDonePacket"))
            {
                try
                {
                    context.WebAghsatAshkhas.OnSaveResponse += AghsatAshkhasInstance_OnSaveResponse;
                    TaskAghsatAshkhashCompletion = new TaskCompletionSource<bool>();
                    if (await Task.WhenAny(TaskAghsatAshkhashCompletion.Task, Task.Delay(TimeOut)) == TaskAghsatAshkhashCompletion.Task)
                        return true;
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return false;
                }
                finally
                {
                    context.WebAghsatAshkhas.OnSaveResponse -= AghsatAshkhasInstance_OnSaveResponse;
                }
            }
        }
        /// <summary>
        /// Same pattern for WebCusGroup. The result depends only on whether
        /// CustomerGroupInstance_OnSaveResponse sees a matching partition before the delay ends.
        /// </summary>
        public async Task<bool> WaitForCustomerGroupSyncDonePacket(WebContextHolder context)
        {
            using (var monitor = new JaegerMonitor("WaitForCustomerGroupSyncDonePacket"))
            {
                try
                {
                    context.WebCusGroup.OnSaveResponse += CustomerGroupInstance_OnSaveResponse;
                    TaskCusGroupCompletion = new TaskCompletionSource<bool>();
                    if (await Task.WhenAny(TaskCusGroupCompletion.Task, Task.Delay(TimeOut)) == TaskCusGroupCompletion.Task)
                        return true;
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return false;
                }
                finally
                {
                    context.WebCusGroup.OnSaveResponse -= CustomerGroupInstance_OnSaveResponse;
                }
            }
        }
        /// <summary>
        /// Same pattern for WebCusTitle with TaskCusTitleCompletion. Starting this wait while
        /// another WaitForCustomerTitleSyncDonePacket is running on the same instance replaces the
        /// field the earlier call is awaiting.
        /// </summary>
        public async Task<bool> WaitForCustomerTitleSyncDonePacket(WebContextHolder context)
        {
            using (var monitor = new JaegerMonitor("WaitForCustomerTitleSyncDonePacket"))
            {
                try
                {
                    context.WebCusTitle.OnSaveResponse += CustomerTitleInstance_OnSaveResponse;
                    TaskCusTitleCompletion = new TaskCompletionSource<bool>();
                    if (await Task.WhenAny(TaskCusTitleCompletion.Task, Task.Delay(TimeOut)) == TaskCusTitleCompletion.Task)
                        return true;
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return false;
                }
                finally
                {
                    context.WebCusTitle.OnSaveResponse -= CustomerTitleInstance_OnSaveResponse;
                }
            }
        }
        /// <summary>
        /// Same pattern for WebDepot. The subscription and the field are both specific to depots,
        /// so this wait can run alongside the waits for other kinds.
        /// </summary>
        public async Task<bool> WaitForDepotSyncDonePacket(WebContextHolder context)
        {
            using (var monitor = new JaegerMonitor("WaitForDepotSyncDonePacket"))
            {
                try
                {
                    context.WebDepot.OnSaveResponse += DepotInstance_OnSaveResponse;
                    TaskDepotCompletion = new TaskCompletionSource<bool>();
                    if (await Task.WhenAny(TaskDepotCompletion.Task, Task.Delay(TimeOut)) == TaskDepotCompletion.Task)
                        return true;
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return false;
                }
                finally
                {
                    context.WebDepot.OnSaveResponse -= DepotInstance_OnSaveResponse;
                }
            }
        }
        /// <summary>
        /// Same pattern for WebPrdGroup, completed by PrdGroupInstance_OnSaveResponse.
        /// </summary>
        public async Task<bool> WaitForPrdGroupSyncDonePacket(WebContextHolder context)
        {
            using (var monitor = new JaegerMonitor("WaitForPrdGroupSyncDonePacket"))
            {
                try
                {
                    context.WebPrdGroup.OnSaveResponse += PrdGroupInstance_OnSaveResponse;
                    TaskPrdGroupCompletion = new TaskCompletionSource<bool>();
                    if (await Task.WhenAny(TaskPrdGroupCompletion.Task, Task.Delay(TimeOut)) == TaskPrdGroupCompletion.Task)
                        return true;
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return false;
                }
                finally
                {
                    context.WebPrdGroup.OnSaveResponse -= PrdGroupInstance_OnSaveResponse;
                }
            }
        }
        /// <summary>
        /// Same pattern for WebPrdVahed, completed by PrdVahedInstance_OnSaveResponse.
        /// </summary>
        public async Task<bool> WaitForPrdVahedSyncDonePacket(WebContextHolder context)
        {
            using (var monitor = new JaegerMonitor("WaitForPrdVahedSyncDonePacket"))
            {
                try
                {
                    context.WebPrdVahed.OnSaveResponse += PrdVahedInstance_OnSaveResponse;
                    TaskPrdVahedCompletion = new TaskCompletionSource<bool>();
                    if (await Task.WhenAny(TaskPrdVahedCompletion.Task, Task.Delay(TimeOut)) == TaskPrdVahedCompletion.Task)
                        return true;
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return false;
                }
                finally
                {
                    context.WebPrdVahed.OnSaveResponse -= PrdVahedInstance_OnSaveResponse;
                }
            }
        }

        /// <summary>
        /// Same pattern for WebVisit. A timeout returns false and leaves TaskVisitCompletion
        /// uncompleted until the next call replaces it.
        /// </summary>
        public async Task<bool> WaitForVisitSyncDonePacket(WebContextHolder context)
        {
            using (var monitor = new JaegerMonitor("WaitForVisitSyncDonePacket"))
            {
                try
                {
                    context.WebVisit.OnSaveResponse += VisitInstance_OnSaveResponse;
                    TaskVisitCompletion = new TaskCompletionSource<bool>();
                    if (await Task.WhenAny(TaskVisitCompletion.Task, Task.Delay(TimeOut)) == TaskVisitCompletion.Task)
                        return true;
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return false;
                }
                finally
                {
                    context.WebVisit.OnSaveResponse -= VisitInstance_OnSaveResponse;
                }
            }
        }
        /// <summary>
        /// Subscribes to WebTafsilGroup and waits on TaskTafsilLevelCompletion, which
        /// TafsilLevelInstance_OnSaveResponse completes.
        /// </summary>
        public async Task<bool> WaitForTafsilLevelSyncDonePacket(WebContextHolder context)
        {
            using (var monitor = new JaegerMonitor("WaitForTafsilLevelSyncDonePacket"))
            {
                try
                {
                    context.WebTafsilGroup.OnSaveResponse += TafsilLevelInstance_OnSaveResponse;
                    TaskTafsilLevelCompletion = new TaskCompletionSource<bool>();
                    if (await Task.WhenAny(TaskTafsilLevelCompletion.Task, Task.Delay(TimeOut)) == TaskTafsilLevelCompletion.Task)
                        return true;
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return false;
                }
                finally
                {
                    context.WebTafsilGroup.OnSaveResponse -= TafsilLevelInstance_OnSaveResponse;
                }
            }
        }
        /// <summary>
        /// Same pattern for WebAghsatShakhsi, completed by AghsatShakhsiInstance_OnSaveResponse.
        /// </summary>
        public async Task<bool> WaitForAghsatShakhsiSyncDonePacket(WebContextHolder context)
        {
            using (var monitor = new JaegerMonitor("WaitForAghsatShakhsiSyncDonePacket"))
            {
                try
                {
                    context.WebAghsatShakhsi.OnSaveResponse += AghsatShakhsiInstance_OnSaveResponse;
                    TaskAghsatShakhsiCompletion = new TaskCompletionSource<bool>();
                    if (await Task.WhenAny(TaskAghsatShakhsiCompletion.Task, Task.Delay(TimeOut)) == TaskAghsatShakhsiCompletion.Task)
                        return true;
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return false;
                }
                finally
                {
                    context.WebAghsatShakhsi.OnSaveResponse -= AghsatShakhsiInstance_OnSaveResponse;
                }
            }
        }

        /// <summary>
        /// Same pattern for WebViewCheckSh, completed by ViewCheckShInstance_OnSaveResponse, which
        /// is declared just below.
        /// </summary>
        public async Task<bool> WaitForViewCheckShSyncDonePacket(WebContextHolder context)
        {
            using (var monitor = new JaegerMonitor("WaitForViewCheckShSyncDonePacket"))
            {
                try
                {
                    context.WebViewCheckSh.OnSaveResponse += ViewCheckShInstance_OnSaveResponse;
                    TaskViewCheckShCompletion = new TaskCompletionSource<bool>();
                    if (await Task.WhenAny(TaskViewCheckShCompletion.Task, Task.Delay(TimeOut)) == TaskViewCheckShCompletion.Task)
                        return true;
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return false;
                }
                finally
                {
                    context.WebViewCheckSh.OnSaveResponse -= ViewCheckShInstance_OnSaveResponse;
                }
            }
        }

        /// <summary>
        /// Marked async but contains no await, so it runs to the end synchronously and the returned
        /// task is already complete.
        /// </summary>
        private async Task ViewCheckShInstance_OnSaveResponse(object arg1, SaveResponseEventArgs arg2)
        {
            try
            {
                // Only the first response is checked. Example: with PartitionId 4, responses for
                // partitions 4 then 9 complete the wait, but 9 then 4 do not. Any exception while
                // reading the first response is logged and the wait is left to time out.
                if (arg2.SaveResponses[0].PartitionId == PartitionId)
                    TaskViewCheckShCompletion?.TrySetResult(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Same pattern for WebViewCheckM, with the delay not tied to Token.
        /// </summary>
        public async Task<bool> WaitForViewCheckMSyncDonePacket(WebContextHolder context)
        {
            using (var monitor = new JaegerMonitor("WaitForViewCheckMSyncDonePacket"))
            {
                try
                {
                    context.WebViewCheckM.OnSaveResponse += ViewCheckMInstance_OnSaveResponse;
                    TaskViewCheckMCompletion = new TaskCompletionSource<bool>();
                    if (await Task.WhenAny(TaskViewCheckMCompletion.Task, Task.Delay(TimeOut)) == TaskViewCheckMCompletion.Task)
                        return true;
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return false;
                }
                finally
                {
                    context.WebViewCheckM.OnSaveResponse -= ViewCheckMInstance_OnSaveResponse;
                }
            }
        }
        /// <summary>
        /// TrySetResult returns false instead of throwing when the task is already complete, so
        /// further matching responses during one wait change nothing.
        /// </summary>
        private async Task ViewCheckMInstance_OnSaveResponse(object arg1, SaveResponseEventArgs arg2)
        {
            try
            {
                if (arg2.SaveResponses[0].PartitionId == PartitionId)
                    TaskViewCheckMCompletion?.TrySetResult(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Waits for a LastPrice save response for PartitionId, with a delay that also ends if
        /// Token is cancelled; cancellation returns false.
        /// </summary>
        public async Task<bool> WaitForLastPriceSyncDonePacket(WebContextHolder context)
        {
            using (var monitor = new JaegerMonitor("WaitForLastPriceSyncDonePacket"))
            {
                try
                {
                    context.WebLastPrice.OnSaveResponse += WebLastPrice_OnSaveResponse;
                    context.WebLastPrice.OnSaveResponse += WebLastPrice_OnSaveResponse;
                    TaskLastPriceCompletion = new TaskCompletionSource<bool>();
                    // A cancelled Token ends the delay early, and WhenAny returns that cancelled
                    // task, so the result is false.
                    if (await Task.WhenAny(TaskLastPriceCompletion.Task, Task.Delay(TimeOut, Token)) == TaskLastPriceCompletion.Task)
                        return true;
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return false;
                }
                finally
                {
                    context.WebLastPrice.OnSaveResponse -= WebLastPrice_OnSaveResponse;
                    context.WebLastPrice.OnSaveResponse -= WebLastPrice_OnSaveResponse;
                }
            }
        }
        /// <summary>
        /// Takes the generic SaveResponseEventArgs keyed by LastPriceCompositeKey, which matches
        /// WebLastPrice's event, but applies the same first-response partition check as the other
        /// handlers.
        /// </summary>
        private async Task WebLastPrice_OnSaveResponse(object sender, SaveResponseEventArgs<LastPriceCompositeKey> e)
        {
            try
            {
                if (e.SaveResponses[0].PartitionId == PartitionId)
                    TaskLastPriceCompletion?.TrySetResult(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Completes TaskAghsatShakhsiCompletion. Since the field is read when the event fires, the
        /// handler completes whichever source the latest wait created.
        /// </summary>
        private async Task AghsatShakhsiInstance_OnSaveResponse(object arg1, SaveResponseEventArgs arg2)
        {
            try
            {
                if (arg2.SaveResponses[0].PartitionId == PartitionId)
                    TaskAghsatShakhsiCompletion?.TrySetResult(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Non-async form of the same check. It returns Task.CompletedTask, so the event publisher
        /// gets a finished task even after an exception has been logged.
        /// </summary>
        private Task AghsatAshkhasInstance_OnSaveResponse(object arg1, SaveResponseEventArgs arg2)
        {
            try
            {
                if (arg2.SaveResponses[0].PartitionId == PartitionId)
                    TaskAghsatAshkhashCompletion?.TrySetResult(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            // Returned on both the success path and the logged-error path.
            return Task.CompletedTask;
        }
        /// <summary>
        /// Completes TaskCusGroupCompletion for a matching first response; a non-matching partition
        /// leaves the customer group wait running until its delay ends.
        /// </summary>
        private Task CustomerGroupInstance_OnSaveResponse(object arg1, SaveResponseEventArgs arg2)
        {
            try
            {
                if (arg2.SaveResponses[0].PartitionId == PartitionId)
                    TaskCusGroupCompletion?.TrySetResult(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Completes TaskCusTitleCompletion under the same first-response partition rule.
        /// </summary>
        private Task CustomerTitleInstance_OnSaveResponse(object arg1, SaveResponseEventArgs arg2)
        {
            try
            {
                if (arg2.SaveResponses[0].PartitionId == PartitionId)
                    TaskCusTitleCompletion?.TrySetResult(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Completes TaskDepotCompletion when the first response's PartitionId equals this
        /// instance's PartitionId.
        /// </summary>
        private Task DepotInstance_OnSaveResponse(object arg1, SaveResponseEventArgs arg2)
        {
            try
            {
                if (arg2.SaveResponses[0].PartitionId == PartitionId)
                    TaskDepotCompletion?.TrySetResult(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Completes TaskPrdGroupCompletion for a matching first response and otherwise does
        /// nothing.
        /// </summary>
        private Task PrdGroupInstance_OnSaveResponse(object arg1, SaveResponseEventArgs arg2)
        {
            try
            {
                if (arg2.SaveResponses[0].PartitionId == PartitionId)
                    TaskPrdGroupCompletion?.TrySetResult(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Completes TaskPrdVahedCompletion for a matching first response.
        /// </summary>
        private Task PrdVahedInstance_OnSaveResponse(object arg1, SaveResponseEventArgs arg2)
        {
            try
            {
                if (arg2.SaveResponses[0].PartitionId == PartitionId)
                    TaskPrdVahedCompletion?.TrySetResult(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Completes TaskVisitCompletion. A response that arrives between a timeout and the finally
        /// block can still set the result, but the wait has already returned false.
        /// </summary>
        private Task VisitInstance_OnSaveResponse(object arg1, SaveResponseEventArgs arg2)
        {
            try
            {
                if (arg2.SaveResponses[0].PartitionId == PartitionId)
                    TaskVisitCompletion?.TrySetResult(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Completes TaskTafsilLevelCompletion, the task awaited by
        /// WaitForTafsilLevelSyncDonePacket, which is attached to WebTafsilGroup.
        /// </summary>
        private Task TafsilLevelInstance_OnSaveResponse(object arg1, SaveResponseEventArgs arg2)
        {
            try
            {
                if (arg2.SaveResponses[0].PartitionId == PartitionId)
                    TaskTafsilLevelCompletion?.TrySetResult(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Completes TaskHesabtreeCompletion for a matching first response, which makes the
        /// HesabTree wait return true.
        /// </summary>
        private Task HesabTreeInstance_OnSaveResponse(object arg1, SaveResponseEventArgs arg2)
        {
            try
            {
                if (arg2.SaveResponses[0].PartitionId == PartitionId)
                    TaskHesabtreeCompletion?.TrySetResult(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Completes TaskProductsCompletion under the same first-response partition rule.
        /// </summary>
        private Task ProductInstance_OnSaveResponse(object arg1, SaveResponseEventArgs arg2)
        {
            try
            {
                if (arg2.SaveResponses[0].PartitionId == PartitionId)
                    TaskProductsCompletion?.TrySetResult(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Completes TaskCustomerCompletion. It runs synchronously despite the async modifier, and
        /// errors are logged rather than passed to the event publisher.
        /// </summary>
        private async Task CustomerInstance_OnSaveResponse(object arg1, SaveResponseEventArgs arg2)
        {
            try
            {
                if (arg2.SaveResponses[0].PartitionId == PartitionId)
                    TaskCustomerCompletion?.TrySetResult(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
