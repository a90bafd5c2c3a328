/*
 * Builds, balances and stores production sheets. The product and material lists are OrderBusiness
 * objects created on first request and then kept, while cost rows live in a plain list.
 * GenerateToliBusiness copies a formula's rows scaled by a ratio. A caller can then fix the main
 * product's quantity with SetTolidBalanceAsync and close any value gap with SetTolidAdjustAsync.
 * SaveAsync and RemoveAsync validate first and open their own transaction only when no transaction
 * name is given; when they open one, they commit or roll it back in finally based on whether
 * errors were collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Tolid.Base;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace EntityCache.Business.Accounting.Tolid
{
    /// <summary>
    /// A production sheet: the products made (exports), the materials used (mavad) and the extra
    /// costs, saved through the shared cache repository. It is built by hand or from a production
    /// formula (GenerateToliBusiness), and a sales invoice keeps one for the products it makes.
    /// </summary>
    public class TolidBusiness : BaseTolidBusiness, IEntityCache, PacketParser.Entities.Interfaces.IHasSanadNo, IDeliverableEntity
    {
        #region Properties

        /// <summary>
        /// Both order lists stay null until their Get...Async is first called; after that the same
        /// object is returned, so rows added through it stay on this sheet.
        /// </summary>
        private OrderBusiness _listExport;
        private OrderBusiness _listMavad;
        /// <summary>
        /// May be null until a cost row is added or HazineList is read.
        /// </summary>
        private List<TolidHazineBusiness> _listHazine;
        /// <summary>
        /// Zero means no sheet number yet; GetId2Async fetches one the first time it is called.
        /// </summary>
        private int _id2;
        /// <summary>
        /// An instance field, so it serializes saves of this one object only; two sheet objects can
        /// save at the same time.
        /// </summary>
        private readonly SemaphoreSlim _databaseSemaphore = new(1, 1);

        public EntityChangeSt ChangeStatus { get; set; } = EntityChangeSt.New;
        public int SanadNo { get; set; }
        public SanadSt SanadSt { get; set; }
        public Guid CashierGuid { get; set; }
        public string Description { get; set; } = "";
        public Guid MavadMoeinGuid { get; set; }
        public Guid? MavadTafsilGuid { get; set; }
        public Guid MahsolMoeinGuid { get; set; }
        public Guid? MahsolTafsilGuid { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        // Stored flags of the production sheet: whether it makes a voucher and moves the stock
        // ledger, its status, and the system that saved it.
        public bool SanadAffective { get; set; }
        public bool KardexAffective { get; set; }
        public short StatusId { get; set; }
        public EnSystem System { get; set; }

        /// <summary>Products made; built once (document type Tolid_Mahsul) and then reused.</summary>
        public override async Task<OrderBusiness> GetExportListAsync(EnSystem system, string tranName = "", CancellationToken token = default)
            => _listExport ??= await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, system, Document.Tolid_Mahsul,
                ENSource.User, null, "", null, true, true, tranName, token);

        /// <summary>Materials used; built once (document type Tolid_Mavad) and then reused.</summary>
        public override async Task<OrderBusiness> GetMavadListAsync(EnSystem system, string tranName = "", CancellationToken token = default)
            => _listMavad ??= await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, system, Document.Tolid_Mavad,
                ENSource.User, null, "", null, true, true, tranName, token);

        /// <summary>
        /// Each read creates the list if needed and strips null entries, then returns the live list
        /// typed as read-only.
        /// </summary>
        public override IReadOnlyList<IBaseHazineBusiness> HazineList
        {
            get
            {
                _listHazine ??= new List<TolidHazineBusiness>();
                _listHazine.RemoveAll(p => p == null);
                return _listHazine;
            }
        }

        #endregion

        public TolidBusiness(string contextGuid) : base(contextGuid)
        {
            Guid = Guid.NewGuid();
        }

        #region Id2

        /// <summary>
        /// Setting zero makes the next GetId2Async call fetch a new number from the repository.
        /// </summary>
        public void SetId2(int value) => _id2 = value;

        /// <summary>شماره برگه تولید؛ برگه تازه شماره بعدی را از مخزن می گیرد</summary>
        public async Task<int> GetId2Async(CancellationToken token = default, string tranName = "")
        {
            // Only exactly zero triggers a fetch; any other value, negative included, is returned
            // as is.
            if (_id2 == 0)
                _id2 = await ClsCache.GetCache(ContextGuid).CacheRepository.Tolid.NextId2Async(token, tranName);
            return _id2;
        }

        #endregion

        #region Lists

        /// <summary>
        /// A null objects argument is passed on as null; clearDets is forwarded unchanged to
        /// AddDetList.
        /// </summary>
        public override async Task AddExportListAsync(EnSystem system, IEnumerable<OrderDetailBusiness> objects, bool clearDets = false,
            string tranName = "", CancellationToken token = default)
            => (await GetExportListAsync(system, tranName, token)).AddDetList(objects?.ToList(), clearDets, system, token);

        public override async Task AddMavadListAsync(EnSystem system, IEnumerable<OrderDetailBusiness> objects, bool clearDets = false,
            string tranName = "", CancellationToken token = default)
            => (await GetMavadListAsync(system, tranName, token)).AddDetList(objects?.ToList(), clearDets, system, token);

        /// <summary>
        /// Null arguments and null items are skipped. Items that already are TolidHazineBusiness
        /// are added as the same object; any other item is copied into a new row with the same
        /// Guid. Nothing checks for duplicate Guids.
        /// </summary>
        public override Task AddHazineListAsync(IEnumerable<IBaseHazineBusiness> lstObjects, EnSystem system, CancellationToken token = default)
        {
            _listHazine ??= new List<TolidHazineBusiness>();
            foreach (var item in lstObjects ?? Enumerable.Empty<IBaseHazineBusiness>())
            {
                if (item == null) continue;
                var row = item as TolidHazineBusiness ?? new TolidHazineBusiness(ContextGuid)
                {
                    Guid = item.Guid,
                    MoeinGuid = item.MoeinGuid,
                    TafsilGuid = item.TafsilGuid,
                    Price = item.Price,
                    Description = item.Description,
                    Type = item.Type,
                };
                // Always reassigned to this sheet, even when the row came from another master.
                row.MasterGuid = Guid;
                _listHazine.Add(row);
            }
            // The event is raised even when nothing was added.
            return RaiseEventAsync(token);
        }

        /// <summary>
        /// Only the matching row's Dispose is called; this method does not touch ListKala itself or
        /// raise an event, and no match does nothing.
        /// </summary>
        public override async Task RemoveFromListMavadAsync(EnSystem system, Guid guid, CancellationToken token = default)
            => (await GetMavadListAsync(system, "", token)).ListKala.FirstOrDefault(p => p.Guid == guid)?.Dispose();

        public override Task RemoveFromListHazineAsync(Guid guid, CancellationToken token = default)
        {
            // Removes every row with that Guid; a null list is skipped but the event below is
            // still raised.
            _listHazine?.RemoveAll(p => p.Guid == guid);
            return RaiseEventAsync(token);
        }

        /// <summary>
        /// ردیف های کالا و مواد و هزینه ای را که از فرمول formula آمده اند برمی دارد (پیش از ساختن دوباره آنها)
        /// </summary>
        public async Task ClearListDetByFormulaAsync(TolidFormulaBusiness formula, EnSystem system, CancellationToken token = default, string tranName = "")
        {
            // A null formula returns before any event is raised.
            if (formula == null) return;
            // Calling the getters here builds both lists if they were not yet created. Each list
            // is looped over a ToList copy, so the loop does not depend on what Dispose does to
            // ListKala.
            foreach (var list in new[] { await GetExportListAsync(system, tranName, token), await GetMavadListAsync(system, tranName, token) })
                foreach (var det in list.ListKala.Where(p => p.TolidFormulaGuid == formula.Guid).ToList())
                    det.Dispose();
            _listHazine?.RemoveAll(p => p.TolidFormulaGuid == formula.Guid);
            await RaiseEventAsync(token);
        }

        #endregion

        /// <summary>
        /// A new, empty production sheet of the context dated now; readers fill it from their row.
        /// The product and material lists are built when first asked for.
        /// </summary>
        public static Task<TolidBusiness> GenerateNewAsync(string contextGuid, EnSystem system, CancellationToken token = default)
        {
            // Cancellation is checked only here, before the object is built.
            token.ThrowIfCancellationRequested();
            return Task.FromResult(new TolidBusiness(contextGuid) { DateM = DateTime.Now });
        }

        #region Generate from formula

        /// <summary>
        /// برگه تولیدی برای تولید amount واحد از کالای فرمول می سازد: کالاها، مواد و هزینه های فرمول
        /// به نسبت amount به مقدار کالای اصلی فرمول ضرب می شوند
        /// </summary>
        public static async Task<TolidBusiness> GenerateToliBusiness(string contextGuid, EnSystem system, TolidFormulaBusiness formula,
            decimal amount, bool isLoadOriginalPrice, CancellationToken token, string tranName, Guid? guid = null,
            string description = "", DateTime? date = null)
        {
            // A null or empty guid gets a fresh one; a null description becomes "".
            var tolid = new TolidBusiness(contextGuid)
            {
                Guid = (guid ?? Guid.Empty) == Guid.Empty ? Guid.NewGuid() : guid.Value,
                Description = description ?? "",
                DateM = date ?? DateTime.Now,
            };
            // Without a formula the sheet comes back with no rows at all.
            if (formula == null)
                return tolid;

            var formulaExports = (await formula.GetExportListAsync(system, tranName, token))?.ListKala ?? new List<OrderDetailBusiness>();
            // The formula's first export row is its base quantity. For example, base 2 and amount
            // 5 give ratio 2.5; with no exports or a base of 0 the ratio is the amount itself.
            var baseQt = formulaExports.FirstOrDefault()?.Quantity ?? decimal.Zero;
            var ratio = baseQt > decimal.Zero ? amount / baseQt : amount;

            // Rows are tagged with the formula Guid and an index so ClearListDetByFormulaAsync can
            // find them later.
            await tolid.AddRowsAsync(await tolid.GetExportListAsync(system, tranName, token), formulaExports, ratio, formula.Guid,
                isLoadOriginalPrice, system, token, tranName);
            await tolid.AddRowsAsync(await tolid.GetMavadListAsync(system, tranName, token),
                (await formula.GetMavadListAsync(system, tranName, token))?.ListKala, ratio, formula.Guid, isLoadOriginalPrice, system, token, tranName);

            // A separate counter from the one in AddRowsAsync, so cost indexes also start at zero.
            short index = 0;
            foreach (var hazine in formula.HazineList)
            {
                // Math.Round on decimal rounds halves to even with no decimals: price 40 at ratio
                // 2.5 gives 100, and 5 at 2.5 gives 12.5, which becomes 12.
                await tolid.AddHazineAsync(new TolidHazineBusiness(contextGuid)
                {
                    MoeinGuid = hazine.MoeinGuid,
                    TafsilGuid = hazine.TafsilGuid,
                    Price = Math.Round(hazine.Price * ratio),
                    Description = hazine.Description,
                    Type = hazine.Type,
                    TolidFormulaGuid = formula.Guid,
                    TolidFormulaIndex = index++,
                }, system);
            }

            return tolid;
        }

        private async Task AddRowsAsync(OrderBusiness target, IEnumerable<OrderDetailBusiness> source, decimal ratio, Guid formulaGuid,
            bool isLoadOriginalPrice, EnSystem system, CancellationToken token, string tranName)
        {
            // The index restarts at zero for each list passed in.
            short index = 0;
            foreach (var item in source ?? Enumerable.Empty<OrderDetailBusiness>())
            {
                var det = await OrderDetailBusiness.OrderDetailFactoryAsync(ContextGuid, target, token, tranName);
                await det.SetProductGuidAsync(item.ProductGuid, system, isLoadOriginalPrice, token, tranName);
                await det.SetDepotGuidAsync(item.DepotGuid, token, tranName);
                // The scaled quantity keeps three decimals: 0.125 × 2.5 = 0.3125 becomes 0.312
                // under rounding to even.
                await det.SetQuantityAsync(system, Math.Round(item.Quantity * ratio, 3), token, tranName);
                // A zero or negative formula price is not copied, so the row keeps whatever price
                // it has after the product was set.
                if (item.Price > decimal.Zero)
                    await det.SetPriceAsync(system, item.Price, token, tranName);
                det.Description = item.Description;
                det.TolidFormulaGuid = formulaGuid;
                det.TolidFormulaIndex = index++;
                await target.AddDetAsync(det, system, true, token);
            }
        }

        /// <summary>
        /// مقدار کالای اصلی برگه را برابر amount می کند (مقدار تولید شده واقعی)
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetTolidBalanceAsync(decimal amount, EnSystem system, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // The first export row counts as the main product; only its quantity changes, and
                // no other row or cost is rescaled.
                var main = (await GetExportListAsync(system, tranName, token)).ListKala.FirstOrDefault();
                if (main == null)
                    return ret.AddError(system, "هیچ کالایی برای تولید انتخاب نشده است");
                await main.SetQuantityAsync(system, amount, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// اگر ارزش کالاهای تولید شده با جمع مواد و هزینه ها برابر نیست، یک ردیف هزینه موازنه به اندازه
        /// اختلاف می افزاید (مثلا کالا 1000، مواد 700 و هزینه 250 ردیف موازنه 50 می دهد)
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetTolidAdjustAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null list counts as zero.
                var mavad = (await GetMavadListAsync(system, tranName, token))?.SumKalaKhadamat ?? decimal.Zero;
                var export = (await GetExportListAsync(system, tranName, token))?.SumKalaKhadamat ?? decimal.Zero;
                var hazine = HazineList.Sum(q => q.Price);
                // Only exact equality skips the row. If the gap is negative, a negative row is
                // added: export 900, mavad 700 and costs 250 give a price of -50.
                if (export == hazine + mavad)
                    return ret;
                // This row carries no TolidFormulaGuid, so ClearListDetByFormulaAsync leaves it in
                // place.
                await AddHazineAsync(new TolidHazineBusiness(ContextGuid)
                {
                    TafsilGuid = ParentDefaults.TafsilCoding.CLSTafsil44,
                    MoeinGuid = ParentDefaults.MoeinCoding.CLSMoein43,
                    Price = Math.Round(export - hazine - mavad),
                    Type = HazineType.Balance,
                    Description = PacketParser.Utilities.GetTranslate("موازنه فرمول تولید"),
                }, system);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        #endregion

        #region Repository

        public static Task<TolidBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.Tolid.GetAsync(guid, token, tranName);

        public static Task<IEnumerable<TolidReportBusiness>> GetAllReportAsync(string contextGuid, DateTime? date1 = null, DateTime? date2 = null,
            CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.Tolid.GetAllReportAsync(date1, date2, token, tranName);

        /// <summary>
        /// برگه را پس از بررسی در تراکنش خود (یا تراکنش tranName) ذخیره می کند
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default, bool awaitOnSemaphore = true,
            short tryCount = 10, string tranName = "", SanadBusiness sanad = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var tranCreated = false;
            // The wait happens before the try, so cancellation while waiting throws to the caller
            // rather than being collected in ret, and no release is attempted.
            if (awaitOnSemaphore) await _databaseSemaphore.WaitAsync(token);
            try
            {
                // Validation runs with false here and with true in RemoveAsync; on error, nothing
                // is numbered or written.
                ret.AddReturnedValue(await CheckValidationAsync(system, false, token, tranName));
                if (ret.HasError) return ret;
                // SanadNo changes only when a voucher is passed; otherwise the stored value is
                // kept.
                if (sanad != null)
                    SanadNo = sanad.Id;
                // Ensures the sheet has a number before it is written; an existing nonzero number
                // is kept.
                await GetId2Async(token, tranName);
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    if (ret.HasError) return ret;
                    tranCreated = true;
                }
                // Every cost row is restamped with this sheet's Guid just before the write.
                foreach (var row in _listHazine ?? new List<TolidHazineBusiness>())
                    row.MasterGuid = Guid;
                Modified = DateTime.Now;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Tolid.SaveAsync(this, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Settled only when this call opened the transaction; a caller's transaction is
                // left to the caller. The semaphore is released after that.
                if (tranCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                if (awaitOnSemaphore) _databaseSemaphore.Release();
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> RemoveAsync(EnSystem system, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var tranCreated = false;
            try
            {
                ret.AddReturnedValue(await CheckValidationAsync(system, true, token, tranName));
                if (ret.HasError) return ret;
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    if (ret.HasError) return ret;
                    tranCreated = true;
                }
                // Deletion goes by Guid only; the in-memory lists of this object are left as they
                // are.
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Tolid.RemoveAsync(Guid, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (tranCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        #endregion
    }
}
