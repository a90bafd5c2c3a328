using EntityCache.Core.Repository;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Filters;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// One movement (گردش) of a detail account: the voucher row it comes from, the accounts at
    /// each level, debit, credit and the running balance (Rem), and the document and product it
    /// was raised for. The rows are read, never saved one by one: the ledger writes them.
    /// </summary>
    public class GardeshTafsilBusiness : Serializable<GardeshTafsilBusiness>, IGardeshTafsil, IHasGuid, IHasContext
    {
        public GardeshTafsilBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Properties
        public string ContextGuid { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        public int RowIndex { get; set; }
        public DateTime Date { get; set; }
        public string DateSh => PacketParser.Calendar.MiladiToCalture(Date);
        public Guid? DepotGuid { get; set; }
        public string Description { get; set; }
        public Guid? AsGuid { get; set; }
        public short AsType { get; set; }
        public Document EnAsType { get; set; }
        public DocumentDet AsTypeEnum { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public int SanadNO { get; set; }
        public int SanadSt { get; set; }
        public string Serial { get; set; }
        public decimal Price { get; set; }
        public decimal Discount { get; set; }
        public decimal DiscountPercent { get; set; }
        // Read from the voucher-detail view: whether the row moves a balance between accounts, and its
        // amount in the account's real (signed) direction.
        public bool IsEnteghalHesab { get; set; }
        public decimal? RealAccount { get; set; }
        public int Id2 { get; set; }
        public float QT { get; set; }
        public float QT2 { get; set; }
        public decimal Bazaryab { get; set; }
        public Guid? VGuid { get; set; }
        public Guid? PrdGuid { get; set; }
        public string SanadDesc { get; set; }
        public DateTime DateMoaser { get; set; }
        public decimal Rem { get; set; }
        public Guid? DecimalGuid { get; set; }
        public string RowDesc { get; set; }
        public Guid? TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid KolGuid { get; set; }
        public Guid UGuid { get; set; }
        public decimal DecimalPrice { get; set; }
        public double DecimalQt { get; set; }
        /// <summary>
        /// Remaining quantity of the currency (decimal unit) after this row.
        /// </summary>
        public double DecimalRemQt { get; set; }
        public Guid DetailGuid { get; set; }
        public decimal Sood { get; set; }
        public bool IsChecked { get; set; }

        /// <summary>
        /// The product of the row, loaded by SetPrdAsync / SetPrdGuidAsync; null until then.
        /// </summary>
        public ProductBusiness Prd { get; private set; }
        public string TafsilItemName { get; set; }
        public long TafsilItemCode { get; set; }
        public string vahedForDisplay { get; set; } = "";

        /// <summary>
        /// Only the size of the balance shows; Tashkhis tells its side.
        /// </summary>
        public string RemForDisplay => Math.Abs(Rem).ToString("N0");
        public string Tashkhis => Rem < 0 ? "بد" : Rem > 0 ? "بس" : "بی حساب";
        public string DescForDisplay
        {
            get
            {
                var desc = string.IsNullOrWhiteSpace(RowDesc) ? Description : RowDesc;
                if (Prd == null)
                    return desc;
                return $"{Prd.Name} {QT:N0} {vahedForDisplay} {desc}".Trim();
            }
        }
        #endregion

        #region Product
        public Guid? GetPrdGuid() => PrdGuid;

        /// <summary>
        /// Sets the product of the row and loads it in this row's context.
        /// </summary>
        public async Task SetPrdGuidAsync(Guid? value, EnSystem system = EnSystem.Client, CancellationToken token = default)
        {
            PrdGuid = value;
            await SetPrdAsync(system, token);
        }

        /// <summary>
        /// Loads the product of PrdGuid (none for an empty one) from the cache of the context; a
        /// failure is logged and leaves Prd null. The system is the caller's, the cache serves both.
        /// </summary>
        public async Task SetPrdAsync(EnSystem system, CancellationToken token = default)
        {
            try
            {
                if (PrdGuid == null || PrdGuid == Guid.Empty)
                {
                    Prd = null;
                    return;
                }
                Prd = await ClsCache.GetCache(ContextGuid).CacheRepository.IProduct.GetAsync(PrdGuid.Value, token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                Prd = null;
            }
        }
        #endregion

        /// <summary>
        /// A new row of the context for the document (asGuid, asType) and product a reader found,
        /// with the product loaded; the reader sets the other columns after. The row's detail
        /// account is not known yet here, so loadTafsil asks the reader, not the factory, for it.
        /// </summary>
        public static async Task<GardeshTafsilBusiness> FactoryAsync(string contextGuid, EnSystem system, Guid? prdGuid, Guid? asGuid, short asType,
            bool loadTafsil, string tranName = "", CancellationToken token = default)
        {
            var ret = new GardeshTafsilBusiness(contextGuid) { AsGuid = asGuid, AsType = asType };
            await ret.SetPrdGuidAsync(prdGuid, system, token);
            return ret;
        }

        public static Task<GardeshTafsilBusiness> FactoryAsync(string contextGuid, EnSystem system, ProductMicroBusiness product, Guid? asGuid, short asType,
            bool loadTafsil, string tranName = "", CancellationToken token = default)
            => FactoryAsync(contextGuid, system, product?.Guid, asGuid, asType, loadTafsil, tranName, token);

        #region Read
        private static IGardeshTafsilRepository Repository(string contextGuid)
            => ClsCache.GetCache(contextGuid).CacheRepository.GardeshTafsil;

        public static Task<ReturnedSaveFuncInfoWithValue<List<GardeshTafsilBusiness>>> GetAllAsync(string ContextGuid, GardeshTafsiliFilter filters, EnSystem enSystem, CancellationToken cancellationToken)
            => GetAllAsync(ContextGuid, filters, enSystem, "", cancellationToken);

        /// <summary>
        /// The movements of the filter in the given system, newest row first, each with its
        /// product loaded. A failure comes back as an error on the result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<GardeshTafsilBusiness>>> GetAllAsync(string contextGuid, GardeshTafsiliFilter filter, EnSystem enSystem, string tranName = "", CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<GardeshTafsilBusiness>>();
            try
            {
                var list = (await Repository(contextGuid).GetAllAsync(filter, enSystem, tranName, token))?.ToList() ?? new List<GardeshTafsilBusiness>();
                await Task.WhenAll(list.Select(p => p.SetPrdAsync(enSystem, token)));
                ret.value = list.OrderByDescending(p => p.RowIndex).ToList();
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
            return ret;
        }

        public static Task<IEnumerable<GardeshTafsilBusiness>> GetAllFromVSanadDetAsync(string contextGuid, List<Guid> listTafsilGuid, EnSystem system, int top, DateTime? date1, DateTime? date2, List<Guid> listMoeinGuid = null, Guid? kolGuid = null, bool? status = null, string tranName = "", CancellationToken token = default)
            => Repository(contextGuid).GetAllFromVSanadDetAsync(listTafsilGuid, system, top, date1, date2, listMoeinGuid, kolGuid, status, tranName, token);

        /// <summary>
        /// Net balance of the account over the dates; a null date leaves that side open.
        /// </summary>
        public static Task<decimal> GardeshBallanceAsync(string contextGuid, Guid? tafsilGuid, Guid? moeinGuid, DateTime? date1, DateTime? date2, string tranName = "", CancellationToken token = default)
            => Repository(contextGuid).GardeshBallanceAsync(tafsilGuid, moeinGuid, date1, date2, tranName, token);

        public static Task<GardeshTafsilBusiness> GetLastTransactionAsync(string contextGuid, Guid tafsilGuid, EnSystem system, string tranName = "", CancellationToken token = default)
            => Repository(contextGuid).GetLastTransactionAsync(tafsilGuid, system, tranName, token);
        #endregion
    }
}
