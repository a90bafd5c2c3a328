/*
 * Implements the sync side of a status report entity: validating it, sending it to the server, and
 * storing the server's save response locally. Send2ServerAsync maps the entity into a save request
 * and sends it in the background. It then waits for the matching response through a waiter and
 * passes any returned value to SetSaveResultAsync, which writes it inside a transaction. Failures
 * are gathered into a ReturnedSaveFuncInfo result rather than thrown. CheckValidationAsync applies
 * the naming and code-range rules before saving.
 */
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.ViewModels;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.EventArgs;
using PacketParser.Multimedia.Image;
using PacketParser.PersianCalenders.NodaTimeUtilities;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using PacketParser.TransferLayer.Waiters.AOC.Basic;
using static PacketParser.Utilities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities.Microservices;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Controller;

namespace EntityCache.Business.Report
{
    public partial class SanadStatusReportBusiness : Core.BaseBusiness<SanadStatusReportBusiness>, IHasContext, ISanadStatusReport
    {
        /// <summary>
        /// When tranName is empty, this call owns the transaction: it names one with a new Guid and
        /// settles it in finally. When a name is passed, the caller settles it.
        /// </summary>
        public async Task<BusinessLayer.ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            var ret = new BusinessLayer.ReturnedSaveFuncInfo();
            // Decided before tranName is overwritten, so finally still knows whether this call
            // created the transaction.
            var autoTran = string.IsNullOrEmpty(tranName);
            try
            {
                if (autoTran)
                {
                    tranName = Guid.NewGuid().ToString();
                }
                Modified = DateTime.Now;


                // The database semaphore serializes this write with other guarded database work,
                // and token can cancel the wait.
                using (await _databaseSemaphore.GaurdAsync(true, "SanadStatusReportBusiness/SetSaveResultAsync", tokens: token))
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.SanadStatusReport.SetSaveResult(item, token, tryCount, tranName));
                }
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is recorded in the result but not logged, unlike other exceptions.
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
                    // Runs after the catch blocks, so ret.HasError already includes any exception
                    // added there, and that flag decides the transaction's outcome.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                }
            }
            return ret;


        }

        public async Task<BusinessLayer.ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxparalelTask)
        {
            // Passes all arguments unchanged to ResendNotSentsAsync.
            return await ResendNotSentsAsync(contextGuid, token, tranName, maxparalelTask);

        }

        public static Task<SanadStatusReportBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            // An empty Guid never reaches the repository; the caller gets a completed task holding
            // null.
            if (guid != Guid.Empty)
                return ClsCache.GetCache(contextGuid).CacheRepository.SanadStatusReport.GetFromDatabaseAsync(guid, token, tranName);
            return Task.FromResult<SanadStatusReportBusiness>(default);

        }

        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.SanadStatusReport;
        }

        /// <summary>
        /// Does nothing and returns an error-free result when the cache's buffer is disabled.
        /// </summary>
        public async Task<BusinessLayer.ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
        {
            var ret = new BusinessLayer.ReturnedSaveFuncInfo();
            using (var monitorMain = new JaegerMonitor("Send2ServerAsync"))
            {
                try
                {
                    var cache = ClsCache.GetCache(ContextGuid);
                    if (cache.BufferEnable)
                    {
                        // Cancels any send still running from an earlier call on this instance, so
                        // only the newest send keeps waiting for its response.
                        _sendToken?.Cancel();
                        _sendToken = new CancellationTokenSource();
                        var mergedSendToken = _sendToken.Token;

                        // The guard observes both the caller's token and the per-send token, and
                        // dis.Token reflects either being cancelled.
                        using (var dis = await _sendToServerSemaphore.GaurdAsync(true, "SanadStatusReportBusiness/Send2ServerAsync", tokens: new[] { token, mergedSendToken }))
                        {
                            if (dis.Token.IsCancellationRequested)
                            {
                                return ret.AddErrorTokenIsCancelled();

                            }
                            // Only this entity is mapped and wrapped in a one-item list, so the
                            // request carries a single report.
                            var paks = WebSanadStatusReport.GenerateSaveRequest(new System.Collections.Generic.List<WebSanadStatusReport>() { await SanadStatusReportMapper.Instance.MapAsync(ContextGuid, this, new WebSanadStatusReport(),token: token) });
                            if (dis.Token.IsCancellationRequested)
                            {
                                return ret.AddErrorTokenIsCancelled();

                            }
                            // The waiter is created before the send starts and is keyed by this
                            // entity's Guid, so the response it returns belongs to this report.
                            using (var waiter = new SanadStatusReportWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token))
                            {
                                // The send is not awaited; the outcome arrives only through the
                                // waiter below.
                                var forget = Task.Run(() =>
                                {
                                    return cache.SendData(paks, priority);
                                }, cancellationToken: token);
                                var item = await waiter.WaitForSaveResponse("SanadStatusReportWaiter");
                                ret.AddReturnedValue(item);
                                if (!ret.HasError)
                                {
                                    // The response is stored only when the wait produced no error
                                    // and carries a value. No tranName is passed, so
                                    // SetSaveResultAsync runs its own transaction.
                                    if (item?.value != null)
                                    {
                                        ret.AddReturnedValue(await SetSaveResultAsync(item.value, token));
                                    }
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
            }
            return ret;

        }

        /// <summary>
        /// Collects every rule violation in res instead of stopping at the first one, so one call
        /// can return several messages.
        /// </summary>
        public async Task<BusinessLayer.ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            var res = new BusinessLayer.ReturnedSaveFuncInfo();
            try
            {

                if (string.IsNullOrEmpty(Name))
                {
                    res.AddError("لطفا عنوان وضعیت را وارد نمایید");
                }
                else if (Status)
                {
                    // The duplicate-name check runs only when Status is true, and it ignores a
                    // match that is this same record (same Guid).
                    var stsRep = await GetAsync(ContextGuid, Name, AsType, token, tranName);

                    if (stsRep != null && stsRep.Guid != Guid)
                    {
                        // On the server a duplicate is renamed instead of rejected. The counter is
                        // appended to the current Name, not the original: "A" becomes "A2", and if
                        // "A2" is also taken it becomes "A23". The comparison is case-insensitive.
                        if (system == EnSystem.Server)
                        {
                            var all = await GetAllAsync(ContextGuid, AsType, null, true, token, tranName);
                            int cnt = 1;
                            while (all != null && all.Any(p => p.Name.ToLower() == Name.ToLower()))
                            {
                                Name = $"{Name}{++cnt}";
                            }
                        }
                        else
                        {
                            res.AddError("نام وضعیت (" + Name + ") تکراری می باشد");
                        }
                    }
                }

                if (Status)
                {
                    // A range needs both bounds or neither, so setting only Id2From or only Id2To
                    // is an error.
                    if ((!Id2From.HasValue && Id2To.HasValue) ||
                    (Id2From.HasValue && !Id2To.HasValue))
                    {
                        res.AddError(system, "بازه کدینگ نامعتبر است");
                    }
                }
                if (Status)
                {
                    if (Id2From.HasValue)
                    {
                        
                        // With both bounds set, 10-5 fails the order check, 5-5 fails the equality
                        // check, and 0-10 fails the positive-start check. Each rule adds its own
                        // message.
                        if (Id2To.HasValue)
                        {
                            if (Status)
                            {
                                if (Id2To < Id2From)
                                    res.AddError($"بازه کدینگ نامعتبر است ({Id2From}-{Id2To})");
                            }
                            if (Status)
                            {
                                if (Id2To == Id2From)
                                    res.AddError($"بازه کدینگ نامعتبر است ({Id2From}-{Id2To})");
                            }
                            if (Status)
                            {
                                if (Id2From<= 0)
                                    res.AddError($"بازه کدینگ نامعتبر است ({Id2From}-{Id2To})");
                            }
                            // The overlap query runs even if the checks above already failed. The
                            // casts are safe because both bounds were checked with HasValue.
                            var dups = await IsDuplicateCodeAsync(ContextGuid, (long)Id2From, (long)Id2To, AsType, Guid, token, tranName);
                            if (dups != null && dups.Any(p => p.Guid != Guid))
                            {
                                res.AddError(system, "کد شروع بازه یا پایان بازه وضعیت " + Name + " با وضعیت دیگری همپوشانی دارد \r\n" + $"کد شروع بازه:{Id2From}\r\n" + $"کد پایان بازه:{Id2To}");
                                // After the summary message, each non-null duplicate adds a
                                // message naming the conflicting status.
                                foreach (var item in dups)
                                {
                                    if (item != null)
                                    {
                                        res.AddError("تداخل با وضعیت(" + item.Name + ")");
                                    }
                                }
                            }
                        }
                    }
                }


                // On the client, a record with Status false is rejected whenever CheckCountAsync
                // reports a positive count for its Id, and the count appears in the message.
                if (!Status && system == EnSystem.Client)
                {
                    var cnt = await CheckCountAsync(ContextGuid, system, Id, AsType, token, tranName);
                    if (cnt > 0)
                        await res.AddErrorAsync($"با توجه به اینکه تعداد {cnt} سند در وضعیت {Name} قرار دارد، شما مجاز به حذف این وضعیت نمی باشید");
                }
            }
            catch (Exception ex)
            {
                // Unexpected exceptions are logged and recorded in res, so callers see the failure
                // through HasError rather than an exception.
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
    }

}
