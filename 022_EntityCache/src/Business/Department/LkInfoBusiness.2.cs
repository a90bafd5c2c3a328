/*
 * Holds one LK record of a cache context, keyed by LKSerial, with values derived from its fields,
 * and loads, saves, logs and sends that record. SaveAsync is the central path: it snapshots the
 * stored copy, writes the entity inside a transaction under a semaphore shared by every instance,
 * then records a cashier log built by GetChanges and may call Send2ServerAsync. Send2ServerAsync
 * maps the entity to a WebLkInfo, queues a save request, waits for the server's answer, and saves
 * the delivery fields again with sending turned off, so it does not loop back. ResendNotSentsAsync
 * walks the serials the repository reports as not sent and runs Send2ServerAsync for them with a
 * cap on how many run at once. Shared state is the static database semaphore, plus a send
 * semaphore, send token source and cached customer per instance.
 */
using EntityCache.Business.Accounting;
using EntityCache.Interfaces.Sync;
using EntityCache.Mapping.BusinessMappers.Department;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Department;
using PacketParser.EventArgs;
using PacketParser.TransferLayer.Waiters.Department;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using PacketParser.Entities.Interfaces.Department;

namespace EntityCache.Business.Department
{
    public class LkInfoBusiness : PacketParser.Entities.Interfaces.Department.ILkInfo, PacketParser.Entities.Interfaces.IHasModified, PacketParser.Entities.Interfaces.IHasStatus, IDisposable, PacketParser.Entities.Interfaces.IHasContext
    {
        public AccountingPackage AccountingPackage { get; set; }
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
        /// Worked out from ExpireDate by Calendar on every read and never stored, so it changes as
        /// time passes even when the record does not.
        /// </summary>
        public int RemainingDays
        {
            get { return Calendar.RemainingDays(this.ExpireDate); }
        }

        public int UsedDays
        {
            get { return Calendar.UsedDays(this.ExpireDate); }
        }

        public DateTime? DisableActivationCodeDate { get; set; }
        public EnLK_SpecialFacilities SpecialFacilities { get; set; }
        /// <summary>
        /// Built on every read by putting LKSerial into a fixed address format, so it always
        /// matches the current serial.
        /// </summary>
        public string URLTamdid
        {
            get { return string.Format("http://activation.example/active.aspx?LK={0}", LKSerial); }
        }

        /// <summary>
        /// A record counts as failed only by having a non-empty FailedDescription; there is no
        /// separate flag, so clearing the description clears the failed state.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public bool IsFailed
        {
            get { return !string.IsNullOrEmpty(this.FailedDescription); }
        }

        /// <summary>
        /// Display text taken from Hozor_Hoghogh; the setter throws the value away, so writing to
        /// this property has no effect.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public string StrHozor_Hoghogh
        {
            get { return Hozor_Hoghogh.GetDisplay(); }
            set {; }
        }

        /// <summary>
        /// Display text taken from TypeAccounting; like StrHozor_Hoghogh, its setter does nothing.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public string StrTypeAccounting
        {
            get { return TypeAccounting.GetDisplay(); }
            set {; }
        }

        /// <summary>
        /// Customer details cached for this instance, filled by SetCustomerInfo or on the first
        /// call to GetCustomerInfoAsync; SearchAsync reads this field directly after loading it.
        /// </summary>
        CusCompactBusiness customerInfo;

        public void SetCustomerInfo(CusCompactBusiness value)
        {
            this.customerInfo = value;
        }

        /// <summary>
        /// تاریخ انقضا شمسی
        /// </summary>
        public string ExpireDateSh
        {
            get
            {
                // The stored DateTime stays in ExpireDate; this gives its text form through
                // Calendar.MiladiToCalture, and GetChanges compares these strings to notice an
                // expiry change.
                return Calendar.MiladiToCalture(this.ExpireDate);
            }
        }

        public string StartDateSh
        {
            get
            {
                return Calendar.MiladiToCalture(this.StartDate);
            }
        }


        /// <summary>
        /// Joins the accounting level and the Hozor_Hoghogh level into one label, leaving out each
        /// part whose enum is None or none; when both are unset the result is an empty string.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public string TypeLock
        {
            get
            {
                string resualt = "";
                try
                {
                    if (this.TypeAccounting != ENCode.None)
                    {
                        resualt += "حسابداری سطح :" + this.TypeAccounting.GetDisplay();
                    }

                    if (this.Hozor_Hoghogh != TypeHozor.none)
                    {
                        resualt += " سطح حضور و غیاب: " + this.Hozor_Hoghogh.GetDisplay();
                    }
                }
                catch (Exception e)
                {
                    // A failure while building the label is logged and the text built so far is
                    // returned, so the getter does not throw.
                    Log.Error(e,"");
                }

                return resualt;
            }
        }

        /// <summary>
        /// The setter is internal, so only code in this assembly can attach meta data.
        /// </summary>
        public LkInfoMeta MetaData { get; internal set; }
        public Guid Guid { get; set; }

        /// <summary>
        /// Allows one Send2ServerAsync per instance at a time; different instances do not block
        /// each other here.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Replaced on every Send2ServerAsync call after the old one is cancelled, so starting a
        /// new send asks any send still pending on this instance to stop.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();

        /// <summary>
        /// New instances start with Status true, and DefaultValue records that value as the
        /// default.
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; } = true;

        /// <summary>
        /// The context string is the key used with ClsCache and the repositories by every instance
        /// method, so it must be set for the entity to be loaded, saved or sent.
        /// </summary>
        public LkInfoBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public void Dispose()
        {
        }

        public Task<TafsilBusiness> GetTafsilAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            return TafsilBusiness.GetAsync(this.ContextGuid, system, TafsilGuid, tranName, token);
        }

        public async Task<string> GetTafsilNameAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            // Yields null instead of throwing when the tafsil record is not found, thanks to the
            // null-conditional access.
            return (await TafsilBusiness.GetAsync(this.ContextGuid, system, TafsilGuid, tranName, token))?.Name;
        }

        /// <summary>
        /// Loads the customer once and keeps it in customerInfo; if the load returns null or
        /// throws, nothing is cached and the next call tries again.
        /// </summary>
        public async Task<CusCompactBusiness> GetCustomerInfoAsync(EnSystem system, string tranName, CancellationToken token)
        {
            try
            {
                if (this.customerInfo == null)
                {
                    this.customerInfo = await CusCompactBusiness.GetAsync(this.ContextGuid, system, this.TafsilGuid, null, tranName, token);
                }

                return this.customerInfo;
            }
            catch (Exception e)
            {
                // Errors are logged and turned into a null result, so callers such as
                // GetCustomerFullNameAsync must allow for null.
                Log.Error(e,"");
                return null;
            }
        }

        public async Task<string> GetCustomerFullNameAsync(EnSystem system, string tranName, CancellationToken token)
        {
            // Gives an empty string both when no customer is found and when the customer has no
            // full name.
            return (await GetCustomerInfoAsync(system, tranName, token))?.FullName ?? "";
        }

        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = System.Guid.NewGuid().ToString();
            }
            bool transactionHasBeenCreated = false;
            try
            {

            }
            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(this.ContextGuid, tranName, ret.HasError, true));
                }
            }

            return ret;
        }

        /// <summary>
        /// Static, so one save at a time runs across all LkInfoBusiness instances of every context,
        /// including the saves started by parallel resends.
        /// </summary>
        static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Sends this record to the server and waits for its save response, then stores the outcome
        /// in ServerStatus and the Delivery fields and saves the entity locally again.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(string formOrWay, CancellationToken token, EnSystem system, Priority priority = Priority.Medium)
        {
            var monitor = new JaegerMonitor();
            try
            {

                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    // Cancelling the previous source before making a new one means that only the
                    // newest send call on this instance keeps its token live.
                    _sendToken?.Cancel();
                    _sendToken = new CancellationTokenSource();
                    CancellationToken sendToken = _sendToken.Token;

                    // Waits up to 60000 ms for the per-instance send semaphore, watching both the
                    // caller's token and this call's send token; disposing the guard at the end of
                    // the using block frees the semaphore.
                    using (var disposeSemaphore = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true, $"LkInfoBusiness/Send2ServerAsync", 60000, token, sendToken))
                    {
                        #region Check Cancelation

                        // Checked right after the semaphore is taken, because a newer send may
                        // have cancelled this one while it was waiting.
                        if (disposeSemaphore.Token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }

                        #endregion Check Cancelation

                        // The request is always built from a list holding just this record, mapped
                        // from the entity's current fields.
                        var lkList = new List<WebLkInfo> { await ToWebItemAsync() };
                        var buffer = WebLkInfo.GenerateSaveRequest(lkList);

                        #region Check Cancelation

                        // Checked again before anything is queued, so a send cancelled during
                        // mapping puts nothing on the wire.
                        if (disposeSemaphore.Token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }

                        #endregion Check Cancelation

                        // The waiter is made for this LKSerial with the guard's token before
                        // SendData queues the buffer, and WaitForSaveResponse then yields the
                        // server's result.
                        using (LkInfoWaiter waiter = new LkInfoWaiter(WebContextHolder.GetWebContextHolder(this.ContextGuid), LKSerial, disposeSemaphore.Token))
                        {
                            ClsCache.GetCache(this.ContextGuid).SendData(buffer, priority);

                            var sendResult = await waiter.WaitForSaveResponse();

                            ret.AddReturnedValue(sendResult);

                            // Only a response without errors moves ServerStatus to Delivered; on
                            // failure the earlier status stays, which lets ResendNotSentsAsync
                            // pick the record up again.
                            if (!ret.HasError)
                            {
                                this.ServerStatus = ServerStatusForClient.Delivered;
                            }

                            // The delivery time and messages are written whether or not the send
                            // succeeded, so after a failure they keep the error text.
                            this.DeliveryDate = DateTime.Now;
                            this.DeliveryMessage = ret.ErrorMessage;
                            this.DeliveryShortMessage = ret.ErrorMessage;
                            // sendToServer is false here so this save cannot start another send,
                            // and EnSystem.DepartmentNetwork keeps SaveAsync from writing a
                            // cashier log for it.
                            await this.SaveAsync(formOrWay, EnSystem.DepartmentNetwork, CashierBusiness.GetCurrentCashierGuid(this.ContextGuid), false, Priority.Live, token: token);
                        }
                    }
                }
                catch (OperationCanceledException e)
                {
                    ret.AddReturnedValue(e);
                }
                catch (Exception e)
                {
                    Log.Error(e,"");
                    ret.AddReturnedValue(e);
                }

                return ret;
            }
            finally
            {
                // The monitor is disposed in the outer finally, so it is released even on the
                // early returns made on cancellation.
                monitor?.Dispose();
            }
        }

        /// <summary>
        /// Turns the entity into its web form through LkInfoMapper; SaveAsync, SaveLogAsync and
        /// Send2ServerAsync all go through it.
        /// </summary>
        public async Task<WebLkInfo> ToWebItemAsync()
        {
            var monitor = new JaegerMonitor();
            try
            {
                try
                {
                    return await LkInfoMapper.Instance.MapAsync(this.ContextGuid, this, new WebLkInfo());
                }
                catch (Exception e)
                {
                    Log.Error(e,"");
                    // On a mapping error it logs and returns null instead of throwing.
                    return null;
                }
            }
            finally
            {
                monitor?.Dispose();
            }
        }

        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            return Task.FromResult(new ReturnedSaveFuncInfo());
        }

        /// <summary>
        /// Reads the record for a serial from the context's cache repository; a serial not found
        /// comes back as null, which SaveAsync and GetLKOnList test for.
        /// </summary>
        public static Task<LkInfoBusiness> GetAsync(string contextGuid, long Serial, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.LkInfo.GetAsync(Serial, tranName);
        }

        /// <summary>
        /// Saves this entity in a transaction, writes a cashier log of what changed and may send
        /// the record to the server. An empty tranName makes the method open a transaction and
        /// close it itself; a given tranName joins the caller's transaction and leaves closing it
        /// to the caller.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(string formOrWay, EnSystem system, Guid cashierGuid, bool sendToServer, Priority priority = Priority.Live, bool awaitOnSemaphore = true, bool await4send = false, short tryCount = 10, string tranName = "", CancellationToken token = default)
        {

            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = System.Guid.NewGuid().ToString();
            }

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            WebLkInfo oldLkInfo = null;
            try
            {
                // The stored copy is read before the semaphore is taken, so oldLkInfo holds the
                // values from before this save and is null for a new serial, which GetChanges
                // reports as a new definition.
                var dbItem = await GetAsync(this.ContextGuid, this.LKSerial);
                if (dbItem != null)
                {
                    oldLkInfo = await dbItem.ToWebItemAsync();
                }

                // A send is only done when the caller asks for it and the context's buffer is on;
                // otherwise the save stays local.
                sendToServer = sendToServer && ClsCache.GetCache(this.ContextGuid).BufferEnable;

                // Takes the static database semaphore, waiting up to 60000 ms when
                // awaitOnSemaphore is true.
                using (var disposeSemaphore = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, $"LkInfoBusiness/SaveAsync", 60000, token))
                {
                    #region Check Cancelation

                    // Returning here comes before transactionHasBeenCreated is set, so the finally
                    // block neither commits nor rolls back anything.
                    if (disposeSemaphore.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    #endregion Check Cancelation

                    if (autoTran)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).DptDatabaseManager.BeginTransactionAsync(tranName));
                    }

                    // Set even when the caller owns the transaction; the finally block checks
                    // autoTran as well, so it only ends transactions this method began.
                    transactionHasBeenCreated = true;

                    // A failed BeginTransactionAsync stops the save before the repository is
                    // touched, and the finally block passes HasError as true to
                    // TransactionDestiny.
                    if (ret.HasError)
                    {
                        return ret;
                    }

                    // The repository save joins the same tranName, so it is committed or rolled
                    // back with the transaction chosen above.
                    ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).CacheRepository.LkInfo.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Ends the transaction this method opened, passing whether any step recorded an
                // error.
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(this.ContextGuid, tranName, ret.HasError, true));
                }

                // Logging and sending only follow a save without errors, after the transaction has
                // been ended.
                if (!ret.HasError)
                {
                    // Saves made with EnSystem.DepartmentNetwork write no cashier log;
                    // Send2ServerAsync and resends use that value.
                    if (system != EnSystem.DepartmentNetwork)
                    {
                        // Started without being awaited, so SaveAsync can return before the log
                        // entry is written.
                        SaveLogAsync(this.ContextGuid, system, cashierGuid, this, oldLkInfo, formOrWay);
                    }
                    // With await4send the send result is merged into the returned value; otherwise
                    // the send runs on its own and its result is dropped.
                    if (sendToServer)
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

            return ret;
        }

        /// <summary>
        /// Writes a cashier log entry of kind Lk_Info_Edit that holds the changes as text and the
        /// old and new records as JSON; every error is logged and swallowed.
        /// </summary>
        private static async Task SaveLogAsync(string contextGuid, EnSystem system, Guid cashierGuid, LkInfoBusiness lkInfoBusiness, WebLkInfo oldLkInfo, string formOrWay, CancellationToken token = default)
        {
            try
            {
                // The new side is mapped again from the entity after it has been saved, and the
                // old side is the snapshot SaveAsync took first.
                var webItem = await lkInfoBusiness.ToWebItemAsync();
                var changes = GetChanges(webItem, oldLkInfo, formOrWay);
                await new CashiersLogBusiness(contextGuid)
                {
                    CashierGuid = cashierGuid,
                    Action = ENAction.Edit,
                    ChangeStatus = EntityChangeSt.Final,
                    ContextGuid = contextGuid,
                    DateM = System.DateTime.Now,
                    LogType = WebEntityLog.Lk_Info_Edit,
                    Title = string.Format("ویرایش قفل {0}\r\n", webItem.LKSerial) + changes,
                    System = system,
                    Status = true,
                    Ser_OLD = oldLkInfo.ToStringJson(),
                    Ser_New = webItem.ToStringJson()
                    ,
                    ServerStatus = ServerStatusForClient.NotSent,
                    SanadType = Document.Lk_Info,
                    SanadGuid = Guid.Empty
                }.SaveAsync(system, true, token);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Builds text listing changes between two mapped records, after an optional method line
        /// made from formOrWay. With no old record it lists what the new one turns on; otherwise it
        /// lists each compared field that differs. Fields this code does not compare, such as
        /// Description, StartDate and SpecialFacilities, never show up in the text.
        /// </summary>
        private static string GetChanges(WebLkInfo newLkInfo, WebLkInfo oldLkInfo, string formOrWay)
        {
            StringBuilder strChange = new StringBuilder();
            try
            {
                if (!string.IsNullOrEmpty(formOrWay))
                {
                    strChange.Append("روش: " + formOrWay);
                }
                // A null old record means the serial was not stored before, so only features that
                // are on, counts above zero and the expiry date are written, with no before
                // values.
                if (oldLkInfo == null)
                {
                    strChange.AppendLine($"تعریف قفل {newLkInfo.LKSerial}");
                    if (newLkInfo.Tolid)
                    {
                        strChange.AppendLine("تولید فعال شد");
                    }
                    if (newLkInfo.BarCode)
                    {
                        strChange.AppendLine("بارکد فعال");
                    }
                    if (newLkInfo.Scale)
                    {
                        strChange.AppendLine("ترازو فعال");
                    }
                    if (newLkInfo.CallerID)
                    {
                        strChange.AppendLine("کالر آی دی فعال");
                    }
                    if (newLkInfo.IsFailed)
                    {
                        strChange.AppendLine("وضعیت مسدود شده");
                    }
                    if (newLkInfo.TypeAccounting != ENCode.None)
                    {
                        strChange.AppendLine("حسابداری:" + newLkInfo.TypeAccounting.GetDisplay());
                    }
                    if (newLkInfo.HozoorType != HozoorPackage.None)
                    {
                        strChange.AppendLine("پیکج حضورغیاب:" + newLkInfo.HozoorType.GetDisplay());
                    }


                    if (newLkInfo.Hozor_Hoghogh != TypeHozor.none)
                    {
                        strChange.AppendLine("حضورغیاب:" + newLkInfo.Hozor_Hoghogh.GetDisplay());
                    }
                    if (newLkInfo.Net_Accounting != 0)
                    {
                        strChange.AppendLine($"کلاینت شبکه حسابداری:{newLkInfo.Net_Accounting}");
                    }
                    if (newLkInfo.Net_Hozor != 0)
                    {
                        strChange.AppendLine($"کلاینت شبکه حضورغیاب:{newLkInfo.Net_Hozor}");
                    }
                    if (newLkInfo.Net_Scales != 0)
                    {
                        strChange.AppendLine($"تعداد کلاینت شبکه ترازو:{newLkInfo.Net_Scales}");
                    }
                    if (newLkInfo.ScaleCount != 0)
                    {
                        strChange.AppendLine($"کلاینت ترازو فعال:{newLkInfo.ScaleCount}");
                    }

                    strChange.AppendLine("تاریخ انقضاء: " + newLkInfo.ExpireDateSh);

                    return strChange.ToString();
                }

                // From here both records exist, and each compared field adds a line only when it
                // differs.
                strChange.AppendLine($"ویرایش قفل {newLkInfo.LKSerial}");

                // The direction of a toggle is read from the old value: old Tolid true and new
                // false writes the removal line, and old false and new true writes the addition
                // line.
                if (newLkInfo.Tolid != oldLkInfo.Tolid)
                {
                    if (oldLkInfo.Tolid)
                    {
                        strChange.AppendLine("حذف زیر بسته تولید");
                    }
                    else
                    {
                        strChange.AppendLine("افزودن زیر بسته تولید");
                    }
                }
                if (newLkInfo.BarCode != oldLkInfo.BarCode)
                {
                    if (oldLkInfo.BarCode)
                    {
                        strChange.AppendLine("حذف زیر بسته بارکد");
                    }
                    else
                    {
                        strChange.AppendLine("افزودن زیر بسته بارکد");
                    }
                }
                if (newLkInfo.CallerID != oldLkInfo.CallerID)
                {
                    if (oldLkInfo.CallerID)
                    {
                        strChange.AppendLine("حذف زیر بسته کالر آی دی");
                    }
                    else
                    {
                        strChange.AppendLine("افزودن زیر بسته کالر آی دی");
                    }
                }
                if (newLkInfo.Scale != oldLkInfo.Scale)
                {
                    if (oldLkInfo.Scale)
                    {
                        strChange.AppendLine("حذف زیر بسته ترازو");
                    }
                    else
                    {
                        strChange.AppendLine("افزودن زیر بسته ترازو");
                    }
                }
                // Failed status is compared through IsFailed, so a blocking line includes the new
                // FailedDescription, and an unblocking line is written when the old record was
                // failed.
                if (newLkInfo.IsFailed != oldLkInfo.IsFailed)
                {
                    if (oldLkInfo.IsFailed)
                    {
                        strChange.AppendLine("فعال کردن قفل مسدود شده");
                    }
                    else
                    {
                        strChange.AppendLine("مسدود کردن قفل به علت  " + newLkInfo.FailedDescription);
                    }
                }
                // Expiry is compared through the strings ExpireDateSh gives, not through the
                // DateTime values.
                if (newLkInfo.ExpireDateSh != oldLkInfo.ExpireDateSh)
                {
                    strChange.AppendLine("تغییر تاریخ انقضاء از " + oldLkInfo.ExpireDateSh + " به " + newLkInfo.ExpireDateSh);
                }
                if (newLkInfo.TypeAccounting != oldLkInfo.TypeAccounting)
                {
                    strChange.AppendLine("تغییر نسخه حسابداری از " + oldLkInfo.TypeAccounting.GetDisplay() + " به  " + newLkInfo.TypeAccounting.GetDisplay());
                }

                if (newLkInfo.HozoorType != oldLkInfo.HozoorType)
                {
                    strChange.AppendLine("تغییر پکیج حضور غیاب از " + oldLkInfo.HozoorType.GetDisplay() + " به  " + newLkInfo.HozoorType.GetDisplay());
                }

                if (newLkInfo.Hozor_Hoghogh != oldLkInfo.Hozor_Hoghogh)
                {
                    strChange.AppendLine("تغییر نسخه حضور غیاب از " + oldLkInfo.Hozor_Hoghogh.GetDisplay() + " به  " + newLkInfo.Hozor_Hoghogh.GetDisplay());
                }

                if (newLkInfo.Net_Accounting != oldLkInfo.Net_Accounting)
                {
                    strChange.AppendLine($"تغییر در تعداد کلاینت شبکه حسابداری {oldLkInfo.Net_Accounting} به  {newLkInfo.Net_Accounting}");
                }

                if (newLkInfo.Net_Hozor != oldLkInfo.Net_Hozor)
                {
                    strChange.AppendLine($"تغییر در تعداد کلاینت شبکه حضور {oldLkInfo.Net_Hozor} به  {newLkInfo.Net_Hozor}");
                }

                if (newLkInfo.Net_Scales != oldLkInfo.Net_Scales)
                {
                    strChange.AppendLine($"تغییر در تعداد کلاینت شبکه ترازو {oldLkInfo.Net_Scales} به  {newLkInfo.Net_Scales}");
                }
                if (newLkInfo.ScaleCount != oldLkInfo.ScaleCount)
                {
                    strChange.AppendLine($"تغییر در تعداد ترازو {oldLkInfo.ScaleCount} به  {newLkInfo.ScaleCount}");
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // The exception message is added to the text, so the log entry is still saved with
                // what was built so far.
                strChange.AppendLine(e.Message);
            }

            return strChange.ToString();
        }

        /// <summary>
        /// Loads records that match the filters from the repository; with no filters it uses a
        /// BeginExpireDate of fifteen years before now.
        /// </summary>
        public static async Task<List<LkInfoBusiness>> GetAllAsync(string contextGuid, CancellationToken token, LkModel filters = null, string tranName = "")
        {
            List<LkInfoBusiness> ret = null;
            try
            {
                token.ThrowIfCancellationRequested();
                if (filters == null)
                {
                    filters = new LkModel
                    {
                        BeginExpireDate = DateTime.Now.AddYears(-15)
                    };
                }

                token.ThrowIfCancellationRequested();

                ret = await ClsCache.GetCache(contextGuid).CacheRepository.LkInfo.GetAllAsync(filters, token, tranName);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is thrown again to the caller, while any other error is logged and
                // the method returns null.
                throw;
            }
            catch (Exception e)
            {
                Log.Error(e,"");
            }

            return ret;
        }

        /// <summary>
        /// Filters records by customer name or by serial. Text whose parsed number is not positive
        /// is matched against customer full names; a positive number is matched as a substring of
        /// LKSerial, so "45" matches serial 12345. A null source gives null, and an empty source
        /// gives an empty list.
        /// </summary>
        public static async Task<List<LkInfoBusiness>> SearchAsync(IEnumerable<LkInfoBusiness> lstSource, string searchString, CancellationToken token)
        {
            var TempLst = lstSource;
            try
            {
                if (TempLst?.Any() == true)
                {
                    if (PacketParser.Utilities.ParseToLong(searchString) <= 0)
                    {
                        // Loads the customers of all records at once, which also fills each
                        // record's customerInfo cache that the next filter reads.
                        await Task.WhenAll(TempLst.Select((p) => p.GetCustomerInfoAsync(EnSystem.DepartmentClient, "", token)));
                        // Records whose customer could not be loaded are left out; Contains uses
                        // the default ordinal, case-sensitive comparison.
                        TempLst = TempLst.Where((p) => p.customerInfo != null && p.customerInfo.FullName.Contains(searchString));
                    }
                    else
                    {
                        TempLst = TempLst.Where((p) => p.LKSerial.ToString().Contains(searchString));
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e,"");
            }

            // The Where filters are deferred and run only when ToList builds the list here.
            return TempLst?.ToList();
        }

        /// <summary>
        /// Checks whether a lock can be used and gathers every problem in the result instead of
        /// stopping at the first. A failed lock adds its blocking message first; then an empty
        /// TafsilGuid adds the not-defined message, a failed lock otherwise adds its
        /// FailedDescription again, and only when neither holds is the software serial checked to
        /// have at least 10 characters.
        /// </summary>
        public static ReturnedSaveFuncInfo Check(string softSerail, ILkInfo LK)
        {
            var info = new ReturnedSaveFuncInfo();
            try
            {
                if (null != LK && LK.IsFailed)
                {
                    info.AddError("مشترک گرامی،\r\nقفل شما با سریال " + LK.LKSerial + "\r\nبعلت " + LK.FailedDescription + "\r\n1جدید!_مسدود میباشد.");
                }

                if (null != LK && LK.TafsilGuid == Guid.Empty)
                {
                    info.AddError("قفل با شماره سریال" + LK.LKSerial + "\r\nدر سیستم تعریف نشده است.\r\nTafsilGuid is Empty!");
                }
                else if (null != LK && LK.IsFailed)
                {
                    info.AddError(LK.FailedDescription);
                }
                else if (softSerail.Length < 10)
                {
                    info.AddError("سریال نرم افزار وارد شده معتبر نمیباشد");
                }

                // Checked apart from the chain above; a null LK reaches the software serial check
                // and then adds the not-defined message.
                if (null == LK)
                {
                    info.AddError("قفل در سیستم تعریف نشده است");
                }
            }
            catch (Exception e)
            {
                Log.Error(e,"");
            }

            return info;
        }

        /// <summary>
        /// Wraps one record in a list for callers that want a list; a missing serial or an error
        /// gives null, not an empty list.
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
            catch (Exception e)
            {
                Log.Error(e,"");
                Lstlk = null;
            }

            return Lstlk;
        }

        public static Task<int> GetAllGuidsDontLock(string contextGuid)
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.LkInfo.GetAllGuidsDontLock();
        }

        public static Task<int> GetAllGuidsHasLock(string contextGuid)
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.LkInfo.GetAllGuidsHasLock();
        }

        /// <summary>
        /// Instance entry point that forwards to the static method with the given contextGuid, not
        /// this instance's ContextGuid.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid,CancellationToken token, string tranName = "", short maxParalelTask = 20)
        {
            return ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);
        }
        /// <summary>
        /// Sends every record the repository lists as not sent, with at most maxParalelTask sends
        /// waiting at once, and reports progress through the context's LkInfo sync object. It
        /// returns at once unless the context's configs include DownloadValuesFromServer_LkInfo.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid,CancellationToken token, string tranName = "", short maxParalelTask = 20)
        {
            var monitor = new JaegerMonitor();
            try
            {
                // A progress mark written into the error log so a failure can be placed as before
                // 5, between 5 and 6, or after 6.
                int line = 0;
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                // The sync object may be null; every update to it below is guarded.
                ISendData2Server SyncDataInDepartment = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.LkInfo;
                try
                {
                    if (!ClsCache.GetCache(contextGuid).Configs.Any(p => p == EnCacheConfig.DownloadValuesFromServer_LkInfo))
                    {
                        return ret;
                    }

                    if (SyncDataInDepartment != null)
                    {
                        SyncDataInDepartment.ShortMessage = "در حال ارسال قفل ها";
                        SyncDataInDepartment.Status = SyncStatus.Worked;
                        // FinalStatus points to the same ret object that this method keeps
                        // filling, so readers of the sync object see the results as they are
                        // added.
                        SyncDataInDepartment.FinalStatus = ret;
                        SyncDataInDepartment.Group = SyncPart.Department_Lk;
                    }

                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    var cache = ClsCache.GetCache(contextGuid);
                    // A context without a cache or without a buffer token cannot send, so this
                    // returns an error instead of queuing work.
                    if (cache==null||cache.BufferCancellationToken == null)
                    {
                        return ret.AddError(EnSystem.DepartmentNetwork, "کش آنلاین نیست!!!!");
                    }

                    line = 5;

                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    if (ClsCache.GetCache(contextGuid).CacheRepository.LkInfo == null)
                    {
                        throw new NullReferenceException("ClsCache.GetCache(contextGuid) .CacheRepository.ILKInfo is null");
                    }

                    // A null list from the repository is treated as empty.
                    var lstlConfigDbid = await ClsCache.GetCache(contextGuid).CacheRepository.LkInfo.GetAllNotSentAsync(tranName) ?? new List<long>();
                    

                    if (SyncDataInDepartment != null)
                    {
                        SyncDataInDepartment.TotalCount = lstlConfigDbid?.Count ?? 0;
                    }

                    line = 6;
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    // Nothing to send is reported as information, not as an error, so the final
                    // sync status is Successful.
                    if (lstlConfigDbid == null || !lstlConfigDbid.Any())
                    {
                        return ret.AddInformation($"قفل ها سینک هستند تعداد قفل های سینک شده:{lstlConfigDbid?.Count ?? 0}");
                    }

                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    List<Task<ReturnedSaveFuncInfo>> lstSndTask = new List<Task<ReturnedSaveFuncInfo>>();
                    var i = 0;
                    if (lstlConfigDbid != null && lstlConfigDbid.Any())
                    {
                        foreach (var cnfg in lstlConfigDbid)
                        {
                            i++;
                            if (token.IsCancellationRequested)
                            {
                                return ret.AddErrorTokenIsCancelled();
                            }

                            // Each serial is loaded afresh; serials with no stored record are
                            // skipped.
                            var temp = await LkInfoBusiness.GetAsync(contextGuid, cnfg, tranName);
                            if (temp == null)
                                continue;
                            // An empty ContextGuid throws here, and the catch below turns that
                            // into an error for the whole run, leaving the remaining serials
                            // unsent.
                            if (string.IsNullOrEmpty(temp.ContextGuid))
                            {
                                throw new NullReferenceException("ContextGuid is null or empty!!");
                            }
                            if (SyncDataInDepartment != null)
                            {
                                SyncDataInDepartment.ShortMessage = $"قفل جاری: {temp?.LKSerial}";
                                SyncDataInDepartment.Count = i;
                            }

                            // Records already marked Delivered or Send are skipped with an
                            // information note.
                            if (temp.ServerStatus == ServerStatusForClient.Delivered || temp.ServerStatus == ServerStatusForClient.Send)
                            {
                                ret.AddInformation("current status on database is delivered!\r\nEntityType: LkInfo \r\n" +
                                                   $"LkSerial:{temp?.LKSerial ?? 0}");
                                continue;
                            }

                            if (token.IsCancellationRequested)
                            {
                                return ret.AddErrorTokenIsCancelled();
                            }

                            // The send is started without waiting, so several records are in
                            // flight at once; each uses its own instance's send semaphore, while
                            // their local saves still run one at a time on the static database
                            // semaphore.
                            lstSndTask.Add(temp.Send2ServerAsync($"ارسال قفل های ارسال نشده به هاست", token, EnSystem.DepartmentNetwork));

                            // Keeps the number of pending sends under the cap: with maxParalelTask
                            // 20, adding the 20th task waits for one to finish and removes it,
                            // leaving 19 before the next is started. With 0 or less the test is
                            // always true, so each send is waited on right after it starts.
                            if (lstSndTask.Count >= maxParalelTask)
                            {
                                // WhenAny returns a task that has already finished, so reading
                                // Result on the next line does not block.
                                var myFinishedTask = await Task.WhenAny(lstSndTask);
                                var wx = myFinishedTask.Result;
                                ret.AddReturnedValue(wx);
                                lstSndTask.Remove(myFinishedTask);
                            }
                        }
                    }

                    // Waits for the sends still pending and merges their results once the loop
                    // ends.
                    ret.AddReturnedValue(await Task.WhenAll(lstSndTask));
                }
                catch (OperationCanceledException e)
                {
                    ret.AddReturnedValue(e);
                }
                catch (Exception e)
                {
                    Log.Error(e,$"Line:{line}");
                    ret.AddReturnedValue(e);
                }
                finally
                {
                    // The sync object always ends as Error or Successful based on ret, including
                    // after cancellation or an early return.
                    if (SyncDataInDepartment != null)
                    {
                        SyncDataInDepartment.ShortMessage = ret.HasError ? "با شکست مواجه شد" : "با موفقیت انجام شد.";
                        SyncDataInDepartment.Status = ret.HasError ? SyncStatus.Error : (SyncStatus.Successful);
                    }
                }
                return ret;
            }
            finally
            {
                monitor?.Dispose();
            }
        }
    }
}
