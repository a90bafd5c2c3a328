using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// One stock movement of a product in a depot, written for a document line (SanadGuid,
    /// SanadType, DetailGuid); the running remainder and cost fields (RemQT, RemUnitPrice, ...)
    /// are filled by the kardex calculation. Reads and fills go through the Ikardex repository of
    /// the given context.
    /// </summary>
    public class KardexBusiness : Serializable<KardexBusiness>, IHasContext
    {
        private Guid _prdGuid;

        public Guid Guid { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        public Guid DepotGuid { get; set; }
        public DateTime DateM { get; set; }
        public decimal Discount { get; set; }
        public decimal Fare { get; set; }
        public decimal VisitorPrice { get; set; }
        public decimal Tax { get; set; }
        public Guid SanadGuid { get; set; }
        public Document SanadType { get; set; }
        public Guid DetailGuid { get; set; }
        public decimal VorodQT { get; set; }
        public decimal KhorojQT { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal? RemQT { get; set; }
        public decimal? UnitSood { get; set; }
        public decimal? TotalSood { get; set; }
        public decimal? RowSood { get; set; }
        public bool? Invalidated { get; set; }
        public decimal? RemUnitPrice { get; set; }
        public decimal? RowSum { get; set; }
        public decimal? RemTotalPrice { get; set; }
        public Guid? UserGuid { get; set; }
        public string Description { get; set; }
        public string RDescription { get; set; }
        public string ID2 { get; set; }
        public decimal? TotalHazine { get; set; }
        public string Serial { get; set; }
        public decimal? Avarez { get; set; }
        public Guid? TafsilGuid { get; set; }
        public Guid? MoeinGuid { get; set; }
        public Guid PrdGuid { get => _prdGuid; set => _prdGuid = value; }
        public int Ordinal { get; set; }
        public decimal AmaniCount { get; set; }
        public Guid? V2Guid { get; private set; }
        public decimal V2Qt { get; set; }
        public decimal DiscountPercent { get; set; }
        public string DiscountPercentString { get; set; }
        public bool KardexAffective { get; set; }
        public bool IsChecked { get; set; }
        /// <summary>
        /// The second unit of the row, read by SetV2GuidAsync.
        /// </summary>
        public PrdVahedBusiness V2Vahed { get; private set; }
        /// <summary>
        /// The product of the row, read by SetProductGuid.
        /// </summary>
        public ProductCompactBusiness Product { get; private set; }
        public string ContextGuid { get; set; }

        public KardexBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// The row as the user sees it under the kardex access of its product group (null: no limit on
        /// the user's access).
        /// </summary>
        public KardexBusiness(string contextGuid, PacketParser.Access.clsKardexAccess access) : this(contextGuid)
        {
            KardexAccess = access;
        }

        /// <summary>The kardex access of the row's product group for the current user; null when none applies.</summary>
        public PacketParser.Access.clsKardexAccess KardexAccess { get; set; }

        public Guid GetProductGuid() => _prdGuid;

        /// <summary>
        /// Sets the product of the row and reads it (Product); a failed read is logged and leaves
        /// Product null. tryCount is kept for the callers that pass it.
        /// </summary>
        public async Task SetProductGuid(Guid prdGuid, short tryCount = 0, string tranName = "", CancellationToken token = default)
        {
            _prdGuid = prdGuid;
            try
            {
                Product = prdGuid == Guid.Empty ? null : await ProductCompactBusiness.GetAsync(ContextGuid, prdGuid, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                Product = null;
            }
        }

        /// <summary>
        /// Sets the product of the row and reads it for the asking system.
        /// </summary>
        public Task SetProductGuidAsync(Guid prdGuid, EnSystem system, CancellationToken token = default, string tranName = "")
        {
            return SetProductGuid(prdGuid, 0, tranName, token);
        }

        /// <summary>
        /// Sets the second unit of the row and reads it (V2Vahed); null clears both.
        /// </summary>
        public async Task SetV2GuidAsync(Guid? v2Guid, CancellationToken token = default, string tranName = "")
        {
            V2Guid = v2Guid;
            try
            {
                V2Vahed = (v2Guid ?? Guid.Empty) == Guid.Empty ? null : await PrdVahedBusiness.GetAsync(ContextGuid, v2Guid.Value, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                V2Vahed = null;
            }
        }

        /// <summary>
        /// The last kardex rows of a product in a depot up to the given date (all dates when null),
        /// newest first; maxItem limits their count. A failed read gives null.
        /// </summary>
        /// <summary>
        /// Each customer's sums of the kardex rows between the two dates (only those that affect the kardex where asked).
        /// </summary>
        public static Task<List<PacketParser.BusinessLayer.Models.KardexCustomerModel>> GetAllCustomerGardeshBetweenAsync(string contextGuid, CancellationToken token, DateTime date1, DateTime date2,
            bool? kardexAffective = null, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.Ikardex.GetAllCustomerGardeshBetweenAsync(token, date1, date2, kardexAffective, tranName);

        /// <summary>
        /// The kardex rows of documents of either fiscal-year kind whose unit price differs from the
        /// trusted unit price, oldest first.
        /// </summary>
        public static Task<IEnumerable<PacketParser.Records.Kardex.KardexConflictRecord>> GetAllConflictsAsync(string contextGuid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.Ikardex.GetAllConflictsAsync(MaliYearSanadType.Both, token, tranName);

        /// <summary>
        /// The party's sales lines of a product up to the date, with what remains of each after its
        /// returns: the lines a new return or supply line may refer to.
        /// </summary>
        public static Task<IEnumerable<PacketParser.BusinessLayer.Models.KardexLinkedOrder>> GetAllLinkSellAsync(string contextGuid, Guid tafsilGuid, Guid productGuid,
            DateTime dateM, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.Ikardex.GetAllLinkSellAsync(tafsilGuid, productGuid, dateM, token, tranName);

        public static async Task<IEnumerable<KardexBusiness>> GetLastRecordsByDateAsync(string contextGuid, DateTime? date, Guid? prdGuid = null,
            Guid? depotGuid = null, CancellationToken token = default, string tranName = "", int? maxItem = null)
        {
            var res = await GetAllAsync(contextGuid, new KardexFilter { PrdGuid = prdGuid, DepotGuid = depotGuid, Date2 = date }, token, tranName);
            var list = res.value?.OrderByDescending(q => q.DateM).ThenByDescending(q => q.Ordinal);
            return list == null ? null : maxItem == null ? list.ToList() : list.Take(maxItem.Value).ToList();
        }

        /// <summary>
        /// The newest kardex row of a product in documents of docType, of the given tafsil only when
        /// one is given; null when there is none or the read fails.
        /// </summary>
        public static async Task<KardexBusiness> GetLastAsync(string contextGuid, Guid? tafsilGuid = null, Guid prdGuid = default,
            Document docType = default, CancellationToken token = default, string tranName = "")
        {
            var res = await GetAllAsync(contextGuid, new KardexFilter { TafsilGuid = tafsilGuid, PrdGuid = prdGuid, FactorType = docType }, token, tranName);
            return res.value?.OrderByDescending(q => q.DateM).ThenByDescending(q => q.Ordinal).FirstOrDefault();
        }

        /// <summary>
        /// The date of the newest kardex row (null when there is none or the read fails);
        /// exceptAnbarGardani leaves out the rows of stock-taking sheets, whose date is compared with it.
        /// </summary>
        public static async Task<DateTime?> GetLastRecordDateAsync(string contextGuid, bool exceptAnbarGardani,
            CancellationToken token = default, string tranName = "")
        {
            var res = await GetAllAsync(contextGuid, new KardexFilter(), token, tranName);
            var rows = res.value?.Where(q => !exceptAnbarGardani ||
                                             (q.SanadType != Document.AnbarGardani && q.SanadType != Document.PrdAnbarGardani));
            return rows?.Any() == true ? rows.Max(q => q.DateM) : (DateTime?)null;
        }

        /// <summary>
        /// The kardex rows matching the filter; the result carries the error when the read fails.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<IEnumerable<KardexBusiness>>> GetAllAsync(string contextGuid, KardexFilter filter, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfoWithValue<IEnumerable<KardexBusiness>>();
            try
            {
                ret.value = await ClsCache.GetCache(contextGuid).CacheRepository.Ikardex.GetAllAsync(filter, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Rewrites the kardex rows of one document (sanadGuid of sanadType) from newDate on. An
        /// empty tranName makes this call open and finish its own transaction; tryCount is kept for
        /// the callers that pass it.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FillAsync(string contextGuid, EnSystem system, Guid? sanadGuid, Document? sanadType, DateTime? newDate, short tryCount = 10, string tranName = "", CancellationToken token = default)
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.Ikardex.FillAsync(sanadGuid, sanadType, newDate, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }
            return ret;
        }
    }
}
