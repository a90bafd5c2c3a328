/*
 * Keeps one licence-lock record (LkInfoBusiness) in the entity cache, loads and searches these
 * records, saves them locally and pushes them to the server. SaveAsync writes the record inside a
 * transaction under a semaphore shared by all instances. On success it may write a cashier log
 * that describes the change, built by GetChanges, and it may call Send2ServerAsync.
 * Send2ServerAsync maps the record to a WebLkInfo, queues it on the cache, waits for the reply for
 * this serial, and saves the delivery outcome through SaveAsync without sending again.
 * ResendNotSentsAsync runs that send for every unsent serial, with a cap on how many sends run at
 * once, and reports progress to the cache's sync controller.
 */
using EntityCache.Business.Accounting;
using EntityCache.Interfaces.Sync;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Department;
using PacketParser.EventArgs;
using PacketParser.Utility;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;


namespace EntityCache.Business.Department
{
    public class LkInfoBusiness : ILkInfo, IHasContext
    {
        /// <summary>
        /// Cached customer, filled by SetCustomerInfo or lazily by GetCustomerInfoAsync;
        /// SearchAsync reads this field directly after loading it.
        /// </summary>
        private CusCompactBusiness customerInfo;
        /// <summary>
        /// Per-instance gate with one slot, so sends of the same object run one at a time; other
        /// instances have their own gate.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Replaced on every Send2ServerAsync call; cancelling the old one signals any earlier send
        /// of this instance to stop.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();



        #region Properties
        public PacketParser.Entities.AccountingPackage AccountingPackage { get; set; }
        public ENCode TypeAccounting { get; set; }
        public HozoorPackage HozoorType { get; set; }
        public long LKSerial { get; set; }
        public DateTime ExpireDate { get; set; }
        public Guid TafsilGuid { get; set; }
        public DateTime StartDate { get; set; }
        public string Description { get; set; }
        public bool Tolid { get; set; }
        public bool BarCode { get; set; }
        public bool Scale { get; set; }
        public bool SpecialAccountingPackage { get; set; }
        public bool IsOffline { get; set; }
        public TypeHozor Hozor_Hoghogh { get; set; }
        public short ScaleCount { get; set; }
        public short MaxActivationDays { get; set; }
        public short Net_Accounting { get; set; }
        public short Net_Hozor { get; set; }
        public short Net_Scales { get; set; }
        public bool CallerID { get; set; }
        public DateTime? FailedDate { get; set; }
        public string FailedDescription { get; set; }
        public DateTime Modified { get; set; }
        public string ContextGuid { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public EntityChangeSt ChangeStatus { get; set; }

        /// <summary>
        /// Recomputed from ExpireDate on each read, so the value changes as the clock moves and is
        /// never stored.
        /// </summary>
        public int RemainingDays
        {
            get
            {
                return Calendar.RemainingDays(ExpireDate);
            }
        }
        public int UsedDays
        {
            get
            {
                return Calendar.UsedDays(ExpireDate);
            }
        }
        /// <summary>
        /// Starts as true for new instances, matching the declared default value.
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
        public DateTime? DisableActivationCodeDate { get; set; }
        public EnLK_SpecialFacilities SpecialFacilities { get; set; }
        public string URLTamdid
        {
            get
            {
                return $"http://activation.example/active.aspx?LK={LKSerial}";
            }
        }

        /// <summary>
        /// A lock counts as failed only when FailedDescription is non-empty; FailedDate is not
        /// consulted.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public bool IsFailed
        {
            get
            {
                return !string.IsNullOrEmpty(FailedDescription);
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public string StrHozor_Hoghogh
        {
            get
            {
                return PacketParser.Utilities.GetDisplay(Hozor_Hoghogh);
            }
            // The setter does nothing, so assigning this display text has no effect; the value
            // always comes from Hozor_Hoghogh.
            set
            {
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public string StrTypeAccounting
        {
            get
            {
                return PacketParser.Utilities.GetDisplay(TypeAccounting);
            }
            // Empty setter: writes are ignored and the getter always reflects TypeAccounting.
            set
            {
            }
        }

        public string ExpireDateSh
        {
            get
            {
                return Calendar.MiladiToCalture(ExpireDate);
            }
        }
        public string StartDateSh
        {
            get
            {
                return Calendar.MiladiToCalture(StartDate);
            }
        }
        /// <summary>
        /// Builds a display label with an accounting part and an attendance part; either part is
        /// left out when its level is None, so both at None gives an empty string.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public string TypeLock
        {
            get
            {
                var ret = "";
                try
                {
                    if (TypeAccounting != ENCode.None)
                    {
                        ret += "حسابداری سطح :" + PacketParser.Utilities.GetDisplay(TypeAccounting);
                    }
                    if (Hozor_Hoghogh != TypeHozor.NONE)
                    {
                        ret =ret+ " سطح حضور و غیاب: " + PacketParser.Utilities.GetDisplay(Hozor_Hoghogh);
                    }
                }
                catch (Exception ex)
                {
                    // A failure in the display lookup is logged and whatever text was built so far
                    // is returned.
                    Log.Error(ex, "");
                }
                return ret;
            }
        }
        public LkInfoMeta MetaData { get; set; }
        public Guid Guid { get; set; }
        /// <summary>
        /// Each Has property tests whether all bits of one flag are set in SpecialFacilities; e.g.
        /// with Tax|Cheque set, HasTax and HasCheque are true and HasDepot is false.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public bool HasTax
        {
            get
            {
                return (SpecialFacilities & EnLK_SpecialFacilities.Tax) == EnLK_SpecialFacilities.Tax;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public bool HasAghsat
        {
            get
            {
                return (SpecialFacilities & EnLK_SpecialFacilities.Aghsat) == EnLK_SpecialFacilities.Aghsat;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public bool HasCheque
        {
            get
            {
                return (SpecialFacilities & EnLK_SpecialFacilities.Cheque) == EnLK_SpecialFacilities.Cheque;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public bool HasCustomerClub
        {
            get
            {
                return (SpecialFacilities & EnLK_SpecialFacilities.باشگاه_مشتريان) == EnLK_SpecialFacilities.باشگاه_مشتريان;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public bool HasProductSerial
        {
            get
            {
                return (SpecialFacilities & EnLK_SpecialFacilities.شماره_سريالي) == EnLK_SpecialFacilities.شماره_سريالي;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public bool HasAdvancedFinance
        {
            get
            {
                return (SpecialFacilities & EnLK_SpecialFacilities.AdvancedFinance) == EnLK_SpecialFacilities.AdvancedFinance;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public bool HasVoiceCall
        {
            get
            {
                return (SpecialFacilities & EnLK_SpecialFacilities.تلفن_گويا) == EnLK_SpecialFacilities.تلفن_گويا;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public bool HasDepot
        {
            get
            {
                return (SpecialFacilities & EnLK_SpecialFacilities.Depot) == EnLK_SpecialFacilities.Depot;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public bool HasMultiCurrency
        {
            get
            {
                return (SpecialFacilities & EnLK_SpecialFacilities.چند_نرخی_ارزی) == EnLK_SpecialFacilities.چند_نرخی_ارزی;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public bool HasService
        {
            get
            {
                return (SpecialFacilities & EnLK_SpecialFacilities.Service) == EnLK_SpecialFacilities.Service;
            }
        }

        #endregion

        #region Ctor
        /// <summary>
        /// The context id picks the cache, database and web context that every later call uses.
        /// </summary>
        public LkInfoBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }
        #endregion

        #region Methods

        public void SetCustomerInfo(CusCompactBusiness value)
        {
            this.customerInfo = value;
        }


        public void Dispose()
        {
        }


        /// <summary>
        /// Loads the ledger entry for TafsilGuid from the same context; the caller's transaction
        /// name is passed through.
        /// </summary>
        public Task<TafsilBusiness> GetTafsilAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            return TafsilBusiness.GetAsync(ContextGuid, system, this.TafsilGuid, tranName, token);
        }
        public async Task<string> GetTafsilNameAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {

            // Returns null when no ledger entry is found, rather than throwing.
            return (await TafsilBusiness.GetAsync(ContextGuid, system, this.TafsilGuid, tranName, token))?.Name;
        }


        /// <summary>
        /// Loads the customer once and keeps it; a failed or null load leaves the field null, so
        /// the next call tries again.
        /// </summary>
        public async Task<CusCompactBusiness> GetCustomerInfoAsync(EnSystem system, string tranName, CancellationToken token)
        {
            try
            {

                if (customerInfo == null)
                {
                    this.customerInfo = await CusCompactBusiness.GetAsync(this.ContextGuid, system, this.TafsilGuid, null, tranName, token);
                }
                return customerInfo;
            }
            catch (Exception ex)
            {
                // Errors are logged and turned into a null result, so callers must handle null.
                Log.Error(ex, "");
                return null;
            }


        }
        public async Task<string> GetCustomerFullNameAsync(EnSystem system, string tranName, CancellationToken token)
        {

            var cus = await GetCustomerInfoAsync(system, tranName, token);
            // Never returns null: a missing customer or name gives an empty string.
            return cus?.FullName ?? "";
        }



        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // With no transaction name from the caller, a fresh GUID name is made and this method
            // owns that transaction.
            bool autoCreateTran = string.IsNullOrEmpty(tranName);
            if (autoCreateTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            bool hasTransaction = false;
            try
            {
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
                if (autoCreateTran && hasTransaction)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(this.ContextGuid, tranName, ret.HasError, true));
                }
            }

            return ret;

        }


        /// <summary>
        /// Sends this record to the server and waits for the reply. Each call cancels any earlier
        /// pending send of the same instance, then waits on the per-instance gate. The outcome is
        /// stored and saved locally before returning.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(string formOrWay, CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
        {
            JaegerMonitor monitorJaeger = new JaegerMonitor(); ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {

                // Cancel the previous send token first, so an older call still waiting on the gate
                // or for a reply can give up.
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                var tokenToCancel = _sendToken.Token;
                // The guard waits for the gate and watches both the caller's token and this call's
                // own token; its Token is checked below before each step.
                using (var dlS = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true,functionName:"LkInfoBusiness/Send2ServerAsync",tokens: new CancellationToken[] { token, tokenToCancel }))
                {
                    if (dlS.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    List<WebLkInfo> lstItems = new List<WebLkInfo>();
                    // Maps the current state into the web model; the list always holds exactly
                    // this one record.
                    lstItems.Add(await ToWebItemAsync());
                    var requests = WebLkInfo.GenerateSaveRequest(lstItems);
                    // Checked again after mapping, because mapping is awaited and a newer send may
                    // have cancelled this one meanwhile.
                    if (dlS.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    // The waiter is keyed by this LKSerial and is constructed before SendData is
                    // called, then awaited for the matching save response.
                    using (LkInfoWaiter waiter = new LkInfoWaiter(PacketParser.Entities.WebContextHolder.GetWebContextHolder(ContextGuid), this.LKSerial, dlS.Token))
                    {
                        ClsCache.GetCache(ContextGuid).SendData(requests, priority);
                        ret.AddReturnedValue(await waiter.WaitForSaveResponse());
                        // Only a reply with no error marks the record as Sent; the delivery date
                        // and message are set in either case.
                        if (!ret.HasError)
                        {
                            ServerStatus = ServerStatusForClient.Sent;
                        }
                        DeliveryDate = DateTime.Now;
                        // The error message from the reply is stored as both the long and the
                        // short delivery message.
                        DeliveryMessage = ret.ErrorMessage;
                        DeliveryShortMessage = ret.ErrorMessage;
                        // Saves the delivery outcome with sendToServer false, so this save does
                        // not trigger another send. EnSystem.Account also skips the cashier log
                        // inside SaveAsync.
                        await SaveAsync(formOrWay, EnSystem.Account, Accounting.CashierBusiness.GetCurrentCashierGuid(ContextGuid), false, tryCount: 10,token: token);
                        return ret;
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
            finally
            {
                // The monitor is disposed on every path, including early returns from inside the
                // guard.
                monitorJaeger.Dispose();
            }
            return ret;



        }

        /// <summary>
        /// Maps this object into a new WebLkInfo for this context; on any error it logs and returns
        /// null.
        /// </summary>
        public async Task<WebLkInfo> ToWebItemAsync()
        {
            JaegerMonitor monitorJaeger = new JaegerMonitor();
            try
            {
                return await EntityCache.Mapping.BusinessMappers.Department.LkInfoMapper.Instance.MapAsync(ContextGuid, this, new WebLkInfo());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
            finally
            {
                monitorJaeger.Dispose();
            }
        }


        /// <summary>
        /// Reads one record by serial from the context's cache repository and passes the
        /// transaction name through.
        /// </summary>
        public static Task<LkInfoBusiness> GetAsync(string contextGuid, long Serial, CancellationToken token = default, string tranName = "")
        {

            return ClsCache.GetCache(contextGuid).CacheRepository.LkInfo.GetAsync(Serial, tranName);

        }


        #endregion

        #region Save
        /// <summary>
        /// Static, so saves of every LkInfoBusiness in the process, across all contexts, go through
        /// this one slot.
        /// </summary>
        static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Saves this record and may log and send it afterwards. It makes its own transaction when
        /// tranName is empty, and otherwise joins the caller's. The logging and sending in finally
        /// happen only when no error was collected.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(string formOrWay, EnSystem system, Guid cashierGuid, bool sendToServer, Priority priority = default, bool awaitOnSemaphore = true, bool await4send = false, short tryCount = 10, string tranName = "", CancellationToken token = default)
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;

            WebLkInfo oldLkInfo = null;
            try
            {
                // The stored version is read before the gate is taken and before writing; its web
                // form is the old side of the change log.
                var oldLk = await GetAsync(ContextGuid, LKSerial);
                if (oldLk != null)
                {
                    oldLkInfo = await oldLk.ToWebItemAsync();
                }
                // Sending is turned off whenever the context's buffer is disabled, whatever the
                // caller asked for.
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable;
                // awaitOnSemaphore is passed to the guard; the guard's token is checked right
                // after.
                using (var dt = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore,functionName:"LkInfoBusiness/SaveAsync", tokens: new CancellationToken[] { token }))
                {
                    if (dt.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    // A transaction is begun only when this call made the name; a caller-supplied
                    // transaction is used as is.
                    if (autoTran)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).DptDatabaseManager.BeginTransactionAsync(tranName));

                    }
                    // Set even when the caller owns the transaction, but finally only acts on it
                    // together with autoTran.
                    transactionHasBeenCreated = true;
                    // Stops if beginning the transaction failed; finally still runs and finishes
                    // the owned transaction with the error flag set.
                    if (ret.HasError)
                    {
                        return ret;
                    }

                    // The repository writes this object with the given retry count inside the
                    // named transaction.
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.LkInfo.SaveAsync(this, tryCount, token, tranName));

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
            finally
            {
                // Only the transaction this method began is ended here; the error flag decides its
                // outcome, and that step's own result is merged into ret.
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                }
                // Runs after the transaction has ended, so a failed commit also blocks logging and
                // sending.
                if (!ret.HasError)
                {
                    // Saves made with EnSystem.Account, such as the one after a server send, write
                    // no cashier log.
                    if (system != EnSystem.Account)
                    {

                        // Not awaited: the log is written in the background and its errors are
                        // only logged inside SaveLogAsync.
                        SaveLogAsync(this.ContextGuid, system, cashierGuid, this, oldLkInfo, formOrWay);
                    }
                    if (sendToServer)
                    {
                        // With await4send the send result is merged into this save's result;
                        // otherwise the send runs detached and its outcome is only seen on the
                        // record.
                        if (await4send)
                        {
                            ret.AddReturnedValue(await Send2ServerAsync(formOrWay, token, system, priority));
                        }
                        else
                        {
                            _ = Send2ServerAsync(formOrWay, token, system, priority);
                        }
                    }
                }

            }
            return ret;
        }

        /// <summary>
        /// Writes a cashier log entry for an edit of this lock: a change summary from GetChanges
        /// plus gzip-compressed JSON of both snapshots. All errors are caught and logged, because
        /// callers start this without awaiting it.
        /// </summary>
        private static async Task SaveLogAsync(string contextGuid, EnSystem system, Guid cashierGuid, LkInfoBusiness lkInfoBusiness, WebLkInfo oldLkInfo, string formOrWay, CancellationToken token = default)
        {
            try
            {
                // The new snapshot is mapped again at log time, so it reflects the object's state
                // when this runs.
                var newLkInfo = await lkInfoBusiness.ToWebItemAsync();
                var Changes = GetChanges(newLkInfo, oldLkInfo, formOrWay);
                CashiersLogBusiness log = new CashiersLogBusiness(contextGuid)
                {
                    CashierGuid = cashierGuid,
                    Action = ENAction.Edit,
                    ChangeStatus = EntityChangeSt.Edited,
                    ContextGuid = contextGuid,
                    DateM = DateTime.Now,
                    Title = $"ویرایش قفل {newLkInfo.LKSerial} \r\n {Changes}",
                    System = system,
                    Status = true,
                    ServerStatus = ServerStatusForClient.NotSent,
                    SanadType = EnLog.CashierLkInfo,
                    SanadGuid = Guid.Empty,
                };
                // Each snapshot is stored only when present; a first definition has no old
                // snapshot.
                if (oldLkInfo != null)
                {
                    log.NewSerializedData = await PacketParser.Compression.GZip.Compress(Json.ToBytesJson(oldLkInfo));
                }
                if (newLkInfo != null)
                {
                    log.OldSerializedData = await PacketParser.Compression.GZip.Compress(Json.ToBytesJson(newLkInfo));
                }

                // Saved with the system of the original save and ten tries; the cancellation token
                // defaults to none.
                await log.SaveAsync(system, true, tryCount:10,token:token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Builds readable text for a lock change. With no old record it lists the features the new
        /// record has; otherwise it adds one line for each field whose value differs. Any exception
        /// is logged and its message is added to the text instead.
        /// </summary>
        private static String GetChanges(WebLkInfo newLkInfo, WebLkInfo oldLkInfo, string formOrWay)
        {

            // Preallocates a large buffer; the text is built by appending lines.
            StringBuilder ret = new StringBuilder(100000);
            try
            {
                if (!string.IsNullOrEmpty(formOrWay))
                {
                    // Uses Append, not AppendLine, so the method text is followed directly by the
                    // next line's text.
                    ret.Append("روش: " + formOrWay);
                }
                // No old record means the lock is new: the text lists what is enabled, ends with
                // the expiry date and returns early.
                if (oldLkInfo == null)
                {
                    ret.AppendLine($"تعریف قفل {newLkInfo.LKSerial}");
                    // With oldLkInfo null here, oldLkInfo?.Tolid is null, so this test reduces to
                    // newLkInfo.Tolid being true.
                    if (newLkInfo.Tolid && oldLkInfo?.Tolid != true)
                    {
                        ret.AppendLine("تولید فعال شد");
                    }
                    if (!newLkInfo.Tolid && oldLkInfo?.Tolid == true)
                    {
                        ret.AppendLine("تولید غیر فعال شد");
                    }
                    if (newLkInfo.BarCode)
                    {
                        ret.AppendLine("بارکد فعال");
                    }
                    if (newLkInfo.Scale)
                    {
                        ret.AppendLine("ترازو فعال");
                    }
                    if (newLkInfo.CallerID)
                    {
                        ret.AppendLine("کالر آی دی فعال");
                    }
                    if (newLkInfo.IsFailed)
                    {
                        ret.AppendLine("وضعیت مسدود شده");
                    }
                    // Enum fields are reported only when not None and numeric counts only when not
                    // zero, so a bare lock gives just the header and expiry lines.
                    if (newLkInfo.TypeAccounting != ENCode.None)
                    {
                        ret.AppendLine("حسابداری:" + newLkInfo.TypeAccounting.GetDisplay());
                    }
                    if (newLkInfo.HozoorType != HozoorPackage.None)
                    {
                        ret.AppendLine("پیکج حضورغیاب:" + newLkInfo.HozoorType.GetDisplay());
                    }
                    if (newLkInfo.Hozor_Hoghogh != TypeHozor.NONE)
                    {
                        ret.AppendLine("حضورغیاب:" + newLkInfo.Hozor_Hoghogh.GetDisplay());
                    }
                    if (newLkInfo.Net_Accounting != 0)
                    {
                        ret.AppendLine($"کلاینت شبکه حسابداری:{newLkInfo.Net_Accounting}");
                    }
                    if (newLkInfo.Net_Hozor != 0)
                    {
                        ret.AppendLine($"کلاینت شبکه حضورغیاب:{newLkInfo.Net_Hozor}");
                    }
                    if (newLkInfo.Net_Scales != 0)
                    {
                        ret.AppendLine($"تعداد کلاینت شبکه ترازو:{newLkInfo.Net_Scales}");
                    }
                    if (newLkInfo.ScaleCount != 0)
                    {
                        ret.AppendLine($"کلاینت ترازو فعال:{newLkInfo.ScaleCount}");
                    }
                    ret.AppendLine("تاریخ انقضاء: " + newLkInfo.ExpireDateSh);
                    return ret.ToString();
                }
                ret.AppendLine($"ویرایش قفل {newLkInfo.LKSerial}");

                // For each boolean feature, the old value picks the wording: old true and new
                // false gives a removal line, old false and new true gives an addition line.
                if (newLkInfo.Tolid != oldLkInfo.Tolid)
                {
                    if (oldLkInfo.Tolid)
                    {
                        ret.AppendLine("حذف زیر بسته تولید");
                    }
                    else
                    {
                        ret.AppendLine("افزودن زیر بسته تولید");
                    }

                }
                if (newLkInfo.BarCode != oldLkInfo.BarCode)
                {
                    if (oldLkInfo.BarCode)
                    {
                        ret.AppendLine("حذف زیر بسته بارکد");
                    }
                    else
                    {
                        ret.AppendLine("افزودن زیر بسته بارکد");
                    }

                }
                if (newLkInfo.CallerID != oldLkInfo.CallerID)
                {
                    if (oldLkInfo.CallerID)
                    {
                        ret.AppendLine("حذف زیر بسته کالر آی دی");
                    }
                    else
                    {
                        ret.AppendLine("افزودن زیر بسته کالر آی دی");
                    }

                }
                if (newLkInfo.Scale != oldLkInfo.Scale)
                {
                    if (oldLkInfo.Scale)
                    {
                        ret.AppendLine("حذف زیر بسته ترازو");
                    }
                    else
                    {
                        ret.AppendLine("افزودن زیر بسته ترازو");
                    }

                }
                // Failure state is derived from FailedDescription. Clearing it gives a
                // reactivation line; setting it gives a blocking line that includes the new
                // description.
                if (newLkInfo.IsFailed != oldLkInfo.IsFailed)
                {
                    if (oldLkInfo.IsFailed)
                    {
                        ret.AppendLine("فعال کردن قفل مسدود شده");
                    }
                    else
                    {
                        ret.AppendLine("مسدود کردن قفل به علت  " + newLkInfo.FailedDescription);
                    }

                }
                // Expiry dates are compared as formatted display strings, so only differences
                // visible in that format are reported.
                if (newLkInfo.ExpireDateSh != oldLkInfo.ExpireDateSh)
                {
                    ret.AppendLine("تغییر تاریخ انقضاء از " + oldLkInfo.ExpireDateSh + " به " + newLkInfo.ExpireDateSh);
                }
                if (newLkInfo.TypeAccounting != oldLkInfo.TypeAccounting)
                {
                    ret.AppendLine("تغییر نسخه حسابداری از " + oldLkInfo.TypeAccounting.GetDisplay() + " به  " + newLkInfo.TypeAccounting.GetDisplay());
                }
                if (newLkInfo.HozoorType != oldLkInfo.HozoorType)
                {
                    ret.AppendLine("تغییر پکیج حضور غیاب از " + oldLkInfo.HozoorType.GetDisplay() + " به  " + newLkInfo.HozoorType.GetDisplay());
                }
                if (newLkInfo.Hozor_Hoghogh != oldLkInfo.Hozor_Hoghogh)
                {
                    ret.AppendLine("تغییر نسخه حضور غیاب از " + oldLkInfo.Hozor_Hoghogh.GetDisplay() + " به  " + newLkInfo.Hozor_Hoghogh.GetDisplay());
                }
                // Count changes print old then new; e.g. Net_Accounting going from 2 to 5 gives
                // one line containing 2 and then 5.
                if (newLkInfo.Net_Accounting != oldLkInfo.Net_Accounting)
                {
                    ret.AppendLine($"تغییر در تعداد کلاینت شبکه حسابداری {oldLkInfo.Net_Accounting}" + " به  " + newLkInfo.Net_Accounting);
                }
                if (newLkInfo.Net_Hozor != oldLkInfo.Net_Hozor)
                {
                    ret.AppendLine($"تغییر در تعداد کلاینت شبکه حضور {oldLkInfo.Net_Hozor}" + " به  " + newLkInfo.Net_Hozor);
                }
                if (newLkInfo.Net_Scales != oldLkInfo.Net_Scales)
                {
                    ret.AppendLine($"تغییر در تعداد کلاینت شبکه ترازو {oldLkInfo.Net_Scales}" + " به  " + newLkInfo.Net_Scales);
                }
                if (newLkInfo.ScaleCount != oldLkInfo.ScaleCount)
                {
                    ret.AppendLine($"تغییر در تعداد ترازو {oldLkInfo.ScaleCount}" + " به  " + newLkInfo.ScaleCount);
                }






            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AppendLine(ex.Message);

            }

            return ret.ToString();
        }

        #endregion

        #region Get
        /// <summary>
        /// Returns the repository's matching records, or null on any error except cancellation,
        /// which is rethrown.
        /// </summary>
        public static async Task<List<LkInfoBusiness>> GetAllAsync(string contextGuid, CancellationToken token, LkModel filters = null, string tranName = "")
        {
            List<LkInfoBusiness> ret = null;
            try
            {
                token.ThrowIfCancellationRequested();
                if (filters == null)
                {
                    // With no filter given, the default covers records whose expiry is at most
                    // fifteen years in the past.
                    filters = new LkModel()
                    {
                        BeginExpireDate = DateTime.Now.AddYears(-15),

                    };
                }

                token.ThrowIfCancellationRequested();
                ret = await ClsCache.GetCache(contextGuid).CacheRepository.LkInfo.GetAllAsync(filters, token, tranName);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }



            return ret;
        }

        /// <summary>
        /// Filters records by customer name or by serial, depending on whether the search text
        /// parses to a positive number. A null or empty source is returned as is (null stays null).
        /// </summary>
        public async static Task<List<LkInfoBusiness>> SearchAsync(IEnumerable<LkInfoBusiness> lstSource, string searchString, CancellationToken token)
        {
            IEnumerable<LkInfoBusiness> TempLst = lstSource;

            try
            {
                if (TempLst?.Any() == true)
                {
                    // Text that parses to a value at or below zero is treated as a name: customers
                    // are loaded for all records at once, then matched by FullName containing the
                    // text.
                    if (PacketParser.Utilities.ParseToLong(searchString) <= 0)
                    {
                        await Task.WhenAll(TempLst.Select(p => p.GetCustomerInfoAsync(EnSystem.department, "", token)));
                        // Records whose customer could not be loaded stay excluded, because their
                        // cached field is still null.
                        TempLst = TempLst.Where(p => p.customerInfo != null && p.customerInfo.FullName.Contains(searchString));
                    }
                    else
                    {
                        // Numeric text matches any serial containing it as a substring; e.g. "123"
                        // matches 41235.
                        TempLst = TempLst.Where(
                            p =>
                            p.LKSerial.ToString().Contains(searchString));
                    }

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }



            // The Where filters are deferred and only run here, when ToList is called.
            return TempLst?.ToList();

        }
        #endregion

        #region Check
        /// <summary>
        /// Validates a lock for use and gathers every problem as an error on the result; an empty
        /// result means the lock passed.
        /// </summary>
        public static ReturnedSaveFuncInfo Check(string softSerail, ILkInfo LK)
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {

                if (LK != null && LK.IsFailed)
                {
                    ret.AddError("مشترک گرامی،\r\nقفل شما با سریال " + LK.LKSerial + "\r\nبعلت " + LK.FailedDescription + "\r\n1جدید!_مسدود میباشد.");
                }
                // The else-if chain means the software serial length is checked only when LK is
                // null or has neither an empty TafsilGuid nor a failure. E.g. a valid LK with a
                // 5-character serial gets one error.
                if (LK != null && LK.TafsilGuid == Guid.Empty)
                {
                    ret.AddError("قفل با شماره سریال" + LK.LKSerial + "\r\nدر سیستم تعریف نشده است.\r\nTafsilGuid is Empty!");
                }
                else if (LK != null && LK.IsFailed)
                {
                    ret.AddError(LK.FailedDescription);
                }
                else if (softSerail.Length < 10)
                {
                    ret.AddError("سریال نرم افزار وارد شده معتبر نمیباشد");
                }
                // A null LK gets this error in addition to any serial-length error above; a null
                // softSerail throws, and the exception is only logged.
                if (LK == null)
                {
                    ret.AddError("قفل در سیستم تعریف نشده است");

                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return ret;
        }
        #endregion

        /// <summary>
        /// Wraps one lookup in a list: one item when found, null (not an empty list) when the
        /// serial is missing or the lookup throws.
        /// </summary>
        public static async Task<List<LkInfoBusiness>> GetLKOnList(string contextGuid, long selectedLkLkSerial)
        {
            List<LkInfoBusiness> Lstlk = new List<LkInfoBusiness>();
            try
            {


                var lk = await GetAsync(contextGuid, selectedLkLkSerial);
                if (lk != null)
                {
                    Lstlk.Add(lk);
                }
                else
                {
                    Lstlk = null;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                Lstlk = null;
            }
            return Lstlk;
        }




        /// <summary>
        /// Both counts are delegated straight to the context's repository.
        /// </summary>
        public static Task<int> GetAllGuidsDontLock(string contextGuid)
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.LkInfo.GetAllGuidsDontLock();
        }
        public static Task<int> GetAllGuidsHasLock(string contextGuid)
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.LkInfo.GetAllGuidsHasLock();
        }
        /// <summary>
        /// Instance entry point that delegates to the static version; this object's own fields are
        /// not used.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 20)
        {
            return ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);
        }
        /// <summary>
        /// Resends every record the repository lists as not sent for the context, with up to
        /// maxParalelTask sends running at once. It updates the cache's sync controller as it goes,
        /// and in finally the controller reports failure or success from ret.HasError.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 20)
        {
            JaegerMonitor monitorJaeger = new JaegerMonitor();
            // Progress marker included in the error log, showing how far the method got before an
            // exception.
            int Line = 0;
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // The sync controller may be absent; every update to it is guarded by a null check.
            var LkInfoCtrl = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.LkInfo;
            try
            {
                // Does nothing when lock syncing is not configured for this context; finally still
                // marks the controller as successful.
                if (!ClsCache.GetCache(contextGuid).Configs.Any(p => p == EnCacheConfig.locks))
                {
                    return ret;
                }
                if (LkInfoCtrl != null)
                {
                    LkInfoCtrl.ShortMessage = "در حال ارسال قفل ها";
                    LkInfoCtrl.Status = SyncStatus.Syncing;
                    LkInfoCtrl.FinalStatus = ret;
                    LkInfoCtrl.Group = SyncPart.locks;
                }
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                // A null buffer token is treated as the cache being offline, and the method stops
                // with an error.
                if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken == null)
                {
                    return ret.AddError("کش آنلاین نیست!!!!", "DataBaseConnection");
                }
                Line = 5;
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }



                if (ClsCache.GetCache(contextGuid).CacheRepository.LkInfo == null)
                {
                    throw new NullReferenceException("ClsCache.GetCache(contextGuid) .CacheRepository.ILKInfo is null");
                }

                // A null list from the repository is replaced with an empty one, so the later
                // count and emptiness checks do not see null.
                var lstLkSerial = await ClsCache.GetCache(contextGuid).CacheRepository.LkInfo.GetAllNotSentAsync(tranName) ?? new List<long>();


                if (LkInfoCtrl != null)
                {
                    LkInfoCtrl.TotalCount = lstLkSerial?.Count ?? 0;
                }

                Line = 6;
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                if (lstLkSerial == null || !lstLkSerial.Any())
                {
                    // Nothing to send is reported as information, not an error, so the sync ends
                    // as successful.
                    return ret.AddInformation($"قفل ها سینک هستند تعداد قفل های سینک شده:{lstLkSerial?.Count ?? 0}");
                }

                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }


                List<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>();
                var i = 0;

                if (lstLkSerial?.Any() == true)
                {
                    foreach (long item in lstLkSerial)
                    {
                        i++;
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        LkInfoBusiness lk = await GetAsync(contextGuid, item, token, tranName); ;

                        // A listed serial with no row is skipped.
                        if (lk == null)
                            continue;
                        if (string.IsNullOrEmpty(lk.ContextGuid))
                        {
                            throw new NullReferenceException("ContextGuid is null or empty!!");
                        }
                        if (LkInfoCtrl != null)
                        {
                            LkInfoCtrl.ShortMessage = $"قفل جاری: {lk?.LKSerial}";
                            LkInfoCtrl.Count = i;
                        }
                        // A record already marked Sent or Committed in the database is skipped,
                        // with a note added to the result.
                        if (lk.ServerStatus == ServerStatusForClient.Sent ||
                            lk.ServerStatus == ServerStatusForClient.Committed)
                        {
                            ret.AddInformation("current status on database is delivered!\r\n" +
                                "EntityType: LkInfo \r\n" +
                                $"LkSerial:{lk?.LKSerial ?? 0}");
                            continue;
                        }
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        // The send is started but not awaited here, so several records can be in
                        // flight together.
                        tasks.Add(lk.Send2ServerAsync("ارسال قفل های ارسال نشده به هاست", token, EnSystem.Account));

                        // Below the cap, keep starting sends. At the cap, await whichever finishes
                        // first and drop it. With the default 20, the 20th start waits for one to
                        // finish, leaving 19 running.
                        if (tasks.Count < maxParalelTask)
                        {
                            continue;
                        }

                        Task<ReturnedSaveFuncInfo> firstTask = await Task.WhenAny(tasks);
                        var retTask = firstTask;
                        ret.AddReturnedValue(await retTask);
                        tasks.Remove(retTask);

                    }
                }
                // After the loop, the sends still running are awaited together and all their
                // results are merged.
                ret.AddReturnedValue(await Task.WhenAll(tasks));

            }
            catch (System.OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                // Any other exception is logged with the Line marker and recorded on the result,
                // which makes the controller report failure.
                Log.Error(ex, $"Line:{Line}");
                ret.AddReturnedValue(ex);

            }
            finally
            {
                if (LkInfoCtrl != null)
                {
                    if (ret.HasError)
                    {

                        LkInfoCtrl.ShortMessage = $"با شکست مواجه شد";
                        LkInfoCtrl.Status = SyncStatus.Failed;

                    }
                    else
                    {
                        LkInfoCtrl.ShortMessage = $"با موفقیت انجام شد.";
                        LkInfoCtrl.Status = SyncStatus.Success;

                    }

                }
                monitorJaeger.Dispose();
            }
            return ret;
        }
    }

}
