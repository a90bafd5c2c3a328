/*
 * Holds one cheque record (ViewCheckSh) for a given context, saves it through that context's
 * repository, and sends it to the server. Saving takes a static semaphore, opens a transaction
 * when the caller gives no name, checks the referenced ledger and bank records, writes the cheque,
 * then replaces its operations; TransactionDestiny settles the transaction in `finally` from
 * `ret.HasError`. Sending works in steps: ResendNotSentAsync loads unsent guids, attaches
 * operations and runs Send2ServerAsync for a limited number of cheques at once; each send maps to
 * WebViewCheckSh, waits for the response and stores it with SetSaveResultAsync. Most failures are
 * added to a ReturnedSaveFuncInfo instead of thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Filters;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Interfaces.Sync;
using EntityCache.Mapping.BusinessMappers.Accounting;
using static PacketParser.Utilities;
using Serilog;

#pragma warning disable 164 

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// Every instance is bound to the ContextGuid given to the constructor, and DatabaseManager,
    /// GetRepository and the instance save and send methods resolve their cache through
    /// ClsCache.GetCache with that key.
    /// </summary>
    public class ViewCheckShBusiness : BaseBusiness<ViewCheckShBusiness>, IViewCheckSh, IDeliverableEntity
    {
        /// <summary>
        /// Filled by GetPardakhtObjAsync; once it holds a value, later calls return it without any
        /// lookup, but a null result is not kept, so the lookup runs again next time.
        /// </summary>
        private PardakhtBusiness _pardakht;

        public Guid Guid { get; set ; } 

        public string Number { get; set ; } 

        public decimal Price { get; set ; } 

        public ENCheckSHStatus ChequeStatus { get; set ; } 

        /// <summary>
        /// Read-only and computed on each read from DateSarresidM by
        /// PacketParser.Calendar.MiladiToShamsi, so it changes whenever DateSarresidM is set.
        /// </summary>
        public string DateSarresid 
        {
            get { return PacketParser.Calendar.MiladiToShamsi(DateSarresidM); }
        }

        public string BankName { get; set ; } 

        /// <summary>
        /// Display text comes from ChequeStatus through GetDisplay, not from the separate Status
        /// property below.
        /// </summary>
        public string ST
        {
            get { return ChequeStatus.GetDisplay();}
        }

        public string CustomerFullName { get; set ; } 

        public string PardakhtDate { get; set ; } 

        /// <summary>
        /// GetPardakhtObjAsync uses this as the key for its PardakhtCheckShBusiness lookup.
        /// </summary>
        public Guid GuidSanad { get; set ; } 
        public int IDSanad { get; set; }

        public bool Aval2re { get; set ; } 

        public DateTime DateSarresidM { get; set ; } 

        public string PardakhtDesc { get; set ; } 

        public DateTime Modified { get; set ; } 

        public ServerStatusForClient ServerStatus { get; set ; } 

        public DateTime? DeliveryDate { get; set ; } 

        public Int32 DeliveryId { get; set ; } 

        public string DeliveryMessage { get; set ; } 

        public string DeliveryShortMessage { get; set ; } 

        public string HostRefrenced { get; set ; } 

        public Boolean IsChecked { get; set ; } 

        public Boolean IsEnteghali { get; set ; } 

        public Boolean SayadiRegistered { get; set ; } 

        /// <summary>
        /// Resolves in two lookups: PardakhtCheckShBusiness by GuidSanad, then PardakhtBusiness by
        /// that record's MasterGuid. It returns null when the first lookup finds nothing, and also
        /// on any exception, which is logged and not rethrown.
        /// </summary>
        public async Task<PardakhtBusiness> GetPardakhtObjAsync(CancellationToken token = default(CancellationToken), string tranName = "")
        {
            try
            {
                if (_pardakht != null) return _pardakht;
                var v = await PardakhtCheckShBusiness.GetAsync(ContextGuid, GuidSanad, token, tranName);
                // A null MasterGuid becomes Guid.Empty through GetValueOrDefault, so the second
                // lookup still runs, with an empty key.
                _pardakht = v == null ? null : await PardakhtBusiness.GetAsync(ContextGuid, v.MasterGuid.GetValueOrDefault(), true, token, tranName);
                return _pardakht;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                return null;
            }
        }

        public override string ContextGuid { get; set; }

        public Guid BankGuid { get; set ; } 

        public Guid? A2reMoeinGuid { get; set ; } 

        public Guid? A2reTafsilGuid { get; set ; } 

        public Guid CreditMoeinGuid { get; set ; } 

        public Guid? CreditTafsilGuid { get; set ; } 

        /// <summary>
        /// Looked up from the context cache each time it is read instead of being stored, so it
        /// follows whatever cache is registered for ContextGuid at that moment.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;

        /// <summary>
        /// Explicit interface member that returns the constant true; code typed as IHasStatus sees
        /// this bool, while the class itself exposes the ENCheckSHStatus property below under the
        /// same name.
        /// </summary>
        bool IHasStatus.Status => true;

        public ENCheckSHStatus Status { get; set ; } 

        /// <summary>
        /// Built from Number and DateSarresid, so it carries the converted date rather than
        /// DateSarresidM.
        /// </summary>
        public string AutoDescription 
        {
            get { return "چک پرداختنی(" + Number + ") سررسید(" + DateSarresid + ")"; }
        }

        public List<ChequeShOperationBusiness> OperationList { get; set ; } 

        /// <summary>
        /// The image choice depends only on IsEnteghali: true gives ChequeAvalDore, any other value
        /// gives ChequeDuringDore.
        /// </summary>
        public byte[] StatusImage
        {
            get
            {
                if (IsEnteghali) return EntityCache.Utilities.ImageResourceManager.ChequeAvalDore;
                return EntityCache.Utilities.ImageResourceManager.ChequeDuringDore;
            }
        }

        public DateTime? DateUtc { get; set ; } 

        /// <summary>
        /// Per-instance with capacity 1, so two Send2ServerAsync calls on the same object run one
        /// at a time, while different cheques can send in parallel.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1,1);

        /// <summary>
        /// Replaced at the start of every Send2ServerAsync after the previous one is cancelled; the
        /// guard receives its token, so a newer send on the same instance cancels an older one that
        /// is waiting or running.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();

        public ViewCheckShBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;

        }

        /// <summary>
        /// Saves the items one after another by awaiting each SaveAsync with awaitOnSemaphore true
        /// and merging every result into one. A null or empty list gives an empty result. An
        /// exception is logged with the last progress marker and swallowed, so it is not added to
        /// the returned info.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(CancellationToken token, List<ViewCheckShBusiness> lst, EnSystem system, bool sendToServer,short tryCount = 10, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // Progress marker written into the log message to show how far the loop got before an
            // exception.
            int line = 0;
            try
            {
                if (lst == null || lst.Any() == false)
                {
                    line = 1;
                    return ret;
                }

                line = 2;
                foreach (var check in lst)
                {
                    line = 3;
                    ret.AddReturnedValue(await check.SaveAsync(system, sendToServer, token, true, tryCount, tranName));
                }

            }
            catch (Exception exception)
            {
                Log.Error(exception, $"#Line_{line}");

            }

            return ret;
        }

        /// <summary>
        /// Static, so it is shared by every instance and every context: SaveAsync,
        /// SetSaveResultAsync and ForceUpdateChecqueStatusAsync never run at the same time anywhere
        /// in the process.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Writes this cheque and then replaces its stored operations with OperationList.
        /// Everything runs inside the static database semaphore, in the caller's transaction or in
        /// one this method opens and settles itself.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer, CancellationToken token = default(CancellationToken), bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            // An empty tranName means this call owns a new transaction named by a fresh Guid; with
            // a given name it joins the caller's transaction and leaves the commit or rollback to
            // the caller.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (JaegerMonitor monitor = new JaegerMonitor("SaveAsync"))
            {
                bool transactionHasBeenCreated = false;
                int line=0;
                try
                {
                    // The guard's token is checked right after entry, so a cancelled call returns
                    // an error before any transaction is opened.
                    using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore,awaitOnSemaphore, "ViewCheckShBusiness/SaveAsync",60000, token))
                    {
                        line = 1;
                        if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();

                        line = 2;
                        if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                        // Set after BeginTransactionAsync whatever its result, so a failed begin
                        // is stopped by the HasError check below and still reaches
                        // TransactionDestiny with HasError true.
                        transactionHasBeenCreated = true;


                        line = 3;
                        var cache = ClsCache.GetCache(ContextGuid);
                        // Optional guids that are null are passed as Guid.Empty, so each lookup
                        // runs even when no reference is set.
                        MoeinBusiness creditMoein = await MoeinBusiness.GetAsync(ContextGuid, CreditMoeinGuid, tranName, token);
                        TafsilBusiness creditTafsil = await TafsilBusiness.GetAsync(ContextGuid, system, CreditTafsilGuid ?? Guid.Empty, tranName, token);
                        TafsilBusiness bankInfo = await TafsilBusiness.GetAsync(ContextGuid, system, BankGuid, tranName, token);
                        TafsilBusiness a2reTafsil = await TafsilBusiness.GetAsync(ContextGuid, system, A2reTafsilGuid ?? Guid.Empty, tranName, token);
                        MoeinBusiness a2reMoein = await MoeinBusiness.GetAsync(ContextGuid, A2reMoeinGuid ?? Guid.Empty, tranName, token);
                        // Only for the SanadDar system on a PlugIn source: if the bank record is
                        // missing, or any non-empty reference resolves to null, the method returns
                        // before saving and without adding an error. For example, a null
                        // A2reTafsilGuid is skipped, but a set CreditMoeinGuid with no matching
                        // record ends the save.
                        if (system == EnSystem.SanadDar && cache.Source == ENSource.PlugIn)
                            if (bankInfo == null || ((A2reTafsilGuid ?? Guid.Empty) != Guid.Empty && a2reTafsil == null) || ((A2reMoeinGuid ?? Guid.Empty) != Guid.Empty && a2reMoein == null) || ((CreditTafsilGuid ?? Guid.Empty) != Guid.Empty && creditTafsil == null) || ((CreditTafsilGuid ?? Guid.Empty) != Guid.Empty && creditTafsil == null || CreditMoeinGuid != Guid.Empty && creditMoein == null))
                                return ret;


                        line = 4;
                        // At this point an error can only come from beginning the transaction.
                        if (ret.HasError) return ret;

                        line = 5;
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IViewCheckShRepository.SaveAsync(this, tryCount, token, tranName));
                        if (ret.HasError) return ret;

                        // Deletes every stored operation of this cheque's Guid before saving
                        // OperationList, so the stored set matches the list; a null or empty list
                        // leaves the cheque with no operations.
                        ret.AddReturnedValue(await ChequeShOperationBusiness.RemoveRangeAsync(ContextGuid, Guid,tryCount, token, tranName));
                        if (ret.HasError) return ret;

                        if (OperationList?.Any() == true)
                        {
                            ret.AddReturnedValue(await ChequeShOperationBusiness.SaveRangeAsync(OperationList, system, sendToServer, token, tranName));
                        }
                    }
                }
                catch (OperationCanceledException operationCanceledException)
                {
                    ret.AddReturnedValue(operationCanceledException);
                }
                catch (Exception exception)
                {
                    Log.Error(exception, $"#Line_{line}");
                    ret.AddReturnedValue(exception);
                }
                finally
                {
                    if ((autoTran == true && transactionHasBeenCreated)) ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }

                return ret;
            }
        }

        /// <summary>
        /// Passes the guids straight to the repository with a fixed retry count of 3, without the
        /// database semaphore or a transaction of its own.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(string contextGuid, List<Guid> eConnectionData, CancellationToken token = default(CancellationToken))
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.DeleteRangeAsync(eConnectionData, 3, token);
        }

        /// <summary>
        /// استخراج اطلاعات چک های شخصی
        /// </summary>
        /// <param name="contextGuid"></param>
        /// <param name="search"></param>
        /// <param name="token"></param>
        /// <param name="status"></param>
        /// <param name="date1"></param>
        /// <param name="date2"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public static async Task<List<ViewCheckShBusiness>> GetAllAsync(string contextGuid, string search = null, CancellationToken token = default(CancellationToken), ENCheckSHStatus? status = null, DateTime? date1 = null, DateTime? date2 = null, string tranName = "")
        {
            try
            {
                // The repository applies the status and date filters; the text search below then
                // narrows the rows in memory.
                var lst = await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.GetAllAsync(status,date1,date2, token, tranName);
                // Each non-empty term adds one more Where, so terms combine as AND: the search
                // "abc 500" keeps only rows where one of the five fields matches "abc" and one
                // matches "500". Price is compared through its ToString form.
                var searchItems = search?.SplitString();

                if (!string.IsNullOrEmpty(search))
                {
                    foreach (var item in searchItems)
                    {
                        if (string.IsNullOrEmpty(item)) continue;

                        // The Where calls are deferred until ToList below, and each lambda
                        // captures its own loop term, so every filter uses the term it was built
                        // for.
                        lst = lst?.Where(p => p.BankName.StringComparisons(item) || p.CustomerFullName.StringComparisons(item) || p.Number.StringComparisons(item) || p.Price.ToString().StringComparisons(item) || p.PardakhtDesc.StringComparisons(item));
                    }
                }

                // Returns null on cancellation even when rows were loaded; a null repository
                // result also gives null.
                return token.IsCancellationRequested ? null : lst?.ToList();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                // Unlike the save and send methods, this logs and rethrows, so callers must handle
                // the exception.
                throw;
            }
        }

        public static async Task<ViewCheckShBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.GetAsync(guid,token, tranName);
        }

        /// <summary>
        /// Writes the server's SaveResponse to the local row under the static database semaphore,
        /// in its own transaction when tranName is empty; `finally` settles that transaction from
        /// HasError.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default(CancellationToken), short tryCount = 10, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                using (await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, "ViewCheckSh/SetSaveResultAsync",60000, token))
                {
                    if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IViewCheckShRepository.SetSaveResult(item, token,tryCount, tranName));
                }
            }
            catch (OperationCanceledException operationCanceledException)
            {
                ret.AddReturnedValue(operationCanceledException);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                if (autoTran) ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        /// <summary>
        /// Does work only when the cache source is PlugIn; for any other source it returns an empty
        /// result, which the `finally` block reports as success. Progress goes to the optional
        /// sendData2Server object throughout.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentAsync(string contextGuid, CancellationToken inputToken = default(CancellationToken), string tranName = "", short maxParalelTask = 20)
        {
            using (var monitor = new JaegerMonitor("ResendNotSentAsync"))
            {
                int line = 0;
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                // Null-conditional, so a missing cache or sync instance gives null; every use
                // below checks for null.
                ISendData2Server sendData2Server = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.ViewChequeSh;
                try
                {
                    if (ClsCache.GetCache(contextGuid).Source == ENSource.PlugIn)
                    {
                        if (sendData2Server != null)
                        {
                            sendData2Server.ShortMessage = "در حال ارسال عملیات چک های شخصی";
                            sendData2Server.Status = SyncStatus.Syncing;
                            // The same ret object is exposed, so anyone watching progress sees
                            // results as they are merged.
                            sendData2Server.FinalStatus = ret;
                            sendData2Server.Group = SyncPart.Cheques;
                        }


                        if (inputToken.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();

                        // A cache without a BufferCancellationToken counts as offline and returns
                        // an error instead of sending.
                        if (ClsCache.GetCache(contextGuid) == null || ClsCache.GetCache(contextGuid).BufferCancellationToken == null)
                            return ret.AddError(EnSystem.SanadDar, "کش آنلاین نیست!!!!");

                        // Cancelled when either the caller's token or the cache's buffer token is
                        // cancelled.
                        var token = CancellationTokenSource.CreateLinkedTokenSource(inputToken, ClsCache.GetCache(contextGuid).BufferCancellationToken).Token;

                        if (ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository == null)
                            throw new NullReferenceException("ClsCache.GetCache(contextGuid) .CacheRepository.IViewCheckSh is null");

                        // A null result becomes an empty list, so the empty check below returns an
                        // information message instead of failing.
                        var lst = await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();

                        if (sendData2Server != null) sendData2Server.TotalCount = lst?.Count ?? 0;

                        line = 6;
                        if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                        if (lst == null || lst.Any() == false) return ret.AddInformation($@"چک های شخصی سینک هستند تعداد چک شخصی سینک شده:{lst?.Count ?? 0}");
                        if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();

                        List<Task<ReturnedSaveFuncInfo>> taskList = new List<Task<ReturnedSaveFuncInfo>>();

                        int count = 0;
                        foreach (var guid in lst)
                        {
                            if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();

                            var viewCheckShP = await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.GetAsync(guid, token,tranName);

                            if (sendData2Server != null)
                            {
                                sendData2Server.ShortMessage = "شماره: " + viewCheckShP?.Number + " دریافت کننده: " + viewCheckShP?.CustomerFullName;
                                sendData2Server.Count = ++count;
                            }

                            // Cheques already Delivered or Archived are skipped with an
                            // information entry rather than sent again.
                            if (viewCheckShP.ServerStatus == ServerStatusForClient.Delivered || viewCheckShP.ServerStatus == ServerStatusForClient.Archived)
                            {
                                ret.AddInformation("current status on database is delivered!\r\nEntityType: ViewCheckSh \r\n" +
                                                   $@"EntityGuid:{viewCheckShP?.Guid}");
                                continue;
                            }

                            // Stored operations are loaded and attached to OperationList before
                            // the send task is queued; an empty query leaves OperationList
                            // unchanged.
                            var filter = new ChequeShOperationFilter() { ChequeGuid = viewCheckShP.Guid };
                            var list = await ChequeShOperationBusiness.GetAllAsync(contextGuid, filter, token, tranName);


                            if (list != null && list.Any())
                            {
                                viewCheckShP.OperationList = list?.ToList();
                            }

                            if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();

                            // Each task runs Send2ServerAsync on its own loaded instance, so the
                            // per-instance send semaphore does not make different cheques wait for
                            // each other.
                            taskList.Add(
                                Task.Run(() => viewCheckShP.Send2ServerAsync(token, EnSystem.SanadDar)));
                            // Keeps the number of running sends at or below maxParalelTask: with
                            // 20, adding the 20th task makes the loop wait for any one task, merge
                            // its result and remove it, leaving 19 before the next cheque is
                            // added. A value of 1 or less makes the sends run one at a time.
                            if (taskList.Count < maxParalelTask) continue;

                            var item = await Task.WhenAny(taskList);
                            var retThis = await item;
                            ret.AddReturnedValue(retThis);
                            taskList.Remove(item);
                        }
                        // Waits for and merges the remaining tasks once every guid has been
                        // queued.
                        ret.AddReturnedValue(await Task.WhenAll(taskList));
                    }
                }
                catch (OperationCanceledException operationCanceledException)
                {
                    ret.AddReturnedValue(operationCanceledException);
                }
                catch (Exception exception)
                {
                    Log.Error(exception, $@"Line:{line}");
                    ret.AddReturnedValue(exception);
                }
                finally
                {
                    // The final sync status comes only from ret.HasError, after the work has
                    // succeeded, failed or been cancelled.
                    if (sendData2Server != null)
                    {
                        if (ret.HasError)
                        {
                            sendData2Server.ShortMessage = "با شکست مواجه شد";
                            sendData2Server.Status = SyncStatus.Failed;
                        }
                        else
                        {
                            sendData2Server.ShortMessage = "با موفقیت انجام شد.";
                            sendData2Server.Status = SyncStatus.Success;
                        }
                    }

                }
                return ret;
            }
        }

        /// <summary>
        /// Instance wrapper that delegates to the static method with the given contextGuid and uses
        /// no state of this object.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 20)
        {
            return await ResendNotSentAsync(contextGuid, token, tranName, maxParalelTask);

        }

        public static async Task<IEnumerable<ChequeSHSummaryViewModel>> GetSummaryAsync(string contextGuid, DateTime? date1 = null, DateTime? date2 = null, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.GetSummaryAsync(date1, date2, token, tranName);
        }

        /// <summary>
        /// Maps this cheque to a one-item WebViewCheckSh save request, queues it through the
        /// context cache and waits for the server's save response. When the response carries a
        /// value, it is written back with SetSaveResultAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (JaegerMonitor monitor = new JaegerMonitor("Send2ServerAsync"))
            {
                try
                {
                    // Cancels any earlier send of this instance before it takes the semaphore, so
                    // only the newest call goes on.
                    _sendToken?.Cancel();
                    _sendToken = new CancellationTokenSource();
                    CancellationToken secondToken = _sendToken.Token;
                    using (var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true, "ViewCheckSh/Send2ServerAsync",60000, token, secondToken))
                    {
                        if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();


                        List<WebViewCheckSh> lst = new List<WebViewCheckSh>();
                        lst.Add(await ViewCheckShMapper.Instance.MapAsync(ContextGuid ,this, new WebViewCheckSh(), token: token));
                        var requestDatagram = WebViewCheckSh.GenerateSaveRequest(lst);

                        if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                        // The waiter is keyed on this Guid and created before SendData, so a
                        // response that arrives quickly is not missed; 300000 is passed as its
                        // time limit along with the guard's token.
                        using (PacketParser.TransferLayer.Waiters.Accounting.ViewCheckShWaiter waiter = new PacketParser.TransferLayer.Waiters.Accounting.ViewCheckShWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token, 5 * 60 * 1000))
                        {
                            ClsCache.GetCache(ContextGuid).SendData(requestDatagram, priority);

                            var waiterReturn = await waiter.WaitForSaveResponse("viewCheckShBusinessWaiter");
                            ret.AddReturnedValue(waiterReturn);

                            // The local row is updated only when the wait produced no error and
                            // returned a value; SetSaveResultAsync then takes the static database
                            // semaphore, which this method does not hold.
                            if (ret.HasError == false)
                            {
                                if (waiterReturn?.value != null)
                                    ret.AddReturnedValue(await this.SetSaveResultAsync(waiterReturn.value, token));
                            }

                            // Skipped on cancellation; an exception raised here is caught by the
                            // handlers below and recorded in ret.
                            if (token.IsCancellationRequested == false) ret.throwExceptionIfError();
                        }

                    }
                }
                catch (OperationCanceledException operationCanceledException)
                {
                    ret.AddReturnedValue(operationCanceledException);
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                    ret.AddReturnedValue(exception);
                }
                return ret;
            }
        }

        /// <summary>
        /// Returns the same repository that the data methods use for this context.
        /// </summary>
        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.IViewCheckShRepository;
        }


        /// <summary>
        /// این متد وضعیت چک را بدون احراز هویت تغییر میدهد لذا آپدیت بر روی لوکال بوده و قابل ارسال نیست
        /// </summary>
        /// <param name="contextGuid"></param>
        /// <param name="chequeGuid"></param>
        /// <param name="status"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public static async Task<ReturnedSaveFuncInfo> ForceUpdateChecqueStatusAsync(string contextGuid, Guid chequeGuid, ENCheckSHStatus status, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            bool transactionHasBeenCreated = false;
            try
            {
                // Called without a time limit or the caller's token, so waiting for the static
                // semaphore cannot be cancelled; the token is used only in the repository call.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore,true, "ViewCheckShBusiness/ForceUpdateChecqueStatusAsync"))
                {
                    if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();

                    if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));


                    // Set even if beginning failed, so the early return below still lets `finally`
                    // settle the transaction with HasError true.
                    transactionHasBeenCreated = true;
                    if (ret.HasError) return ret;

                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.ForceUpdateChecqueStatusAsync(chequeGuid, status, token, tranName));
                    
                }
            }
            catch (OperationCanceledException operationCanceledException)
            {
                ret.AddReturnedValue(operationCanceledException);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                if ((autoTran == true && transactionHasBeenCreated)) ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }
            return ret;
        }
    }
}
#pragma warning restore 
