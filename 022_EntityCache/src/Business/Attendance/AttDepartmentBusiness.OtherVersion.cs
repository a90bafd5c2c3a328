/*
 * Holds one attendance department and wraps the per-context cache repository for reading, saving
 * and sending it to the server. SaveAsync takes a lock shared by every instance, opens or joins a
 * transaction, runs CheckValidationAsync, writes through the repository, settles the transaction,
 * and may then call Send2ServerAsync. Send2ServerAsync maps the entity to a web entity and queues
 * its packets. It then waits for the server's save response and records it through
 * SetSaveResultAsync. ResendNotSentsAsync reloads each record the repository lists as not sent and
 * resends it, with a cap on how many sends run at once.
 */
using EntityCache.BusinessLayer.CacheRepository.Atendance;
using EntityCache.Business.Core;
using EntityCache.Core;
using Microsoft.AspNetCore.SignalR.Client;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DataLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData.Attendance;
using PacketParser.Entities.MetaData.Service;
using PacketParser.Entities.Service;
using PacketParser.Enums;
using PacketParser.EventArgs;
using PacketParser.Exceptions;
using PacketParser.Models.Networks.Responses;
using PacketParser.Processing;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using PacketParser.TransferLayer.Waiters.Attendance.AttpersonLeave;
using PacketParser.TransferLayer.Waiters.BaseInfo;
using Serilog;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Attendance
{

    public class AttDepartmentBusiness : BaseBusiness<AttDepartmentBusiness>, PacketParser.Entities.Interfaces.Attendance.IAttDepartment
    {
        #region Property
        public Guid Guid { get; set; }
        public bool Status { get; set; }
        public string Name { get; set; }
        public DateTime Modified { get; set; }
        public Guid? AdminGuid { get; set; }
        public DateTime CreatedDate { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public AttDepartmentMetaData MetaData { get; set; }
        public override string ContextGuid { get; set; }
        public override IDatabaseManager DatabaseManager
        {
            // Resolved on every access from the cache registered under ContextGuid, so it follows
            // whatever cache that context currently holds rather than one captured at
            // construction.
            get { return ClsCache.GetCache(ContextGuid).AttDatabaseManager; }
        }
        public bool IsChecked { get; set; }

        #endregion Property

        /// <summary>
        /// A fresh instance is marked EntityChangeSt.New and active, with Modified and CreatedDate
        /// set to local time; callers fill Name and the other fields before SaveAsync.
        /// </summary>
        public AttDepartmentBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
            ChangeStatus = EntityChangeSt.New;
            Modified = DateTime.Now;
            Status = true;
            CreatedDate=DateTime.Now;
        }

        public static Task<IEnumerable<AttDepartmentBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            // The status argument is passed through unchanged, so its filtering meaning is the
            // repository's.
            return ClsCache.GetCache(contextGuid).CacheRepository.AttDepartment.GetAllAsync(status, token, tranName);
        }

        public static Task<AttDepartmentBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.AttDepartment.GetAsync(guid, token, tranName);
        }
        public static Task<AttDepartmentBusiness> GetAsync(string contextGuid, string name, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.AttDepartment.GetAsync(name, token, tranName);
        }
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer, bool await4send = false, CancellationToken token = default(CancellationToken), short tryCount = 10, string tranName = "")
        {
            // An empty tranName means this call owns a new transaction named by a fresh Guid
            // string and settles it itself. A non-empty name joins the caller's transaction and
            // leaves commit or rollback to the caller.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;

            try
            {
                // _databaseSemaphore is static with a count of 1, so saves of all department
                // instances, across every context, run one at a time; 60000 is passed to
                // GaurdAsync as its wait limit.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, "AttDepartmentBusiness/SaveAsync", 60000,token))
                {
                    // Returning here happens before any transaction is begun, so the finally block
                    // neither settles a transaction nor sends anything.
                    if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    if (autoTran)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AttDatabaseManager.BeginTransactionAsync(tranName));
                    }
                    transactionHasBeenCreated = true;
                    // Validation runs under the same tranName, so the duplicate-name lookup sees
                    // rows written earlier in this transaction.
                    ret.AddReturnedValue(await CheckValidationAsync(token, tranName));
                    if (ret.HasError)
                    {
                        return ret;
                    }


                    // tryCount is handed to the repository save unchanged, defaulting to 10.
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.AttDepartment.SaveAsync(this,tryCount, token, tranName));



                }
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is recorded in ret without logging; other exceptions are logged
                // before being recorded.
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");

                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    // ret.HasError is passed as the outcome, so any error gathered from the guard,
                    // the transaction start, validation or the save decides how the owned
                    // transaction ends.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }


                // Runs in finally, after the local transaction has been committed or rolled back,
                // so only committed data is sent; with a caller-owned transaction nothing is sent
                // here. With await4send false the send runs detached and its errors never reach ret.
                if (!ret.HasError && sendToServer && autoTran)
                {
                    if (await4send)
                    {
                        ret.AddReturnedValue(await Send2ServerAsync(token,system));

                    }
                    else
                        Task.Run(() => Send2ServerAsync(token, system) );
                }

            }

            return ret;
        }
        /// <summary>
        /// Errors accumulate rather than stopping at the first failure, so an inactive department
        /// with a duplicate name reports both problems. An exception during the checks is logged
        /// and added to res instead of propagating.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token = default(CancellationToken), string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(Name))
                {
                    await res.AddErrorAsync("لطفا نام دپارتمان را وارد نمایید");
                }
                // Normalises a Guid.Empty admin to null on the entity itself, so the value saved
                // afterwards carries null rather than an empty Guid.
                if ((AdminGuid ?? Guid.Empty) == Guid.Empty)
                {
                    AdminGuid = null;
                }

                if (!string.IsNullOrEmpty(Name))
                {
                    // A match by name that has this entity's own Guid is the record being edited
                    // and is allowed; only another record with the same Name is an error.
                    AttDepartmentBusiness exist = await GetAsync(ContextGuid, Name, token, tranName);
                    if (exist != null && exist.Guid != Guid)
                    {
                        await res.AddErrorAsync("عنوان " + Name + " تکراری می باشد");
                    }
                }

                if (!Status)
                {
                    // Marking a department inactive is refused while CountInDepartmentAsync
                    // reports any persons for this Guid; for example, a count of 3 blocks the save
                    // with a message naming the 3.
                    int count = await AttPersonBusiness.CountInDepartmentAsync(ContextGuid, Guid, token, tranName);
                    if (count > 0)
                    {
                        await res.AddErrorAsync($"دپارتمان {Name} به دلیل داشتن {count} پرسنل فعال، قادر به حذف نمی باشد");
                    }
                }


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.AttDepartment;
        }
        /// <summary>
        /// Delegates to the static ResendNotSentsAsync using the contextGuid argument, not this
        /// instance's ContextGuid or any other instance state.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxparalelTask)
        {
            return ResendNotSentsAsync(contextGuid, token, tranName, maxparalelTask);
        }
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default(CancellationToken), short tryCount = 10, string tranName = "")
        {

            // Same ownership rule as SaveAsync: an owned transaction is begun here and settled in
            // finally using ret.HasError. Send2ServerAsync calls this without a tranName, so each
            // server response is stored in its own transaction.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AttDatabaseManager.BeginTransactionAsync(tranName));
                }

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.AttDepartment.SetSaveResult(item, token,tryCount, tranName));
            

              
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
            }

            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
        {

            using (var monitor = new JaegerMonitor("Send2ServerAsync", 60000))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    // When the context's buffer is disabled nothing is sent, and an empty result
                    // with no error is returned.
                    if (!ClsCache.GetCache(ContextGuid).BufferEnable) return ret;
                    // Cancels the token source of any earlier send on this same instance and
                    // replaces it, so a newer send supersedes one still waiting at the guard. The
                    // new token goes to GaurdAsync together with the caller's token.
                    _sendToken?.Cancel();
                    _sendToken = new CancellationTokenSource();
                    var _token = _sendToken.Token;
                    // _sendToServerSemaphore is per instance, so different departments can be sent
                    // concurrently while sends of one object are serialised.
                    using (var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true, "AttDepartmentBusiness/Send2ServerAsync", 60000, token, _token))
                    {
                        if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                        #region webEntity

                        List<PacketParser.Entities.Attendance.WebAttDepartment> list = new List<PacketParser.Entities.Attendance.WebAttDepartment>();
                        list.Add(await EntityCache.Mapping.BusinessMappers.Attendance.AttDepartmentMapper.Instance.MapAsync(ContextGuid, this, new PacketParser.Entities.Attendance.WebAttDepartment(),"", token));
                        // The list always holds exactly this one mapped entity before it is turned
                        // into request packets.
                        var paks = PacketParser.Entities.Attendance.WebAttDepartment.GenerateSaveRequest(list);
                        #endregion
                        if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();

                        // The waiter is keyed by this entity's Guid and created before the packets
                        // are queued below, with 60000 as its wait limit.
                        using (AttDepartmentWaiter waiter = new AttDepartmentWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token, 60000, "AttDepartmentBusiness.Send2ServerAsync"))
                        {

                            // The send is fire-and-forget; the outcome comes only through the
                            // waiter, not from this task.
                            Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                            var resut = await waiter.WaitForSaveResponse("AttDepartmentWaiter");
                            ret.AddReturnedValue(resut);

                            // The response is applied locally only when waiting produced no error
                            // and a non-null value; otherwise the local record keeps its unsent
                            // state and remains a candidate for ResendNotSentsAsync.
                            if (!ret.HasError)
                            {
                                if (resut?.value != null)
                                {
                                    ret.AddReturnedValue(await SetSaveResultAsync(resut?.value, token));
                                }
                            }
                        }
                    }
                }
                catch (OperationCanceledException ex)
                {
                    ret.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");

                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
        /// <summary>
        /// Static, so one lock is shared by every AttDepartmentBusiness in every context.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        public static Task<AttDepartmentBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            // An empty Guid yields a completed null result without touching the repository.
            return guid==Guid.Empty ? Task.FromResult((AttDepartmentBusiness)null): ClsCache.GetCache(contextGuid).CacheRepository.AttDepartment.GetFromDatabaseAsync(guid, token, tranName);
        }
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token= default(CancellationToken),string tranName="",short maxparalelTask=5)
        {
            using (var monitor = new JaegerMonitor("ResendNotSentsAsync", 60000))
            {
                // line records the last step reached and is written into the error log to show
                // where an exception was thrown.
                var line = 0;
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                var semaphoreTaken = false;

                try
                {
                    // _resendToServerSemaphore is static with a count of 1, so only one resend
                    // pass runs at a time in the process; a second caller waits here.
                    await _resendToServerSemaphore.WaitAsync(token);
                    semaphoreTaken = true;

                    if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    if (ClsCache.GetCache(contextGuid)==null)
                    {
                        return ret.AddError(EnSystem.WebService,"کش آنلاین نیست!!!!");
                    }

                    line = 50;
                    if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();

                    line = 51;
                    if (ClsCache.GetCache(contextGuid).CacheRepository.AttDepartment == null)
                    {
                        throw new NullReferenceException("ClsCache.GetCache(contextGuid) .CacheRepository.AttDepartment is null");
                    }

                    line = 52;
                    // A null result from GetAllNotSentAsync becomes an empty list, so nothing to
                    // resend returns ret with no error.
                    var notsents = await ClsCache.GetCache(contextGuid).CacheRepository.AttDepartment.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
                    if (notsents == null || !notsents.Any())
                    {
                        return ret;
                    }

                    if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    List<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>();


                    if (notsents != null && notsents.Any())
                        foreach (var guid in notsents)
                        {
                            if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();

                            if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                            var obj = await GetFromDatabaseAsync(contextGuid, guid, token, tranName);
                            // Skips records that no longer exist in the database or that are
                            // already ConfirmedByServer or Seen.
                            if (obj == null || obj.ServerStatus == ServerStatusForClient.ConfirmedByServer || obj.ServerStatus == ServerStatusForClient.Seen) continue;
                         
                            if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                            tasks.Add(Task.Run(() => obj.Send2ServerAsync(token,EnSystem.WebService), token));
                            // Bounds concurrency. With maxparalelTask 5 and 12 pending records,
                            // the fifth add waits for one send to finish, merges its result and
                            // removes it, leaving four running, and so on. Values of 0 or 1 make
                            // every send finish before the next starts.
                            if (tasks.Count >= maxparalelTask)
                            {
                                var completetasks = await Task.WhenAny(tasks);
                                var r=completetasks ;
                                ret.AddReturnedValue(await r);
                                tasks.Remove(completetasks);

                            }
                        }
                    // Waits for the sends still running after the loop, at most maxparalelTask - 1
                    // of them, and merges their results.
                    ret.AddReturnedValue(await Task.WhenAll(tasks));

                }
                catch (OperationCanceledException ex)
                {
                    ret.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    // Logs the reached line marker, whether the cache for contextGuid is missing
                    // or disposed, and the context id.
                    Log.Error(ex, $"#Line_{line}\r\n" +
                                  $"CacheIsNullOrdisposed:{ClsCache.GetCache(contextGuid)?.IsDisposed ?? true}\r\n" +
                                  $"ContextxGuid:" + contextGuid);

                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    // WaitAsync can throw on cancellation before the semaphore is acquired;
                    // releasing in that case would raise its count above one, so release happens
                    // only after a successful wait.
                    if (semaphoreTaken)
                    {
                        _resendToServerSemaphore.Release();
                    }
                }

                return ret;
            }
        }
        private static SemaphoreSlim _resendToServerSemaphore = new SemaphoreSlim(1, 1);
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Per instance; replaced on each Send2ServerAsync call so that a later call can cancel an
        /// earlier one on the same object.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();

    }
}
