/*
 * Holds one cheque line of a payment (Pardakht) master and keeps it in the entity cache. The
 * credit Moein and Tafsil guids load lazily from local settings, and a display description is
 * built on a background task and announced through PropertyChanged. Before a delete, validation
 * checks whether a later cheque operation exists, and FixDataAsync rewrites stored rows whose
 * credit Tafsil equals a given default. SaveAsync persists the row on its own, opening and closing
 * a transaction only when the caller gives no transaction name.
 */
using System;
using System.Collections.Generic;
using PacketParser.DefaultsCoding;
using PacketParser.DefaultsCoding.Accounting.Defaults;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Accounting.Cheque;
using PacketParser.InfoClasses;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.BusinessLayer.ValidationTypes;
using PacketParser.Filters;
using Serilog;

namespace EntityCache.Business
{
    public class PardakhtCheckMBusiness : BaseKhazaneDetail, IPardakhtCheckM
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #region Property

        public override KhazaneType Type => KhazaneType.Pardakht;
        private string _desc;
        /// <summary>
        /// Replaced each time DescriptionForUi starts a fetch; the previous source is cancelled
        /// first, so an older fetch can stop at its next token check instead of racing the newer
        /// one.
        /// </summary>
        private CancellationTokenSource _updateDescToken = new CancellationTokenSource();//to cancel a task
        Guid? _decimalGuid;
        Guid? creditTafsilGuid;
        Guid creditMoeinGuid;
        public override string DescriptionForUi
        {
            get
            {
                // A cached description is returned at once. Otherwise a background fetch starts
                // and the current value, null or empty, is returned; callers see the real text
                // only after PropertyChanged fires or on a later read.
                if (!String.IsNullOrEmpty(_desc))
                    return _desc;
                
                //we are in the UI thread. fetch them on a new background thread and raise an event when done
                _updateDescToken?.Cancel();
                _updateDescToken = new CancellationTokenSource();
                var token = _updateDescToken.Token;
                Task.Run(() => UpdateDescForDisplayAsync(token));

                return _desc;
            }
        }
        public string RowDesc { get; set; }
        public Guid GuidCheck { get; set; }
        public Guid MasterGuid { get; set; }
        public string SayadiNationalCode { get; set; }
        public string SayadiName { get; set; }
        public bool SayadiRegistered { get; set; }
        public override FileManagement_Parts Part => FileManagement_Parts.CheckM;
        public Guid? DecimalGuid
        {
            get => _decimalGuid;
            set
            {
                // Guid.Empty is stored as null, so DecimalGuid never holds Guid.Empty and a
                // HasValue check is enough for callers.
                if (value == Guid.Empty)
                {
                    _decimalGuid = null;
                    return;
                }

                _decimalGuid = value;
            }
        }
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        #endregion

        #region Methods
        public PardakhtCheckMBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        /// <summary>
        /// Lazy load: while the field is Guid.Empty it is read from the CheckMCoding
        /// Debit_MoeinGuid_Reception setting. A non-empty value set through SetCreditMoeinGuid is
        /// kept, but setting Guid.Empty makes the next call reload the setting. Failures are logged
        /// and rethrown.
        /// </summary>
        public async Task<Guid> GetCreditMoeinGuidAsync(CancellationToken token = default(CancellationToken), string tranName = "")
        {
            try
            {
                if (this.creditMoeinGuid == Guid.Empty)
                {
                    this.creditMoeinGuid = (await LocalSettingBusiness.GetSettingAsync(this.ContextGuid, token, tranName)).CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception;
                }
            }
            catch (Exception ex)
            {
               Log.Error(ex, "");
               throw;
            }
            return this.creditMoeinGuid;
        }
        public void SetCreditMoeinGuid(Guid value)
        {
            this.creditMoeinGuid = value;
        }
        /// <summary>
        /// Same lazy pattern as the Moein guid, except that null and Guid.Empty both count as unset
        /// and cause the setting to be read.
        /// </summary>
        public async Task<Guid?> GetCreditTafsilGuidAsync(CancellationToken token = default(CancellationToken), string tranName = "")
        {
            try
            {
                if ((this.creditTafsilGuid ?? Guid.Empty) == Guid.Empty)
                {
                    var localSetting = await LocalSettingBusiness.GetSettingAsync(this.ContextGuid, token, tranName);
                    this.creditTafsilGuid = localSetting.CodeSetting.CheckMCoding.Debit_TafsilGuid_Reception;
                }
            }
            catch (Exception ex)
            {
               Log.Error(ex, "");
               throw;
            }
            return this.creditTafsilGuid;
        }
        public void SetCreditTafsilGuid(Guid? value)
        {
            this.creditTafsilGuid = value;
        }
        /// <summary>
        /// Delegates to the context's cache repository, returning only rows linked to the given
        /// cheque guid.
        /// </summary>
        public static Task<IEnumerable<PardakhtCheckMBusiness>> GetAllAsync(string contextGuid,Guid chequeGuid, CancellationToken token = default(CancellationToken), string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.IPardakhtCheckM.GetAllWithChequeGuidAsync(chequeGuid, token, tranName);
        /// <summary>
        /// Runs off the UI thread. It stops early when cancelled or when no cheque is linked, then
        /// loads the cheque and its reception master to find the payer name for the description.
        /// </summary>
        private async Task UpdateDescForDisplayAsync(CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested || this.GuidCheck == Guid.Empty)
                    return;
                var cheque = await ReceptionCheckBusiness.GetAsync(this.ContextGuid,this.GuidCheck, token);
                var reception = await cheque.GetReceptionMasterAsync(EnSystem.Treasury, token);
                var pardazandeContext = "";
                // The payer comes from the reception master unless the cheque is marked Aval2re;
                // in that case it comes from the cheque's own A2re_PardazandeTafsilGuid, with a
                // suffix chosen by IsEnteghali. If neither applies, the payer text stays empty.
                if (reception != null && !cheque.Aval2re)
                    pardazandeContext = await reception?.GetFullNameAsync(EnSystem.Treasury, token);
                else if((cheque?.A2re_PardazandeTafsilGuid ?? Guid.Empty) != Guid.Empty)
                {
                    var person = await TafsilBusiness.GetAsync(this.ContextGuid,EnSystem.Treasury, cheque.A2re_PardazandeTafsilGuid.Value, "", token);
                    pardazandeContext = cheque.IsEnteghali ? $"{person?.Name} (ابتدای دوره انتقالی)" : $"{person?.Name} (ابتدای دوره)";
                }
                _desc = $"سررسید : {cheque?.DateSh} | بانک : {cheque?.BankName}  | شماره : {cheque?.Number}  | پردازنده : {pardazandeContext}";
                // The event is raised on the UI thread only when there are subscribers and a UI
                // invoker. Otherwise _desc is still set, and the next getter read returns it.
                if (PropertyChanged != null && UiInvokerHolder.Instance != null)
                {
                    UiInvokerHolder.Instance.RunOnUiThread(() =>
                    {
                        try { PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(DescriptionForUi))); }
                        catch (Exception ex) { Log.Error(ex, ""); }
                    });
                    UiInvokerHolder.Instance.RunOnUiThread(() =>
                    {
                        try { PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(DescriptionForUi))); }
                        catch (Exception ex) { Log.Error(ex, ""); }
                    });

                }

            }
            catch (OperationCanceledException) { } //POST: we have been canceled, do nothing
            catch (ThreadAbortException) { } //POST: we have been aborted, do nothing
            catch (Exception ex)
            {
               Log.Error(ex, "");
               throw;
            }
        }
        /// <summary>
        /// The base disposal is queued on the thread pool, so this method returns before
        /// base.Dispose(true) runs.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            Task.Run(DisposeAsync);

        }
        private async Task DisposeAsync()
        {
            base.Dispose(true);
        }

        /// <summary>
        /// Returns an empty result unless this is a delete outside Client_Debug. Exceptions become
        /// errors in the result instead of being thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, PardakhtBusiness master, bool isDeleteAction,
            CancellationToken token = default(CancellationToken))
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {

                if (system == EnSystem.Client_Debug)
                    return res;
                if (!isDeleteAction)
                    return res;
               
                //در هنگام حذف عملیات آخر، نباید عملیات مشترکی روی چک موجود باشد
                var opfilter = new ChequeMOperationFilter()
                {
                    ChequeGuid = this.GuidCheck
                };
                // The newest operation on the cheque is the one with the highest Ordinal. Example:
                // ordinals 1 (master A) and 2 (master B). Deleting A gives lastOp B, whose AsGuid
                // is not A's Guid, so the delete is refused.
                var lastOp = (await ChequeMOperationBusiness.GetAllAsync(this.ContextGuid,opfilter, token))
                    ?.OrderByDescending(q => q.Ordinal)?.FirstOrDefault();
                if(lastOp != null && lastOp.AsGuid != master.Guid && master.ChangeStatus == EntityChangeSt.Deleted)
                {
                    res.AddError(EnSystem.Server,$"به دلیل وجود عملیات دیگر پس از عملیات جاری، این عملیات قابل انجام نمی باشد" );
                    return res;
                }
            }
            catch (Exception ex)
            {
               Log.Error(ex, "");
               res.AddReturnedValue(ex);
            }

            return res;

        }


        /// <summary>
        /// Returns every cached row for the context, without filtering.
        /// </summary>
        public static Task<IEnumerable<PardakhtCheckMBusiness>> GetAllAsync(string contextGuid,CancellationToken token = default(CancellationToken), string tranName = "")=>
            ClsCache.GetCache(contextGuid).CacheRepository.IPardakhtCheckM.GetAllAsync(token, tranName);

        /// <summary>
        /// Repair pass: rows whose stored credit Tafsil field equals the default are matched
        /// against their reception cheque, and the cheque's debit Moein and Tafsil are copied into
        /// them. Changed rows are saved, then their Pardakht master is reloaded and saved as well.
        /// All results add up in res, and an exception stops the remaining rows.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FixDataAsync(string contextGuid,CancellationToken token = default(CancellationToken))
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var lst = (await GetAllAsync(contextGuid,token))
                    ?.Where(q =>q.creditTafsilGuid == ParentDefaults.TafsilCoding.CLSTafsil29766);
                if (lst == null || !lst.Any())
                    return res;
                foreach (var item in lst)
                {
                    var cheque = await ReceptionCheckBusiness.GetAsync(contextGuid,item.GuidCheck, token, "");
                    if (cheque != null)
                    {
                        var hasChange = false;
                        //Moein
                        if (await item.GetCreditMoeinGuidAsync(token) != cheque.DebitMoeinGuid)
                        {
                            item.SetCreditMoeinGuid(cheque.DebitMoeinGuid);
                            hasChange = true;
                        }

                        if (await item.GetCreditTafsilGuidAsync(token) != cheque.DebitTafsilGuid)
                        {
                            item.SetCreditTafsilGuid(cheque.DebitTafsilGuid);
                            hasChange = true;
                        }

                        

                        if (hasChange)
                        {
                            // System is Treasury, so SaveAsync does not raise the OperationSaved
                            // event for these repairs.
                            res.AddReturnedValue(await item.SaveAsync(EnSystem.Treasury, 10, token, ""));
                            var master = await PardakhtBusiness.GetAsync(contextGuid,item.MasterGuid,true, token, "");
                            if(master != null)
                                res.AddReturnedValue(await master.SaveAsync(EnSystem.Treasury, false, default(Priority), token, true, 10, "", false, null, null));
                         }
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

        /// <summary>
        /// With an empty tranName, a transaction named by a new guid is opened here and finished in
        /// finally. With a given name, the caller owns the transaction and must commit or roll it
        /// back.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, Int16 tryCount = 10, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {

                if (autoTran)
                    ret.AddReturnedValue(
                        await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                // If BeginTransactionAsync reported an error, the method returns while
                // transactionHasBeenCreated is still false, so finally does not call
                // TransactionDestiny.
                if (ret.HasError)
                    return ret;
                transactionHasBeenCreated = true;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IPardakhtCheckM.SaveAsync(new List<PardakhtCheckMBusiness>() { this },this.MasterGuid,
                    tryCount, token, tranName));
            }
            catch (Exception ex)
            {
               Log.Error(ex, "");
               ret.AddReturnedValue(ex);
            }
            finally
            {
                // TransactionDestiny receives HasError, so any error collected above, including a
                // caught exception, decides how this locally opened transaction ends.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(
                        await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                // OperationSaved is raised only for the Server system and only when no error was
                // collected, including the result of the transaction call.
                if (!ret.HasError && system == EnSystem.Server)
                    ClsCache.GetCache(ContextGuid).BusinessAggregator.Events.ChequM.RaiseOperationSaved(this, EventArgs.Empty);
            
            }
            return ret;
        }
        #endregion
    }
    
}
