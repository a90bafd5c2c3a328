/*
 * Models one payment line that hands on a previously received customer cheque, attached by
 * MasterGuid to a PardakhtBusiness payment master, whose partial declaration here only lists its
 * interfaces. The line keeps its credit moein and tafsil accounts as lazily filled caches, read
 * from the local settings the first time they are asked for while still empty. Reading
 * DescriptionForUi starts a background build of a display text from the cheque and either its
 * reception master or an opening-balance tafsil, then raises PropertyChanged on the UI thread.
 * SaveAsync writes the line through the cache repository, opening and ending its own transaction
 * when no transaction name is given. FixDataAsync finds lines whose stored tafsil equals a default
 * coding constant, copies the cheque's debit accounts onto them, and saves each changed line and
 * then its master.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Entities;
using EntityCache.Interfaces;
using Newtonsoft.Json;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using PacketParser.Settings;
using Serilog;
using Log = Serilog.Log;
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class PardakhtBusiness : 
      BaseSanadBusiness<PardakhtBusiness>,
      IPardakht,
      IHasGuid,
      IHasModified,
      IHasStatus,
      IHasJustGuid,
      IHasSanadNo,
      ISyncFromClient2Server<PardakhtBusiness>,
      IDeliverableEntity,
      IEditableDelivery,
      IEntityCache,
      IDisposable,
      IChangeIntegrity,
      IBaseKhazane,
      IHasContext,
      IHasSanadStatusReport
    {
    }

    /// <summary>
    /// One detail row of a payment whose value is a received cheque identified by GuidCheck;
    /// MasterGuid is the payment master it is saved under and reloaded by.
    /// </summary>
    public class PardakhtCheckMBusiness : BaseKhazaneDetail, IPardakhtCheckM, IParDarDet, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Writes go through the base SetPrice with EnSystem.None rather than assigning base.Price,
        /// so any work that method does on a price change also runs here.
        /// </summary>
        public new decimal Price { get => base.Price; set => SetPrice(EnSystem.None, value); }
        /// <summary>
        /// Description, ShortDescription and RowDesc share one stored string, unlike
        /// GetShortDescriptionAsync, which reads the cheque itself.
        /// </summary>
        public string Description { get => RowDesc; set => RowDesc = value; }
        public string ShortDescription => Description;
        /// <summary>
        /// The handed-on customer cheque by number and due date.
        /// </summary>
        public override async Task<string> GetShortDescriptionAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            // The system argument is not used; the lookup uses only the context and cheque guid,
            // and a cheque that is not found gives an empty string.
            var cheque = await ReceptionCheckBusiness.GetAsync(ContextGuid, GuidCheck, token, tranName);
            return cheque == null ? "" : $"چک شماره {cheque.Number} سررسید {cheque.DateSh}";
        }
        public override PacketParser.Entities.KhazaneType Type
        {
            get
            {
                return PacketParser.Entities.KhazaneType.ChequeM;
            }
        }

        /// <summary>
        /// Every repository, cache and setting lookup in this class uses ContextGuid, so it must
        /// name the company cache the line belongs to.
        /// </summary>
        public PardakhtCheckMBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// A new payment line for the received cheque guidCheck; readers set the rest from their row.
        /// </summary>
        public static System.Threading.Tasks.Task<PardakhtCheckMBusiness> FactoryAsync(string contextGuid, System.Guid guidCheck, string description,
            System.Threading.CancellationToken token = default, string tranName = "")
        {
            // Nothing asynchronous happens; cancellation is checked once before the object is
            // built, and a null description is stored as an empty string.
            token.ThrowIfCancellationRequested();
            return System.Threading.Tasks.Task.FromResult(new PardakhtCheckMBusiness(contextGuid) { GuidCheck = guidCheck, RowDesc = description ?? "" });
        }

        /// <summary>
        /// Raised only for DescriptionForUi, after the background build in
        /// UpdateDescForDisplayAsync has filled _desc.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Cached display text; once it is non-empty, the getter returns it and never rebuilds.
        /// </summary>
        private string _desc;
        public override string DescriptionForUi
        {
            get
            {
                // Example: the first read finds _desc empty, starts a build and returns null. The
                // build later stores the text and raises PropertyChanged, and the next read
                // returns that text.
                if (!string.IsNullOrEmpty(_desc))
                    return _desc;
                // Cancelling the earlier token makes an older build stop at its start check or at
                // any awaited call that observes the token, so normally only the newest build goes
                // on.
                _updateDescToken?.Cancel();
                _updateDescToken = new CancellationTokenSource();
                CancellationToken token = _updateDescToken.Token;
                Task.Run(() => UpdateDescForDisplayAsync(token));
                return _desc;
            }
        }

        /// <summary>
        /// Starts as a real source so the first Cancel in the getter has something to act on.
        /// </summary>
        private CancellationTokenSource _updateDescToken = new CancellationTokenSource();
        public string RowDesc { get; set; }

        private System.Guid? _decimalGuid;

        /// <summary>
        /// Set to local time when the object is built; readers may overwrite it from stored rows.
        /// </summary>
        public System.DateTime Modified { get; set; } = System.DateTime.Now;

        public bool Status { get; set; } = true;

        /// <summary>
        /// Guid.Empty here makes the display build return without producing any text.
        /// </summary>
        public System.Guid GuidCheck { get; set; }

        public System.Guid? DecimalGuid
        {
            get
            {
                return this._decimalGuid;
            }
            set
            {
                System.Guid? nullable = value;
                System.Guid empty = System.Guid.Empty;
                // Guid.Empty is stored as null, so it reads back as null; null and every other
                // value are stored as given.
                if ((nullable.HasValue ? new System.Guid?(nullable.GetValueOrDefault()) : new System.Guid?()).GetValueOrDefault() == empty && (nullable.HasValue ? 1 : 0) != 0)
                    this._decimalGuid = new System.Guid?();
                else
                    this._decimalGuid = value;
            }
        }

        public System.Guid MasterGuid { get; set; }

        public string SayadiNationalCode { get; set; }

        public string SayadiName { get; set; }

        public bool SayadiRegistered { get; set; }

        public override PacketParser.Entities.FileManagement_Parts Part
        {
            get
            {
                return PacketParser.Entities.FileManagement_Parts.PardakhtCheckM;
            }
        }

        /// <summary>
        /// Guid.Empty means not yet loaded; GetCreditMoeinGuidAsync fills it on demand.
        /// </summary>
        private System.Guid creditMoeinGuid;

        public async Task<System.Guid> GetCreditMoeinGuidAsync(
          CancellationToken token = default (CancellationToken),
          string tranName = "")
        {
            try
            {
                // If the setting itself holds Guid.Empty, the field stays empty and the settings
                // are read again on every call.
                if (this.creditMoeinGuid == System.Guid.Empty)
                    this.creditMoeinGuid = (await LocalSettingBusiness.GetSettingAsync(this.ContextGuid, token, tranName)).CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // A failing settings load is logged and rethrown, leaving the field unchanged.
                throw;
            }
            return this.creditMoeinGuid;
        }

        /// <summary>
        /// Setting Guid.Empty here makes the next GetCreditMoeinGuidAsync reload the value from the
        /// settings.
        /// </summary>
        public void SetCreditMoeinGuid(System.Guid value)
        {
            this.creditMoeinGuid = value;
        }

        private System.Guid? creditTafsilGuid;

        public async Task<System.Guid?> GetCreditTafsilGuidAsync(
          CancellationToken token = default (CancellationToken),
          string tranName = "")
        {
            try
            {
                System.Guid? nullable = this.creditTafsilGuid;
                // Both null and Guid.Empty count as not loaded and trigger a settings read.
                if ((nullable.HasValue ? nullable.GetValueOrDefault() : System.Guid.Empty) == System.Guid.Empty)
                    this.creditTafsilGuid = new System.Guid?((await LocalSettingBusiness.GetSettingAsync(this.ContextGuid, token, tranName)).CodeSetting.CheckMCoding.Debit_TafsilGuid_Reception);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            // Can return a non-null Guid.Empty when the setting is empty; a later call then reads
            // the settings again.
            return this.creditTafsilGuid;
        }

        public void SetCreditTafsilGuid(System.Guid? value)
        {
            this.creditTafsilGuid = value;
        }

        private async Task UpdateDescForDisplayAsync(CancellationToken token)
        {
            try
            {
                // Stops before any lookup when this build has already been cancelled or the line
                // has no cheque.
                if (token.IsCancellationRequested || this.GuidCheck == System.Guid.Empty)
                    return;
                // chequeM is used directly on the next line, so a cheque that is not found ends in
                // the general catch below, which logs the error and rethrows it into the
                // background task started by DescriptionForUi.
                ReceptionCheckBusiness chequeM = await ReceptionCheckBusiness.GetAsync(this.ContextGuid, this.GuidCheck, token, "");
                ReceptionBusiness receptionMasterAsync = await chequeM.GetReceptionMasterAsync(PacketParser.Entities.EnSystem.Client, token, "");
                string payerName = "";
                // When the cheque has a reception master and Aval2re is false, the payer is that
                // reception's full name; otherwise the opening-balance payer tafsil is used.
                if (receptionMasterAsync != null && !chequeM.Aval2re)
                {
                    payerName = await receptionMasterAsync.GetFullNameAsync(PacketParser.Entities.EnSystem.Client, token, "");
                }
                else
                {
                    System.Guid? re2PardazandeTafsilGuid = chequeM?.A2re_PardazandeTafsilGuid;
                    // A null or empty payer tafsil leaves payerName empty, and the text is still
                    // built.
                    if ((re2PardazandeTafsilGuid.HasValue ? re2PardazandeTafsilGuid.GetValueOrDefault() : System.Guid.Empty) != System.Guid.Empty)
                    {
                        string contextGuid = this.ContextGuid;
                        PacketParser.Entities.EnSystem system = PacketParser.Entities.EnSystem.Client;
                        re2PardazandeTafsilGuid = chequeM.A2re_PardazandeTafsilGuid;
                        System.Guid guidKey = re2PardazandeTafsilGuid.Value;
                        TafsilBusiness byGuidAsync = await TafsilBusiness.GetAsync(contextGuid, system, guidKey, "", token, "UpdateDescForDisplayAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\Accounting\\Khazane\\Pardakht\\PardakhtCheckMBusiness.cs");
                        // The tafsil name gets one of two suffixes, chosen by IsEnteghali; a
                        // missing tafsil leaves only the suffix.
                        payerName = (chequeM.IsEnteghali ? byGuidAsync?.Name + " (ابتدای دوره انتقالی)" : byGuidAsync?.Name + " (ابتدای دوره)");
                    }
                }
                // Joins four labelled fields with " | ": due date, bank name, cheque number and
                // payer name.
                this._desc = "سررسید : " + chequeM?.DateSh + " | بانک : " + chequeM?.BankName + "  | شماره : " + chequeM?.Number + "  | پردازنده : " + payerName;
                // With no subscribers or no UI invoker, the text is only cached, and the next
                // getter read returns it.
                if (this.PropertyChanged == null || UiInvokerHolder.Instance == null)
                    return;
                // The event is raised through RunOnUiThread, and any handler exception is logged
                // there instead of reaching this method.
                UiInvokerHolder.Instance.RunOnUiThread(() =>
              {
                  try
                  {
                      System.ComponentModel.PropertyChangedEventArgs changedEventArgs = new System.ComponentModel.PropertyChangedEventArgs("DescriptionForUi");
                      this.PropertyChanged?.Invoke((object)this, changedEventArgs);
                  }
                  catch (Exception ex)
                  {
                      Log.Error(ex, "");
                  }
              }, nameof(UpdateDescForDisplayAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\Accounting\\Khazane\\Pardakht\\PardakhtCheckMBusiness.cs");
                UiInvokerHolder.Instance.RunOnUiThread(() =>
              {
                  try
                  {
                      System.ComponentModel.PropertyChangedEventArgs changedEventArgs = new System.ComponentModel.PropertyChangedEventArgs("DescriptionForUi");
                      this.PropertyChanged?.Invoke((object)this, changedEventArgs);
                  }
                  catch (Exception ex)
                  {
                      Log.Error(ex, "");
                  }
              }, nameof(UpdateDescForDisplayAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\Accounting\\Khazane\\Pardakht\\PardakhtCheckMBusiness.cs");
            }
            catch (OperationCanceledException)
            {
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                // Cancellation and thread aborts end the build silently; any other error is logged
                // and rethrown.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// The disposing flag is ignored; base.Dispose(true) runs on a thread-pool task, so this
        /// method returns before that disposal finishes.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            Task.Run(() => DisposeAsync());
        }

        private async Task DisposeAsync()
        {
            base.Dispose(true);
        }

        /// <summary>
        /// Returns the lines that hand on the given cheque; the filtering by cheque guid is done by
        /// the repository.
        /// </summary>
        public static Task<IEnumerable<PardakhtCheckMBusiness>> GetAllAsync(
          string contextGuid,
          System.Guid chequeGuid,
          CancellationToken token = default (CancellationToken),
          string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IPardakhtCheckM.GetAllWithChequeGuidAsync(chequeGuid, token, tranName);
        }

        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(
          PacketParser.Entities.EnSystem system,
          PardakhtBusiness master,
          bool isDeleteAction,
          CancellationToken token = default (CancellationToken))
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // The check runs only on non-server systems and only for delete actions; in every
                // other case an empty result is returned.
                if (system != PacketParser.Entities.EnSystem.Server && isDeleteAction)
                {
                    ChequeMOperationFilter filter = new ChequeMOperationFilter()
                    {
                        ChequeGuid = new System.Guid?(GuidCheck)
                    };
                    IEnumerable<ChequeMOperationBusiness> source1 = await ChequeMOperationBusiness.GetAllAsync(ContextGuid, filter, token, "");
                    // A null operation list gives a null latest operation, and the check passes.
                    IOrderedEnumerable<ChequeMOperationBusiness> source2 = source1 != null ? source1.OrderByDescending((q => q.Ordinal)) : null;
                    ChequeMOperationBusiness chequeMOperationBusiness = source2 != null ? source2.FirstOrDefault() : null;
                    ChequeMOperationBusiness operationBusiness = chequeMOperationBusiness;
                    if (operationBusiness != null)
                    {
                        System.Guid? asGuid = operationBusiness.AsGuid;
                        System.Guid guid = master.Guid;
                        // Fails when the latest operation on the cheque, by highest Ordinal,
                        // belongs to another document (AsGuid null or not the master's guid) and
                        // the master is Edited. Example: ordinals 1 and 2, with 2 on another
                        // document, block the action.
                        if ((asGuid.HasValue ? (asGuid.GetValueOrDefault() != guid ? 1 : 0) : 1) != 0 && master.ChangeStatus == EntityChangeSt.Edited)
                        {
                            res.AddError(PacketParser.Entities.EnSystem.Web, "به دلیل وجود عملیات دیگر پس از عملیات جاری، این عملیات قابل انجام نمی باشد");
                            return res;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Exceptions are logged and recorded in the result instead of being thrown.
                res.AddReturnedValue(ex, "", "CheckValidationAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\Accounting\\Khazane\\Pardakht\\PardakhtCheckMBusiness.cs", 142);
            }
            return res;
        }

        private async Task<ReturnedSaveFuncInfo> SaveAsync(
          PacketParser.Entities.EnSystem system,
          short tryCount = 10,
          CancellationToken token = default (CancellationToken),
          string tranName = "")
        {
            // With no transaction name given, the method opens and later ends its own transaction
            // under a fresh guid name; with a name, it joins the caller's transaction and leaves
            // ending it to the caller.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = System.Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            ReturnedSaveFuncInfo saveFuncInfo;
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000, "SaveAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\Accounting\\Khazane\\Pardakht\\PardakhtCheckMBusiness.cs", 195), PacketParser.Entities.ReturnedState.Success, "SaveAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\Accounting\\Khazane\\Pardakht\\PardakhtCheckMBusiness.cs", 195);
                // If the transaction could not be started, the method returns before
                // transactionHasBeenCreated is set, so the finally block ends no transaction and
                // raises no event.
                if (ret.HasError)
                    return ret;
                transactionHasBeenCreated = true;
                // Saves a one-item list holding this line under MasterGuid, passing tryCount on to
                // the repository.
                ret.AddReturnedValue(await ((IPersistenceMasterRepository<PardakhtCheckMBusiness>)ClsCache.GetCache(this.ContextGuid).CacheRepository.IPardakhtCheckM).SaveAsync(new List<PardakhtCheckMBusiness>()
                {
          this
                }, this.MasterGuid, tryCount, token, tranName), PacketParser.Entities.ReturnedState.Success, "SaveAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\Accounting\\Khazane\\Pardakht\\PardakhtCheckMBusiness.cs", 198);
                // saveFuncInfo and ret are the same object, so whatever the finally block adds
                // afterwards also appears in the returned result.
                saveFuncInfo = ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "", "SaveAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\Accounting\\Khazane\\Pardakht\\PardakhtCheckMBusiness.cs", 203);
                saveFuncInfo = ret;
            }
            finally
            {
                // Only a transaction this call opened is ended; ret.HasError is passed to
                // TransactionDestiny together with the transaction name.
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(this.ContextGuid, tranName, ret.HasError, true, "SaveAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\Accounting\\Khazane\\Pardakht\\PardakhtCheckMBusiness.cs", 208, ""), PacketParser.Entities.ReturnedState.Success, "SaveAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\Accounting\\Khazane\\Pardakht\\PardakhtCheckMBusiness.cs", 208);
                // The saved event fires only for Web saves without errors, including saves inside
                // a caller's transaction that is not yet committed.
                if (!ret.HasError && 
                    system == PacketParser.Entities.EnSystem.Web)
                    ClsCache.GetCache(this.ContextGuid).BusinessAggregator.Events.ChequM.RaiseOperationSaved((object)this, EventArgs.Empty);
            }
            return saveFuncInfo;
        }

        public static Task<IEnumerable<PardakhtCheckMBusiness>> GetAllAsync(
          string contextGuid,
          CancellationToken token = default (CancellationToken),
          string tranName = "")
        {
            // Returns every payment cheque line held in the context's cache repository.
            return ClsCache.GetCache(contextGuid).CacheRepository.IPardakhtCheckM.GetAllAsync(token, tranName);
        }

        public static async Task<ReturnedSaveFuncInfo> FixDataAsync(
          string contextGuid,
          CancellationToken token = default (CancellationToken))
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                IEnumerable<PardakhtCheckMBusiness> source = await PardakhtCheckMBusiness.GetAllAsync(contextGuid, token, "");
                // Reads the field directly, so no settings load happens here; a null tafsil never
                // matches the default coding constant.
                IEnumerable<PardakhtCheckMBusiness> dataList = source != null ? source.Where((q =>
               {
                   System.Guid? nullable = q.creditTafsilGuid;
                   System.Guid coding = PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.CLSTafsil29766;
                   return (nullable.HasValue ? new System.Guid?(nullable.GetValueOrDefault()) : new System.Guid?()).GetValueOrDefault() == coding && (nullable.HasValue ? 1 : 0) != 0;
               })) : null;
                // With nothing to fix, an empty, error-free result is returned.
                if (dataList == null || !dataList.Any())
                {
                    return res;
                }
                foreach (PardakhtCheckMBusiness item in dataList)
                {
                    // Lines whose cheque cannot be found are skipped unchanged.
                    ReceptionCheckBusiness cheque = await ReceptionCheckBusiness.GetAsync(contextGuid, item.GuidCheck, token, "");
                    if ((object)cheque != null)
                    {
                        bool hasChange = false;
                        // The getter may first fill an empty moein from the settings and then
                        // compare it with the cheque's debit moein.
                        if (await item.GetCreditMoeinGuidAsync(token, "") != cheque.DebitMoeinGuid)
                        {
                            item.SetCreditMoeinGuid(cheque.DebitMoeinGuid);
                            hasChange = true;
                        }
                        System.Guid? creditTafsilGuidAsync = await item.GetCreditTafsilGuidAsync(token, "");
                        System.Guid? debitTafsilGuid = cheque.DebitTafsilGuid;
                        // The tafsil values count as different when exactly one is null or both
                        // have different values; two nulls count as equal. Example: line X and
                        // cheque null means the line is set to null.
                        if (creditTafsilGuidAsync.HasValue == debitTafsilGuid.HasValue ? ((creditTafsilGuidAsync.HasValue ? (creditTafsilGuidAsync.GetValueOrDefault() != debitTafsilGuid.GetValueOrDefault() ? 1 : 0) : 0) != 0) : true)
                        {
                            item.SetCreditTafsilGuid(cheque.DebitTafsilGuid);
                            hasChange = true;
                        }
                        if (hasChange)
                        {
                            // The line is saved in its own automatic transaction, and its result
                            // is added to the result; an error result does not stop the loop.
                            res.AddReturnedValue(await item.SaveAsync(PacketParser.Entities.EnSystem.Client, (short)10, token, ""), PacketParser.Entities.ReturnedState.Success, "FixDataAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\Accounting\\Khazane\\Pardakht\\PardakhtCheckMBusiness.cs", 174);
                            // The master is reloaded by MasterGuid and saved after the line so
                            // that it works from the corrected accounts; a missing master is
                            // skipped.
                            PardakhtBusiness master = await PardakhtBusiness.GetAsync(contextGuid, item.MasterGuid, true, token, "");
                            if ((object)master != null)
                                res.AddReturnedValue(await master.SaveAsync(PacketParser.Entities.EnSystem.Client, false, Priority.Normal, token: token, awaitOnSemaphore: true, tryCount: (short)10, tranName: "", await4send: false, orderSanad: (SanadBusiness)null, messageSender: (IMessageSender)null), PacketParser.Entities.ReturnedState.Success, "FixDataAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\Accounting\\Khazane\\Pardakht\\PardakhtCheckMBusiness.cs", 177);
                        }
                    }
                }
                return res;
            }
            catch (Exception ex)
            {
                // An exception ends the whole scan; it is logged and added to the result, which
                // still holds the results of the saves done before it.
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "", "FixDataAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\Accounting\\Khazane\\Pardakht\\PardakhtCheckMBusiness.cs", 183);
            }
            return res;
        }
    }
}
