/*
 * Holds one depot record for a cache context and moves it between validation, the local repository
 * and the server. SaveAsync guards on a semaphore shared by every depot, runs CheckValidationAsync
 * inside a transaction, and writes through the context's IDepot repository. After the transaction
 * is committed, it may hand off to Send2ServerAsync. Send2ServerAsync maps the depot to a
 * WebDepot, sends it, waits for the save response and records that response through
 * SetSaveResultAsync. ResendNotSentsAsync repeats that send for every unsent depot, with a cap on
 * how many sends run at once. ApplyAccessAsync trims the lists that GetAllAsync returns to what
 * the current cashier may see on systems other than WinClient, All and Server.
 */
using System;
using EntityCache.Core.Repository;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using PacketParser.EventArgs;
using Serilog;
using System.Collections.Generic;
using EntityCache.Core;
using PacketParser.TransferLayer.Waiters;
using System.Linq;
using EntityCache.Interfaces.Sync;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Core;
using System.Text.Json.Serialization;
using EntityCache.Business.Accounting;

namespace EntityCache.Business
{
    public class DepotBusiness : BaseBusiness<DepotBusiness> , IDepot, IDeliverableEntity, IHasJustGuid
    {
        #region Property
        public Guid Guid { get; set ; }
        /// <summary>
        /// Resolved on every read from the cache of ContextGuid, so ContextGuid must be set and its
        /// cache present before this is used.
        /// </summary>
        public override IDatabaseManager DatabaseManager { 
            get
            {
                return ClsCache.GetCache(this.ContextGuid )!.AccDatabaseManager;
            }
        }
        string? _Description;
        /// <summary>
        /// A null input is stored as an empty string, and so is a null result from FixString, so
        /// after any set Description reads as non-null.
        /// </summary>
        public string? Description { get => _Description; set => _Description = (value != null ? PacketParser.Text.FixString(value) : null) ?? ""; }

        bool? _Manfi;
        /// <summary>
        /// A stored null reads as false, so an unset Manfi and an explicit false look the same.
        /// </summary>
        public bool Manfi { get => _Manfi == null? false :_Manfi??false; set => _Manfi = value; }

        /// <summary>How a sale past zero stock is treated (the Acc_Depot column that replaced Manfi).</summary>
        public ReturnedState NegativeAmount { get; set; }
        string _Name;
        /// <summary>
        /// Same normalisation as Description: setting null stores an empty string, so validation
        /// sees a trimmed empty name rather than null.
        /// </summary>
        public string Name { get => _Name; set => _Name = (value != null ? PacketParser.Text.FixString(value) : null) ?? ""; }

        bool _Status;
        public bool Status { get => _Status; set => _Status = value; }

        /// <summary>
        /// Defaults to the moment the instance was constructed, not to any save time.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;

        public override string ContextGuid { get; set; }

        public ServerStatusForClient ServerStatus { get; set ; }

        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }

        public string? DeliveryMessage { get; set; }

        public string? DeliveryShortMessage { get; set; }
        public string? HostRefrenced { get; set; }
        #endregion
        
        #region Constantor
        /// <summary>
        /// Only the context is set here, and Guid stays Guid.Empty until the caller assigns it.
        /// </summary>
        public DepotBusiness(string contextGuid)
        { 
            this.ContextGuid = contextGuid;
        }
        #endregion

        #region Method
        
        /// <summary>
        /// Builds a result of errors and information instead of throwing, except when the context
        /// cache is gone. SaveAsync runs it inside the save transaction and decides from HasError
        /// whether to throw or to return.
        /// </summary>
        internal async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // The stock check applies only when the depot is being saved as inactive, since an
                // inactive depot must not still hold goods.
                if (!this.Status)
                {
                     var otherAnbarRel = await PrdAnbarRelationBusiness.GetAllAsync
                        (this.ContextGuid , system, null, dptGuid: this.Guid, token: token,tranName:"");

                    // One relation with a non-zero Amount is enough to block the save. The listing
                    // below then walks the relations in order, whatever their amounts.
                    if (otherAnbarRel != null && otherAnbarRel.Any(p =>p.Amount != 0))
                    {
                        ret.AddError(system, "انبار دارای کالای می باشد در چنین حالتی ابتدا موجودی انبار را تعیین وضعیت نمایید", "ListKala");
                        var cnt = 0;
                        foreach (var item in otherAnbarRel)
                        {
                            cnt++;
                            ret.AddInformation($"کالا {((await ProductCompactBusiness.GetAsync(this.ContextGuid ,item.PrdGuid ,system, null, "", token, true))?.Name)} با تعداد {item.Amount} در این انبار موجود است");
                            // Caps the list: after the fifth product line a closing line is added
                            // and the loop stops, so seven products give five lines plus the
                            // closing line.
                            if (cnt ==5)
                            {
                                ret.AddInformation("و غیره ...");
                                break;
                            }   
                        }
                    }
                }
                if (string.IsNullOrEmpty(this.Name?.Trim()))
                {
                    ret.AddError(system,"وارد کردن نام انبار الزامی است");
                }
                // GetAllAsync is passed the caller's system, so on restricted systems
                // ApplyAccessAsync may already have hidden a same-named depot. The match is exact
                // and case-sensitive on Name, and it excludes this depot's own Guid.
                DepotBusiness? depotHasSameName =(await GetAllAsync(this.ContextGuid , system, status: true,token: token))?
                    .FirstOrDefault(p => p.Name == this.Name && p.Status && p.Guid != this.Guid);
                if (depotHasSameName != null)
                {
                    // On the server the clash is resolved rather than reported. The older depot is
                    // deactivated and renamed with a suffix from 1 to 9, for example "Main"
                    // becomes "Main_4".
                    if (system == EnSystem.Server)
                    {
                        depotHasSameName.Status = false;
                        depotHasSameName.Name = $"{depotHasSameName.Name}_{new Random().Next(1,10)}";
                        // awaitOnSemaphore is false here because the SaveAsync that called this
                        // validation already holds the static _databaseSemaphore. The renamed
                        // depot's own validation then runs on the same tranName.
                        ret.AddReturnedValue(await depotHasSameName.SaveAsync(system , token , sendToServer: true, awaitOnSemaphore: false, tranName: tranName) , ReturnedState.TakeFromAnotherLayer);
                        // Validation is run again because the new suffix may itself clash with
                        // another active depot. Each pass deactivates one more duplicate until
                        // none is found.
                        ret.AddReturnedValue(await CheckValidationAsync(system,token,tranName) , ReturnedState.TakeFromAnotherLayer);
                    }
                    else
                    {
                        ret.AddError(system, $"انباری با همین نام ({Name}) در حال استفاده است\r\n" +
                        $"CuurentDepotGuid:{this.Guid }\r\n" +
                        $"existsDepotGuid:{depotHasSameName.Guid}" );
                    }

                }
                return ret;
            }
            catch(Exception ex)
            {
                // If the context cache is missing or disposed, the exception is rethrown rather
                // than folded into the result. Otherwise it is logged and returned as an error.
                if(ClsCache.GetCache (this.ContextGuid )?.IsDisposed ?? true)
                {
                    Log.Warning(ex, "");
                    throw;
                }
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Per instance, so only sends of this same object wait on each other. Sends of different
        /// depot objects can overlap.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1,1);
        /// <summary>
        /// Replaced on each Send2ServerAsync call. The previous source is cancelled first.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        /// <summary>
        /// When tranName is empty, this call owns a transaction named with a new Guid and commits
        /// or rolls it back in finally. When a name is given, the caller's transaction is joined
        /// and left open.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system , CancellationToken token
            , bool sendToServer
            , Priority priority = 0 ,bool await4Send = false , 
            bool awaitOnSemaphore = true,  short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            } 
            var transactionHasBeenCreated = false;
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // Sending is also dropped when the context buffer is disabled, whatever the caller
                // asked for.
                sendToServer = sendToServer && ClsCache.GetCache(this.ContextGuid)!.BufferEnable;
                // The guard is a using declaration inside the try block. It is released when the
                // try block ends, before the commit or rollback and before any send in finally.
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore , "DepotBusiness/SaveAsync", 60000, token);
                if(dis.Token.IsCancellationRequested)
                {
                    // Returns before the transaction exists, so finally does not try to commit or
                    // roll back.
                    return ret.AddErrorTokenIsCancelled();
                }
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid)!.AccDatabaseManager.BeginTransactionAsync(tranName!));
                }
                // Set true even for a joined transaction. The check in finally also requires
                // autoTran, so only owned transactions are closed.
                transactionHasBeenCreated = true;
                ret.AddReturnedValue(await CheckValidationAsync(system, token, tranName: tranName!));
                if (ret.HasError)
                {
                    // Outside Web, the validation errors are thrown, and the generic catch then
                    // logs them and adds the exception. Web gets the plain error result. Either
                    // way ret.HasError is true, so finally rolls back.
                    if (system != EnSystem.Web)
                    {
                        ret.throwExceptionIfError();
                    }
                    else
                    {
                        return ret;
                    }
                }
                ret.AddReturnedValue(await ClsCache.GetCache
                    (this.ContextGuid)!.CacheRepository.IDepot!.SaveAsync(this, tryCount ,token, tranName: tranName!));
            }
            catch (OperationCanceledException oce)
            {
                ret.AddReturnedValue(oce);
            }
            catch (Exception e)
            {
                
                Log.Error(e , "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // A result with any error rolls the owned transaction back. Otherwise the
                // transaction is committed, and the outcome of that step is merged into ret.
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny
                        (this.ContextGuid, tranName: tranName!, isRollBack: ret.HasError));
                }
                // Only a save with no errors is sent. With await4Send false the send runs on the
                // thread pool and its result is discarded, so send failures never reach this
                // return value.
                if (!ret.HasError && sendToServer)
                {
                    if(await4Send)
                    {
                        ret.AddReturnedValue(await Send2ServerAsync(token , system, priority));
                    }
                    else
                    {
                        var nothing = System.Threading.Tasks.Task.Run (async ()=>
                        {
                            return await Send2ServerAsync(token , system , priority);
                        });
                    }
                }
            }
            return ret;
        }
      
        /// <summary>
        /// Goes straight to the repository count with no access filtering, unlike GetAllAsync.
        /// </summary>
        public static Task<int> DbCountAsync(string contextGuid,bool? status = null ,CancellationToken token = default, string? tranName = "") => ClsCache.GetCache(contextGuid) .CacheRepository .IDepot .DbCountAsync(status, token, tranName);

        /// <summary>
        /// Follows the same owned-or-joined transaction pattern as SaveAsync, but with no
        /// semaphore, no validation and no send to the server.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10 ,CancellationToken token = default,string tranName = "")
        {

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
                    ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid)!.AccDatabaseManager.BeginTransactionAsync(tranName!));
                }
                ret.AddReturnedValue(await ClsCache.GetCache
                    (this.ContextGuid)!.CacheRepository.IDepot.RemoveAsync  
                    (this.Guid,tryCount , token, tranName: tranName!));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny
                        (this.ContextGuid , tranName: tranName!, isRollBack: ret.HasError));
                }
            }
            return ret;
        }

        /// <summary>
        /// Forwards the Guid list unchanged to the repository's KeepRangeAsync, inside an owned
        /// transaction when tranName is empty.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> KeepRangeAsync(string contextGuid,IEnumerable<Guid> items ,short tryCount = 10 ,CancellationToken token = default, string tranName = "")
        {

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
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid!)!.AccDatabaseManager.BeginTransactionAsync(tranName!));
                }
                ret.AddReturnedValue(await ClsCache.GetCache
                    (contextGuid)!.CacheRepository.IDepot.
                    KeepRangeAsync(items,tryCount , token, tranName: tranName!));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny
                        (contextGuid, tranName: tranName!, isRollBack: ret.HasError));
                }
            }
            return ret;
        }

        /// <summary>
        /// The Guid and name lookups below read the repository directly and skip ApplyAccessAsync.
        /// </summary>
        public static Task<DepotBusiness?> GetAsync(string contextGuid, Guid guid , CancellationToken token = default, string? tranName = "") => ClsCache.GetCache(contextGuid) .CacheRepository .IDepot .GetAsync(guid, token, tranName);

        public static DepotBusiness? Get (string contextGuid, Guid guid , CancellationToken token = default, string? tranName = "") => ClsCache.GetCache(contextGuid) .CacheRepository .IDepot .Get(guid, token, tranName);

        public static Task<DepotBusiness?> GetAsync(string contextGuid, string name , CancellationToken token = default, string? tranName = "") => ClsCache.GetCache(contextGuid) .CacheRepository .IDepot! .GetByNameAsync(name, token, tranName);

        /// <summary>
        /// Saves the items one at a time in list order and never sends with await4Send. With an
        /// empty tranName, every item commits or rolls back in its own transaction. An error on one
        /// item is recorded, and the loop goes on to the next.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, IEnumerable<DepotBusiness> Lst , bool send2Server,Priority priority = 0 ,
            short tryCount = 10, string tranName = "" , CancellationToken token = default,Action<PercenteCompletedEventArgs>? percentCompleted = null)
        {
            
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            CancellationTokenSource invokeToken = new CancellationTokenSource();
            try
            {
                // A null or empty list returns an empty result at once. The progress callback is
                // still raised from finally, with counts of zero.
                if (!(Lst?.Any() ?? false) )
                {
                    return ret;
                }
                int current = 0;
                foreach (var item in Lst)
                {
                    current++;
                    if(token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    // The fifth argument is await4Send, so each item's send, when enabled, runs in
                    // the background and its outcome is not merged here.
                    ret.AddReturnedValue(await item.SaveAsync(system , token ,send2Server  , priority, false, tryCount: tryCount, tranName: tranName));
                    if (percentCompleted != null)
                    {
                        // Each progress call gets a fresh token that cancels itself after 60
                        // seconds, and the previous call's token is cancelled. Only the latest
                        // notification stays live.
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60000);
                        var invokeTkn = invokeToken.Token;
                        // Lst.Count() enumerates the sequence again on every item, and current is
                        // 1-based. For three depots the reports are 1/3, 2/3 and 3/3.
                        percentCompleted(new PercenteCompletedEventArgs( Lst.Count(), current, item.Name,invokeTkn));
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Runs in finally, so a final report with current equal to total is posted on the
                // thread pool even after cancellation or an error.
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(60000);
                    var invokeTkn = invokeToken.Token;
                    _ = Task.Run(() =>
                      {
                          percentCompleted(new PercenteCompletedEventArgs(Lst?.Count() ?? 0, Lst?.Count() ?? 0, "" ,invokeTkn));
                      });
                }
            }
            return ret;
        }

        /// <summary>
        /// The repository list is filtered by ApplyAccessAsync before it is returned, so the result
        /// depends on the system passed in and on the current cashier.
        /// </summary>
        public static async Task<IEnumerable<DepotBusiness>?> GetAllAsync(string contextGuid , EnSystem system, bool? status = true, string tranName = "", CancellationToken token = default) => await ApplyAccessAsync(contextGuid ,await ClsCache.GetCache(contextGuid) .CacheRepository .IDepot .GetAllAsync(status, token: token, tranName: tranName), system,token);

        /// <summary>
        /// Takes the depot from the current cashier. With no cashier, or no depot on it, Guid.Empty
        /// is returned rather than null.
        /// </summary>
        public static async Task<Guid> GetDefaultDepotGuidAsync(string contextGuid  ,
           CancellationToken token = default, string? tranName = "")
        {
            var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid , token);

            var depotGuid = cashier?.DepotGuid;
            if (depotGuid is not null)
            {
                return depotGuid.Value;
            }
            return Guid.Empty;
        }

        public override IEditableDelivery? GetRepository()
        {
            return ClsCache.GetCache(ContextGuid)!.CacheRepository .IDepot   ;
        }
        /// <summary>
        /// Writes a server SaveResponse back through the repository. Send2ServerAsync calls it
        /// without a tranName, so it opens and closes its own transaction.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item , CancellationToken token, short tryCount = 10, string? tranName = "")
        {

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
                    ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid)!.AccDatabaseManager.BeginTransactionAsync(tranName!));
                }
                ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid)!.CacheRepository.IDepot!.SetSaveResult(item,token,tryCount,tranName));
            }
            catch (OperationCanceledException oce)
            {
                ret.AddReturnedValue(oce);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(this.ContextGuid, tranName: tranName! , isRollBack: ret.HasError));
                }
            }
            return ret;
        }

        public static Task<DepotBusiness?> GetFromDatabaseAsync(string contextGuid  , Guid guid , CancellationToken token = default, string? tranName = "")
        {
            // Guid.Empty short-circuits to null without touching the cache.
            if(guid == Guid.Empty)
            {
                return Task.FromResult<DepotBusiness?>(null); 
            }
            return ClsCache.GetCache(contextGuid)!.CacheRepository .IDepot .GetFromDatabaseAsync(guid, token, tranName);
        }

        /// <summary>
        /// Instance entry point that only forwards to the static ResendNotSentsAsync. The
        /// contextGuid argument is used instead of this instance's ContextGuid.
        /// </summary>
        public  Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid  ,CancellationToken token, string? tranName, short maxParalelTask)
        {
            return ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);
        }
        /// <summary>
        /// Finds unsent depots, skips any whose stored status is already delivered, and sends the
        /// rest. Progress and the final state are reported through the context's Depot sync log
        /// when there is one.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid , CancellationToken token, string? tranName = "" , short maxParalelTask = 20)
        {
            var token2 = token;
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            // A progress marker that is included in the error log, to show how far the method got
            // before an exception.
            var line = 0;
            var ret = new ReturnedSaveFuncInfo();
            var log = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.Depot;
            try
            {
                if(log != null)
                {
                    log.ShortMessage = "در حال ارسال انبارها";
                    log.Status = SyncStatus.Syncing;
                    // The log holds this same result object, so errors merged later are visible
                    // through FinalStatus.
                    log.FinalStatus = ret;
                    log.Group = SyncPart.MaxAcceptedPriority;
                }
                if(token2.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                // A missing buffer cancellation token is treated as no server connection, and the
                // method returns an error before any database read.
                if ((ClsCache .GetCache (contextGuid )?.BufferCancellationToken) == null)
                {
                    return ret.AddError(EnSystem.WinClient, "ارتباط با سرور برقرار نیست!");
                }
                line = 5;
                if(token2.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                if (ClsCache.GetCache(contextGuid).CacheRepository.IDepot == null)
                {
                    // Thrown on purpose so that the catch below logs it with the line marker and
                    // folds it into the result.
                    throw new NullReferenceException("ClsCache.GetCache(contextGuid) .CacheRepository.IDepot is null");
                } 
                var notSents = await ClsCache.GetCache (contextGuid)!.CacheRepository .IDepot !.GetAllNotSentAsync(token2, tranName: tranName!) ?? new List<Guid>();
                if (log != null)
                {
                    log.TotalCount = notSents?.Count ?? 0;
                }
                {
                    line = 6;
                    if(token2.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    // An empty list returns an information entry only, and finally then marks the
                    // log as successful.
                    if((notSents == null || !notSents.Any()))
                    {
                        return ret.AddInformation($"انبارها سینک هستند تعداد انبار سینک شده:{notSents?.Count ??0}");
                    }
                    if(token2.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    var tasks = new List<System.Threading.Tasks.Task<ReturnedSaveFuncInfo>>();
                    var cnt = 0;
                    if(notSents != null && notSents.Any())
                    foreach (var item in notSents)
                    {
                        cnt++;
                        if(token2.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        // Each depot is reloaded from the database so that its stored ServerStatus
                        // is checked, not a cached copy's.
                        DepotBusiness? obj = await GetFromDatabaseAsync(contextGuid ,  item,token2 , tranName!);
                        if(log != null)
                        {
                            log.ShortMessage = "انبار جاری:" + obj?.Name;
                            log.Count = cnt;
                        }
                        if (obj == null)
                            continue;
                        // Depots already delivered, with or without queue, are only reported as
                        // information and are not sent again.
                        if (obj!.ServerStatus == ServerStatusForClient.Delivered || 
                            obj.ServerStatus == ServerStatusForClient.DeliveredWithQueue )
                        {
                                ret.AddInformation("current status on database is delivered!\r\n" +
                                    $"EntityType: Depot \r\n" +
                                    $"EntityGuid:{obj?.Guid??Guid.Empty}\r\n" +
                                    $"EntityName:{obj?.Name}" );
                                continue;
                        }
                        if(token2.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        // obj is declared inside the loop, so each task captures its own depot.
                        // Every send is made as WinClient, whatever system started the resend.
                        tasks.Add(System.Threading.Tasks.Task.Run(async ()=>
                        {
                            return await obj.Send2ServerAsync( token2 , PacketParser.Entities.EnSystem.WinClient );
                        }  ,  token2 ));
                        // Keeps at most maxParalelTask sends in flight. With the default of 20 and
                        // 45 depots, each add after the twentieth first waits for one finished
                        // task and merges its result. A value of zero or below makes every add
                        // wait, which runs the sends one by one.
                        if(tasks.Count >= maxParalelTask )
                        {
                            var k = await System.Threading.Tasks.Task.WhenAny(tasks);
                            ret.AddReturnedValue(await k ,ReturnedState.TakeFromAnotherLayer);
                            tasks.Remove(k);
                        }
                    }
                    // Waits for the sends still running and merges all their results.
                    ret.AddReturnedValue(await System.Threading.Tasks.Task.WhenAll(tasks));
                    if(token2.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    tasks= null;
                }
            }
            catch(OperationCanceledException oce)
            {
                ret.AddReturnedValue(oce);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Line:{line}");
                ret.AddReturnedValue(ex);
            }
            finally
            {

                // The log's final state follows ret.HasError. A cancellation also reads as
                // failure, because it adds an error.
                if (log != null)
                {
                    if (ret.HasError)
                    {
                         log.ShortMessage = "با شکست مواجه شد";
                         log.Status = SyncStatus.Error;
                    }
                    else
                    {
                         log.ShortMessage = "با موفقیت انجام شد.";
                         log.Status = SyncStatus.Success;
                    }

                }
            }
            return ret;
        }

        /// <summary>
        /// Sends only this depot. A newer call on the same instance cancels the older call's send
        /// token.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token , EnSystem system,
            PacketParser.Entities.Priority priority = PacketParser.Entities.Priority.Normal )
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // Cancels the source from the previous call on this instance, whose token that
                // call passed to GaurdAsync, then creates a new source for this call.
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                var snd = _sendToken.Token;
                using var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore,
                    awaitOnSemaphore: true, "DepotBusiness/Send2ServerAsync", 60000, token , snd);
                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                // The mapper fills a new WebDepot from this object, and the list is turned into
                // save-request packets.
                List<WebDepot> Dps = new List<WebDepot>();
                Dps.Add(await EntityCache.Mapping.BusinessMappers.OrderDepot.DepotMapper
                    .Instance.MapAsync(this.ContextGuid,this , new PacketParser.Entities.WebDepot(), "", token));
                var paks = WebDepot.GenerateSaveRequest(Dps, 0);
                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                // The waiter for this depot's Guid is created before the send starts. It shares
                // the guard token, with 300000 as its other argument.
                using (var waiter = new PacketParser.TransferLayer.Waiters.Accounting.Hesab.DepotWaiter
                    (PacketParser.Entities.WebContextHolder.GetWebContextHolder(this.ContextGuid)  , this.Guid , dis.Token ,
                     300000))
                {
                    // SendData runs on the thread pool and its task is not awaited. The outcome is
                    // judged only by what the waiter returns.
                    var _ = System.Threading.Tasks.Task .Run(()=>
                    {
                        return ClsCache.GetCache(ContextGuid)!. SendData (paks,priority)!;
                    },token);
                    var rs = await waiter.WaitForSaveResponse( "DepotBusinessWaiter");
                    ret.AddReturnedValue(rs, ReturnedState.TakeFromAnotherLayer);
                    // The server response is written back only when neither the send nor the wait
                    // added an error.
                    if (!ret.HasError)
                    {
                        ret.AddReturnedValue(await this.SetSaveResultAsync(rs.value!, token));
                    }
                }
            }
            catch (OperationCanceledException oce)
            {
                ret.AddReturnedValue(oce);
            }
            catch (Exception e)
            {
                Log.Error(e , "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        #endregion
        /// <summary>
        /// Static, so it is shared by every DepotBusiness instance in every context, and SaveAsync
        /// calls run one at a time across all depots.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        #region Extra method
        /// <summary>
        /// WinClient, All and Server see every item. With no current cashier, every item is
        /// returned as well. A cashier without AllDepotsAccess sees only the depot matching its
        /// DepotGuid.
        /// </summary>
        private static async Task<IEnumerable<DepotBusiness>?> ApplyAccessAsync(string contextGuid, IEnumerable<DepotBusiness>? items ,  EnSystem system, CancellationToken token)
        {
            try
            {
                if (system == EnSystem.WinClient || system == EnSystem.All || system == EnSystem.Server)
                {
                    return items;
                }
                var currentCashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token);
                if (currentCashier == null)
                {
                    return items;
                }

                if (!currentCashier.AllDepotsAccess)
                {
                    items = items?.Where(p => p.Guid == currentCashier.DepotGuid);
                }
                // Cancellation returns null, not a partial list, so callers must treat null as "no
                // answer".
                if (token.IsCancellationRequested)
                {
                    return null;
                }
                // Materialises the filter so that the cashier check is applied once, not again on
                // every enumeration by the caller.
                items = items?.ToList();
                if (token.IsCancellationRequested)
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                // Errors here are logged and rethrown, unlike the other methods, which fold errors
                // into the result.
                Log.Error(e, "");
                throw;
            }
            return items;
        }
        /// <summary>
        /// Reuses the list filter on a one-item list. SingleOrDefault gives the item when the
        /// filter keeps it and null when it is filtered out or the call is cancelled.
        /// </summary>
        private static async Task<DepotBusiness?> ApplyAccessAsync(string contextGuid, DepotBusiness? item, EnSystem systen, CancellationToken token)
        {
            return (await ApplyAccessAsync(contextGuid, new List<DepotBusiness>() { item! }, systen, token))?.SingleOrDefault();
        }
        #endregion
    }


}
