/*
 * Models one inventory-count document for an accounting cache: its header fields, its in-memory
 * detail rows and serial records, and the workflows that persist it. Permission checks,
 * validation, saving, removal, sanad generation and stock-change calculation all run against the
 * cache, settings and database chosen by ContextGuid through ClsCache.GetCache. SaveAsync and
 * RemoveAsync either own a named transaction or join the caller's, stop at the first error result,
 * and then rebuild Kardex rows. When the source is not Accounting, a successful save sends the
 * document to the server in the background. Static helpers look up, filter, renumber and generate
 * period-end and period-start documents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Entities;
using EntityCache.Filters;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Models;
using PacketParser;
using static PacketParser.BusinessLayer.ReturnedExtensions;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Comparers;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.EventArgs;
using PacketParser.Exceptions;
using PacketParser.Settings.Accounting;
using EntityCache.Business.Extensions;
using PacketParser.Filters;
using Serilog;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// Every instance is bound to one ContextGuid, and nearly every member resolves its repository,
    /// settings, cashier and transaction manager through that value. Errors in the workflow methods
    /// are collected in a ReturnedSaveFuncInfo instead of being thrown.
    /// </summary>
    public class PrdAnbarGardaniBusiness : IPrdAnbarGardani, IHasGuid, IHasModified, IHasStatus, IHasJustGuid,
        IHasSanadNo, IHasContext, IChangeIntegrity, IEntityCache,
        ISyncFromClient2Server<PrdAnbarGardaniBusiness>, IDeliverableEntity, IEditableDelivery,
        IHasSanadStatusReport
    {
        /// <summary>
        /// Backing store for the detail rows. It can stay null until a list method or the
        /// ListAnbarGardaniDet getter creates it. Disposing a row is enough to make it disappear,
        /// because the getter filters out disposed rows.
        /// </summary>
        private List<PrdAnbarGardaniDetBusiness> _listAnbarGardaniDet;
        /// <summary>
        /// Stored version of this document from before the current edit, loaded lazily by
        /// GetOldPage and kept for the life of the instance. It stays null when no stored record
        /// exists.
        /// </summary>
        private PrdAnbarGardaniBusiness _oldPage;
        /// <summary>
        /// Serial master records touched by this document. AddRangeToSerialListAsync fills it,
        /// RemoveSerial prunes their detail entries, and the SerialList getter drops nulls from it.
        /// </summary>
        private List<PrdSerialBusiness> _serialStr;
        /// <summary>
        /// A null or empty value means "not chosen". The matching getters fill these from local
        /// settings only while the document itself has no Guid.
        /// </summary>
        private Guid? _kasrDebitTafsilGuid, _kasrCreditTafsilGuid, _ezafeDebitTafsilGuid, _ezafeCreditTafsilGuid;
        /// <summary>
        /// Seeded from DateManagment.DateM when the instance is constructed. DateM, Time and DateSh
        /// all read this one field.
        /// </summary>
        private DateTime _dateM = DateManagment.DateM;
        /// <summary>
        /// Allows one send of this instance at a time. A later Send2ServerAsync call waits here for
        /// an earlier one until the 60000 ms guard limit.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Each Send2ServerAsync call cancels the previous source and creates a new one. A send
        /// that is still queued on the semaphore therefore gives way to a newer send of the same
        /// instance.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        /// <summary>
        /// The four Moein fields start empty, so the first read of each getter pulls a default from
        /// local settings.
        /// </summary>
        private Guid _kasrDebitMoeinGuid = Guid.Empty;
        private Guid _kasrCreditMoeinGuid = Guid.Empty;
        private Guid _ezafeDebitMoeinGuid = Guid.Empty;
        private Guid _ezafeCreditMoeinGuid = Guid.Empty;
        /// <summary>
        /// Static, so it is shared by every instance in the process across all contexts. SaveAsync
        /// and UpdateTypeAsync both guard on it, which means only one of those runs at a time
        /// anywhere.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        ///     شماره شناسایی یکتا
        /// </summary>
        public Guid Guid { get; set; }

        /// <summary>
        /// Defaults to construction time. Time is derived from DateM, not from this value.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;

        public string Time
        {
            // Short time string taken from the document date DateM, not from Modified or DateSabt.
            get { return DateM.ToShortTimeString(); }
        }

        /// <summary>
        ///     زمان ایجاد نسخه
        /// </summary>
        public DateTime DateM
        {
            get => _dateM;
            set => _dateM = value;
        }

        /// <summary>
        ///     تاریخ شمسی
        /// </summary>
        public string DateSh
        {
            // Recomputed from DateM on every read, so it follows any later change to DateM.
            get { return DateM.MiladiToShamsi(); }
        }

        /// <summary>
        ///     شماره انبار گردانی
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        ///     وضعیت سند
        /// </summary>
        public SanadSt SanadSt { get; set; }

        /// <summary>
        ///     طرف حساب معین بدهکار کسورات
        /// </summary>
        public Guid? KasrDebitTafsilGuid
        {
            get
            {
                // Fallback rule: only while the field is null or empty and the document has no
                // Guid yet, the value comes from the Kardex settings. A document that already has
                // a Guid keeps null. Example: a new instance with Guid empty and a setting value S
                // returns S and caches it, so later settings changes are not seen.
                if (_kasrDebitTafsilGuid == null || _kasrDebitTafsilGuid == Guid.Empty)
                    if (Guid == Guid.Empty)
                        _kasrDebitTafsilGuid = LocalSettingBusiness.GetSetting(ContextGuid).Kardex
                            .KosoratDebitTafsilGuid;
                // An empty Guid coming from settings, or one assigned through the setter, is
                // turned into null here. Callers therefore see either a real Guid or null, never
                // Guid.Empty.
                if (_kasrDebitTafsilGuid == Guid.Empty)
                    _kasrDebitTafsilGuid = null;
                return _kasrDebitTafsilGuid;
            }
            set => _kasrDebitTafsilGuid = value;
        }

        /// <summary>
        ///     طرف حساب معین بدهکاز کسورات
        /// </summary>
        public Guid KasrDebitMoeinGuid
        {
            get
            {
                // Unlike the Tafsil getters, this falls back to settings whenever the field is
                // empty, whether or not the document has a Guid. A value found is cached. If
                // settings are empty too, the field stays empty, the next read tries again, and
                // CheckValidationAsync reports a missing-account error.
                if (_kasrDebitMoeinGuid == Guid.Empty)
                    _kasrDebitMoeinGuid =
                        LocalSettingBusiness.GetSetting(ContextGuid).Kardex.KosoratDebitMoeinGuid;
                return _kasrDebitMoeinGuid;
            }
            set => _kasrDebitMoeinGuid = value;
        }

        /// <summary>
        ///     طرف حساب معین بستانکار کسورات
        /// </summary>
        public Guid? KasrCreditTafsilGuid
        {
            get
            {
                // Same fallback and empty-to-null rule as KasrDebitTafsilGuid, reading the Kosorat
                // credit setting.
                if (_kasrCreditTafsilGuid == null || _kasrCreditTafsilGuid == Guid.Empty)
                    if (Guid == Guid.Empty)
                        _kasrCreditTafsilGuid = LocalSettingBusiness.GetSetting(ContextGuid).Kardex
                            .KosoratCreditTafsilGuid;
                if (_kasrCreditTafsilGuid == Guid.Empty)
                    _kasrCreditTafsilGuid = null;
                return _kasrCreditTafsilGuid;
            }
            set => _kasrCreditTafsilGuid = value;
        }

        /// <summary>
        ///     طرف حساب معین بستانکار کسورات
        /// </summary>
        public Guid KasrCreditMoeinGuid
        {
            get
            {
                // Same lazy settings fallback as KasrDebitMoeinGuid, reading the Kosorat credit
                // Moein setting.
                if (_kasrCreditMoeinGuid == Guid.Empty)
                    _kasrCreditMoeinGuid =
                        LocalSettingBusiness.GetSetting(ContextGuid).Kardex.KosoratCreditMoeinGuid;

                return _kasrCreditMoeinGuid;
            }
            set => _kasrCreditMoeinGuid = value;
        }

        /// <summary>
        ///     طرف حساب معین بدهکار اضافات
        /// </summary>
        public Guid? EzafeDebitTafsilGuid
        {
            get
            {
                // Same rule as the other Tafsil getters: settings are used only while the document
                // has no Guid, and an empty result becomes null.
                if (_ezafeDebitTafsilGuid == null || _ezafeDebitTafsilGuid == Guid.Empty)
                    if (Guid == Guid.Empty)
                        _ezafeDebitTafsilGuid = LocalSettingBusiness.GetSetting(ContextGuid).Kardex
                            .EzafatDebitTafsilGuid;
                if (_ezafeDebitTafsilGuid == Guid.Empty)
                    _ezafeDebitTafsilGuid = null;
                return _ezafeDebitTafsilGuid;
            }
            set => _ezafeDebitTafsilGuid = value;
        }

        /// <summary>
        ///     طرف حساب معین بستانکار اضافات
        /// </summary>
        public Guid? EzafeCreditTafsilGuid
        {
            get
            {
                // Same Tafsil rule, reading the Ezafat credit Tafsil setting.
                if (_ezafeCreditTafsilGuid == null || _ezafeCreditTafsilGuid == Guid.Empty)
                    if (Guid == Guid.Empty)
                        _ezafeCreditTafsilGuid = LocalSettingBusiness.GetSetting(ContextGuid).Kardex
                            .EzafatCreditTafsilGuid;
                if (_ezafeCreditTafsilGuid == Guid.Empty)
                    _ezafeCreditTafsilGuid = null;
                return _ezafeCreditTafsilGuid;
            }
            set => _ezafeCreditTafsilGuid = value;
        }

        public Guid EzafeDebitMoeinGuid
        {
            get
            {
                // Reads the Ezafat debit Moein setting whenever the field is empty and caches a
                // non-empty result. GenerateSanadAsync and GetSanadCoverListAsync both use it for
                // the Ezafe debit side.
                if (_ezafeDebitMoeinGuid == Guid.Empty)
                    _ezafeDebitMoeinGuid =
                        LocalSettingBusiness.GetSetting(ContextGuid).Kardex.EzafatDebitMoeinGuid;
                return _ezafeDebitMoeinGuid;
            }
            set => _ezafeDebitMoeinGuid = value;
        }

        public Guid EzafeCreditMoeinGuid
        {
            get
            {
                // Same lazy fallback, reading the Ezafat credit Moein setting.
                if (_ezafeCreditMoeinGuid == Guid.Empty)
                    _ezafeCreditMoeinGuid =
                        LocalSettingBusiness.GetSetting(ContextGuid).Kardex.EzafatCreditMoeinGuid;
                return _ezafeCreditMoeinGuid;
            }
            set => _ezafeCreditMoeinGuid = value;
        }

        public decimal KasrSum
        {
            // Each row's QtKasr times UnitPrice is rounded to zero decimals before summing.
            // Math.Round with no mode uses banker's rounding. Example: rows worth 2.5 and 3.5
            // round to 2 and 4, so KasrSum is 6. GenerateSanadAsync emits the Kasr rows only when
            // this value is greater than zero.
            get { return ListAnbarGardaniDet.Sum(p => Math.Round(p.QtKasr * p.UnitPrice, 0)); }
        }

        public decimal EzafeSum
        {
            // Uses the same per-row rounding as KasrSum. It decides whether GenerateSanadAsync
            // adds the Ezafe debit and credit rows and sets their amount.
            get { return ListAnbarGardaniDet.Sum(p => Math.Round(p.QtEzafe * p.UnitPrice, 0)); }
        }

        public decimal KasrCount
        {
            // Plain quantity total with no rounding, over the non-disposed rows only.
            get { return ListAnbarGardaniDet.Sum(p => p.QtKasr); }
        }

        public decimal EzafeCount
        {
            get { return ListAnbarGardaniDet.Sum(p => p.QtEzafe); }
        }

        /// <summary>
        ///     صندوقداری که انبارگردانی را انجام داده است
        /// </summary>
        public Guid UserGuid { get; set; }

        /// <summary>
        /// Alias of UserGuid, needed by an interface this class implements.
        /// </summary>
        public Guid CashierGuid => UserGuid;

        /// <summary>
        ///     شرح
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        ///     وضعیت
        /// </summary>

        public bool Status { get; set; } = true;

        /// <summary>
        /// Defaults to the moment the instance is created; nothing in this class updates it
        /// afterwards.
        /// </summary>
        public DateTime DateSabt { get; set; } = DateTime.Now;

        /// <summary>
        /// CanInsertAsync, CanDeleteAsync and CanUpdateAsync match this against the user's
        /// per-status access entries. ApplyAccessAsync filters report items by the same kind of id.
        /// </summary>
        public short StatusId { get; set; }

        public IReadOnlyList<PrdAnbarGardaniDetBusiness> ListAnbarGardaniDet
        {
            get
            {  
                // Every read rebuilds the backing list without null or disposed rows and stores
                // the new list back in the field. The returned reference is therefore a snapshot:
                // rows added later through AddToDetList go into the new backing list, not into a
                // list obtained earlier.
                _listAnbarGardaniDet = _listAnbarGardaniDet?.Where(p => p != null && !p.IsDisposed)?.ToList() ?? new List<PrdAnbarGardaniDetBusiness>();
                return _listAnbarGardaniDet;
            }
        }

        /// <summary>
        /// Key used to reach the per-context cache, the repository, local settings and the current
        /// cashier.
        /// </summary>
        public string ContextGuid { get; set; }
        /// <summary>
        ///     تغییرات این سطر
        /// </summary>
        public EntityChangeSt ChangeStatus { get; set; }

        /// <summary>
        /// ResendNotSentsAsync skips any stored copy whose status is Saved or SavedOnNeedModify.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public AnbarGardaniMetaData MetaData { get; set; }
        public int SanadNo { get; set; }
        /// <summary>
        /// ResendNotSentsAsync excludes temporary documents. SaveAsync skips validation and the
        /// background send when its isTemp argument is set.
        /// </summary>
        public bool IsTemp { get; set; }
        /// <summary>
        /// Fixed document kind. It is used as the origin type for sanad articles, Kardex refills
        /// and serial details.
        /// </summary>
        public Document AsType => Document.AnbarGardani;
        public DateTime? DateUtc { get; set; }

        public IReadOnlyList<PrdSerialBusiness> SerialList
        {
            get
            {
                // Snapshot getter like ListAnbarGardaniDet, but it drops only nulls because serial
                // records are not checked for disposal.
                _serialStr = _serialStr?.Where(p => p != null)?.ToList() ?? new List<PrdSerialBusiness>();
                return _serialStr;
            }
        }

        /// <summary>
        /// Defaults to Movaghat. Eftetahiye stops SaveAsync from generating a sanad and stops
        /// GetSanadNumberAsync from allocating a number.
        /// </summary>
        public SanadType Type { get; set; } = SanadType.Movaghat;

        /// <summary>
        /// Guid is left empty here. Until a Guid is assigned, the Tafsil getters keep falling back
        /// to local settings.
        /// </summary>
        public PrdAnbarGardaniBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
            ChangeStatus = EntityChangeSt.New;
        }

        /// <summary>
        ///     بررسی دسترسی کاربرجاری برای ذخیره انبارگردانی
        /// </summary>
        public async Task<bool> CanInsertAsync(CancellationToken token = default(CancellationToken),
            string tranName = "")
        {
            // The monitor is a using declaration, so it is disposed when the method returns,
            // including when the catch block rethrows.
            using var monitor = new JaegerMonitor();
            try
            {
                // The result needs both the module-level insert flag and the status-level Add
                // flag, combined with the non-short-circuit &. Example: Insert true with no entry
                // for StatusId gives true; Insert true with an entry whose Add is false gives
                // false. SingleOrDefault throws if two entries share the StatusId; the catch block
                // logs that and rethrows.
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token, "");
                var user = await cashier?.GetUserAsync(token, tranName);
                var status =
                    user.UserAccess.AnbarGardani.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                var allow = status == null || status.Add;
                return user.UserAccess.AnbarGardani.AnbarGardani_Insert & allow;
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }
        }

        /// <summary>
        ///     بررسی دسترسی کاربرجاری برای حذف انبارگردانی
        /// </summary>
        public async Task<bool> CanDeleteAsync(CancellationToken token = default(CancellationToken),
            string tranName = "")
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token, "");
                var user = await cashier?.GetUserAsync(token, tranName);
                var status =
                    user.UserAccess.AnbarGardani.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                // Same rule for deletion: a missing status entry allows it, otherwise the entry's
                // Delete flag must also be set. CheckValidationAsync calls this only for
                // Accounting deletes.
                var allow = status == null || status.Delete;
                return user.UserAccess.AnbarGardani.AnbarGardani_Delete & allow;
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }
        }

        /// <summary>
        ///     بررسی دسترسی کاربرجاری برای ویرایش اطلاعات انبارگردانی
        /// </summary>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public async Task<bool> CanUpdateAsync(CancellationToken token = default(CancellationToken),
            string tranName = "")
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // Unlike the insert and delete checks, this one passes tranName on to the cashier
                // lookup. The status entry's Edit flag is combined with AnbarGardani_Update.
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token,tranName);
                var user = await cashier?.GetUserAsync(token, tranName);
                var status =
                    user.UserAccess.AnbarGardani.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                var allow = status == null || status.Edit;
                return user.UserAccess.AnbarGardani.AnbarGardani_Update & allow;
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }
        }

        public async Task<int> GetSanadNumberAsync(CancellationToken token = default(CancellationToken),
            string tranName = "")
        {
            // A new number is drawn only when none is set yet, the context source is Accounting
            // and the type is not Eftetahiye. Otherwise the current SanadNo is returned unchanged
            // and may be 0. Once drawn, the number is kept, so repeated calls return the same
            // value.
            if (SanadNo <= 0 && ClsCache.GetCache(ContextGuid).Source == ENSource.Accounting &&
                Type != SanadType.Eftetahiye)
                SanadNo = await SanadBusiness.NextIdAsync(ContextGuid, token, tranName);
            return SanadNo;
        }

        private async Task<PrdAnbarGardaniBusiness> GetOldPage(CancellationToken token = default(CancellationToken),
            string tranName = "")
        {
            try
            {
                // Loaded once per instance and reused, so this reflects the stored version from
                // before the current edit. A load failure is logged and rethrown; a missing record
                // yields null, which later callers treat as "no previous version".
                _oldPage ??= await ClsCache.GetCache(ContextGuid).CacheRepository.IPrdAnbarGardani.GetFromDbAsync(Guid, token,tranName);
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }

            return _oldPage;
        }

        /// <summary>
        /// </summary>
        /// <param name="system"></param>
        /// <param name="tryCount">
        ///     تعداد دفعاتی که می تواند درگیری برنامه را برطرف کند.در صورت نیاز بصورت خودگردان دوباره تلاش
        ///     می کند
        /// </param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(EnSystem system, short tryCount = 10,
            CancellationToken token = default(CancellationToken), string tranName = "")
        {
            // An empty tranName means this method owns the transaction. It makes a fresh name,
            // begins the transaction, and finalizes it in finally. With a caller-supplied name it
            // only joins, and the caller finalizes.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // The in-memory rows are cleared before any database work. After this call the
                // instance has no rows, even if a later step fails.
                ClearListDet();
                ENSource source = ClsCache.GetCache(ContextGuid).Source;
                if (autoTran)
                    ret.AddReturnedValue(
                        await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                // The product-quantity integrity update runs only when the source is not WebApi,
                // and is called with the delete flag true. An error result here returns before the
                // record itself is removed.
                if (source != ENSource.WebApi)
                    ret.AddReturnedValue(await ChangeIntegrity.UpdateProductsDatabase(ContextGuid, system, true, this, tryCount,
                        token, tranName));
                if (ret.HasError)
                    return ret;

                // Every step below checks HasError and returns at once. The finally block then
                // finalizes an owned transaction with the error state.
                ret.AddReturnedValue(
                    await ClsCache.GetCache(ContextGuid).CacheRepository.IPrdAnbarGardani.RemoveAsync(Guid, tryCount,
                        token, tranName));
                if (ret.HasError)
                    return ret;

                // delete sanad
                if (source != ENSource.WebApi)
                {
                    // The sanad articles that originate from this document are removed first. Then
                    // the whole sanad with the same SanadNo is removed, if one exists. The origin
                    // tuple tells the sanad which document the removal comes from.
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ViewSanadDetailCover
                        .RemoveArticlesAsync(
                            Guid, Document.AnbarGardani, token, tranName));
                    if (ret.HasError)
                        return ret;

                    var sanad = await SanadBusiness.GetAsync(ContextGuid, SanadNo, token, tranName);
                    if (sanad != null)
                        ret.AddReturnedValue(await sanad.RemoveAsync(system, tryCount, tranName, token,new Tuple<Document, Guid>(Document.AnbarGardani, Guid)));
                    if (ret.HasError)
                        return ret;
                }

                // Outside the Web system, an intermediate TransactionDestiny call without the last
                // argument comes before Kardex rows for this document and date are rebuilt. The
                // call with true happens in finally.
                if (system != EnSystem.Web)
                {
                    ret.AddReturnedValue(
                        await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                    if (source != ENSource.WebApi)
                        ret.AddReturnedValue(
                            await KardexBusiness.FillAsync(ContextGuid, system, Guid,
                                Document.AnbarGardani, DateM, token: token, tranName: tranName));
                }
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Runs on success, early return and caught exception alike. ret.HasError tells the
                // transaction layer how to settle.
                if (autoTran)
                    ret.AddReturnedValue(
                        await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }

            return ret;
        }

        /// <summary>
        ///     ذخیره انبارگردانی
        /// </summary>
        /// <param name="dtProduct"></param>
        /// <param name="system"></param>
        /// <param name="autoFixCount"></param>
        /// <param name="isGenerateSanad"></param>
        ///  <param name="isTemp">
        /// زمانی که فاکتور موقت است بدان معناست که قصد دارد انبارگردانی را لغو کند و همین انبارگردانی را دوباره فعال کند . در واقع ابتدا باید کاردکس های مربوطه را حذف کرده و انبارگردانی های قبل از این انبارگردانی را اجرا کند و سپس این انبارگردانی را به مسیر ذخیره سازی بفرستد
        /// در واقع در این حالت حذف برای انتخاب کردن یک راه حل است که کاربر متوجه خواهد شد که آیا بازگردانی می تواند باعث خطا شود یا خیر
        ///  </param>
        /// <param name="token"></param>
        /// <param name="awaitOnSemaphore"></param>
        /// <param name="tryCount">
        ///     تعداد دفعاتی که می تواند درگیری برنامه را برطرف کند.در صورت نیاز بصورت خودگردان دوباره تلاش
        ///     می کند
        /// </param>
        /// <param name="tranName"></param>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, short autoFixCount = 0,
            bool isGenerateSanad = true, bool isTemp=false,CancellationToken token = default(CancellationToken), bool awaitOnSemaphore = true,
            short tryCount = 10,
            string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            // Set only after the semaphore is acquired and a begin has been attempted. Returns
            // before that point leave it false, so finally does not finalize a transaction that
            // was never started.
            var transactionHasBeenCreated = false;
            ENSource source = ClsCache.GetCache(ContextGuid).Source;
            try
            {
                // A WebApi temporary save with no rows returns an empty result before taking the
                // semaphore or opening a transaction.
                if ((source == ENSource.WebApi && !_listAnbarGardaniDet.Any()) && isTemp)
                    return ret;
                // Guards on the static semaphore with a 60000 ms limit. awaitOnSemaphore is passed
                // through, and dis.Token is checked before any work and later handed to sanad
                // saving.
                using (var dis = await
                       _databaseSemaphore
                           .GaurdAsync(awaitOnSemaphore, "PrdAnbarGardanBusiness/SaveAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    // Owned transactions get a 300000 ms timeout here, longer than the default
                    // used by RemoveAsync.
                    if (autoTran)
                        ret.AddReturnedValue(
                            await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName,
                                300000));
                    transactionHasBeenCreated = true;

                    // Temporary saves skip validation entirely. For other saves, validation can
                    // reassign Number when another document already uses it.
                    if (!isTemp)
                        ret.AddReturnedValue( await CheckValidationAsync(system, false, autoFixCount, token, tranName));
                    if (ret.HasError)
                        return ret;

                    // A document with no number yet gets the next free one inside the transaction.
                    if (Number <= 0)
                        Number = await NextNumberAsync(ContextGuid, token, tranName);

                    // The product-quantity integrity update runs only for non-Web systems and
                    // non-WebApi sources, with the delete flag false.
                    if (system != EnSystem.Web && source != ENSource.WebApi)
                        ret.AddReturnedValue(await ChangeIntegrity.UpdateProductsDatabase(ContextGuid, system, false,
                            this, tryCount, token,
                            tranName));
                    if (ret.HasError)
                        return ret;

                    // The sanad status id is applied before the repository write so the stored
                    // record carries it. Its outcome is not added to ret.
                    await EntityCache.Business.Report.SanadStatusReportBusiness.ApplySanadStatusIdAsync(ContextGuid,this,system,token,tranName);                   

                    ret.AddReturnedValue(
                        await ClsCache.GetCache(ContextGuid).CacheRepository.IPrdAnbarGardani.SaveAsync(this,
                            tryCount,
                            token,
                            tranName));
                    if (ret.HasError)
                        return ret;

                    // WebApi sources never generate a sanad here, and the instance's Type is reset
                    // to Movaghat after the record has been written.
                    if (source == ENSource.WebApi)
                    {
                        isGenerateSanad = false;
                        Type = SanadType.Movaghat;
                    }

                    if (Type == SanadType.Eftetahiye)
                        isGenerateSanad = false;

                    // Sanad number 1 is also excluded from generation, just like the Eftetahiye
                    // type above.
                    if (isGenerateSanad && SanadNo != 1)
                    {
                        var sanad = await GenerateSanadAsync(system, token, tranName);
                        // A null sanad becomes an error result and an early return. The finally
                        // block then settles an owned transaction with the error.
                        if (sanad == null)
                        {
                            Log.Error("داداش چرا سند نال میدی!!!!");
                            ret.AddError(system, "سند نامعتبر","sanad");
                            return ret;
                        }
                        // A sanad with rows gets a number (Accounting only), that number is
                        // written to the master record, and the sanad is saved with the cover list
                        // and origin tuple. With no rows, every system except Pos throws. The
                        // catch turns that into an error. Example: all QtKasr and QtEzafe are 0,
                        // so both sums are 0 and an Accounting save fails.
                        if (sanad?.ListSanad_Det?.Any() == true)
                        {
                            if (SanadNo <= 0 && ClsCache.GetCache(ContextGuid).Source == ENSource.Accounting)
                                SanadNo = await GetSanadNumberAsync(token, tranName);

                            if (ClsCache.GetCache(ContextGuid).Source == ENSource.Accounting)
                                ret.AddReturnedValue(
                                    await ClsCache.GetCache(ContextGuid).CacheRepository.IPrdAnbarGardani.SetSanadNoAsync(Guid,SanadNo, token,tranName));
                            //update sanad No on master

                            sanad.SanadNo = SanadNo;

                            // Covers are computed from the current rows. In the Web system
                            // GetSanadCoverListAsync returns an empty list.
                            var cover = await GetSanadCoverListAsync(system, tranName);
                            ret.AddReturnedValue(
                                await sanad.SaveAsync(system, dis.Token, true,
                                    false, tranName,cover, 
                                    new Tuple<Document, Guid>(Document.AnbarGardani, Guid)));
                        } else if(system != EnSystem.Pos)
                            throw new ArgumentException("سند انبارگردانی بدون اقلام");
                    }

                    if (ret.HasError)
                        return ret;

                    if (system != EnSystem.Web)
                    {
                        ret.AddReturnedValue(
                            await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                        // Kardex is rebuilt after saving only for the Accounting source.
                        // RemoveAsync instead rebuilds for every source other than WebApi.
                        if (source == ENSource.Accounting)
                            ret.AddReturnedValue(
                                await KardexBusiness.FillAsync(ContextGuid, system, Guid,
                                    Document.AnbarGardani, DateM, token:token,tranName:tranName));
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Both operands are plain booleans, so & behaves like && here. Finalization
                // happens only for a transaction this call began.
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(
                        await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                // The background send happens only when this call owned the transaction, nothing
                // failed, the source is not Accounting and the save is not temporary. It runs
                // after the transaction is settled. It is fire-and-forget, so its result is
                // discarded and the caller's ret never reflects it.
                if (autoTran && !ret.HasError && source != ENSource.Accounting && !isTemp)
                {
                    // Passes no completion source, so Send2ServerAsync does not wait on a
                    // transaction result before mapping and sending.
                    _ = Task.Run(() => Send2ServerAsync(token, system, default, Priority.Medium));
                }
            }
            return ret;
        }

        /// <summary>
        /// Collects problems into the returned result instead of throwing. An exception becomes an
        /// entry in the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, bool isDeleteAction,
            short autoFixCount = 0,
            CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                #region Miscellaneous

                // Reading each Moein property can pull a default from settings first. Only a value
                // still empty after that is reported, and all four checks run, so up to four
                // errors can be added.
                if (KasrDebitMoeinGuid == Guid.Empty)
                    ret.AddError("طرف حساب معین بدهکار کسورات انتخاب نشده است");

                if (KasrCreditMoeinGuid == Guid.Empty)
                    ret.AddError("طرف حساب معین بستانکار کسورات انتخاب نشده است");

                if (EzafeDebitMoeinGuid == Guid.Empty)
                    ret.AddError("طرف حساب معین بدهکار اضافات انتخاب نشده است");

                if (EzafeCreditMoeinGuid == Guid.Empty)
                    ret.AddError("طرف حساب معین بستانکار اضافات انتخاب نشده است");

                #endregion


                // The permission check applies only to deletes in the Accounting system. A denial
                // returns at once, before the number, sanad and stock checks.
                if (system == EnSystem.Accounting && isDeleteAction)
                {
                    if (!await CanDeleteAsync(token, tranName))
                    {
                        ret.AddError("شما دسترسی به حذف انبارگردانی را ندارید");
                        return ret;
                    }
                }

                // A number clash with another document is fixed by taking the next number and
                // validating again with a smaller count. The nested result is merged and returned,
                // so the checks below run only in the nested call. Example: autoFixCount 0
                // renumbers once and recurses with -1. There the clash check is skipped and the
                // sanad checks run.
                if (autoFixCount >= 0 && await GetByNumberAsync(ContextGuid, Number, token, tranName) is
                        PrdAnbarGardaniBusiness existObj && existObj.Guid != Guid)
                {
                    Number = await NextNumberAsync(ContextGuid, token, tranName);
                    ret.AddReturnedValue(await CheckValidationAsync(system, isDeleteAction,
                        --autoFixCount,
                        token, tranName));
                    return ret;
                }

                // The sanad checks run only once the auto-fix budget is spent (0 or below) and
                // only in the Accounting system.
                if (autoFixCount <= 0 && system == EnSystem.Accounting)
                {
                    var lastSanad = await SanadBusiness.GetAsync(ContextGuid, SanadNo, token);
                    // A linked sanad that is already Permanent blocks the save with an error.
                    // Later checks still run and may add more errors.
                    if (lastSanad?.SanadSt == SanadSt.Permanent)
                        ret.AddError(system, "این برگه به علت دائمی شدن سند غیر قابل ویرایش می باشد");
                    // When the stored sanad still has this number and already holds articles from
                    // this document, its date must equal DateM's date, ignoring time. The date
                    // rule is waived for deletes.
                    if (lastSanad != null && await lastSanad.GetSanadNoAsync(token, tranName) == SanadNo)
                    {
                        if (lastSanad?.ListSanad_Det?.Any(p =>
                                p.AsGuid == Guid && p.AsType == Document.AnbarGardani) == true
                            && lastSanad.DateM.Date != DateM.Date && !isDeleteAction)
                            ret.AddError(system,
                                $"تاریخ سند شماره ({SanadNo}){Environment.NewLine}. با برگه جاری قابل تجمیع نمی باشد{Environment.NewLine}تاریخ سند تجمیعی جاری:{lastSanad.DateSh}{Environment.NewLine}تاریخ برگه:{DateM.MiladiToCalture()}");
                    }
                    else if (await SanadBusiness.GetAsync(ContextGuid, SanadNo, token) is { } sanad
                        && sanad?.ListSanad_Det?.Any(p =>
                            p.AsGuid == Guid && p.AsType == Document.AnbarGardani) == true
                        && sanad.DateM.Date != DateM.Date)
                        ret.AddError(system,
                            $"تاریخ سند شماره ({SanadNo}){Environment.NewLine}. با برگه جاری قابل تجمیع نمی باشد{Environment.NewLine}تاریخ سند تجمیعی جاری:{lastSanad.DateSh}{Environment.NewLine}تاریخ برگه:{DateM.MiladiToCalture()}");
                }


                #region Anbargardani Item validation

                // Each row validates concurrently through Task.WhenAll, and every row's result is
                // merged. Disposed rows are excluded because ListAnbarGardaniDet filters them out.
                ret.AddReturnedValue(
                    (await Task.WhenAll(ListAnbarGardaniDet.Select(p =>
                        p.CheckValidationAsync(system, isDeleteAction,
                            token,
                            tranName)))));

                #endregion

                #region check products amount

                // Stock levels are checked against the net product changes: the old rows are
                // reversed and the current rows applied. The config carries this document's date,
                // the delete flag and the document type.
                ret.AddReturnedValue(await(await GetLstProductsAnbarChangesAsync(system,
                    token, tranName, isDeleteAction)).CheckPrdAmountAsync(
                    new CheckProductAmountConfig(ContextGuid)
                    {
                        Date = DateM,
                        IsDeleteAction = isDeleteAction,
                        FactorType = Document.AnbarGardani,
                        IsTempOrder = default,
                        System = system
                    }, token, tranName));

                #endregion
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                ret.AddReturnedValue(e);
            }

            return ret;
        }


        /// <summary>
        /// Builds the sanad in memory only, without saving it. The sanad Guid is reused from an
        /// existing sanad with the same number, otherwise it is new. Rows are added in this order:
        /// Kasr debit, Ezafe debit, Kasr credit, Ezafe credit, each only when its sum is above
        /// zero. Example: KasrSum 500 and EzafeSum 0 give a debit of 500 and a credit of 500 on the
        /// Kasr accounts.
        /// </summary>
        public async Task<SanadBusiness> GenerateSanadAsync(EnSystem system, CancellationToken token, string tranName)
        {
            try
            {
                var old = await GetOldPage(token, tranName);

                var oldGuid = Guid.NewGuid();
                var sanad = await SanadBusiness.GetAsync(ContextGuid, SanadNo, token, tranName);
                if (sanad != null)
                    oldGuid = sanad.Guid;
                // The constructor receives the stored version's SanadNo, or 0 when no stored
                // version exists. The SanadNo property is then set to the current value.
                sanad = new SanadBusiness(ContextGuid, old?.SanadNo ?? 0)
                {
                    Description = Type == SanadType.Eftetahiye
                        ? "سند افتتاحیه"
                        : $"انبارگردانی ({Number}) {Description}",
                    UserGuid = UserGuid,
                    DateM = DateM,
                    SanadSt = SanadSt.Temporary,
                    SanadNo = SanadNo,
                    Guid = oldGuid,
                    SanadType = SanadType.AnbarGardani
                };
                var detSanad = default(Sanad_DetBusiness);
                if (KasrSum > 0)
                {
                    detSanad = new Sanad_DetBusiness(ContextGuid, system, Guid, Document.AnbarGardani,
                        sanad.NextOrdinal())
                    {
                        Debit = KasrSum,
                        Credit = 0,
                        RowDesc = $"انبارگردانی({Number} {Description})",
                        DecimalGuid = Guid.Empty,
                        Guid = Guid.NewGuid(),
                        Qt = 0,
                        MasterGuid = sanad.Guid,
                        Modified = DateTime.Now,
                        Status = true
                    };
                    // Each row's Moein and Tafsil are set through their async setters before the
                    // row is added to the sanad.
                    await detSanad.SetMoeinGuidAsync(KasrDebitMoeinGuid, token, tranName);
                    await detSanad.SetTafsilGuidAsync(KasrDebitTafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(detSanad, system, token);
                }

                if (EzafeSum > 0)
                {
                    detSanad = new Sanad_DetBusiness(ContextGuid, system, Guid, Document.AnbarGardani,
                        sanad.NextOrdinal())
                    {
                        Debit = EzafeSum,
                        Credit = 0,
                        RowDesc = $"انبارگردانی({Number} {Description})",
                        DecimalGuid = Guid.Empty,
                        Guid = Guid.NewGuid(),
                        Qt = 0,
                        AsType = Document.AnbarGardani,
                        Modified = DateTime.Now,
                        Status = true
                    };
                    await detSanad.SetMoeinGuidAsync(EzafeDebitMoeinGuid, token, tranName);
                    await detSanad.SetTafsilGuidAsync(EzafeDebitTafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(detSanad, system, token);

                    // For Eftetahiye the Ezafe debit row is forced to ordinal 1 and its credit row
                    // to ordinal 2, instead of the values NextOrdinal gave.
                    if (Type == SanadType.Eftetahiye)
                        detSanad.SetOrdinal(system, 1,token: token);
                }

                if (KasrSum > 0)
                {
                    detSanad = new Sanad_DetBusiness(ContextGuid, system, Guid, Document.AnbarGardani,
                        sanad.NextOrdinal())
                    {
                        Debit = 0,
                        Credit = KasrSum,
                        RowDesc = $"انبارگردانی({Number} {Description})",
                        DecimalGuid = Guid.Empty,
                        Guid = Guid.NewGuid(),
                        Qt = 0,
                        MasterGuid = sanad.Guid,
                        Modified = DateTime.Now,
                        Status = true
                    };
                    await detSanad.SetMoeinGuidAsync(KasrCreditMoeinGuid, token, tranName);
                    await detSanad.SetTafsilGuidAsync(KasrCreditTafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(detSanad, system, token);
                }

                if (EzafeSum > 0)
                {
                    detSanad = new Sanad_DetBusiness(ContextGuid, system, Guid, Document.AnbarGardani,
                        sanad.NextOrdinal())
                    {
                        Debit = 0,
                        Credit = EzafeSum,
                        RowDesc = $"انبارگردانی({Number} {Description})",
                        DecimalGuid = Guid.Empty,
                        Guid = Guid.NewGuid(),
                        Qt = 0,
                        MasterGuid = sanad.Guid,
                        Modified = DateTime.Now,
                        Status = true
                    };
                    await detSanad.SetTafsilGuidAsync(EzafeCreditTafsilGuid, tranName, token);
                    await detSanad.SetMoeinGuidAsync(EzafeCreditMoeinGuid, token, tranName);
                    await sanad.AddToListSanadAsync(detSanad, system, token);

                    if (Type == SanadType.Eftetahiye)
                        detSanad.SetOrdinal(system, 2,token: token);
                }

                return sanad;
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }
        }

        /// <summary>
        /// Stored rows are fed in first with the flag false and the delete flag, which reverses
        /// their earlier effect. Current rows follow with the flag true, but only when not
        /// deleting. Entries whose net qt is zero are dropped before returning.
        /// </summary>
        public async Task<List<ProductsChanges>>
            GetLstProductsAnbarChangesAsync(EnSystem system, CancellationToken token,
                string tranName, bool isDeleteAction)
        {
            using var monitor = new JaegerMonitor();
            List<ProductsChanges> ret = new List<ProductsChanges>();
            try
            {
                #region "صورت در حذف و یا در ویرایش"

                // With no stored version, GetOldPage yields null, so only the current rows
                // contribute.
                foreach (var anbarGardaniDet in (await GetOldPage(token, tranName))?.ListAnbarGardaniDet ??
                                                new List<PrdAnbarGardaniDetBusiness>())
                    CalcChanges.ComputeAnbarGardaniChange(ContextGuid, anbarGardaniDet, ret, false, isDeleteAction);

                #endregion

                #region "صورت در حالت ذخیره و یا ویرایش"

                foreach (var anbarGardaniDet in ListAnbarGardaniDet ?? new List<PrdAnbarGardaniDetBusiness>())
                    if (!isDeleteAction)
                        CalcChanges.ComputeAnbarGardaniChange(ContextGuid, anbarGardaniDet, ret, true);

                #endregion

                return ret?.Where(q => q.qt != 0)?.ToList();
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }
        }


        /// <summary>
        /// Throws NotSupportedException for every input. These account-change lists are not
        /// produced by this document type.
        /// </summary>
        public Task<List<HesabChanges>> GetLstHesabChangeAsync(EnSystem system, CancellationToken token,
            string tranName, bool isDeleteAction,
            params Tuple<Document, Guid>[] autoSanadItemsForSave)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Throws for any input, like the Hesab variant.
        /// </summary>
        public Task<List<MoeinChanges>> GetLstMoeinChangesAsync(EnSystem system, CancellationToken token,
            string tranName, bool isDeleteAction,
            params Tuple<Document, Guid>[] autoSanadItemsForSave)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Throws for any input, like the other account-change lists.
        /// </summary>
        public Task<List<TafsilChanges>> GetLstTafsilChangesAsync(EnSystem system, CancellationToken token,
            string tranName, bool isDeleteAction,
            params Tuple<Document, Guid>[] autoSanadItemsForSave)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        ///     دریافت انبارگردانی بر مبنای کد شناسایی
        /// </summary>
        /// <param name="contextGuid"></param>
        /// <param name="guid">کد شناسایی</param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        public static Task<PrdAnbarGardaniBusiness> GetAsync(string contextGuid, Guid guid,
            CancellationToken token = default(CancellationToken), string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarGardani.GetAsync(guid, token, tranName);

        /// <summary>
        ///     دریافت انبارگردانی بر مبنای شماره انبار گردانی
        /// </summary>
        /// <param name="contextGuid"></param>
        /// <param name="number"> شماره انبارگردانی</param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        public static Task<PrdAnbarGardaniBusiness> GetByNumberAsync(string contextGuid, int number,
            CancellationToken token = default(CancellationToken), string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarGardani.GetByNumberAsync(number, token, tranName);

        /// <summary>
        ///     دریافت انبار گردانی بر مبنای شماره سند انبارگردانی
        /// </summary>
        /// <param name="contextGuid"></param>
        /// <param name="sanadNumber">شماره سند</param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        public static Task<PrdAnbarGardaniBusiness> GetAsync(string contextGuid, int sanadNumber,
            CancellationToken token = default(CancellationToken), string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarGardani.GetAsync(sanadNumber, token, tranName);

        /// <summary>
        ///     تعیین شماره اینکه بعد گردانی بعدی
        /// </summary>
        public static Task<int> NextNumberAsync(string contextGuid, CancellationToken token = default(CancellationToken),
            string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarGardani.NextNumberAsync(token, tranName);

        #region LIST METHODS

        #region Remove - Add - Get ListDet

        /// <summary>
        /// The row is disposed, not removed from the backing list. The ListAnbarGardaniDet getter
        /// hides it from then on. Its serial details are removed first. An unknown Guid changes
        /// nothing.
        /// </summary>
        public void RemoveFromListDet(Guid detGuid)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (_listAnbarGardaniDet == null)
                    _listAnbarGardaniDet = new List<PrdAnbarGardaniDetBusiness>();
                var obj = _listAnbarGardaniDet.FirstOrDefault(p => p.Guid == detGuid);
                if (obj != null)
                {
                    RemoveSerial(obj.Guid);
                    obj.Dispose();
                }
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }
        }

        /// <summary>
        ///     حذف اقلام از لیست
        /// </summary>
        public void ClearListDet()
        {
            // Clears the backing list without disposing rows or removing their serial details.
            // Unlike the sibling list methods, a caught exception is logged but not rethrown.
            using var monitor = new JaegerMonitor();
            try
            {
                if (_listAnbarGardaniDet == null)
                    _listAnbarGardaniDet = new List<PrdAnbarGardaniDetBusiness>();
                _listAnbarGardaniDet.Clear();
            }
            catch (Exception e)
            {
                Log.Error(e,"");
            }
        }

        /// <summary>
        ///     دریافت قلم از لیست
        /// </summary>
        public PrdAnbarGardaniDetBusiness GetFromListDet(Guid detGuid)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (_listAnbarGardaniDet == null)
                    _listAnbarGardaniDet = new List<PrdAnbarGardaniDetBusiness>();

                // Reads the backing field directly, so it can return a disposed row that
                // ListAnbarGardaniDet would hide.
                return _listAnbarGardaniDet.FirstOrDefault(p => p.Guid == detGuid);
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }
        }

        /// <summary>
        /// Removes, in every serial master, the detail entries that belong to the given row. The
        /// masters themselves stay in the list.
        /// </summary>
        private void RemoveSerial(Guid detailGuid)
        {
            try
            {
                // Reading SerialList also drops nulls from the backing field, so the loop below
                // sees no null masters.
                if (SerialList?.Any() != true)
                    return;

                foreach (var master in _serialStr)
                {
                    var details = master.DetList.Where(w => w.DetailGuid == detailGuid);
                    if (details != null && details.Any())
                        master.RemoveFromDetList(details);
                }
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }
        }

        /// <summary>
        ///     افزودن قلم به لیست
        /// </summary>
        public void AddToDetList(PrdAnbarGardaniDetBusiness item)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // A null item is ignored. An item whose Guid is already in the list is ignored
                // too, so the first instance added wins.
                if (item == null)
                    return;
                if (_listAnbarGardaniDet == null)
                    _listAnbarGardaniDet = new List<PrdAnbarGardaniDetBusiness>();

                if (_listAnbarGardaniDet.All(p => p.Guid != item.Guid))
                    _listAnbarGardaniDet.Add(item);
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }
        }

        /// <summary>
        ///     افزودن مجموعه ای اقلام به لیست
        /// </summary>
        /// <param name="detList"></param>
        /// <param name="clearList"></param>
        public void AddRangeToDetList(List<PrdAnbarGardaniDetBusiness> detList, bool clearList)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // Returns before clearing when the input is null or empty. Example: clearList true
                // with an empty list leaves the existing rows in place. Unlike AddToDetList,
                // AddRange performs no duplicate Guid check.
                if (detList == null || detList.Count <= 0)
                    return;

                if (clearList)
                    _listAnbarGardaniDet?.Clear();

                if (_listAnbarGardaniDet == null)
                    _listAnbarGardaniDet = new List<PrdAnbarGardaniDetBusiness>();
                _listAnbarGardaniDet.AddRange(detList);
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }
        }

        /// <summary>
        ///     Add Serial
        /// </summary>
        /// <param name="system"></param>
        /// <param name="anbarGardaniDet"></param>
        /// <param name="listSerial"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        public async Task AddRangeToSerialListAsync(EnSystem system,
            PrdAnbarGardaniDetBusiness anbarGardaniDet, List<PrdSerialBusiness> listSerial,
            CancellationToken token = default(CancellationToken), string tranName = "")
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // In the Mobile system the submitted list replaces the serial list as is, with no
                // detail entries built.
                if (system == EnSystem.Mobile)
                {
                    _serialStr = listSerial;
                    return;
                }

                // Loads the serials currently recorded for this row's product and depot, which the
                // lists below are compared against.
                var d = new ProductSerialFilter
                {
                    DepotGuid = anbarGardaniDet.DptGuid,
                    ProductGuid = anbarGardaniDet.PrdGuid
                };
                var existSerial = await PrdSerialBusiness.GetAllAsync(ContextGuid, d, token, tranName);

                // Serials on record but missing from the submitted list. This is a lazy query,
                // evaluated each time it is enumerated below.
                var oldSerial = existSerial?.Where(q =>
                    listSerial?.Select(p => p.Serial)?.Contains(q.Serial) != true);

                #region Delete

                // The row's previous serial details are removed first, so re-running this for the
                // same row does not stack entries.
                RemoveSerial(anbarGardaniDet.Guid);
                foreach (var serialStr in oldSerial)
                {
                    // Each serial on record but not submitted gets an outgoing detail (IsVorod
                    // false). Its ordinal is one past the highest existing ordinal, or 0 when
                    // there are none. Example: existing ordinals 1 and 3 give 4.
                    var ordinal = 0;
                    if (serialStr?.DetList?.Any() == true)
                        ordinal = serialStr.DetList.Max(q => q.Ordinal) + 1;
                    var newdet = new PrdSerialDetailBusiness(ContextGuid)
                    {
                        AsType = Document.AnbarGardani,
                        DetailGuid = anbarGardaniDet.Guid,
                        Guid = Guid.NewGuid(),
                        IsVorod = false,
                        MasterGuid = serialStr.Guid,
                        Modified = DateTime.Now,
                        Ordinal = (short) ordinal
                    };
                    serialStr.AddDet(newdet);
                }

                #endregion

                #region Add

                // Submitted serials that are not on record; like oldSerial, this is a lazy query.
                var newSerial = listSerial?.Where(q =>
                    existSerial?.Select(p => p.Serial)?.Contains(q.Serial) != true);
                foreach (var serialStr in newSerial)
                {
                    // Each new serial gets an incoming detail (IsVorod true). Its ordinal equals
                    // the highest existing ordinal, or 1 when there are none. Example: existing
                    // ordinals 1 and 3 give 3, not 4.
                    var ordinal = 1;
                    if (serialStr?.DetList?.Any() == true)
                        ordinal = serialStr.DetList.Max(q => q.Ordinal);
                    var newdet = new PrdSerialDetailBusiness(ContextGuid)
                    {
                        AsType = Document.AnbarGardani,
                        DetailGuid = anbarGardaniDet.Guid,
                        Guid = Guid.NewGuid(),
                        IsVorod = true,
                        MasterGuid = serialStr.Guid,
                        Modified = DateTime.Now,
                        Ordinal = (short) ordinal
                    };
                    serialStr.AddDet(newdet);
                }

                // Only the new serials are appended. If the list is still empty afterwards, the
                // whole submitted list is added, plus the serials leaving stock when the row has a
                // positive QtKasr.
                _serialStr.AddRange(newSerial);
                if (_serialStr?.Any() != true)
                {
                    _serialStr.AddRange(listSerial);
                    if (anbarGardaniDet.QtKasr > decimal.Zero)
                        _serialStr.AddRange(oldSerial);
                }

                #endregion
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }
        }

        /// <summary>
        /// Loads the filtered list from the repository, then removes items whose status the current
        /// user may not see.
        /// </summary>
        public static async Task<List<PrdAnbarGardaniReportBusiness>> GetAllAsync(string contextGuid,
            AnbarGardaniFilter filter,
            CancellationToken token = default, string tranName = "")
        {
            try
            {
                var list = await ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarGardani.GetAllAsync(filter, token, tranName);
                return await ApplyAccessAsync(contextGuid, list,token);
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }
        }

        private static async Task<List<PrdAnbarGardaniReportBusiness>> ApplyAccessAsync(string contextGuid,
            IEnumerable<PrdAnbarGardaniReportBusiness> items,CancellationToken token=default)
        {
            try
            {
               // Without a current cashier, no access filtering is applied and the items are
               // returned as they are.
               var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token, "");
                 if (cashier == null)
                     return items?.ToList();

                 var user = await cashier.GetUserAsync(token,"");
                 // Status ids whose Show flag is off are hidden. Items with StatusId 0 or below
                 // are always kept. Example: Show off for status 3 drops items with StatusId 3 but
                 // keeps StatusId 0.
                 var illegalStatus = user.UserAccess.AnbarGardani?.SanadStatusAccess?.Where(q => !q.Show)?.Select(q => q.StatusId) ;
                 if (items != null && items.Any())
                 {
                     if (illegalStatus != null && illegalStatus.Any())
                         items = items.Where(q => !illegalStatus.Contains(q.StatusId) |  q.StatusId <= 0);
                 }
                return items?.ToList();
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }
        }

        /// <summary>
        /// Delegates to the repository, passing this instance so the repository can combine
        /// products with the current rows.
        /// </summary>
        public async Task<List<PrdAnbarGardaniDetBusiness>> GetAllProductMergedWithDetListAsync(string contextGuid,
            AnbarGardaniFilter filter,
            CancellationToken token = default, string tranName = "") => await ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarGardani.GetAllAsync(this,filter, token,tranName);
        /// <summary>
        /// Filters rows for display. Group and depot narrow the rows, with Guid.Empty meaning no
        /// filter. Every search token must match some field. The category flags then add matching
        /// subsets one after another, so a row matching two selected categories appears twice.
        /// Returns null on cancellation or when nothing matches.
        /// </summary>
        public IEnumerable<PrdAnbarGardaniDetBusiness> FilterOnList(List<PrdAnbarGardaniDetBusiness> tmpList,
            string search,Guid groupGuid,Guid depotGuid, bool ezafat,bool kosoorat,bool anbargardaniNashode,bool motabeghat, 
            CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            List<PrdAnbarGardaniDetBusiness> lstData = [];
            try
            {
                // A lazy query: group, depot and token filters are applied each time items is
                // enumerated below.
                var items = tmpList.Where(p =>
                    (groupGuid == Guid.Empty || p.ProductGroupGuid==groupGuid) && (depotGuid == Guid.Empty || p.DptGuid==depotGuid));
                if (token.IsCancellationRequested)
                    return null;

                if (string.IsNullOrEmpty(search))
                    search = "";
                // Splits the search text on spaces, slashes, brackets, punctuation and the Persian
                // comma and question mark. An empty search yields no usable tokens.
                var keywordSplit = search!.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                if (keywordSplit?.Count > 0)
                    foreach (var s in keywordSplit)
                    {
                        if (token.IsCancellationRequested)
                            return null;
                        if (!string.IsNullOrEmpty(s) && s.Trim() != "")
                            items = items.Where(p =>
                                    p.PrdName.StringComparisons(s)
                                    ||
                                    p.PrdCode.StringComparisons(s)
                                    ||
                                    p.PrdVahedName.StringComparisons(s)
                                    ||
                                    p.PrdGroupName.StringComparisons(s)
                                    ||
                                    p.PrdDepotName.StringComparisons(s)
                                    ||
                                    p.PrdBarcodeList?.Select(q => q.BarCode)?.Contains(s) == true
                            );
                    }

                if (items == null || !items.Any())
                    return null;

                // With no category flag set, every row that passed the filters is returned.
                if (!motabeghat && !anbargardaniNashode && !ezafat && !kosoorat)
                {
                    lstData.AddRange(items);
                    return lstData;
                }

                if (token.IsCancellationRequested)
                    return null;

                // Rows whose status is set and whose real amount equals the recorded Amount.
                if (motabeghat )
                    lstData.AddRange(items.Where(q => q.Status && q.QtRealAmount == q.Amount));
                if (token.IsCancellationRequested)
                    return null;

                // Rows with neither an Ezafe nor a Kasr quantity.
                if (anbargardaniNashode)
                    lstData.AddRange(items.Where(p => p.QtEzafe == decimal.Zero && p.QtKasr == decimal.Zero));
                if (token.IsCancellationRequested)
                    return null;

                // When both flags are set, one pass adds rows with either quantity and returns at
                // once. This way a row with both quantities is added only once.
                if (ezafat & kosoorat)
                {
                    lstData.AddRange(items.Where(p => p.QtEzafe > 0 || p.QtKasr > 0));
                    return lstData;
                }

                if (token.IsCancellationRequested)
                    return null;

                if (ezafat)
                    lstData.AddRange(items.Where(p => p.QtEzafe > 0));
                if (token.IsCancellationRequested)
                    return null;

                if (kosoorat)
                    lstData.AddRange(items.Where(p => p.QtKasr > 0));
            }


            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }

            return lstData;
        }

        /// <summary>
        /// Merges rows from another document, matched by product and depot. invert swaps the Kasr
        /// and Ezafe quantities. Quantities are rounded to whole numbers. Existing rows have their
        /// quantities overwritten, not added to. Example: invert true and source QtKasr 2.5 set
        /// target QtEzafe to 2, because banker's rounding rounds to even, and target QtKasr to 0.
        /// </summary>
        public async Task AddFromAnotherTabAsync(PrdAnbarGardaniBusiness anbargardani, bool invert,bool changeDate,EnSystem system,
            CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (changeDate)
                    DateM = anbargardani.DateM;
                foreach (var item in anbargardani.ListAnbarGardaniDet)
                {
                    var detHasExist =
                        ListAnbarGardaniDet.FirstOrDefault(p => p.PrdGuid == item.PrdGuid && p.DptGuid == item.DptGuid);
                    var kasr = invert ? item.QtEzafe : item.QtKasr;
                    var ezafe = invert ? item.QtKasr : item.QtEzafe;
                    if (detHasExist == null)
                    {
                        // Names are looked up for new rows only. A missing product or depot leaves
                        // the text fields empty.
                        var prd = await ProductCompactBusiness.GetAsync(ContextGuid,item.PrdGuid, system,token: token);
                        var depot = await DepotBusiness.GetAsync(ContextGuid,item.DptGuid, token);
                        detHasExist = new PrdAnbarGardaniDetBusiness(ContextGuid)
                        {
                            AnbarGardaniMaster = this,
                            Amount = item.Amount,
                            DptGuid = item.DptGuid,
                            Guid = Guid.NewGuid(),
                            MasterGuid = Guid,
                            Modified = DateTime.Now,
                            PrdGuid = item.PrdGuid,
                            QtRealAmount = item.QtRealAmount,
                            QtEzafe = Math.Round(ezafe, 0),
                            QtKasr = Math.Round(kasr, 0),
                            Status = true,
                            PrdCode = prd?.IdProduct ?? "",
                            PrdName = prd?.Name ?? "",
                            PrdDepotName = depot?.Name ?? "",
                            PrdVahedName = prd?.VahedName ?? "",
                            PrdGroupName = prd?.GroupName ?? "",
                            UnitPrice = item.UnitPrice
                        };

                        AddToDetList(detHasExist);
                    }
                    else
                    {
                        detHasExist.QtKasr = Math.Round(kasr, 0);
                        detHasExist.QtEzafe = Math.Round(ezafe, 0);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }
        }
        #endregion

        #endregion



        /// <summary>
        /// Creates an unsaved document for the current cashier. Number is reserved immediately from
        /// NextNumberAsync, and SanadNo is 0 so a sanad number is assigned only when saving.
        /// </summary>
        public static async Task<PrdAnbarGardaniBusiness> GenerateNewAsync(string contextGuid,Guid? guid = null, string desc = "", DateTime? date = null,
            CancellationToken token = default, string tranName = "")
        {
            try
            {
                var item = new PrdAnbarGardaniBusiness(contextGuid);
                if (guid.HasValue)
                    item.Guid = guid.Value;
                item.UserGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);

                // Without a date argument, DateM becomes the current time, replacing the value set
                // from DateManagment.DateM at construction.
                if (date.HasValue)
                    item.DateM = date.Value;
                else
                    item.DateM = DateTime.Now;

                item.Status = true;
                if (!string.IsNullOrEmpty(desc))
                    item.Description = desc;
                item.Number = await NextNumberAsync(contextGuid, token, tranName);
                item.SanadNo = 0;
                await EntityCache.Business.Report.SanadStatusReportBusiness.ApplySanadStatusIdAsync(contextGuid,item,EnSystem.None,token,tranName);

                return item;
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }
        }

        /// <summary>
        /// Owns or joins a transaction the same way RemoveAsync does. Cancellation is recorded in
        /// the result without being logged.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item,
            CancellationToken token = default(CancellationToken),
            short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(
                        await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(
                    await ClsCache.GetCache(ContextGuid).CacheRepository.IPrdAnbarGardani.SetSaveResultAsync(item, token,
                        tryCount, tranName));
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
                if (autoTran)
                    ret.AddReturnedValue(
                        await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }

            return ret;
        }

        /// <summary>
        ///     Resend not sent AnbarGardanis
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid,
            CancellationToken token = default, string tranName = "", short maxparalelTask = 20)
        {
            // Resends unsent documents, except temporary ones, in parallel with a bounded number
            // of tasks. An Accounting source returns an empty result at once. Each candidate is
            // re-read from the repository, and documents that are missing or already delivered are
            // skipped.
            using var monitor = new JaegerMonitor();
            var countProcess = 0;
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                var cache = ClsCache.GetCache(contextGuid);
                // A missing cache is reported as an error tagged with the Pos system instead of
                // being thrown.
                if(cache is null)
                    return ret.AddError(EnSystem.Pos, "ارتباط با سرور برقرار نیست!");
                
                if (cache.Source == ENSource.Accounting) 
                    return ret;
                
                // countProcess marks progress and is written into the log message when an
                // exception is caught.
                countProcess = 5;
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if (cache.CacheRepository.IPrdAnbarGardani == null)
                    throw new NullReferenceException(
                        "ClsCache.GetCache(contextGuid) .CacheRepository.IPrdAnbarGardani is null");

                var notSents = (await cache.CacheRepository.IPrdAnbarGardani.GetAllNotSentAsync(token, tranName)) ?? new List<PrdAnbarGardaniBusiness>();
                countProcess = 6;

                notSents = notSents.Where(w => !w.IsTemp).ToList();
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if (notSents == null || !notSents.Any())
                    return ret;

                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                var mylist = new List<Task<ReturnedSaveFuncInfo>>();
                var myCount = 0;
                foreach (var item in notSents ?? new List<PrdAnbarGardaniBusiness>())
                {
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    myCount++;
                    var existObj =
                        await GetAsync(contextGuid, item.Guid,token: token, tranName: tranName);

                    if (existObj == null)
                        continue;

                    if (existObj.ServerStatus == ServerStatusForClient.Saved ||
                        existObj.ServerStatus == ServerStatusForClient.SavedOnNeedModify)
                    {
                        // Already delivered documents add an informational entry, not an error,
                        // and are not sent again.
                        ret.AddInformation(
                            $"current status on database is delivered!{Environment.NewLine}EntityType: IPrdAnbarGardani {Environment.NewLine}" +
                            $"EntityGuid:{item?.Guid ?? Guid.Empty}");
                        continue;
                    }

                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    // Each send is started on the thread pool with no completion source, so it
                    // begins mapping at once.
                    mylist.Add(Task.Run(() => existObj.Send2ServerAsync(token, EnSystem.Pos, null), token));

                    // Sliding window: once maxparalelTask sends are running, the loop waits for
                    // any one of them, merges its result and removes it. Example: with 20, adding
                    // the 20th waits for one to finish before the 21st starts.
                    if (mylist.Count >= maxparalelTask)
                    {
                        var t = await Task.WhenAny(mylist);
                        ret.AddReturnedValue(await t);
                        mylist.Remove(t);
                    }
                }

                // Waits for the sends that are still running and merges all their results.
                ret.AddReturnedValue((await Task.WhenAll(mylist)));
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
            }
            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                Log.Error(e,$"Line:{countProcess}");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        /// <summary>
        /// Instance form of the static resend. It uses only its arguments and ignores this
        /// instance's state.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName,
            short maxparalelTask = 20) =>
            ResendNotSentsAsync(contextGuid, token, tranName, maxparalelTask);

        /// <summary>
        /// Sends only this document and stores the server's answer. It refuses the Accounting
        /// source. It can first wait for a transaction result and stops if that result has errors.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system,
            TaskCompletionSource<ReturnedSaveFuncInfo> transactionDistinityResult,
            PacketParser.Entities.Priority priority = PacketParser.Entities.Priority.Medium)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            try
            {
                if (ClsCache.GetCache(ContextGuid).Source == ENSource.Accounting)
                    throw new InvalidOperationException("این کد برای حسابداری نباید اجرا شود");

                if (transactionDistinityResult != null)
                    ret.AddReturnedValue(await transactionDistinityResult.Task);
                if (ret.HasError)
                    return ret;

                // Cancelling the previous source makes an older send of this instance still
                // waiting on the semaphore give up.
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                var myToken = _sendToken.Token;

                // The guard observes both the caller's token and this send's own token. dis.Token
                // is checked again before mapping and before sending.
                using var dis = await
                    _sendToServerSemaphore.GaurdAsync(true, "PrdAnbarGardaniBusiness/Send2ServerAsync", 60000, token, myToken);
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                var listToSend = new List<WebPrdAnbarGardani>
                {
                    await PrdAnbarGardaniMapper.Instance.MapAsync(ContextGuid, this,
                        new WebPrdAnbarGardani(), "", token)
                };
                // Wraps the mapped document in a save request that carries a new request Guid.
                var data = WebPrdAnbarGardani.GenerateSaveRequest(listToSend, Guid.NewGuid());
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                // The waiter is created before the data is sent, so a fast response for this Guid
                // is not missed. It waits up to 300000 ms.
                using var waiter =
                    new PacketParser.TransferLayer.Waiters.Accounting.Hesab.PrdAnbarGardaniWaiter(WebContextHolder.GetWebContextHolder(ContextGuid),
                        Guid,
                        dis.Token, 300000);

                ClsCache.GetCache(ContextGuid).SendData(data, priority);
                var saveResponse = await waiter.WaitForSaveResponse($"{waiter.GetType().Name}");
                ret.AddReturnedValue(saveResponse);

                if (!ret.HasError)
                {
                    // The save result is applied in its own transaction, because an empty tranName
                    // makes SetSaveResultAsync own one.
                    if (saveResponse?.value != null)
                        ret.AddReturnedValue(
                            await SetSaveResultAsync(saveResponse.value, token, tranName: ""));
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

        /// <summary>
        /// Records delivery information through the repository, with the same own-or-join
        /// transaction pattern as SetSaveResultAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del,
            CancellationToken token = default(CancellationToken), short tryCount = 10,
            string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(
                        await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(
                    await ClsCache.GetCache(ContextGuid).CacheRepository.IPrdAnbarGardani.SetDeliveryAsync(del, token,
                        tryCount, tranName));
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
                if (autoTran)
                    ret.AddReturnedValue(
                        await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }

            return ret;
        }

        #region UpdateUnitprice

        /// <summary>
        /// Fills in prices only for rows priced exactly 0. It uses the last Kardex remaining unit
        /// price and falls back to def when that is 0 or below and def is positive. Example: no
        /// Kardex record and def 1000 set the price to 1000. Changes stay in memory only.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> UpdateUnitPriceAsync(string contextGuid, PrdAnbarGardaniBusiness item, decimal def=0.0m,
            CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (item == null)
                    return ret.AddError("PrdAnbarGardaniBusiness is Null for UpdateUnitPrice");

                if (!(item?.ListAnbarGardaniDet?.Any() == true))
                    return ret;

                if (item != null)
                    foreach (var detItem in item.ListAnbarGardaniDet)
                    {
                        if (detItem == null || detItem.UnitPrice != 0)
                            continue;

                        var accs = await KardexBusiness.GetLastRecordsByDateAsync(contextGuid, null, detItem.PrdGuid,
                            detItem.DptGuid, token, "", 1);
                        detItem.UnitPrice = accs?.FirstOrDefault()?.RemUnitPrice ?? 0.0m;
                        if(detItem.UnitPrice <= 0.0m && def>0.0m) 
                            detItem.UnitPrice = def;
                    }
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                ret.AddReturnedValue(e);
            }

            return ret;
        }
        
        #endregion

        #region some methods for simplify the code
        /// <summary>
        /// Web returns an empty list. Totals here are summed without rounding each row and rounded
        /// once at the end, unlike KasrSum and EzafeSum. Example: two rows worth 0.4 give KasrSum 0
        /// but a Kasr total of 0.8, which rounds to 1. For each positive total, a debit cover and a
        /// credit cover are added.
        /// </summary>
        public Task<List<ViewSanadDetailCoverBusiness>> GetSanadCoverListAsync(EnSystem system, string tranName)
        {
            try
            {
                var covers = new List<ViewSanadDetailCoverBusiness>();
                if (system == EnSystem.Web)
                    return Task.FromResult(covers);
                
                var ezafat = ListAnbarGardaniDet?.Sum(q => q.QtEzafe * q.UnitPrice) ?? 0;
                var kosorat = ListAnbarGardaniDet?.Sum(q => q.QtKasr * q.UnitPrice) ?? 0;

                if (ezafat > 0)
                {
                    covers.Add(new ViewSanadDetailCoverBusiness(ContextGuid)
                    {
                        CreditMoeinGuid = EzafeCreditMoeinGuid,
                        CreditTafsilGuid = EzafeCreditTafsilGuid,
                        
                        DebitMoeinGuid = EzafeDebitMoeinGuid,
                        DebitTafsilGuid = EzafeDebitTafsilGuid,

                        Date = DateM,
                        AsGuid = Guid,
                        AsType = DocumentDet.AnbarGardaniEzafe,
                        AsTypeDocument = Document.AnbarGardani,
                        Debit = Math.Round(ezafat),
                        Credit = decimal.Zero,
                        CashierGuid = UserGuid,
                        SanadNo = SanadNo,
                        SanadSt = SanadSt,
                        Id2 = Number,
                        SanadDesc = Description,
                        RDesc = "",
                        DateMoaser = DateM,
                        DetailGuid = Guid,
                        Guid = Guid.NewGuid(),
                        DecimalGuid = null,
                        DecimalPrice = decimal.Zero,
                        DecimalQt = decimal.Zero,
                        DepotGuid = null,
                        Modified = DateTime.Now,
                        Price = decimal.Zero,
                        ProductGuid = null,

                        Qt = ListAnbarGardaniDet?.Sum(q => q.QtEzafe) ?? 0,
                        Qt2 = decimal.Zero,
                        RBazaryab = decimal.Zero,
                        RDiscount = decimal.Zero,
                        Serial = "",
                        Status = true,
                        VahedGuid = null
                    });
                    covers.Add(new ViewSanadDetailCoverBusiness(ContextGuid)
                    {
                        CreditMoeinGuid = EzafeCreditMoeinGuid,
                        CreditTafsilGuid = EzafeCreditTafsilGuid,
                        
                        DebitMoeinGuid = EzafeDebitMoeinGuid,
                        DebitTafsilGuid = EzafeDebitTafsilGuid,

                        Date = DateM,
                        AsGuid = Guid,
                        AsType = DocumentDet.AnbarGardaniEzafe,
                        AsTypeDocument = Document.AnbarGardani,
                        Debit = decimal.Zero,
                        Credit = Math.Round(ezafat),
                        CashierGuid = UserGuid,
                        SanadNo = SanadNo,
                        SanadSt = SanadSt,
                        Id2 = Number,
                        SanadDesc = Description,
                        RDesc = "",
                        DateMoaser = DateM,
                        DetailGuid = Guid,
                        Guid = Guid.NewGuid(),
                        DecimalGuid = null,
                        DecimalPrice = decimal.Zero,
                        DecimalQt = decimal.Zero,
                        DepotGuid = null,
                        Modified = DateTime.Now,
                        Price = decimal.Zero,
                        ProductGuid = null,

                        Qt = ListAnbarGardaniDet?.Sum(q => q.QtEzafe) ?? 0,
                        Qt2 = decimal.Zero,
                        RBazaryab = decimal.Zero,
                        RDiscount = decimal.Zero,
                        Serial = "",
                        Status = true,
                        VahedGuid = null
                    });
                }

                // Kasr covers carry the Kasr debit and credit accounts on both covers. Qt is the
                // plain total of QtKasr.
                if (kosorat > 0)
                {
                    covers.Add(new ViewSanadDetailCoverBusiness(ContextGuid)
                    {
                        CreditMoeinGuid = KasrCreditMoeinGuid,
                        CreditTafsilGuid = KasrCreditTafsilGuid,
                        
                        DebitMoeinGuid = KasrDebitMoeinGuid,
                        DebitTafsilGuid = KasrDebitTafsilGuid,
                        
                        Date = DateM,
                        AsGuid = Guid,
                        AsType = DocumentDet.AnbarGardaniEzafe,
                        AsTypeDocument = Document.AnbarGardani,
                        Debit = Math.Round(kosorat),
                        Credit = decimal.Zero,
                        CashierGuid = UserGuid,
                        SanadNo = SanadNo,
                        SanadSt = SanadSt,
                        Id2 = Number,
                        SanadDesc = Description,
                        RDesc = "",
                        DateMoaser = DateM,
                        DetailGuid = Guid,
                        Guid = Guid.NewGuid(),
                        DecimalGuid = null,
                        DecimalPrice = decimal.Zero,
                        DecimalQt = decimal.Zero,
                        DepotGuid = null,
                        Modified = DateTime.Now,
                        Price = decimal.Zero,
                        ProductGuid = null,

                        Qt = ListAnbarGardaniDet?.Sum(q => q.QtKasr) ?? 0,
                        Qt2 = decimal.Zero,
                        RBazaryab = decimal.Zero,
                        RDiscount = decimal.Zero,
                        Serial = "",
                        Status = true,
                        VahedGuid = null
                    });
                    covers.Add(new ViewSanadDetailCoverBusiness(ContextGuid)
                    {
                        CreditMoeinGuid = KasrCreditMoeinGuid,
                        CreditTafsilGuid = KasrCreditTafsilGuid,
                        
                        DebitMoeinGuid = KasrDebitMoeinGuid,
                        DebitTafsilGuid = KasrDebitTafsilGuid,
                        
                        Date = DateM,
                        AsGuid = Guid,
                        AsType = DocumentDet.AnbarGardaniEzafe,
                        AsTypeDocument = Document.AnbarGardani,
                        Debit = decimal.Zero,
                        Credit = Math.Round(kosorat),
                        CashierGuid = UserGuid,
                        SanadNo = SanadNo,
                        SanadSt = SanadSt,
                        Id2 = Number,
                        SanadDesc = Description,
                        RDesc = "",
                        DateMoaser = DateM,
                        DetailGuid = Guid,
                        Guid = Guid.NewGuid(),
                        DecimalGuid = null,
                        DecimalPrice = decimal.Zero,
                        DecimalQt = decimal.Zero,
                        DepotGuid = null,
                        Modified = DateTime.Now,
                        Price = decimal.Zero,
                        ProductGuid = null,

                        Qt = ListAnbarGardaniDet?.Sum(q => q.QtKasr) ?? 0,
                        Qt2 = decimal.Zero,
                        RBazaryab = decimal.Zero,
                        RDiscount = decimal.Zero,
                        Serial = "",
                        Status = true,
                        VahedGuid = null
                    });
                }

                // The work is synchronous. The list is wrapped in a completed task to match the
                // asynchronous signature.
                return Task.FromResult(covers);
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }
        }

        #endregion


        /// <summary>
        /// Changes only the stored type, under the shared static semaphore and with a 300000 ms
        /// transaction timeout. If beginning the transaction reports an error, the method returns
        /// before marking it created, so finally does not settle it.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> UpdateTypeAsync(string contextGuid, Guid guid,SanadType type,
            CancellationToken token = default, short tryCount = 10,string tranName="")
        {
            var ret = new ReturnedSaveFuncInfo();
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            try
            {
                using var dis = await
                    _databaseSemaphore
                        .GaurdAsync(true, "PrdAnbarGardanBusiness/UpdateTypeAsync", 60000, token);
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if (autoTran)
                    ret.AddReturnedValue(
                        await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName,
                            300000));
                if (ret.HasError)
                    return ret;
                transactionHasBeenCreated = true;

                ret.AddReturnedValue(
                    await ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarGardani.UpdateTypeAsync(guid, type,token, tryCount, tranName));

            }
            catch (Exception e)
            {
                Log.Error(e,"");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(
                        await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
            }
            return ret;
        }

        public static Task<PrdAnbarGardaniReportBusiness> GetReportAsync(string contextGuid, Guid guid, CancellationToken token = default,
            string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarGardani.GetReportAsync(guid, token, tranName);


        /// <summary>
        /// دریافت انبارگردانی های افتتاحیه و اختتامیه
        /// </summary>
        public static async Task<List<PrdAnbarGardaniReportBusiness>> GetAllMoghayeratInTypeAsync(string contextGuid,
            CancellationToken token = default, string tranName = "")
        {
            try
            {
                // Both lists pass through the access filter in GetAllAsync. A list is included
                // only when more than one document of that type exists. Example: one Eftetahiye
                // and three Ekhtetamiyeh documents return just the three. Cancellation returns
                // what has been gathered so far.
                var list = new List<PrdAnbarGardaniReportBusiness>();
                var lstEftetah = await GetAllAsync(contextGuid,
                    new AnbarGardaniFilter { Type = SanadType.Eftetahiye }, token, "");

                if (token.IsCancellationRequested)
                    return list;
                var lstEkhtetam = await GetAllAsync(contextGuid, new AnbarGardaniFilter { Type = SanadType.Ekhtetamiyeh },token,"");
                if (token.IsCancellationRequested)
                    return list;

                if (lstEftetah?.Count() > 1)
                    list.AddRange(lstEftetah);
                if (lstEkhtetam?.Count() > 1)
                    list.AddRange(lstEkhtetam);
                return list;
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }
        }

        /// <summary>
        /// Builds an unsaved period-end document. Its Guid comes from settings and it has fixed
        /// default Moein accounts with no Tafsils. Each depot relation with a nonzero amount, for
        /// every product including children, becomes one row. QtRealAmount is 0 and the unit price
        /// comes from the last Kardex record.
        /// </summary>
        public static async Task<PrdAnbarGardaniBusiness> GenerateEkhtetamAsync(string contextGuid)
        {
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid);

                var ret = await GenerateNewAsync(contextGuid, setting.MaliYearSettings.AnbarGardaniEkhtetamiyeGuid,
                    "انبارگردانی پایان دوره");
                ret.KasrDebitMoeinGuid = ParentDefaults.MoeinCoding.CLSMoeinProductEnd;
                ret.KasrDebitTafsilGuid = null;
                ret.KasrCreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein50;
                ret.KasrCreditTafsilGuid = null;
                ret.EzafeCreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoeinProductEnd;
                ret.EzafeCreditTafsilGuid = null;
                ret.EzafeDebitMoeinGuid = ParentDefaults.MoeinCoding.CLSMoeinProductEnd;
                ret.EzafeDebitTafsilGuid = null;
                ret.Type = SanadType.Ekhtetamiyeh;

                var products = await ProductCompactBusiness.GetAllAsync(contextGuid, EnSystem.Web,
                                   new ProductCompactFilter { LoadJustParents = false }) ??
                               new List<ProductCompactBusiness>();
                foreach (var prd in products)
                {
                    var relations = (await PrdAnbarRelationBusiness.GetAllAsync(contextGuid, EnSystem.Web, prd.Guid, null))
                                    ?.Where(q => q.Amount != 0) ?? new List<PrdAnbarRelationBusiness>();
                    foreach (var relation in relations)
                    {
                        var depot = await DepotBusiness.GetAsync(contextGuid, relation.AnbarGuid);
                        var kardex = await KardexBusiness.GetLastRecordsByDateAsync(contextGuid, null,
                            relation.PrdGuid, relation.AnbarGuid, default, "", 1);

                        var det = PrdAnbarGardaniDetBusiness.GetFactory(contextGuid, ret, null, null);
                        det.Amount = relation.Amount;
                        det.DptGuid = relation.AnbarGuid;
                        det.Guid = Guid.NewGuid();
                        det.MasterGuid = ret.Guid;
                        det.Modified = DateTime.Now;
                        det.ContextGuid = contextGuid;
                        det.PrdCode = prd.IdProduct;
                        det.PrdDepotName = depot.Name;
                        det.PrdGuid = relation.PrdGuid;
                        det.PrdName = prd.Name;
                        det.PrdVahedName = prd.VahedName;
                        det.ProductGroupGuid = prd.GuidGroup;
                        det.QtRealAmount = 0;
                        det.Status = true;
                        // At most one Kardex record was requested, so SingleOrDefault reads that
                        // record or yields 0 when there is none.
                        det.UnitPrice = kardex?.SingleOrDefault()?.RemUnitPrice ?? 0;
                        ret.AddToDetList(det);
                    }
                }

                return ret;
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }
        }

        /// <summary>
        /// Copies the old period's closing document into the new context as a permanent opening
        /// document. The Eftetahiye type means SaveAsync generates no sanad for it. When the Guid
        /// from settings finds nothing, a single Ekhtetamiyeh document is searched for instead.
        /// Failures become entries in the returned result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveEftetahAsync(string oldContextGuid, string newContextGuid,
            DateTime? dateM = null, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(oldContextGuid);
                var sanadEftetahiye = await SanadBusiness.GetAsync(newContextGuid, 1);

                var anbarGardani = await GetAsync(oldContextGuid, setting.MaliYearSettings.AnbarGardaniEkhtetamiyeGuid, token);
                if (anbarGardani==null)
                {
                    var lstEkhtetam = await GetAllAsync(oldContextGuid,
                        new AnbarGardaniFilter { Type = SanadType.Ekhtetamiyeh }, token);
                    // SingleOrDefault throws if more than one Ekhtetamiyeh document exists. The
                    // catch below records that in the result.
                    var lastEkhtetam = lstEkhtetam?.SingleOrDefault();
                    if (lastEkhtetam != null)
                        anbarGardani = await GetAsync(oldContextGuid, lastEkhtetam.Guid, token);
                }
                if (anbarGardani == null) return res;

                // Maps the old document into a fresh instance bound to the new context, so every
                // later lookup uses the new period's cache and settings.
                var ret = await PrdAnbarGardaniMapper.Instance.MapAsync(newContextGuid, anbarGardani, new PrdAnbarGardaniBusiness(newContextGuid));
                
                ret.Number = 0;
                ret.SanadNo = 0;
                ret.KasrDebitMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein5; 
                ret.KasrDebitTafsilGuid = null; 
                ret.KasrCreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein5;
                ret.KasrCreditTafsilGuid = null; 
                ret.EzafeCreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein15;
                ret.EzafeCreditTafsilGuid = null; 
                ret.EzafeDebitMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein5;
                ret.EzafeDebitTafsilGuid = null;
                ret.Description = "انبارگردانی ابتدای دوره";
                ret.Type = SanadType.Eftetahiye;
                ret.SanadSt = SanadSt.Permanent;
                // The date comes from the new period's sanad number 1 when it exists, otherwise
                // from dateM. With neither, the mapped date is kept.
                if (sanadEftetahiye != null)
                    ret.DateM = sanadEftetahiye.DateM;
                else if (dateM.HasValue)
                    ret.DateM = dateM.Value;
                // Each row's Kasr quantity is copied into its Ezafe quantity, and Kasr keeps its
                // value. Example: QtKasr 12 gives QtEzafe 12 with QtKasr still 12.
                foreach (var anbarItem in ret.ListAnbarGardaniDet??[])
                {
                    var totalWeight = anbarItem.QtKasr;
                    anbarItem.QtEzafe=totalWeight;
                }


                // Saves in the Accounting system with an auto-fix count of 0, so a clashing Number
                // is reassigned once during validation.
                res.AddReturnedValue(await ret.SaveAsync(EnSystem.Accounting,0));

            }
            catch (Exception e)
            {
                Log.Error(e,"");
                res.AddReturnedValue(e);
            }

            return res;
        }

       
    }
}
