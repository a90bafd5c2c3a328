/*
 * Holds one PrdAnbarGardani sheet: a master record whose detail rows carry QtKasr and QtEzafe
 * quantities, which are priced by UnitPrice and drive both stock and accounting. SaveAsync takes a
 * static semaphore and a transaction. It then validates the sheet (account GUIDs, duplicate
 * Number, sanad state, product amounts built by GetLstProductsAnbarChangesAsync from the stored
 * copy versus the current rows), updates product stock through ChangeIntegrity, and saves to the
 * cache repository. After that it builds a sanad with GenerateSanadAsync plus cover rows with
 * GetSanadCoverListAsync, then fills the kardex. RemoveAsync undoes the same pieces in a similar
 * order. Outside the CPP source, a successful save starts Send2ServerAsync in the background; the
 * server reply is written back by SetSaveResultAsync, and ResendNotSentsAsync retries undelivered
 * sheets with a cap on parallel sends.
 */
using PacketParser;
using PacketParser.Access.SanadStatusAccess;
using EntityCache.Business.Accounting.Selection;
using EntityCache.Entities;
using PacketParser.BusinessLayer;
using static PacketParser.DefaultsCoding.ParentDefaults;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Records.AnbarGardani;
using PacketParser.Settings.Accounting;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using EntityCache.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.EventArgs;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Business.Extensions;
using EntityCache.Business.Report;
using EntityCache.Core;
using Log = Serilog.Log;
using AnbarGardaniFilter = PacketParser.Filters.AnbarGardaniFilter;

namespace EntityCache.Business.Accounting
{
    public partial class PrdAnbarGardaniBusiness : PacketParser.Entities.Interfaces.Accounting.IPrdAnbarGardani, PacketParser.Entities.Interfaces.IHasGuid, PacketParser.Entities.Interfaces.IHasModified, PacketParser.Entities.Interfaces.IHasStatus, PacketParser.Entities.Interfaces.IHasJustGuid, PacketParser.Entities.Interfaces.IHasSanadNo, PacketParser.Entities.Interfaces.IHasContext, EntityCache.Entities.IChangeIntegrity, PacketParser.Entities.Interfaces.IEntityCache, PacketParser.Entities.Interfaces.ISyncFromClient2Server<PrdAnbarGardaniBusiness>, PacketParser.Entities.Interfaces.IDeliverableEntity, PacketParser.Entities.Interfaces.IEditableDelivery, PacketParser.Entities.Interfaces.IHasSanadStatusReport
    {
        #region Property
        public System.Guid Guid { get; set; }
        /// <summary>
        /// A single permit, static and therefore shared by every instance in the process.
        /// SaveAsync, UpdateTypeAsync and UpdateDateAsync all hand it to GaurdAsync, so these
        /// writes contend for the same permit rather than for one per sheet. RemoveAsync and
        /// SetSaveResultAsync do not take it.
        /// </summary>
        private static System.Threading.SemaphoreSlim _databaseSemaphore = new System.Threading.SemaphoreSlim(1, 1);
        public System.DateTime Modified { get; set; } = System.DateTime.Now;
        public bool Status { get; set; } = true;
        /// <summary>
        /// Starts from DateManagment.DateM when the object is built. GenerateNewAsync overwrites it
        /// with the given date or DateTime.Now, and AddFromAnotherTabAsync can copy another sheet's
        /// date into it.
        /// </summary>
        private System.DateTime _dateM = DateManagment.DateM;
        /// <summary>
        /// Per-instance permit, used only by Send2ServerAsync with a 60000 ms timeout, so two sends
        /// of the same object do not overlap. Sends of different objects do not block each other.
        /// </summary>
        private System.Threading.SemaphoreSlim _sendToServerSemaphore = new System.Threading.SemaphoreSlim(1, 1);
        /// <summary>
        /// this is for cancelling previous task and run new one
        /// </summary>
        private System.Threading.CancellationTokenSource _sendToken = new System.Threading.CancellationTokenSource();
        /// <summary>
        /// Copy of this sheet as last read from the database, loaded lazily by GetOldPage and null
        /// until then. GetLstProductsAnbarChangesAsync uses its rows as the stored state, and
        /// GenerateSanadAsync passes its SanadNo to the SanadBusiness constructor.
        /// </summary>
        private PrdAnbarGardaniBusiness _oldPage;
        /// <summary>
        /// Backing list for SerialList, possibly null until AddRangeToSerialListAsync or the
        /// SerialList getter assigns it.
        /// </summary>
        private System.Collections.Generic.List<PrdSerialBusiness> _serialStr;
        /// <summary>
        /// Formats DateM with ToShortTimeString, so the text follows the current culture and is
        /// recomputed on every read.
        /// </summary>
        public string Time
        {
            get
            {
                return
                this.DateM.ToShortTimeString();
            }
        }

        public System.DateTime DateM
        {
            set
            {
                _dateM = value;
            }

            get
            {
                return _dateM;
            }
        }
        /// <summary>
        /// Converted from DateM through Calendar.MiladiToShamsi on every read; nothing is cached,
        /// so it always follows the latest DateM.
        /// </summary>
        public string DateSh
        {
            get
            {
                return Calendar.MiladiToShamsi(DateM);
            }
        }
        /// <summary>
        /// Sheet number, unique per context. SaveAsync fills it through NextNumberAsync when it is
        /// zero or negative. CheckValidationAsync may replace it when another sheet already uses
        /// it, and SetId2 sets it directly.
        /// </summary>
        public int Number { get; set; }
        public PacketParser.Entities.SanadSt SanadSt { get; set; }
        /// <summary>
        /// The four Tafsil getters share one rule. When the field is null or Guid.Empty and this
        /// sheet's own Guid is still empty, the value is read from the local Kardex settings and
        /// kept in the field. An empty result is then turned into null. Example: a new sheet with
        /// no Guid and a setting of Guid.Empty returns null. Once Guid is assigned, no defaulting
        /// happens, so an explicit null only sticks on a sheet that already has a Guid. On a sheet
        /// without a Guid, a later read refills it from settings.
        /// </summary>
        public System.Nullable<System.Guid> KasrDebitTafsilGuid
        {
            get
            {
                if (!_kasrDebitTafsilGuid.HasValue || _kasrDebitTafsilGuid == System.Guid.Empty)
                {
                    if (Guid == System.Guid.Empty)
                    {
                        _kasrDebitTafsilGuid = LocalSettingBusiness.GetSetting(this.ContextGuid).Kardex.KosoratDebitTafsilGuid;
                    }
                }
                if (_kasrDebitTafsilGuid == System.Guid.Empty)
                {
                    _kasrDebitTafsilGuid = null;
                }
                return _kasrDebitTafsilGuid;
            }
            set
            {
                _kasrDebitTafsilGuid = value;
            }
        }
        /// <summary>
        /// Guid.Empty here means "not chosen yet"; the getter below replaces it from settings.
        /// </summary>
        private System.Guid _kasrDebitMoeinGuid = System.Guid.Empty;
        /// <summary>
        /// Unlike the Tafsil getters, the Moein getters default from settings whatever this.Guid
        /// is. They query the settings on every read while the field stays Guid.Empty, so setting
        /// Guid.Empty brings back the settings value. CheckValidationAsync reports an error when
        /// the result is still empty.
        /// </summary>
        public System.Guid KasrDebitMoeinGuid
        {
            get
            {
                if (_kasrDebitMoeinGuid == System.Guid.Empty)
                {
                    _kasrDebitMoeinGuid =
                        LocalSettingBusiness.GetSetting(this.ContextGuid).Kardex.KosoratDebitMoeinGuid;
                }
                return _kasrDebitMoeinGuid;
            }
            set
            {
                _kasrDebitMoeinGuid = value;
            }
        }
        /// <summary>
        /// Same defaulting as KasrDebitTafsilGuid, taken from KosoratCreditTafsilGuid.
        /// </summary>
        public System.Nullable<System.Guid> KasrCreditTafsilGuid
        {
            get
            {
                if (!_kasrCreditTafsilGuid.HasValue || _kasrCreditTafsilGuid == System.Guid.Empty)
                {
                    if (Guid == System.Guid.Empty)
                    {
                        _kasrCreditTafsilGuid = LocalSettingBusiness.GetSetting(this.ContextGuid).Kardex.KosoratCreditTafsilGuid;
                    }
                }
                if (_kasrCreditTafsilGuid == System.Guid.Empty)
                {
                    _kasrCreditTafsilGuid = null;
                }
                return _kasrCreditTafsilGuid;
            }
            set
            {
                _kasrCreditTafsilGuid = value;
            }
        }

        private System.Guid _kasrCreditMoeinGuid = System.Guid.Empty;
        /// <summary>
        /// Same rule as KasrDebitMoeinGuid, taken from KosoratCreditMoeinGuid.
        /// </summary>
        public System.Guid KasrCreditMoeinGuid
        {
            get
            {
                if (_kasrCreditMoeinGuid == System.Guid.Empty)
                {
                    _kasrCreditMoeinGuid =
                        LocalSettingBusiness.GetSetting(this.ContextGuid).Kardex.KosoratCreditMoeinGuid;
                }
                return _kasrCreditMoeinGuid;
            }
            set
            {
                _kasrCreditMoeinGuid = value;
            }
        }

        /// <summary>
        /// Same defaulting as KasrDebitTafsilGuid, taken from EzafatDebitTafsilGuid.
        /// </summary>
        public System.Nullable<System.Guid> EzafeDebitTafsilGuid
        {
            get
            {
                if (!_ezafeDebitTafsilGuid.HasValue || _ezafeDebitTafsilGuid == System.Guid.Empty)
                {
                    if (Guid == System.Guid.Empty)
                    {
                        _ezafeDebitTafsilGuid = LocalSettingBusiness.GetSetting(this.ContextGuid).Kardex.EzafatDebitTafsilGuid;
                    }
                }
                if (_ezafeDebitTafsilGuid == System.Guid.Empty)
                {
                    _ezafeDebitTafsilGuid = null;
                }
                return _ezafeDebitTafsilGuid;
            }
            set
            {
                _ezafeDebitTafsilGuid = value;
            }
        }
        /// <summary>
        /// Backing fields for three of the Tafsil getters; null means "not set", and the getters
        /// also store null in place of Guid.Empty.
        /// </summary>
        private System.Nullable<System.Guid> _kasrDebitTafsilGuid;
        private System.Nullable<System.Guid> _kasrCreditTafsilGuid;
        private System.Nullable<System.Guid> _ezafeDebitTafsilGuid;
        /// <summary>
        /// Same defaulting as KasrDebitTafsilGuid, taken from EzafatCreditTafsilGuid.
        /// </summary>
        public System.Nullable<System.Guid> EzafeCreditTafsilGuid
        {
            get
            {
                if (!_ezafeCreditTafsilGuid.HasValue || _ezafeCreditTafsilGuid == System.Guid.Empty)
                {
                    if (Guid == System.Guid.Empty)
                    {
                        _ezafeCreditTafsilGuid = LocalSettingBusiness.GetSetting(this.ContextGuid).Kardex.EzafatCreditTafsilGuid;
                    }
                }
                if ( _ezafeCreditTafsilGuid == System.Guid.Empty)
                {
                    _ezafeCreditTafsilGuid = null;
                }
                return _ezafeCreditTafsilGuid;
            }
            set
            {
                _ezafeCreditTafsilGuid = value;
            }
        }

        private System.Nullable<System.Guid> _ezafeCreditTafsilGuid;
        private System.Guid _ezafeDebitMoeinGuid = System.Guid.Empty;
        /// <summary>
        /// Same rule as KasrDebitMoeinGuid, taken from EzafatDebitMoeinGuid.
        /// </summary>
        public System.Guid EzafeDebitMoeinGuid
        {
            get
            {
                if (_ezafeDebitMoeinGuid == System.Guid.Empty)
                {
                    _ezafeDebitMoeinGuid =
                        LocalSettingBusiness.GetSetting(this.ContextGuid).Kardex.EzafatDebitMoeinGuid;
                }
                return _ezafeDebitMoeinGuid;
            }
            set
            {
                _ezafeDebitMoeinGuid = value;
            }
        }
        private System.Guid _ezafeCreditMoeinGuid = System.Guid.Empty;
        /// <summary>
        /// Same rule as KasrDebitMoeinGuid, taken from EzafatCreditMoeinGuid.
        /// </summary>
        public System.Guid EzafeCreditMoeinGuid
        {
            get
            {
                if (_ezafeCreditMoeinGuid == System.Guid.Empty)
                {
                    _ezafeCreditMoeinGuid =
                        LocalSettingBusiness.GetSetting(this.ContextGuid).Kardex.EzafatCreditMoeinGuid;
                }
                return _ezafeCreditMoeinGuid;
            }
            set
            {
                _ezafeCreditMoeinGuid = value;
            }
        }
        /// <summary>
        /// Each row's QtKasr * UnitPrice is rounded to whole units first, and the rounded values
        /// are then summed. Decimal Math.Round rounds halves to even. Example: rows worth 2.5 and
        /// 3.5 give 2 + 4 = 6. GetSanadCoverListAsync instead sums unrounded values and rounds
        /// once, so two rows of 0.5 give KasrSum 0 here but 1 there. GenerateSanadAsync uses this
        /// value for its rows.
        /// </summary>
        public decimal KasrSum
        {
            get
            {
                return ListAnbarGardaniDet.Sum(p => Math.Round(p.QtKasr * p.UnitPrice, 0));
            }
        }
        /// <summary>
        /// Same per-row rounding as KasrSum, applied to QtEzafe.
        /// </summary>
        public decimal EzafeSum
        {
            get
            {
                return ListAnbarGardaniDet.Sum(p => Math.Round(p.QtEzafe * p.UnitPrice, 0));
            }
        }
        /// <summary>
        /// Plain sum of QtKasr with no rounding; it is not used by the sanad builders in this
        /// class.
        /// </summary>
        public decimal KasrCount
        {
            get
            {
                return ListAnbarGardaniDet.Sum(p => p.QtKasr);
            }
        }
        public decimal EzafeCount
        {
            get
            {
                return ListAnbarGardaniDet.Sum(p => p.QtEzafe);
            }
        }

        /// <summary>
        /// Rows are not removed from this list when deleted. RemoveFromListDet disposes them
        /// instead, and the ListAnbarGardaniDet getter drops disposed and null entries on its next
        /// read.
        /// </summary>
        private System.Collections.Generic.List<PrdAnbarGardaniDetBusiness> _listAnbarGardaniDet;
        public System.Guid UserGuid { get; set; }
        /// <summary>
        /// Read-only alias of UserGuid.
        /// </summary>
        public System.Guid CashierGuid => UserGuid;

        public string Description
        {
            get;
            set;
        }
        /// <summary>
        /// Used to look up the matching SanadStatusAccess entry in the Can*Async checks, and passed
        /// to NextNumberAsync when SaveAsync or CheckValidationAsync allocates a Number.
        /// </summary>
        public short StatusId { get; set; }
        /// <summary>
        /// Each read builds a new list without null or disposed rows and stores it back in the
        /// field, so the result is never null. A list taken earlier is a different object from the
        /// one later calls change. GetFromListDet and SaveAsync's empty check read the field
        /// directly and skip this pruning.
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<PrdAnbarGardaniDetBusiness> ListAnbarGardaniDet
        {
            get
            {
                _listAnbarGardaniDet =
                    _listAnbarGardaniDet?.Where(p => p != null && !p.IsDisposed)?.ToList() ??
            new List<PrdAnbarGardaniDetBusiness>();
                return _listAnbarGardaniDet;
            }
        }
        public string ContextGuid { get; set; }
        public PacketParser.Entities.EntityChangeSt ChangeStatus { get; set; }
        public PacketParser.Entities.ServerStatusForClient ServerStatus { get; set; }
        public System.Nullable<System.DateTime> DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public PacketParser.Entities.MetaData.AnbarGardaniMetaData MetaData { get; set; }
        /// <summary>
        /// Zero or less means no sanad number yet; GetSanadNumberAsync allocates one only for the
        /// CPP source. SaveAsync skips sanad generation when the value is 1.
        /// </summary>
        public int SanadNo { get; set; }
        /// <summary>
        /// ResendNotSentsAsync skips sheets with this flag. SaveAsync's isTemp parameter is
        /// separate and does not set it.
        /// </summary>
        public bool IsTemp { get; set; }
        public PacketParser.Entities.Document AsType => PacketParser.Entities.Document.Anbargardani;
        public System.Nullable<System.DateTime> DateUtc { get; set; }
        /// <summary>
        /// Like ListAnbarGardaniDet, each read rebuilds and stores the list, here dropping only
        /// nulls. After any read _serialStr is non-null, which RemoveSerial relies on.
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<PrdSerialBusiness> SerialList
        {
            get
            {
                _serialStr =
                    _serialStr?.Where(p => p != null)?.ToList() ??
            new List<PrdSerialBusiness>();
                return _serialStr;
            }
        }
        public System.DateTime DateSabt { get; set; } = System.DateTime.Now;
        /// <summary>
        /// Movaghat by default. Eftetahiye stops SaveAsync from generating a sanad and pins
        /// ordinals in GenerateSanadAsync. SmartSale2 saves force the type back to Movaghat.
        /// </summary>
        public PacketParser.Entities.SanadType Type { get; set; } = PacketParser.Entities.SanadType.Movaghat;


        #endregion

        #region ctor
        /// <summary>
        /// Guid is left empty here, which is what lets the Tafsil getters fall back to settings
        /// until a Guid is assigned.
        /// </summary>
        public PrdAnbarGardaniBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
            this.ChangeStatus = PacketParser.Entities.EntityChangeSt.Edited;
        }

        #endregion

        #region Method
        /// <summary>
        /// Needs both the global AnbarGardani_Insert right and, when a SanadStatusAccess entry
        /// exists for this StatusId, that entry's Add flag; a missing entry counts as allowed.
        /// Example: insert right true and an entry for status 3 with Add false gives false for a
        /// status-3 sheet, but true for a status with no entry. SingleOrDefault throws when two
        /// entries share the StatusId; the exception is logged and rethrown.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> CanInsertAsync(System.Threading.CancellationToken token = default,
            string tranName = "")
        {
            using var monitor = new JaegerMonitor();
            try
            {

                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);

                var user = await cashier?.GetUserAsync(token, tranName);
                var accessControl = user.UserAccess.AnbarGardani.SanadStatusAccess.SingleOrDefault(q => q.StatusId == this.StatusId);
                var result = accessControl == null || accessControl.Add;
                return user.UserAccess.AnbarGardani.AnbarGardani_Insert && result;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }

        }

        /// <summary>
        /// Same shape as CanInsertAsync, combining AnbarGardani_Delete with the entry's Delete
        /// flag. CheckValidationAsync calls it for delete actions in the Accounting system.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> CanDeleteAsync(System.Threading.CancellationToken token = default,
            string tranName = "")
        {
            using var monitor = new JaegerMonitor();
            try
            {

                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);

                var user = await cashier?.GetUserAsync(token, tranName);
                var accessControl = user.UserAccess.AnbarGardani.SanadStatusAccess.SingleOrDefault(q => q.StatusId == this.StatusId);
                var result = accessControl == null || accessControl.Delete;
                return user.UserAccess.AnbarGardani.AnbarGardani_Delete && result;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }

        }

        /// <summary>
        /// Same shape as CanInsertAsync, combining AnbarGardani_Update with the entry's Edit flag.
        /// Unlike the other two checks, it also passes tranName to GetCurrentCashierAsync.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> CanUpdateAsync(System.Threading.CancellationToken token = default,
            string tranName = "")
        {
            using var monitor = new JaegerMonitor();
            try
            {

                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token, tranName);
                var user = await cashier?.GetUserAsync(token, tranName);
                var accessControl = user.UserAccess.AnbarGardani.SanadStatusAccess.SingleOrDefault(q => q.StatusId == this.StatusId);
                var result = accessControl == null || accessControl.Edit;
                return user.UserAccess.AnbarGardani.AnbarGardani_Update && result;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }

        }
        /// <summary>
        /// Allocates only when SanadNo is zero or less, the source is CPP, and Type is not
        /// Eftetahiye. The number is stored on the instance, so later calls return it unchanged.
        /// Example: SanadNo 0, CPP, Movaghat calls NextIdAsync; SanadNo 0 under SmartSale2 simply
        /// returns 0.
        /// </summary>
        public async System.Threading.Tasks.Task<int> GetSanadNumberAsync(CancellationToken token = default, string tranName = "")
        {
            if (this.SanadNo <= 0 && ClsCache.GetCache(ContextGuid).Source == ENSource.CPP && this.Type != SanadType.Eftetahiye)
            {
                SanadNo = await SanadBusiness.NextIdAsync(ContextGuid, token, tranName);
            }

            return this.SanadNo;

        }
        /// <summary>
        /// Loads at most once per instance. A read failure is logged and rethrown; a missing sheet
        /// gives null, and GetLstProductsAnbarChangesAsync then treats it as having no stored rows.
        /// Because the result is cached, a call made after the sheet is saved still returns the
        /// state read the first time.
        /// </summary>
        private async System.Threading.Tasks.Task<PrdAnbarGardaniBusiness> GetOldPage(System.Threading.CancellationToken token = default, string tranName = "")
        {
            try
            {

                if (this._oldPage == null)
                {
                    this._oldPage = await ClsCache.GetCache(ContextGuid).CacheRepository.IPrdAnbarGardani
                        .GetFromDbAsync(this.Guid, token, tranName);
                }
            }
            catch (System.Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }

            return this._oldPage;
        }

        public async System.Threading.Tasks.Task<ReturnedSaveFuncInfo> RemoveAsync(EnSystem system, short tryCount = 10,
            System.Threading.CancellationToken token = default, string tranName = "")
        {
            // With no caller transaction name, a fresh GUID name is used and this method owns the
            // transaction. The finally block then ends it through TransactionDestiny, passing
            // ret.HasError.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = System.Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Rows are cleared before any other step, so everything after this point sees the
                // sheet with no rows.
                ClearListDet();
                ENSource sourc = ClsCache.GetCache(ContextGuid).Source;

                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.Info);
                // For sources other than SmartSale2, product stock is updated with the removal
                // flag set before the record is deleted. An error there returns early, and the
                // record stays.
                if (sourc != ENSource.SmartSale2)
                {
                    ret.AddReturnedValue(await ChangeIntegrity.UpdateProductsDatabase(ContextGuid, system, true, this, tryCount: tryCount, token, tranName));
                }
                if (ret.HasError)
                    return ret;
                // Each step adds to ret and returns on the first error. The finally block still
                // runs, so an owned transaction is ended with HasError set.
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IPrdAnbarGardani.RemoveAsync(Guid, tryCount, token, tranName));
                if (ret.HasError)
                    return ret;
                if (sourc != ENSource.SmartSale2)
                {
                    // Removes this sheet's cover articles, then loads the sanad by SanadNo and
                    // removes from it only the items tagged with this sheet's document type and
                    // Guid. When no sanad exists for the number, that part is skipped.
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ViewSanadDetailCover.RemoveArticlesAsync(this.Guid, Document.Anbargardani, token, tranName));
                    if (ret.HasError)
                        return ret;
                    SanadBusiness sanad = await SanadBusiness.GetAsync(ContextGuid, this.SanadNo, token, tranName);
                    if (sanad != null)
                        ret.AddReturnedValue(await sanad.RemoveAsync(system, tryCount, tranName, token,
                            new Tuple<Document, Guid>(Document.Anbargardani, this.Guid)));
                    if (ret.HasError)
                        return ret;

                }
                // Outside CachingWeb, the transaction outcome is settled here, before the kardex
                // is refilled for this sheet's date; the refill is skipped for SmartSale2. With an
                // owned transaction, the finally block calls TransactionDestiny once more with its
                // extra flag.
                if (system != EnSystem.CachingWeb)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                    if (sourc != ENSource.SmartSale2)
                        ret.AddReturnedValue(await KardexBusiness.FillAsync(ContextGuid, system, this.Guid, Document.Anbargardani, this.DateM, 10,
                            tranName, token));
                }
            }
            catch (System.Exception exception)
            {
                // Exceptions are logged and returned inside ret instead of being rethrown, so
                // callers must check HasError.
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }

            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, short autoFixCount = 0,
            bool isGenerateSanad = true, bool isTemp = false,
            System.Threading.CancellationToken token = default,
            bool awaitOnSemaphore = true,
            short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();

            // Empty tranName means this call owns the transaction under a new GUID name; a
            // caller-supplied name leaves the begin and the final TransactionDestiny to the
            // caller.
            bool autoTran = String.IsNullOrEmpty(tranName);

            if (autoTran)
                tranName = System.Guid.NewGuid().ToString();
            // Stays false for the returns that happen before the guard is taken (the empty temp
            // SmartSale2 sheet and a cancelled guard), so the finally block does not finish a
            // transaction that was never begun.
            bool transactionHasBeenCreated = false;
            ENSource sourc = ClsCache.GetCache(ContextGuid).Source;

            try
            {

                // A temporary SmartSale2 sheet with no rows is not saved at all and gets an empty,
                // error-free result. This reads the backing field, not the pruned getter.
                if (sourc == ENSource.SmartSale2 && _listAnbarGardaniDet.Any() == false && isTemp)
                    return ret;

                // Waits on the shared static semaphore for up to 300000 ms. If the guard reports
                // cancellation, the method returns a cancellation error before touching the
                // database.
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, $"PrdAnbarGardanBusiness/{nameof(SaveAsync)}", timeOut: 300000, token);
                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                transactionHasBeenCreated = true;
                // Temporary saves skip CheckValidationAsync entirely, including the account,
                // duplicate-number and stock-amount checks.
                if (!isTemp)
                    ret.AddReturnedValue(await CheckValidationAsync(system, false, autoFixCount: autoFixCount, token, tranName));
                if (ret.HasError)
                    return ret;

                // Numbers are allocated per StatusId. This runs after validation, which may
                // already have replaced a duplicate Number.
                if (Number <= 0)
                    Number = await NextNumberAsync(ContextGuid, (int)this.StatusId, token, tranName);

                // Stock is updated only when the system is not CachingWeb and the source is not
                // SmartSale2.
                if (system != EnSystem.CachingWeb)
                {
                    if (sourc != ENSource.SmartSale2)
                    {
                        ret.AddReturnedValue(await ChangeIntegrity.UpdateProductsDatabase(ContextGuid, system, false, this, tryCount: tryCount, token, tranName));
                    }
                }

                if (ret.HasError)
                    return ret;

                // Runs before the repository save, so the stored record includes whatever this
                // call sets on the sheet.
                await SanadStatusReportBusiness.ApplySanadStatusIdAsync(ContextGuid, this, system, token: token, tranName: tranName);

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IPrdAnbarGardani.SaveAsync(this, tryCount, token, tranName));
                if (ret.HasError)
                    return ret;

                // SmartSale2 never builds a sanad from a save and always stores the sheet as
                // Movaghat.
                if (sourc == ENSource.SmartSale2)
                {
                    isGenerateSanad = false;
                    this.Type = SanadType.Movaghat;
                }

                if (this.Type == SanadType.Eftetahiye)
                    isGenerateSanad = false; //در این حالت کاربر سند جداگانه وارد خواهد کرد
                // Sanad generation is also skipped when SanadNo is 1. With Eftetahiye already
                // switched off above, SaveEftetahAsync's isGenerateSanad: true does not reach this
                // branch.
                if (isGenerateSanad && SanadNo != 1)
                {
                    var sanad = await GenerateSanadAsync(system, token, tranName);

                    if (sanad == null)
                    {
                        Log.Error("داداش چرا سند نال میدی!!!!");
                        ret.AddError(system, "سند نامعتبر", "sanad");
                        return ret;
                    }


                    // A sanad with no rows means both KasrSum and EzafeSum are zero or less. For
                    // CPP, a number is allocated when missing and written to the stored sheet
                    // before the sanad is saved under the guard's token, together with the cover
                    // list and an auto-item tag for this sheet.
                    if (sanad.ListSanad_Det?.Any() == true)
                    {
                        if (SanadNo <= 0 && ClsCache.GetCache(ContextGuid).Source == ENSource.CPP)
                        {
                            SanadNo = await GetSanadNumberAsync(token, tranName);
                        }

                        if (ClsCache.GetCache(ContextGuid).Source == ENSource.CPP)
                            ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IPrdAnbarGardani
                                .SetSanadNoAsync(this.Guid, SanadNo, token, tranName));
                        sanad.SanadNo = SanadNo;
                        ret.AddReturnedValue(await sanad.SaveAsync(system, dis.Token, true,
                          tranName: tranName,lst: await GetSanadCoverListAsync(system, tranName),
                            autoSanadItemsForSave: new[] { new Tuple<Document, Guid>(Document.Anbargardani, this.Guid) }));
                    }
                    else
                    {
                        // Example: every row has QtKasr and QtEzafe at 0, so no sanad rows exist.
                        // Outside the Service system this throws, and the catch below turns it
                        // into an error in ret. Under Service the save goes on without a sanad.
                        if (system != EnSystem.Service)
                            throw new ArgumentException("سند انبارگردانی بدون اقلام");
                    }
                }

                if (ret.HasError)
                {
    
                    return ret;

                }

                // As in RemoveAsync, the outcome is settled first; the kardex is then refilled
                // only for the CPP source.
                if (system != EnSystem.CachingWeb)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                    if (sourc == ENSource.CPP)
                        ret.AddReturnedValue(await KardexBusiness.FillAsync(ContextGuid, system, this.Guid, Document.Anbargardani, this.DateM, 10,
                            tranName, token));
                }
            }
            catch (System.Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                // The single & is a non-short-circuit logical AND on two bools, so the result
                // matches &&.
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                // Runs only for an owned, error-free, non-temporary save outside CPP, which is
                // also the only source where Send2ServerAsync does not throw. The task is not
                // awaited, so its outcome never reaches ret; it uses the caller's token.
                if (autoTran && !ret.HasError && sourc != ENSource.CPP && !isTemp)
                {
                    Task.Run(() => Send2ServerAsync(token, system, null, priority: Priority.High));
                }
            }

            return ret;
        }


        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, bool isDeleteAction,
            short autoFixCount = 0, CancellationToken token = default, string tranName = "")
        {

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // All four Moein GUIDs must resolve to non-empty values, and reading them may pull
                // defaults from settings. Missing ones add errors, but checking continues.
                if (this.KasrDebitMoeinGuid == System.Guid.Empty)
                {
                    ret.AddError("طرف حساب معین بدهکار کسورات انتخاب نشده است");
                }
                if (this.KasrCreditMoeinGuid == System.Guid.Empty)
                {
                    ret.AddError("طرف حساب معین بستانکار کسورات انتخاب نشده است");
                }
                if (this.EzafeDebitMoeinGuid == System.Guid.Empty)
                {
                    ret.AddError("طرف حساب معین بدهکار اضافات انتخاب نشده است");
                }
                if (this.EzafeCreditMoeinGuid == System.Guid.Empty)
                {
                    ret.AddError("طرف حساب معین بستانکار اضافات انتخاب نشده است");
                }



                // Only a delete in the Accounting system checks the delete right, and a refusal
                // returns at once with the errors gathered so far.
                if (system == EnSystem.Accounting && isDeleteAction && await this.CanDeleteAsync(token, tranName) == false)
                {
                    ret.AddError("شما دسترسی به حذف انبارگردانی را ندارید");
                    return ret;
                }

                // Example with autoFixCount 0: if another sheet already has Number 5, a new number
                // is taken and the method recurses with -1. The recursion skips this duplicate
                // branch because -1 is below 0, runs the sanad checks because -1 is at most 0,
                // runs the product checks, and its result is merged into ret. The --autoFixCount
                // also lowers the local value.
                if (autoFixCount >= 0)
                {
                    var check = await GetByNumberAsync(ContextGuid, this.Number, token, tranName);
                    if (check != null && check.Guid != this.Guid)
                    {
                        Number = await NextNumberAsync(ContextGuid, (int)StatusId, token, tranName);
                        ret.AddReturnedValue(await CheckValidationAsync(system, false, --autoFixCount, token, tranName));
                        return ret;
                    }
                }
                // Sanad checks run only when autoFixCount is 0 or less and the system is
                // Accounting. A Daem sanad makes the sheet uneditable. A sanad holding this
                // sheet's rows under a different calendar date cannot be merged with it.
                if (autoFixCount <= 0 && system == EnSystem.Accounting)
                {
                    var sanad = await SanadBusiness.GetAsync(ContextGuid, SanadNo, token, tranName);
                    if (sanad != null)
                    {
                        if (sanad.SanadSt == SanadSt.Daem)
                        {
                            ret.AddError(system, "این برگه به علت دائمی شدن سند غیر قابل ویرایش می باشد");
                        }

                        if (sanad != null && (await sanad.GetSanadNoAsync(token, tranName) == SanadNo))
                        {
                            if (sanad.ListSanad_Det?.Any(p =>
                                        p.AsGuid == this.Guid && p.AsType == Document.Anbargardani) == true &&
                                sanad.DateM.Date != this.DateM.Date && !isDeleteAction)
                            {

                                ret.AddError(system, (string.Format("تاریخ سند شماره ({0})\r\n", this.SanadNo) +
                                       ". با برگه جاری قابل تجمیع نمی باشد\r\n" + $"تاریخ سند تجمیعی جاری:{sanad.DateSh}\r\n" +
                                       $"تاریخ برگه:{Calendar.MiladiToCalture(DateM)}"));

                            }
                        }

                        // Second lookup of the same SanadNo, repeating the date-mismatch test
                        // without the isDeleteAction exception.
                        var tmpsanad = await SanadBusiness.GetAsync(this.ContextGuid, this.SanadNo, token, tranName);
                        if (tmpsanad?.ListSanad_Det?.Any(p =>
                                    p.AsGuid == this.Guid && p.AsType == Document.Anbargardani) == true &&
                            tmpsanad.DateM.Date != this.DateM.Date)
                        {

                            ret.AddError(system, (string.Format("تاریخ سند شماره ({0})\r\n", this.SanadNo) +
                                                  ". با برگه جاری قابل تجمیع نمی باشد\r\n" + $"تاریخ سند تجمیعی جاری:{sanad.DateSh}\r\n" +
                                                  $"تاریخ برگه:{Calendar.MiladiToCalture(DateM)}"));

                        }
                    }
                }

                // Loads every product, with children included and no status filter, and passes the
                // list to each row's own check. The row checks run concurrently through
                // Task.WhenAll, and all their results are merged.
                var prdList = await ProductCompactBusiness.GetAllAsync(ContextGuid, system, new ProductCompactFilter()
                {
                    LoadJustParents = false,
                    Status = null,
                }, token, tranName);

                ret.AddReturnedValue(await Task.WhenAll(this.ListAnbarGardaniDet.Select(p => p.CheckValidationAsync(prdList, system, isDeleteAction, token: token,
                    tranName: tranName))));

                // Net stock changes of the whole sheet are then checked against available amounts
                // at DateM, with the delete flag forwarded so removals are judged as such.
                var old = await this.GetLstProductsAnbarChangesAsync(system, token, tranName, isDeleteAction);
                var config = new CheckProductAmountConfig(this.ContextGuid)
                {
                    Date = this.DateM,
                    FactorType = Document.Anbargardani,
                    IsDeleteAction = isDeleteAction,
                    IsTempOrder = false,
                    System = system,
                };

                ret.AddReturnedValue(await EntityCache.Business.Extensions.Product.CheckPrdAmountAsync(old, config, token,
                    tranName));
                return ret;
            }
            catch (System.Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }

            return ret;
        }

        //Product Change
        public async Task<SanadBusiness> GenerateSanadAsync(EnSystem system, CancellationToken token, string tranName)
        {
            try
            {

                // The old page's SanadNo goes to the constructor, but the initializer below sets
                // SanadNo to this.SanadNo afterwards, so the property ends as this sheet's number.
                // The Guid of an existing sanad with that number is kept; otherwise a new Guid is
                // used.
                var odl = await GetOldPage(token, tranName);
                var oldGuid = System.Guid.NewGuid();
                var sanad = await SanadBusiness.GetAsync(ContextGuid, SanadNo, token, tranName);
                if (sanad != null)
                {
                    oldGuid = sanad.Guid;
                }
                sanad = new SanadBusiness(ContextGuid, odl?.SanadNo ?? 0)
                {
                    Description = this.Type == SanadType.Eftetahiye ? $"سند افتتاحیه" : $"انبارگردانی ({this.Number}) {this.Description}",
                    UserGuid = this.UserGuid,
                    DateM = this.DateM,
                    SanadSt = SanadSt.Movaghat,
                    SanadNo = this.SanadNo,
                    Guid = oldGuid,
                    SanadType = SanadType.AnbarGardani,
                };
                // One variable is reused for up to four rows, added in a fixed order: kasr debit,
                // ezafe debit, kasr credit, ezafe credit. Sides whose sum is zero or negative add
                // nothing. Example: KasrSum 1200 and EzafeSum 300 give debits 1200 and 300 and
                // credits 1200 and 300, balancing at 1500 on each side.
                Sanad_DetBusiness debitKosorat;
                if (KasrSum > 0)
                {
                    debitKosorat = new Sanad_DetBusiness(this.ContextGuid, system, this.Guid, Document.Anbargardani,
                        sanad.NextOrdinal())
                    {
                        Debit = this.KasrSum,
                        Credit = 0,
                        RowDesc = $"انبارگردانی({this.Number} {this.Description})",
                        DecimalGuid = Guid.Empty,
                        Guid = System.Guid.NewGuid(),
                        Qt = 0,
                        MasterGuid = sanad.Guid,
                        Modified = DateTime.Now,
                        Status = true,
                    };
                    // Accounts come from the properties, so the Moein and Tafsil getters'
                    // defaulting applies at this point.
                    await debitKosorat.SetMoeinGuidAsync(this.KasrDebitMoeinGuid, token, tranName);
                    await debitKosorat.SetTafsilGuidAsync(this.KasrDebitTafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(debitKosorat, system, token);
                }


                if (EzafeSum > 0)
                {
                    debitKosorat = new Sanad_DetBusiness(this.ContextGuid, system, this.Guid, Document.Anbargardani,
                        sanad.NextOrdinal())
                    {
                        Debit = this.EzafeSum,
                        Credit = 0,
                        RowDesc = $"انبارگردانی({this.Number} {this.Description})",
                        DecimalGuid = Guid.Empty,
                        Guid = System.Guid.NewGuid(),
                        Qt = 0,
                        AsType = Document.Anbargardani,
                        Modified = DateTime.Now,
                        Status = true,
                    };
                    await debitKosorat.SetMoeinGuidAsync(this.EzafeDebitMoeinGuid, token, tranName);
                    await debitKosorat.SetTafsilGuidAsync(this.EzafeDebitTafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(debitKosorat, system, token);
                    // For Eftetahiye sheets the ezafe debit row's ordinal is pinned to 1 after it
                    // is added, and the ezafe credit row is pinned to 2 below.
                    if (Type == SanadType.Eftetahiye)
                    {
                        debitKosorat.SetOrdinal(system, 1, token);
                    }
                }


                if (KasrSum > 0)
                {
                    debitKosorat = new Sanad_DetBusiness(this.ContextGuid, system, this.Guid, Document.Anbargardani,
                        sanad.NextOrdinal())
                    {
                        Debit = 0,
                        Credit = this.KasrSum,
                        RowDesc = $"انبارگردانی({this.Number} {this.Description})",
                        DecimalGuid = Guid.Empty,
                        Guid = System.Guid.NewGuid(),
                        Qt = 0,
                        MasterGuid = sanad.Guid,
                        Modified = DateTime.Now,
                        Status = true,
                    };
                    await debitKosorat.SetMoeinGuidAsync(this.KasrCreditMoeinGuid, token, tranName);
                    await debitKosorat.SetTafsilGuidAsync(this.KasrCreditTafsilGuid, tranName, token);
                    await sanad.AddToListSanadAsync(debitKosorat, system, token);
                }

                if (EzafeSum > 0)
                {
                    debitKosorat = new Sanad_DetBusiness(this.ContextGuid, system, this.Guid, Document.Anbargardani,
                        sanad.NextOrdinal())
                    {
                        Debit = 0,
                        Credit = this.EzafeSum,
                        RowDesc = $"انبارگردانی({this.Number} {this.Description})",
                        DecimalGuid = Guid.Empty,
                        Guid = System.Guid.NewGuid(),
                        Qt = 0,
                        MasterGuid = sanad.Guid,
                        Modified = DateTime.Now,
                        Status = true,
                    };
                    await debitKosorat.SetTafsilGuidAsync(this.EzafeCreditTafsilGuid, tranName, token);
                    await debitKosorat.SetMoeinGuidAsync(this.EzafeCreditMoeinGuid, token, tranName);
                    await sanad.AddToListSanadAsync(debitKosorat, system, token);
                    if (Type == SanadType.Eftetahiye)
                    {
                        debitKosorat.SetOrdinal(system, 2, token);
                    }
                }

                // The sanad is returned unsaved; SaveAsync sets its number and saves it. Errors
                // are logged and rethrown.
                return sanad;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }

        }
        public async System.Threading.Tasks.Task<System.Collections.Generic.List<PacketParser.BusinessLayer.ProductsChanges>> GetLstProductsAnbarChangesAsync(EnSystem system, CancellationToken token, string tranName, bool isDeleteAction)
        {
            using var monitor = new JaegerMonitor();
            try
            {

                List<PacketParser.BusinessLayer.ProductsChanges> ret = new List<PacketParser.BusinessLayer.ProductsChanges>();

                // Stored rows are fed with the flag false, and the current rows with true, into
                // one accumulating list. A delete action uses only the stored rows, and a sheet
                // never stored contributes only its current rows.
                foreach (var item in (await this.GetOldPage(token, tranName))?.ListAnbarGardaniDet ?? new List<PrdAnbarGardaniDetBusiness>())
                {
                    CalcChanges.ComputeAnbarGardaniChange(this.ContextGuid, item, ret, false, isDeleteAction);
                }
                foreach (var item in this.ListAnbarGardaniDet ?? (new List<PrdAnbarGardaniDetBusiness>()))
                {
                    if (!isDeleteAction)
                        CalcChanges.ComputeAnbarGardaniChange(this.ContextGuid, item, ret, true, false);
                }


                // Entries whose net qt equals ZeroValue are dropped, so a row whose stored and
                // current effects cancel out is not checked.
                return ret?.Where(q => q.qt != PacketParser.ConstValue.ZeroValue)?.ToList();

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
        }
        #endregion
        #region Static

        /// <summary>
        /// Reads by Guid through the context's repository; other methods use this to reload a
        /// sheet's current stored state.
        /// </summary>
        public static System.Threading.Tasks.Task<PrdAnbarGardaniBusiness> GetAsync(string contextGuid,
            System.Guid guid, System.Threading.CancellationToken token = default, string tranName = "")
        {

            return ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarGardani.GetAsync(guid, token, tranName);
        }
        /// <summary>
        /// Used by CheckValidationAsync to detect another sheet holding the same Number.
        /// </summary>
        public static System.Threading.Tasks.Task<PrdAnbarGardaniBusiness> GetByNumberAsync(string contextGuid,
            int number, System.Threading.CancellationToken token = default, string tranName = "")
        {

            return ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarGardani.GetByNumberAsync(number, token,
                tranName);
        }
        /// <summary>
        /// Overload keyed by an int sanad number rather than a Guid, so the argument type picks the
        /// lookup.
        /// </summary>
        public static System.Threading.Tasks.Task<PrdAnbarGardaniBusiness> GetAsync(string contextGuid,
            int sanadNumber, System.Threading.CancellationToken token = default, string tranName = "")
        {

            return ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarGardani.GetAsync(sanadNumber, token,
                tranName);
        }

        /// <summary>
        /// statusId scopes the numbering: SaveAsync and CheckValidationAsync pass the sheet's
        /// StatusId, while GenerateNewAsync passes null.
        /// </summary>
        public static System.Threading.Tasks.Task<int> NextNumberAsync(string contextGuid, int? statusId,
            System.Threading.CancellationToken token = default, string tranName = "")
        {

            return ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarGardani.NextNumberAsync(statusId, token,
                tranName);
        }

        /// <summary>
        /// Instance wrapper that widens the short status to int? and uses this sheet's context.
        /// </summary>
        public System.Threading.Tasks.Task<int> NextId2Async(short? statusId,
            System.Threading.CancellationToken token = default, string tranName = "")
        {
            return NextNumberAsync(ContextGuid, statusId, token, tranName);
        }

        #endregion
        #region DetMethod
        /// <summary>
        /// The row is not taken out of the list: its serial details are removed and the row is
        /// disposed, and the ListAnbarGardaniDet getter drops it on its next read. An unknown Guid
        /// does nothing.
        /// </summary>
        public void RemoveFromListDet(Guid detGuid)
        {
            using var _ = new JaegerMonitor();
            try
            {
                _listAnbarGardaniDet ??= new List<PrdAnbarGardaniDetBusiness>();
                var item = _listAnbarGardaniDet.FirstOrDefault(p => p.Guid == detGuid);
                if (item != null)
                {
                    this.RemoveSerial(item.Guid);
                    item.Dispose();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
        }
        /// <summary>
        /// Clears the list in place without disposing rows or touching serial details. Unlike the
        /// other row methods, exceptions are only logged and not rethrown.
        /// </summary>
        public void ClearListDet()
        {
            using var _ = new JaegerMonitor();
            try
            {
                _listAnbarGardaniDet ??= new List<PrdAnbarGardaniDetBusiness>();
                this._listAnbarGardaniDet.Clear();

            }
            catch (System.Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Searches the backing field directly, so a row disposed by RemoveFromListDet can still be
        /// found until the getter has pruned it.
        /// </summary>
        public PrdAnbarGardaniDetBusiness GetFromListDet(Guid detGuid)
        {
            using var _ = new JaegerMonitor();
            try
            {
                _listAnbarGardaniDet ??= new List<PrdAnbarGardaniDetBusiness>();
                return _listAnbarGardaniDet.FirstOrDefault(p => p.Guid == detGuid);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
        }
        #endregion

        #region Serial
        /// <summary>
        /// Reading SerialList first also makes _serialStr non-null, which the loop needs. Every
        /// serial loses the detail entries whose DetailGuid matches the row.
        /// </summary>
        private void RemoveSerial(Guid detailGuid)
        {
            try
            {
                if (SerialList?.Any() != true)
                    return;
                foreach (var item in _serialStr)
                {
                    var serialDetailList = item.DetList.Where(w => w.DetailGuid == detailGuid);
                    if (serialDetailList != null && serialDetailList.Any())
                        item.RemoveFromDetList(serialDetailList);
                }
            }
            catch (System.Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
        }
        /// <summary>
        /// Null input and rows whose Guid is already present are ignored. MasterGuid is copied from
        /// this sheet's Guid at add time, so a Guid assigned later is not passed on to rows already
        /// added.
        /// </summary>
        public void AddToDetList(PrdAnbarGardaniDetBusiness item)
        {
            using var _ = new JaegerMonitor();
            try
            {
                if (item == null)
                    return;
                _listAnbarGardaniDet ??= new List<PrdAnbarGardaniDetBusiness>();
                if (this._listAnbarGardaniDet.All(p => p.Guid != item.Guid))
                {
                    item.MasterGuid = this.Guid;
                    item.AnbarGardaniMaster = this;
                    _listAnbarGardaniDet.Add(item);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
        }

        /// <summary>
        /// Null or empty input returns before the clearList step runs. Unlike AddToDetList, rows
        /// are added without duplicate checks and without setting MasterGuid or AnbarGardaniMaster.
        /// </summary>
        public void AddRangeToDetList(List<PrdAnbarGardaniDetBusiness> detList, bool clearList)
        {
            using var _ = new JaegerMonitor();
            try
            {
                if (detList?.Any() != true)
                    return;
                if (clearList)
                    _listAnbarGardaniDet?.Clear();

                _listAnbarGardaniDet ??= new List<PrdAnbarGardaniDetBusiness>();
                this._listAnbarGardaniDet.AddRange(detList);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
        }
        public async Task AddRangeToSerialListAsync(EnSystem system, PrdAnbarGardaniDetBusiness anbarGardaniDet, List<PrdSerialBusiness> listSerial, CancellationToken token = default, string tranName = "")
        {
            using var _ = new JaegerMonitor();
            try
            {
                // The SmartSale system replaces the serial list with the given one and builds no
                // serial details.
                if (system == EnSystem.SmartSale)
                {
                    this._serialStr = listSerial;
                    return;
                }

                var filter = new ProductSerialFilter()
                {
                    DepotGuid = anbarGardaniDet.DptGuid,
                    ProductGuid = anbarGardaniDet.PrdGuid
                };

                // Example: stored serials {A, B} in the row's depot and product, counted list {B,
                // C}. Then exist = {A}, the stored ones not counted, and needToRemove = {C}, the
                // counted ones not stored. Both are lazy queries, so each enumeration reruns the
                // filter and yields the same instances.
                var existSerial = await PrdSerialBusiness.GetAllAsync(this.ContextGuid, filter, token, tranName);
                var exist = existSerial?.Where(q => !(listSerial?.Select(p => p.Serial).Contains(q.Serial) == true));
                var needToRemove = listSerial?.Where(q => !(existSerial?.Select(p => p.Serial).Contains(q.Serial) == true));
                // Earlier serial details for this row are removed first, and this call also makes
                // _serialStr non-null before the AddRange further down.
                this.RemoveSerial(anbarGardaniDet.Guid);

                foreach (var prdSerial in exist)
                {


                    // Serials in exist get a detail with IsVorod false and an ordinal one above
                    // their highest, or 0 when they have none. Example: ordinals 0, 1, 2 give 3.
                    var ordinal = 0;
                    if (prdSerial?.DetList?.Any() == true)
                        ordinal = prdSerial.DetList.Max(q => q.Ordinal) + 1;
                    PrdSerialDetailBusiness businessdDel = new PrdSerialDetailBusiness(ContextGuid)
                    {
                        AsType = Document.Anbargardani,
                        DetailGuid = anbarGardaniDet.Guid,
                        Guid = System.Guid.NewGuid(),
                        IsVorod = false,
                        MasterGuid = prdSerial.Guid,
                        Modified = DateTime.Now,
                        Ordinal = (short)ordinal
                    };
                    prdSerial.AddDet(businessdDel);

                }

                foreach (var prdSerial in needToRemove)
                {
                    // Serials in needToRemove get a detail with IsVorod true, using their current
                    // highest ordinal, or 1 when they have none. Example: ordinals 0, 1, 2 give 2.
                    var ordinal = 1;
                    if (prdSerial?.DetList?.Any() == true)
                        ordinal = prdSerial.DetList.Max(q => q.Ordinal);
                    PrdSerialDetailBusiness businessVorod = new PrdSerialDetailBusiness(ContextGuid)
                    {
                        AsType = Document.Anbargardani,
                        DetailGuid = anbarGardaniDet.Guid,
                        Guid = System.Guid.NewGuid(),
                        IsVorod = true,
                        MasterGuid = prdSerial.Guid,
                        Modified = DateTime.Now,
                        Ordinal = (short)ordinal
                    };
                    prdSerial.AddDet(businessVorod);
                }

                this._serialStr.AddRange(needToRemove);

                // When nothing was added to the list, the whole counted list is added instead,
                // plus the uncounted stored serials for a row with QtKasr above zero.
                if (this._serialStr?.Any() != true)
                {
                    _serialStr.AddRange(listSerial);
                    if (anbarGardaniDet.QtKasr > ConstValue.ZeroValue)
                        _serialStr.AddRange(exist);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        #endregion
        #region Query Method
        public static async System.Threading.Tasks.Task<System.Collections.Generic.List<PrdAnbarGardaniReportBusiness>> GetAllAsync(string contextGuid, PacketParser.Filters.AnbarGardaniFilter filter, System.Threading.CancellationToken token = default, string tranName = "")
        {
            try
            {
                var basic = await ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarGardani.GetAllAsync(filter, token, tranName);
                return await ApplyAccessAsync(contextGuid, basic, token);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        /// <summary>
        /// With no current cashier, the list comes back unfiltered. Otherwise, sheets whose
        /// StatusId has a Show-false access entry are hidden, though status 0 or below is always
        /// kept. Example: entries {1: hidden, 2: shown} remove status-1 sheets and keep status 0.
        /// </summary>
        private static async Task<List<PrdAnbarGardaniReportBusiness>> ApplyAccessAsync(string contextGuid, IEnumerable<PrdAnbarGardaniReportBusiness> items, CancellationToken token = default)
        {
            try
            {
                CashierBusiness cashierBusiness = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token, "");

                if (cashierBusiness == null)
                    return items?.ToList();
                UserAccBusiness user = await cashierBusiness.GetUserAsync(token, "");
                var illegalStatus = user.UserAccess.AnbarGardani.SanadStatusAccess?.Where(q => !q.Show)?.Select(q => q.StatusId);
                if (items?.Any() == true && illegalStatus?.Any() == true)
                {
                    items = items?.Where(q => !illegalStatus.Contains(q.StatusId) || q.StatusId <= 0);
                }

                return items?.ToList();

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }

        }
        /// <summary>
        /// Forwards to the static query with this sheet as master, in this sheet's context.
        /// </summary>
        public async Task<List<PrdAnbarGardaniDetBusiness>> GetAllProductMergedWithDetListAsync(
            AnbarGardaniFilter filter, CancellationToken token = default, string tranName = "")
        {
            return await GetAllProductWithDetListAsync(ContextGuid, this, filter, token, tranName);
        }
        public async Task<IEnumerable<PrdAnbarGardaniDetBusiness>> FilterOnListAsync(
            List<PrdAnbarGardaniDetBusiness> tmpList, string search, Guid groupGuid, Guid depotGuid, bool ezafat,
            bool kosoorat, bool anbargardaniNashode, bool motabeghat, CancellationToken token)
        {
            using var _ = new JaegerMonitor();
            try
            {
                List<PrdAnbarGardaniDetBusiness> filteredList = new List<PrdAnbarGardaniDetBusiness>();

                // An empty depot Guid means all depots. The query stays lazy, so every later
                // AddRange reruns the depot, group and search filters.
                var detlisttmp = tmpList.Where(p => depotGuid == System.Guid.Empty || p.DptGuid == depotGuid);

                if (token.IsCancellationRequested)
                    return null;

                // A group with no related products leaves the list unfiltered instead of emptying
                // it.
                if (groupGuid != System.Guid.Empty)
                {

                    var tmp = await ProductGroupRelationBusiness.GetAllAsync(this.ContextGuid, null, groupGuid, token);

                    if (token.IsCancellationRequested)
                        return null;

                    var validProductGuidList = tmp?.Select(q => q.ProductGuid)?.ToList();
                    if (validProductGuidList?.Any() == true)
                    {
                        detlisttmp =
                            detlisttmp?.Where(q => validProductGuidList.Contains(q.PrdGuid));
                    }
                }

                if (token.IsCancellationRequested)
                    return null;

                if (string.IsNullOrEmpty(search))
                    search = "";

                // Each search term must match (AND across terms), and any of name, code, unit,
                // group, depot or an exact barcode satisfies a term (OR across fields). Barcodes
                // are compared with plain Contains, so they are not case-folded.
                var list = search.SplitString();
                if (list?.Count > 0)
                {
                    foreach (var item in list)
                    {
                        if (token.IsCancellationRequested)
                            return null;
                        if (!string.IsNullOrEmpty(item) && item.Trim() != "")
                        {
                            detlisttmp = detlisttmp.Where(p =>
                                PacketParser.Text.StringComparisons(p.PrdName, item, StringComparison.OrdinalIgnoreCase) ||
                                PacketParser.Text.StringComparisons(p.PrdCode, item, StringComparison.OrdinalIgnoreCase) ||
                                PacketParser.Text.StringComparisons(p.PrdVahedName, item, StringComparison.OrdinalIgnoreCase) ||
                                PacketParser.Text.StringComparisons(p.PrdGroupName, item, StringComparison.OrdinalIgnoreCase) ||
                                PacketParser.Text.StringComparisons(p.PrdDepotName, item, StringComparison.OrdinalIgnoreCase) ||
                                p.PrdBarcodeList?.Select(q => q.BarCode)?.Contains(item) == true);


                        }
                    }
                }

                // Cancellation and an empty match both return null, not an empty list.
                if (detlisttmp?.Any() != true)
                    return null;

                // With no flag set, every matching row is returned. Otherwise each flag appends
                // its own set, so a row meeting two flags appears twice.
                if (!(motabeghat || anbargardaniNashode || ezafat || kosoorat))
                {
                    filteredList.AddRange(detlisttmp);
                    return filteredList;
                }

                if (token.IsCancellationRequested)
                    return null;
                //متطابقات
                if (motabeghat)
                    filteredList.AddRange(detlisttmp.Where(q => q.Status == true ? (q.QtRealAmount == q.Amount) : false));

                if (token.IsCancellationRequested)
                    return null;

                //انبارگردانی نشده
                if (anbargardaniNashode)
                    filteredList.AddRange(detlisttmp.Where(p => p.QtEzafe == ConstValue.ZeroValue && p.QtKasr == ConstValue.ZeroValue));

                if (token.IsCancellationRequested)
                    return null;
                //ezafat and kosorat
                if (ezafat && kosoorat)
                {
                    filteredList.AddRange(detlisttmp.Where(p => p.QtEzafe > ConstValue.ZeroValue || p.QtKasr > ConstValue.ZeroValue));
                    return filteredList;
                }

                if (token.IsCancellationRequested)
                    return null;
                //ezafat
                if (ezafat)
                    filteredList.AddRange(detlisttmp.Where(p => p.QtEzafe > ConstValue.ZeroValue));

                if (token.IsCancellationRequested)
                    return null;

                //kosoorat
                if (kosoorat)
                    filteredList.AddRange(detlisttmp.Where(p => p.QtKasr > ConstValue.ZeroValue));


                return filteredList;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        public async Task AddFromAnotherTabAsync(PrdAnbarGardaniBusiness anbargardani, bool invert, bool changeDate,
            EnSystem system, CancellationToken token = default)
        {
            try
            {
                // With changeDate, this sheet takes the other sheet's DateM before merging.
                if (changeDate)
                    this.DateM = anbargardani.DateM;
                foreach (var item in anbargardani.ListAnbarGardaniDet)
                {
                    // Rows are matched by product and depot. invert swaps the kasr and ezafe
                    // sides, and both are rounded to whole units. Example: source QtKasr 2.6 with
                    // invert gives ezafe 3 and kasr 0.
                    var det = this.ListAnbarGardaniDet.FirstOrDefault(p => p.PrdGuid == item.PrdGuid && p.DptGuid == item.DptGuid);
                    var kasr = invert ? item.QtEzafe : item.QtKasr;

                    var ezafe = invert ? item.QtKasr : item.QtEzafe;
                    if (det == null)
                    {
                        var prd = await ProductCompactBusiness.GetAsync(this.ContextGuid, item.PrdGuid, system, null, token: token);
                        var depot = await DepotBusiness.GetAsync(this.ContextGuid, item.DptGuid, token);
                        // A new row copies Amount, QtRealAmount and UnitPrice, and reads its
                        // display names from the product and depot, using empty strings when
                        // either is missing.
                        det = new PrdAnbarGardaniDetBusiness(ContextGuid)
                        {
                            AnbarGardaniMaster = this,
                            Amount = item.Amount,
                            DptGuid = item.DptGuid,
                            Guid = System.Guid.NewGuid(),
                            MasterGuid = this.Guid,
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
                        AddToDetList(det);
                    }
                    else
                    {
                        // An existing row has its quantities overwritten, not added to; Amount and
                        // UnitPrice are left unchanged.
                        det.QtKasr = Math.Round(kasr, 0);
                        det.QtEzafe = Math.Round(ezafe, 0);
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
        }
        public static async Task<PrdAnbarGardaniBusiness> GenerateNewAsync(string contextGuid, Guid? guid = null, string desc = "",
            DateTime? date = null, CancellationToken token = default, string tranName = "")
        {
            try
            {

                // Builds an unsaved sheet. Without a guid, Guid stays empty, so the Tafsil getters
                // keep taking defaults from settings.
                var item = new PrdAnbarGardaniBusiness(contextGuid);
                if (guid != null)
                    item.Guid = guid.Value;
                item.UserGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
                if (date != null)
                    item.DateM = date.Value;
                else
                    item.DateM = DateTime.Now;
                item.Status = true;
                if (!string.IsNullOrEmpty(desc))
                {
                    item.Description = desc;
                }
                // Numbering here uses a null status, while SaveAsync numbers by StatusId; the
                // number is only a proposal until saved.
                item.Number = await NextNumberAsync(contextGuid, null, token, tranName);
    
                item.SanadNo = 0;
                await SanadStatusReportBusiness.ApplySanadStatusIdAsync(contextGuid, item, EnSystem.None, token: token, tranName: tranName);
                return item;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }


        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item,
            System.Threading.CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            // Same owned-transaction pattern as RemoveAsync: the repository stores the server's
            // save response, and TransactionDestiny ends the transaction in finally.
            bool autoTran = String.IsNullOrEmpty(tranName);

            if (autoTran)
                tranName = System.Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IPrdAnbarGardani
                    .SetSaveResultAsync(item, token, tryCount, tranName));

            }
            catch (System.OperationCanceledException exception)
            {
                ret.AddReturnedValue(exception);
            }
            catch (System.Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }

            return ret;
        }


        public async static Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, System.Threading.CancellationToken token = default, string tranName = "", short maxparalelTask = 20)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            // line records how far the method got, and the generic catch includes it in the log
            // message.
            var line = 0;

            try
            {
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                var cachedata = ClsCache.GetCache(contextGuid);
                // Without a cache or buffer token, an error is returned before any work. The CPP
                // source returns an empty result, because Send2ServerAsync throws for CPP.
                if (cachedata == null || cachedata.BufferCancellationToken == null)
                {
                    return ret.AddError(EnSystem.Service, "ارتباط با سرور برقرار نیست!");
                }

                if (cachedata.Source == ENSource.CPP)
                    return ret;
                line = 5;
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                if (cachedata.CacheRepository.IPrdAnbarGardani == null)
                    throw new NullReferenceException($"{nameof(ClsCache)}.{nameof(ClsCache.GetCache)}(contextGuid) .CacheRepository.IPrdAnbarGardani is null");

                var items = await cachedata.CacheRepository.IPrdAnbarGardani.GetAllNotSentAsync(token, tranName) ??
                            new List<PrdAnbarGardaniBusiness>();

                line = 6;
                // Temporary sheets are never resent.
                items = items.Where(w => !w.IsTemp).ToList();
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if (items == null || !items.Any())
                    return ret;
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                List<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>();
                int i = 0;
                if (items?.Any() == true)
                    foreach (var item in items)
                    {
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        i++;
                        // Each sheet is reloaded so that its current ServerStatus decides.
                        // Delivered or JustId sheets are skipped with an information note, and
                        // sheets no longer stored are skipped silently.
                        var existObj = await PrdAnbarGardaniBusiness.GetAsync(contextGuid, item.Guid, token, tranName);
                        if (existObj == null)
                            continue;

                        if (existObj.ServerStatus == ServerStatusForClient.Delivered ||
                            existObj.ServerStatus == ServerStatusForClient.JustId)
                        {

                            ret.AddInformation("current status on database is delivered!\r\n" + $"EntityType: IPrdAnbarGardani \r\n" + $"EntityGuid:{item?.Guid ?? Guid.Empty}");
                            continue;
                        }

                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        // Sends run on the thread pool. Once maxparalelTask are pending, one
                        // completed send is awaited, recorded and removed before the loop goes on.
                        // Example: limit 20 and 50 sheets gives at most 20 in flight.
                        tasks.Add(Task.Run(() => existObj.Send2ServerAsync(token, EnSystem.Service, null), token));
                        if (tasks.Count >= maxparalelTask)
                        {
                            Task<ReturnedSaveFuncInfo> done = await Task.WhenAny(tasks);
                            ret.AddReturnedValue(await done);
                            tasks.Remove(done);
                        }
                    }

                // The remaining sends are awaited together and all their results are merged.
                ret.AddReturnedValue(await Task.WhenAll(tasks));
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                tasks = null;
            }
            catch (System.OperationCanceledException exception)
            {
                ret.AddReturnedValue(exception);
            }
            catch (System.Exception exception)
            {
                Log.Error(exception, $"Line:{line}");
                ret.AddReturnedValue(exception);
            }

            return ret;
        }

        /// <summary>
        /// Instance wrapper; it uses the given contextGuid, not this sheet's ContextGuid.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, System.Threading.CancellationToken token, string tranName, short maxparalelTask = 20)
        {
            return ResendNotSentsAsync(contextGuid, token, tranName, maxparalelTask);
        }

        public async System.Threading.Tasks.Task<ReturnedSaveFuncInfo> Send2ServerAsync(
            System.Threading.CancellationToken token, EnSystem system,
            TaskCompletionSource<ReturnedSaveFuncInfo> transactionDistinityResult
            , Priority priority = Priority.High)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            try
            {
                // For CPP this throws, and the generic catch logs it and returns it as an error.
                if (ClsCache.GetCache(ContextGuid).Source == ENSource.CPP)
                    throw new NotImplementedException("این کد برای حسابداری نباید اجرا شود");
                // When a completion source is supplied, sending waits for its result and stops if
                // that result carries an error.
                if (transactionDistinityResult != null)
                    ret.AddReturnedValue(await transactionDistinityResult.Task);
                if (ret.HasError)
                    return ret;
                // Cancels any earlier send of this object, which may still be waiting on the
                // semaphore or for a reply, and gives this call a new source. Both tokens feed the
                // guard, so either one cancels dis.Token.
                _sendToken?.Cancel();
                _sendToken = new System.Threading.CancellationTokenSource();
                var cancellationTokenSourceToken = _sendToken.Token;
                using var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true,
                    $"{nameof(PrdAnbarGardaniBusiness)}/{nameof(Send2ServerAsync)}",
                    timeOut: 60000, tokens: new CancellationToken[] { token, cancellationTokenSourceToken });
                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                var ws = new List<WebPrdAnbarGardani>();
                // Exactly one mapped WebPrdAnbarGardani is turned into save requests.
                ws.Add(await PrdAnbarGardaniMapper.Instance.MapAsync(this.ContextGuid, this,
                    new WebPrdAnbarGardani(), token: token));
                var requests = PacketParser.Entities.WebPrdAnbarGardani.GenerateSaveRequest(ws);
                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                // The waiter is constructed before SendData is called. It waits up to 300000 ms on
                // dis.Token for the reply to this Guid.
                using var waitter =
                    new PrdAnbarGardaniWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), this.Guid,
                        dis.Token, 300000);

                ClsCache.GetCache(ContextGuid).SendData(requests, priority);
                var response = await waitter.WaitForSaveResponse(nameof(PrdAnbarGardaniWaiter));
       
                ret.AddReturnedValue(response);
                // Only an error-free reply with a value is stored, through SetSaveResultAsync in a
                // transaction of its own.
                if (!ret.HasError && response?.value != null)
                    ret.AddReturnedValue(await SetSaveResultAsync(response?.value, token));

                
            }
            catch (System.OperationCanceledException exception)
            {
                ret.AddReturnedValue(exception);
            }
            catch (System.Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);

            }
            return ret;
        }

        /// <summary>
        /// Same owned-transaction pattern as SetSaveResultAsync, storing a delivery record for this
        /// sheet.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            bool autoTran = String.IsNullOrEmpty(tranName);

            if (autoTran)
                tranName = System.Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IPrdAnbarGardani.SetDeliveryAsync(del, token, tryCount, tranName));

            }
            catch (System.OperationCanceledException exception)
            {
                ret.AddReturnedValue(exception);
            }
            catch (System.Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }

            return ret;
        }

        public async static Task<ReturnedSaveFuncInfo> UpdateUnitPriceAsync(string contextGuid, PrdAnbarGardaniBusiness item, decimal def = 0, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (item == null)
                {
                    ret.AddError("PrdAnbarGardaniBusiness is Null for UpdateUnitPrice");
                    return ret;
                }

                if (item.ListAnbarGardaniDet?.Any() != true)
                    return ret;
                // Only rows whose UnitPrice equals ZeroValue are filled. They take RemUnitPrice
                // from the most recent kardex record for the product and depot, and fall back to
                // def when that is still zero or less and def is positive. Example: kardex 0 and
                // def 500 give 500. Changes stay in memory.
                foreach (var prd in item.ListAnbarGardaniDet)
                {
                    if (prd == null || prd.UnitPrice != ConstValue.ZeroValue)
                        continue;
                    var kardex = await KardexBusiness.GetLastRecordsByDateAsync(contextGuid, null, prd.PrdGuid, prd.DptGuid, token, "", 1);
                    prd.UnitPrice = kardex?.FirstOrDefault()?.RemUnitPrice ?? 0;
                    if (prd.UnitPrice <= PacketParser.ConstValue.ZeroValue && def > PacketParser.ConstValue.ZeroValue)
                        prd.UnitPrice = def;
                }

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        public Task<List<ViewSanadDetailCoverBusiness>> GetSanadCoverListAsync(EnSystem system, string tranName)
        {
            try
            {
                List<ViewSanadDetailCoverBusiness> list = new List<ViewSanadDetailCoverBusiness>();
                // CachingWeb gets no cover rows.
                if (system == EnSystem.CachingWeb)
                    return Task.FromResult(list);
                // Unrounded products are summed, and the total is rounded once below. This can
                // differ from the per-row rounding in EzafeSum and KasrSum.
                decimal ezafeSum = this.ListAnbarGardaniDet?.Sum(q => q.QtEzafe * q.UnitPrice) ?? PacketParser.ConstValue.ZeroValue;
                decimal kasrSum = this.ListAnbarGardaniDet?.Sum(q => q.QtKasr * q.UnitPrice) ?? PacketParser.ConstValue.ZeroValue;
                // Each side with a positive sum gets two entries, one debit and one credit of the
                // same rounded total, both carrying that side's debit and credit accounts and its
                // total quantity. Example: ezafe rows 1.5 x 100 and 2 x 50 give 250 debit, 250
                // credit and Qt 3.5.
                if (ezafeSum > 0)
                {
                    list.Add(new ViewSanadDetailCoverBusiness(this.ContextGuid)
                    {
                        DebitMoeinGuid = this.EzafeDebitMoeinGuid,
                        DebitTafsilGuid = this.EzafeDebitTafsilGuid,
                        Date = this.DateM,
                        AsGuid = this.Guid,
                        AsType = DocumentDet.Anbargardani,
                        AsTypeDocument = Document.Anbargardani,
                        Debit = Math.Round(ezafeSum),
                        Credit = PacketParser.ConstValue.ZeroValue,
                        CashierGuid = UserGuid,
                        SanadNo = SanadNo,
                        SanadSt = SanadSt,
                        Id2 = Number,
                        CreditMoeinGuid = EzafeCreditMoeinGuid,
                        CreditTafsilGuid = EzafeCreditTafsilGuid,
                        SanadDesc = Description,
                        RDesc = "",
                        DateMoaser = DateM,
                        DetailGuid = Guid,
                        Guid = System.Guid.NewGuid(),
                        DecimalGuid = null,
                        DecimalPrice = PacketParser.ConstValue.ZeroValue,
                        DecimalQt = PacketParser.ConstValue.ZeroValue,
                        DepotGuid = null,
                        Modified = DateTime.Now,
                        Price = PacketParser.ConstValue.ZeroValue,
                        ProductGuid = null,
                        Qt = ListAnbarGardaniDet?.Sum(q => q.QtEzafe) ?? 0,
                        Qt2 = PacketParser.ConstValue.ZeroValue,
                        RBazaryab = PacketParser.ConstValue.ZeroValue,
                        RDiscount = PacketParser.ConstValue.ZeroValue,
                        Serial = "",
                        Status =true,
                        VahedGuid =null

                    });
                    list.Add(new ViewSanadDetailCoverBusiness(this.ContextGuid)
                    {
                        DebitMoeinGuid = this.EzafeDebitMoeinGuid,
                        DebitTafsilGuid = this.EzafeDebitTafsilGuid,
                        Date = this.DateM,
                        AsGuid = this.Guid,
                        AsType = DocumentDet.Anbargardani,
                        AsTypeDocument = Document.Anbargardani,
                        Debit = PacketParser.ConstValue.ZeroValue,
                        Credit = Math.Round(ezafeSum),
                        CashierGuid = UserGuid,
                        SanadNo = SanadNo,
                        SanadSt = SanadSt,
                        Id2 = Number,
                        CreditMoeinGuid = EzafeCreditMoeinGuid,
                        CreditTafsilGuid = EzafeCreditTafsilGuid,
                        SanadDesc = Description,
                        RDesc = "",
                        DateMoaser = DateM,
                        DetailGuid = Guid,
                        Guid = System.Guid.NewGuid(),
                        DecimalGuid = null,
                        DecimalPrice = PacketParser.ConstValue.ZeroValue,
                        DecimalQt = PacketParser.ConstValue.ZeroValue,
                        DepotGuid = null,
                        Modified = DateTime.Now,
                        Price = PacketParser.ConstValue.ZeroValue,
                        ProductGuid = null,
                        Qt = ListAnbarGardaniDet?.Sum(q => q.QtEzafe) ?? 0,
                        Qt2 = PacketParser.ConstValue.ZeroValue,
                        RBazaryab = PacketParser.ConstValue.ZeroValue,
                        RDiscount = PacketParser.ConstValue.ZeroValue,
                        Serial = "",
                        Status = true,
                        VahedGuid = null
                    });
                }

                if (kasrSum > 0)
                {

                    list.Add(new ViewSanadDetailCoverBusiness(this.ContextGuid)
                    {
                        DebitMoeinGuid = KasrDebitMoeinGuid,
                        DebitTafsilGuid = KasrDebitTafsilGuid,
                        Date = this.DateM,
                        AsGuid = this.Guid,
                        AsType = DocumentDet.Anbargardani,
                        AsTypeDocument = Document.Anbargardani,
                        Debit = Math.Round(kasrSum),
                        Credit = PacketParser.ConstValue.ZeroValue,
                        CashierGuid = UserGuid,
                        SanadNo = SanadNo,
                        SanadSt = SanadSt,
                        Id2 = Number,
                        CreditMoeinGuid = KasrCreditMoeinGuid,
                        CreditTafsilGuid = KasrCreditTafsilGuid,
                        SanadDesc = Description,
                        RDesc = "",
                        DateMoaser = DateM,
                        DetailGuid = Guid,
                        Guid = System.Guid.NewGuid(),
                        DecimalGuid = null,
                        DecimalPrice = PacketParser.ConstValue.ZeroValue,
                        DecimalQt = PacketParser.ConstValue.ZeroValue,
                        DepotGuid = null,
                        Modified = DateTime.Now,
                        Price = PacketParser.ConstValue.ZeroValue,
                        ProductGuid = null,
                        Qt = ListAnbarGardaniDet?.Sum(q => q.QtKasr) ?? 0,
                        Qt2 = PacketParser.ConstValue.ZeroValue,
                        RBazaryab = PacketParser.ConstValue.ZeroValue,
                        RDiscount = PacketParser.ConstValue.ZeroValue,
                        Serial = "",
                        Status = true,
                        VahedGuid = null
                    });
                    list.Add(new ViewSanadDetailCoverBusiness(this.ContextGuid)
                    {
                        DebitMoeinGuid = KasrDebitMoeinGuid,
                        DebitTafsilGuid = KasrDebitTafsilGuid,
                        Date = this.DateM,
                        AsGuid = this.Guid,
                        AsType = DocumentDet.Anbargardani,
                        AsTypeDocument = Document.Anbargardani,
                        Debit = PacketParser.ConstValue.ZeroValue,
                        Credit = Math.Round(kasrSum),
                        CashierGuid = UserGuid,
                        SanadNo = SanadNo,
                        SanadSt = SanadSt,
                        Id2 = Number,
                        CreditMoeinGuid = KasrCreditMoeinGuid,
                        CreditTafsilGuid = KasrCreditTafsilGuid,
                        SanadDesc = Description,
                        RDesc = "",
                        DateMoaser = DateM,
                        DetailGuid = Guid,
                        Guid = System.Guid.NewGuid(),
                        DecimalGuid = null,
                        DecimalPrice = PacketParser.ConstValue.ZeroValue,
                        DecimalQt = PacketParser.ConstValue.ZeroValue,
                        DepotGuid = null,
                        Modified = DateTime.Now,
                        Price = PacketParser.ConstValue.ZeroValue,
                        ProductGuid = null,
                        Qt = ListAnbarGardaniDet?.Sum(q => q.QtKasr) ?? 0,
                        Qt2 = PacketParser.ConstValue.ZeroValue,
                        RBazaryab = PacketParser.ConstValue.ZeroValue,
                        RDiscount = PacketParser.ConstValue.ZeroValue,
                        Serial = "",
                        Status = true,
                        VahedGuid = null
                    });
                }

                // The work is synchronous and wrapped in Task.FromResult, so an exception is
                // thrown from the call itself, not through the returned task.
                return Task.FromResult(list);

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        public static async Task<ReturnedSaveFuncInfo> UpdateTypeAsync(string contextGuid, Guid guid, SanadType type, CancellationToken token = default,
            short tryCount = 10, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool autoTran = String.IsNullOrEmpty(tranName);

            if (autoTran)
                tranName = System.Guid.NewGuid().ToString();
            bool transactionHasBeenCreated = false;
            try
            {
                // Takes the shared static semaphore with a 60000 ms timeout before changing the
                // stored Type.
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true,
                    $"PrdAnbarGardanBusiness/{nameof(UpdateTypeAsync)}", timeOut: 60000, tokens: new CancellationToken[] { token });
                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                // If beginning the transaction fails, this returns before
                // transactionHasBeenCreated is set, so the finally block leaves TransactionDestiny
                // uncalled.
                if (ret.HasError)
                    return ret;
                transactionHasBeenCreated = true;
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarGardani.UpdateTypeAsync(guid, type, token, tryCount, tranName));

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
            }

            return ret;
        }

        /// <summary>
        /// Direct repository read of one report row by Guid; the access filtering used by
        /// GetAllAsync does not apply here.
        /// </summary>
        public static Task<PrdAnbarGardaniReportBusiness> GetReportAsync(string contextGuid, Guid guid,
            CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarGardani.GetReportAsync(guid, token, tranName);
        }
        public static async Task<List<PrdAnbarGardaniReportBusiness>> GetAllMoghayeratInTypeAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            try
            {
                var list = new List<PrdAnbarGardaniReportBusiness>();
                // Both lists pass through the access filter in GetAllAsync. A type is included
                // only when more than one sheet of it is visible. Example: one Eftetahiye and
                // three Ekhtetamiye sheets return just the three.
                var lstEftetah = await GetAllAsync(contextGuid, new AnbarGardaniFilter() { Type = SanadType.Eftetahiye }, token);
                if (token.IsCancellationRequested)
                    return list;
                var lstEkhtetam = await GetAllAsync(contextGuid, new AnbarGardaniFilter() { Type = SanadType.Ekhtetamiye }, token);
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
                Log.Error(e, "");
                // Errors are logged and null is returned, not rethrown; cancellation returns
                // whatever list was built so far.
                return null;
            }
        }

        public static async Task<PrdAnbarGardaniBusiness> GenerateEkhtetamAsync(string contextGuid, DateTime dateM)
        {
            try
            {

                // Builds an unsaved closing sheet whose Guid comes from the financial-year
                // settings, with fixed Moein accounts and null Tafsils. The null Tafsils hold only
                // when that Guid is non-empty.
                var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid);
                var anbarGardani = await PrdAnbarGardaniBusiness.GenerateNewAsync(contextGuid,
                    setting.MaliYearSettings.AnbarGardaniEkhtetamiyeGuid, "انبارگردانی پایان دوره");
                anbarGardani.KasrDebitMoeinGuid = MoeinCoding.CLSMoeinProductEnd;
                anbarGardani.KasrDebitTafsilGuid = null;
                anbarGardani.KasrCreditMoeinGuid = MoeinCoding.CLSMoein50;
                anbarGardani.KasrCreditTafsilGuid = null;
                anbarGardani.EzafeCreditMoeinGuid = MoeinCoding.CLSMoeinProductEnd;
                anbarGardani.EzafeCreditTafsilGuid = null;
                anbarGardani.EzafeDebitMoeinGuid = MoeinCoding.CLSMoeinProductEnd;
                anbarGardani.EzafeDebitTafsilGuid = null;
                anbarGardani.Type = SanadType.Ekhtetamiye;
                anbarGardani.DateM = dateM;
                var lst = await ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarGardani
                    .GetAllEkhtetamRecordsAsync();
                if (lst == null || lst.Any() == false)
                    return anbarGardani;

                // One row per closing record, with QtRealAmount 0 and neither QtKasr nor QtEzafe
                // set here. AddToDetList sets master links and skips duplicate Guids.
                foreach (var item in lst)
                {
                    var det = PrdAnbarGardaniDetBusiness.GetFactory(contextGuid, anbarGardani);
                    det.Amount = item.Amount;
                    det.DptGuid = item.DepotGuid;
                    det.Guid = System.Guid.NewGuid();
                    det.MasterGuid = anbarGardani.Guid;
                    det.Modified = DateTime.Now;
                    det.ContextGuid = contextGuid;
                    det.PrdCode = item.ProductCode;
                    det.PrdDepotName = item.DepotName;
                    det.PrdGuid = item.ProductGuid;
                    det.PrdName = item.ProductName;
                    det.PrdVahedName = item.UnitName;
                    det.QtRealAmount = 0;
                    det.Status = true;
                    det.UnitPrice = item.UnitPrice;
                    anbarGardani.AddToDetList(det);
                }

                return anbarGardani;

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }

        }

        /// <param name="dateM">تاریخ سند افتتاح در زمان افتتح شدن سال مالی وجود ندارد.چون مائیم که آنرا ایجاد میکنیم پس باید بصورت دستی وارد شود</param>
        public static async Task<ReturnedSaveFuncInfo> SaveEftetahAsync(string oldContextGuid, string newContextGuid, DateTime? dateM = null,
            CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {


                // Looks for the closing sheet first by the Guid in the old year's settings, then
                // by the single Ekhtetamiye sheet. SingleOrDefault throws when there are several,
                // and the catch returns that as an error. With no closing sheet, nothing is saved.
                var setting = await LocalSettingBusiness.GetSettingAsync(oldContextGuid);
                var sanadEftetahiye = await SanadBusiness.GetAsync(newContextGuid, 1);
                var anbarGardani = await GetAsync(oldContextGuid, setting.MaliYearSettings.AnbarGardaniEkhtetamiyeGuid,
                    token);
                if (anbarGardani == null)
                {
                    var lst = (await GetAllAsync(oldContextGuid, new AnbarGardaniFilter()
                    {
                        Type = SanadType.Ekhtetamiye
                    }, token))?.SingleOrDefault();
                    if (lst != null)
                        anbarGardani = await GetAsync(oldContextGuid, lst.Guid, token);
                }

                if (anbarGardani == null)
                    return res;
                var c = await PrdAnbarGardaniMapper.Instance.MapAsync(newContextGuid, anbarGardani, new PrdAnbarGardaniBusiness(newContextGuid));
                // Number and SanadNo are reset so SaveAsync allocates a new Number in the new
                // context. The accounts, the Eftetahiye type and Daem status are fixed for the
                // opening sheet.
                c.Number = 0;
                c.SanadNo = 0;
                c.KasrDebitMoeinGuid = MoeinCoding.CLSMoein5;
                c.KasrDebitTafsilGuid = null;
                c.KasrCreditMoeinGuid = MoeinCoding.CLSMoein5;
                c.KasrCreditTafsilGuid = null;
                c.EzafeCreditMoeinGuid = MoeinCoding.CLSMoein15;
                c.EzafeCreditTafsilGuid = null;
                c.EzafeDebitMoeinGuid = MoeinCoding.CLSMoein5;
                c.EzafeDebitTafsilGuid = null;
                c.Description = "انبارگردانی ابتدای دوره";
                c.Type = SanadType.Eftetahiye;
                c.SanadSt = SanadSt.Daem;
                // The date comes from sanad number 1 of the new context, else from dateM, and
                // otherwise stays as mapped.
                if (sanadEftetahiye != null)
                    c.DateM = sanadEftetahiye.DateM;
                else if (dateM != null)
                    c.DateM = dateM.Value;
                foreach (var item in c.ListAnbarGardaniDet ?? Array.Empty<PrdAnbarGardaniDetBusiness>())
                {
                    // Each row's QtEzafe takes its QtKasr, and QtKasr itself is left unchanged.
                    // Example: closing QtKasr 7 gives opening QtEzafe 7.
                    item.QtEzafe = item.QtKasr;
                }

                res.AddReturnedValue(await c.SaveAsync(EnSystem.Accounting, isGenerateSanad: true));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

        public static async Task<ReturnedSaveFuncInfo> UpdateDateAsync(string contextGuid, Guid guid, DateTime date, CancellationToken token = default,
            bool awaitOnSemaphore = true, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool autoTran = String.IsNullOrEmpty(tranName);

            if (autoTran)
                tranName = System.Guid.NewGuid().ToString();
            bool transactionHasBeenCreated = false;
            try
            {
                // Same shared semaphore as SaveAsync, with a 300000 ms timeout.
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore,
                    $"{nameof(UpdateDateAsync)}/SaveAsync", timeOut: 300000,
                    tokens: new[] {token});
                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                // Set before the error check, so when beginning the transaction fails the finally
                // block still calls TransactionDestiny with HasError set.
                transactionHasBeenCreated = true;
                if(ret.HasError)
                    return ret;

                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarGardani.UpdateDateAsync(guid, date, token, tranName)); 
                
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
            }

            return ret;
        }
        #endregion

        #region Method
        /// <summary>
        /// Only Number changes; the token is not used.
        /// </summary>
        public void SetId2(int value, CancellationToken token)
        {
            Number = value;
        }
        #endregion

        /// <summary>
        /// Repository query combining the filter with the given master sheet.
        /// </summary>
        public static async Task<List<PrdAnbarGardaniDetBusiness>> GetAllProductWithDetListAsync(string contextGuid, PrdAnbarGardaniBusiness master, PacketParser.Filters.AnbarGardaniFilter filter, System.Threading.CancellationToken token = default, string tranName = "")
        {

            return await ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarGardani.GetAllAsync(
                    master,
                    filter, token, tranName);

        }
    }
}
