/*
 * Records cheque status changes for one context and turns each saved change into a two-row
 * accounting voucher (SanadBusiness). Reads go straight to the context's cache repository, and
 * GetLastOperationAsync picks the filtered row with the highest Ordinal. SaveAsync runs under
 * _databaseSemaphore inside a transaction, which it opens itself when no tranName is passed. It
 * resolves StatusId, stores the operation, logs it, builds the voucher with GenerateSanadAsync and
 * saves it, then in finally settles the transaction, optionally pushes to the server and raises a
 * saved event. SaveRangeAsync takes an incoming ChequeShOperationVersion5 and dispatches on
 * NewState to one of three handlers.
 */
using Serilog;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Filters;
using PacketParser.Filters.Configs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Business.Report;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeShOperationBusiness : IChequeShOperation, IHasContext,IHasGuid, IHasModified,
        IHasJustGuid, IHasStatus, ISyncFromClient2Server<ChequeShOperationBusiness>, IDeliverableEntity,
        IEditableDelivery
    {
        /// <summary>
        /// Keys every ClsCache.GetCache lookup in this class; the constructor sets it.
        /// </summary>
        public string ContextGuid { get; set; }
        public SanadSt SanadSt { get; set; }
        public int SanadNo { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// Starts empty; GenerateSanadAsync uses it as the voucher description and falls back to
        /// generated row text while it is empty, and SaveAsync passes it as the log's callerCode.
        /// </summary>
        public string SanadDescription { get; private set; } = "";
        public Guid CashierGuid { get; set; }
        public Guid ChequeGuid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public Guid Guid { get; set; }
        public Guid CreditMoeinGuid { get; set; }
        public Guid? CreditTafsilGuid { get; set; }
        public Guid DebitMoeinGuid { get; set; }
        public Guid? DebitTafsilGuid { get; set; }
        /// <summary>
        /// GetLastOperationAsync treats the highest Ordinal among matching rows as the latest
        /// operation.
        /// </summary>
        public short Ordinal { get; set; }
        public ENCheckSHStatus? OldState { get; set; }
        public ENCheckSHStatus NewState { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public short StatusId { get; set; }
        public DateTime? DateUtc { get; set; }
        public decimal Price { get; set; }

        /// <summary>
        /// Initial and maximum count of 1, so at most one holder at a time.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        
        public ChequeShOperationBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        /// <summary>
        /// Null arguments leave the matching filter properties null. Returns null when the
        /// repository gives null or no rows; otherwise the row with the largest Ordinal, e.g.
        /// ordinals 1, 3, 2 give the row with 3. Exceptions are logged and rethrown.
        /// </summary>
        public static async Task<ChequeShOperationBusiness> GetLastOperationAsync(string contextGuid,
            Guid? chequeGuid = null, ENCheckSHStatus? lastStatus = null, CancellationToken token = default,
            string tranName = "")
        {
            try
            {
                var filter = new ChequeShOperationFilter { ChequeGuid = chequeGuid, LastStatus = lastStatus };
                var res = await GetAllAsync(contextGuid,filter, token,tranName);
                if (res == null || !res.Any())
                    return null;
                var opr = res?.OrderByDescending(s => s.Ordinal)?.FirstOrDefault();
                return opr;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Delegates to the context's cache repository with the filter unchanged; GetAsync below
        /// does the same for a single Guid.
        /// </summary>
        public static Task<IEnumerable<ChequeShOperationBusiness>> GetAllAsync(string contextGuid, ChequeShOperationFilter filter, CancellationToken token = default,string tranName="")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation.GetAllAsync(filter, token,tranName);
        }

        public static Task<ChequeShOperationBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default,string tranName="")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation.GetAsync(guid, token,tranName);
        }

        public async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> SaveAsync(EnSystem system, bool sendToServer, 
            CancellationToken token = default,bool awaitOnSemaphore = true,short tryCount=10,string tranName="")
        {
            // With no tranName from the caller, this method owns the transaction: it makes a fresh
            // name, begins it and settles it in finally. Otherwise it joins the caller's
            // transaction and leaves settling to the caller.
            var autoTran = string.IsNullOrEmpty(tranName);
            if(autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            var transactionHasBeenCreated = false;
            try
            {
                // Narrows sendToServer. It stays true only if buffering is enabled and the system
                // is not Standard, so passing true with EnSystem.Standard yields false.
                sendToServer &= ClsCache.GetCache(ContextGuid).BufferEnable && (system!=EnSystem.Standard);
                ret.value = null;
                using (var dis = await
                       PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore,
                           $"{nameof(ChequeShOperationBusiness)}/{nameof(SaveAsync)}", token: token))
                {
                    // The guard may return with its token already cancelled; the save then stops
                    // before any transaction work.
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (autoTran)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    }

                    // Set even when joining a caller's transaction, but finally settles only when
                    // autoTran is also true.
                    transactionHasBeenCreated = true;

                    // Resolves the status id for a new CHECK_SH document for this cashier, inside
                    // the same transaction.
                    var statusId = await SanadStatusReportBusiness.GetSanadStatusIdAsync(ContextGuid,
                        CashierGuid,
                        Document.CHECK_SH,
                        StatusId,
                        EntityChangeSt.New,
                        system,
                        token,
                        tranName);

                    // StatusId ends equal to the resolved value on both branches, whether or not
                    // that value is zero.
                    if (statusId == 0)
                    {
                        if (StatusId != statusId)
                            StatusId = statusId;
                    }
                    else
                    {
                        if (StatusId != statusId)
                            StatusId = statusId;
                    }

                    // tryCount is handed to the repository save. On error the method returns
                    // early, but finally still settles the transaction.
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ChequeShOperation
                        .SaveAsync(this, tryCount, token, tranName));
                    if (ret.HasError)
                        return ret;
                    // A client-side save whose source is not the server stops once the row is
                    // stored: no log entry and no voucher.
                    if (ClsCache.GetCache(ContextGuid).Source != ENSource.Server && system == EnSystem.Client)
                        return ret;

                    CashiersLogBusiness.Logger(ContextGuid, system, sendToServer, EnLog.CHECK_SH,
                        ENAction.Insert, this, callerCode: SanadDescription, key1: ChequeGuid);
                    // A null voucher becomes an exception, which the catch below logs and records
                    // in ret.
                    var sanad = await GenerateSanadAsync(system, token,tranName) ?? throw new Exception("Sanad is null");
                    var lstSanadDetCover = await GetSanadCoverListAsync(system, token,tranName);
                    // Links the voucher to this operation's Guid under CHECK_SH and passes the
                    // cover list built from the same transaction.
                    ret.AddReturnedValue(await sanad.SaveAsync(system,token,forceUploadAll: true,tranName:
                        tranName, lstSanadDetCover: lstSanadDetCover, documents: new Tuple<Document, Guid>(Document.CHECK_SH, Guid)
                    ));
                    if (ret.HasError)
                        return ret;
                    ret.value = sanad;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Observed before the transaction is settled; the value is handed to
                // Send2ServerAsync.
                var result = await ClsCache.ObserveTransactionDistinity(ContextGuid, tranName);
                if (autoTran & transactionHasBeenCreated)
                {
                    
                    // ret.HasError decides how the owned transaction is settled.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }

                // Pushing happens only after success. A server source resends unsent cheques,
                // while other sources start Send2ServerAsync without awaiting it.
                if (sendToServer && !ret.HasError)
                {
                    if (ClsCache.GetCache(ContextGuid).Source == ENSource.Server)
                    {
                        Task.Run(() => ViewCheckShBusiness.ResendNotSentAsync(ContextGuid, token));

                    } 
                    else
                        _ = Task.Run(() => Send2ServerAsync(token, system,result));
                }

                // The saved event fires only for EnSystem.Server and only on success.
                if (!ret.HasError && system == EnSystem.Server)
                {
                    ClsCache.GetCache(ContextGuid).BusinessAggregator.Events.ChequeSh.RaiseOperationSaved(this, EventArgs.Empty);
                }
            }
            return ret;
        }

        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, EnSystem system,
            ChequeShOperationVersion5 operation, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            var autoTran = string.IsNullOrEmpty(tranName);
            if(autoTran)
                tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            try
            {
                // A null operation returns an empty result before any transaction is opened.
                if (operation == null)
                    return res;

                // A cheque whose payment record is already Cancelled is skipped. This read runs
                // before the transaction exists and is not given tranName.
                var pardakhtCheckShBusiness = await PardakhtCheckShBusiness.GetAsync(contextGuid, operation.ChequeGuid,token);
                if(pardakhtCheckShBusiness != null && pardakhtCheckShBusiness.Status == ENCheckSHStatus.Cancelled)
                    return res;

                if (autoTran)
                {
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }

                transactionHasBeenCreated = true;
                // An empty cashier is replaced by the first active cashier returned for the
                // context.
                if (operation.CashierGuid == Guid.Empty)
                {
                    operation.CashierGuid = (await CashierBusiness.GetAllAsync(contextGuid,status:true, token,tranName)).FirstOrDefault(q => q.Status).Guid;
                }
                // Carries the operation's identifying fields to whichever state handler runs.
                var filter = new ChequeShOperationConfig
                {
                    CashierGuid = operation.CashierGuid,
                    System = system,
                    ChequeGuid = operation.ChequeGuid,
                    DateM = operation.DateM,
                    Guid = operation.Guid,
                    SanadNo = operation.SanadNo
                };
                // A NewState other than these three matches no case, so nothing is dispatched and
                // the transaction is settled without changes.
                switch (operation.NewState)
                {
                    case ENCheckSHStatus.Returned:
                        res.AddReturnedValue(await BargashtZadanAsync(contextGuid, filter, token, tranName));
                        break;
                    case ENCheckSHStatus.Paid:
                        res.AddReturnedValue(await ElamPardakhtAsync(contextGuid, filter, token, tranName));

                        break;
                    case ENCheckSHStatus.Cancelled:
                        res.AddReturnedValue(await EbtalAsync(contextGuid, filter, token, tranName));
                        break;
                }

                if (res.HasError)
                    return res;
                // On success TransactionDestiny is called here with an extra false argument. When
                // this method owns the transaction, finally calls it again with the final error
                // state.
                res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid,tranName,res.HasError, false)); 
        
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            finally
            {
                if (autoTran & transactionHasBeenCreated)
                {
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError));
                }
            }

            return res;
        }

        /// <summary>
        /// Builds an unsaved voucher whose debit and credit rows both carry the cheque's price, so
        /// the voucher balances. The caller saves it. Exceptions are logged and rethrown.
        /// </summary>
        public async Task<SanadBusiness> GenerateSanadAsync(EnSystem system, CancellationToken token,string tranName)
        {
            try
            {
                
                string state = "";
                // Picks a fixed description text for each handled state; any other state leaves it
                // empty.
                switch (NewState)
                {
                    case ENCheckSHStatus.Returned:
                        state = "اعلام برگشت چک شخصی";
                        break;
                    case ENCheckSHStatus.Paid:
                        state = "اعلام پرداخت چک شخصی";
                        break;
                    case ENCheckSHStatus.Cancelled:
                        state = "ابطال چک شخصی";
                        break;
                }
                var pardakhtCheque = await PardakhtCheckShBusiness.GetAsync(ContextGuid, ChequeGuid, token, tranName);
                SanadBusiness sanad = null;
                // A fresh Guid is used unless SanadNo points to an existing voucher. In that case
                // the rebuilt voucher reuses that voucher's Guid, so saving it replaces the old
                // one.
                var oldGuid = Guid.NewGuid();
                if (SanadNo > 0)
                {
                    sanad = await SanadBusiness.GetAsync(ContextGuid, SanadNo, token, tranName);
                    if (sanad != null)
                    {
                        oldGuid = sanad.Guid;
                    }
                }
                // The constructor gets the found voucher's number or 0, while the SanadNo property
                // is then set from this operation.
                sanad = new SanadBusiness(ContextGuid,sanad?.SanadNo??0)
                {
                    ChangeStatus = EntityChangeSt.New,
                    ContextGuid = ContextGuid,
                    DateM = DateM,
                    Guid = oldGuid,
                    Id = 0,
                    IsTemp = true,
                    Modified = DateTime.Now,
                    SanadNo = SanadNo,
                    SanadSt = SanadSt,
                    SanadType = SanadType.SANAD,
                    Source = ClsCache.GetCache(ContextGuid).Source,
                    Status = true,
                    UserGuid = CashierGuid,
                    Description = SanadDescription
                };
                // A missing cheque record leaves the number, bank and due-date parts empty around
                // the fixed text.
                var rowDesc = state + " (" + pardakhtCheque?.Number + ") " + pardakhtCheque?.BankName + " سررسید " +
                              pardakhtCheque?.DateSarresidSh;
                // SanadDescription wins when set; otherwise the generated row text becomes the
                // voucher description.
                if (string.IsNullOrEmpty(sanad.Description)) sanad.Description = rowDesc;
                // The debit row is added first, so NextOrdinal gives it the lower ordinal. For a
                // price of 5,000,000 this row is debit 5,000,000, credit 0, and the credit row
                // below is the reverse. A missing cheque gives 0 on both rows.
                var debit = new Sanad_DetBusiness(ContextGuid,system,Guid, Document.CHECK_SH, sanad.NextOrdinal())
                {
                    Credit = 0,
                    Debit = pardakhtCheque?.Price ?? 0,
                    RowDesc = sanad.Description,
                    Guid = Guid.NewGuid(),
                    MasterGuid = sanad.Guid,
                    Modified = DateTime.Now,
                    Serial = pardakhtCheque?.Number,
                    DateSarresid = pardakhtCheque?.DateSaresid
                };
                // The debit row is posted to the operation's debit moein and optional tafsil
                // accounts.
                await debit.SetMoeinGuidAsync(DebitMoeinGuid, token, tranName);
                await debit.SetTafsilGuidAsync(DebitTafsilGuid, tranName, token);
                await sanad.AddToListSanadAsync(debit,system,token);
                var credit = new Sanad_DetBusiness(ContextGuid, system, Guid, Document.CHECK_SH, sanad.NextOrdinal())
                {
                    Credit = pardakhtCheque?.Price ?? 0,
                    Debit = 0,
                    RowDesc = sanad.Description,
                    Guid = Guid.NewGuid(),
                    MasterGuid = sanad.Guid,
                    Modified = DateTime.Now,
                    Serial = pardakhtCheque?.Number,
                    DateSarresid = pardakhtCheque?.DateSaresid
                };
                // The credit row mirrors the debit row on the operation's credit accounts.
                await credit.SetMoeinGuidAsync(CreditMoeinGuid, token, tranName);
                await credit.SetTafsilGuidAsync(CreditTafsilGuid, tranName, token);
                await sanad.AddToListSanadAsync(credit,system,token);
                return sanad;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
    }
}
