using EntityCache.Filters;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// The light form of a product (names, code, group, unit and the eight sell prices) that lists
    /// and pickers read. Reads go through the IProductCompact repository of the given context.
    /// </summary>
    public partial class ProductCompactBusiness : Serializable<ProductCompactBusiness>, IProductCompact, IHasContext
    {
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public bool Special { get; set; }
        public long Code { get; set; }
        public string Description { get; set; } = "";
        public decimal DiscountPercent { get; set; }
        public string IdProduct { get; set; }
        public string Name { get; set; } = "";
        public string Pic { get; set; }
        public List<string> ImageListData { get; set; }
        public decimal BuyLast { get; set; }
        public decimal Sell1 { get; set; }
        public float Sell1Qt { get; set; }
        public decimal Sell2 { get; set; }
        public float Sell2Qt { get; set; }
        public decimal Sell3 { get; set; }
        public float Sell3Qt { get; set; }
        public decimal Sell4 { get; set; }
        public float Sell4Qt { get; set; }
        public decimal Sell5 { get; set; }
        public float Sell5Qt { get; set; }
        public decimal Sell6 { get; set; }
        public float Sell6Qt { get; set; }
        public decimal Sell7 { get; set; }
        public float Sell7Qt { get; set; }
        public decimal Sell8 { get; set; }
        public float Sell8Qt { get; set; }
        public Guid? V2Guid { get; set; }
        public decimal V2Qt { get; set; }
        public Guid GuidGroup { get; set; }
        public Guid GuidVahed { get; set; }
        public decimal OrderPoint { get; set; }
        /// <summary>
        /// The stock of the product as last counted into the cache.
        /// </summary>
        public decimal Amount { get; set; }
        public decimal Weight { get; set; }
        /// <summary>The stock (Amount) as the product lists show it, three decimals at most.</summary>
        public string AcountForDisplay => PacketParser.Utilities.ToString(Amount, 3);
        /// <summary>Ticked in a list that selects products.</summary>
        public bool IsChecked { get; set; }
        /// <summary>Price and quantity of this product in the order the product list was opened for.</summary>
        public string OrderPriceString { get; set; } = "";
        public string OrderQuantityString { get; set; } = "";
        /// <summary>
        /// The name of the product's unit (GuidVahed), read from the unit cache.
        /// </summary>
        public string VahedName
        {
            get => _vahedName ?? (GuidVahed == Guid.Empty ? "" : PrdVahedBusiness.Get(ContextGuid, GuidVahed)?.Name ?? "");
            set => _vahedName = value;
        }
        private string _vahedName;
        /// <summary>
        /// The name of the product's group (GuidGroup), read from the group cache.
        /// </summary>
        public string GroupName
        {
            get => _groupName ?? (GuidGroup == Guid.Empty ? "" : PrdGroupBusiness.Get(ContextGuid, GuidGroup)?.Name ?? "");
            set => _groupName = value;
        }
        private string _groupName;
        public string GroupShortName { get; set; }
        public EnProductKind Kind { get; set; }
        /// <summary>The product whose variation this is; null for a product of its own.</summary>
        public Guid? MasterGuid { get; set; }
        public Guid? TaxGuid { get; set; }
        public Guid? TolidFormulaGuid { get; set; }
        public DateTime? DiscountStartDate { get; set; }
        public DateTime? DiscountEndDate { get; set; }
        public decimal DiscountPrice { get; set; }
        public bool IsDependentOnCurrency { get; set; }
        /// <summary>The order the list was read for (ProductCompactFilter.Order), whose lines the prices and amounts follow.</summary>
        [Newtonsoft.Json.JsonIgnore]
        public OrderBusiness Order { get; set; }
        private object _codeForDisplay;
        /// <summary>
        /// The code shown for the product: the numeric Code until a barcode text is set in its place.
        /// </summary>
        public object CodeForDisplay { get => _codeForDisplay ?? Code; set => _codeForDisplay = value; }
        public bool IsTax { get; set; }
        public string Tags { get; set; }
        public EnProductType Type { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public string ContextGuid { get; set; }

        public ProductCompactBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>The compact row with the name of its unit as the product row keeps it (read lists need no unit lookup).</summary>
        public ProductCompactBusiness(string contextGuid, string vahedName) : this(contextGuid)
        {
            _vahedName = vahedName;
        }

        /// <summary>The products whose sku or slug is empty.</summary>
        public static Task<IEnumerable<ProductCompactBusiness>> GetAllEmptySkuOrSlugAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IProductCompact.GetAllEmptySkuOrSlugAsync(token, tranName);
        }

        /// <summary>The log of the products sent to the WordPress shop.</summary>
        public static Task<IEnumerable<PacketParser.BusinessLayer.Models.WordPressLog.clsProuctWordPressLogModel>> GetAllWordPressLogAsync(string contextGuid, EnSystem system, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IProductCompact.GetAllWordPressLogAsync(token, tranName);
        }

        public static Task<ProductCompactBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token, string tranName)
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IProductCompact.GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// The product with this Guid, read with the stock of depotGuid when one is given; system is
        /// the channel that asks. The compact row carries no computed prices, so
        /// ignorePriceCalculation (asked by callers that only need the name or stock) changes nothing.
        /// </summary>
        public static Task<ProductCompactBusiness> GetAsync(string contextGuid, Guid guid, EnSystem system = default, Guid? depotGuid = null, string tranName = "", CancellationToken token = default, bool ignorePriceCalculation = false)
        {
            return depotGuid == null
                ? ClsCache.GetCache(contextGuid).CacheRepository.IProductCompact.GetAsync(guid, token, tranName)
                : ClsCache.GetCache(contextGuid).CacheRepository.IProductCompact.GetAsync(depotGuid, guid, null, token, tranName);
        }

        /// <summary>
        /// The product with this code (barcode or serial); status true (the default) reads only active products.
        /// </summary>
        public static Task<ProductCompactBusiness> GetAsync(string contextGuid, string code, EnSystem system = default, bool status = true, string tranName = "", Guid? depotGuid = null, CancellationToken token = default)
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IProductCompact.GetAsync(depotGuid, code, status, token, tranName);
        }

        /// <summary>
        /// The products matching the filter (every active product when it is null).
        /// </summary>
        public static async Task<IEnumerable<ProductCompactBusiness>> GetAllAsync(string contextGuid, EnSystem system, ProductCompactFilter filter = null, CancellationToken token = default, string tranName = "")
        {
            var repository = ClsCache.GetCache(contextGuid).CacheRepository.IProductCompact;
            if (filter == null)
                return await repository.GetAllAsync(true, token, tranName);
            return await repository.GetAllAsync(null, null, default, token, filter, tranName);
        }

        /// <summary>
        /// The Guids of the list that are stored as products.
        /// </summary>
        public static Task<List<Guid>> CheckExistAsync(string contextGuid, List<Guid> guids, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IProductCompact.CheckExistAsync(guids, token, tranName);
        }

        /// <summary>
        /// The full product row of this compact one (null when it is no longer stored).
        /// </summary>
        public Task<ProductBusiness> GetFullProductAsync(CancellationToken token = default, string tranName = "")
        {
            return ProductBusiness.GetAsync(ContextGuid, Guid, token, tranName);
        }

        /// <summary>
        /// The sell price of the product at the price level priceLevelGuid: the price stored for that
        /// level, else the compact row's Sell field of the level's ordinal (1..8), else 0. The compact
        /// row carries no computed prices, so the stored (original) price is returned either way.
        /// </summary>
        public async Task<decimal> GetSellAsync(Guid priceLevelGuid, bool isLoadOriginalPrice = false, CancellationToken token = default, string tranName = "")
        {
            var prices = await Products.ProductPriceRelationBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting,
                new PacketParser.Filters.ProductPriceRelationFilter { ProductGuid = Guid }, token, tranName);
            var price = prices?.FirstOrDefault(p => p != null && p.Status && p.PriceLevelGuid == priceLevelGuid);
            if (price != null) return price.Price;
            var level = await Products.ProductPriceLevelBusiness.GetAsync(ContextGuid, priceLevelGuid, EnSystem.Accounting, token, tranName);
            return GetSell(level?.Ordinal ?? 0);
        }

        /// <summary>
        /// The compact row's sell price of the level priceType (the first level for none).
        /// </summary>
        public Task<decimal> GetSellAsync(EnPriceType priceType)
        {
            return Task.FromResult(GetSell(priceType == EnPriceType.none ? 1 : (int)priceType));
        }

        private decimal GetSell(int ordinal)
        {
            switch (ordinal)
            {
                case 1: return Sell1;
                case 2: return Sell2;
                case 3: return Sell3;
                case 4: return Sell4;
                case 5: return Sell5;
                case 6: return Sell6;
                case 7: return Sell7;
                case 8: return Sell8;
                default: return 0;
            }
        }

        /// <summary>
        /// The tax percent of the product's tax record: 0 when the product or its tax record is
        /// missing or the record has no detail row, the first row's percent otherwise.
        /// </summary>
        public async Task<decimal> GetTaxPercentAsync(CancellationToken token = default, string tranName = "")
        {
            var product = await GetFullProductAsync(token, tranName);
            if ((product?.TaxGuid ?? Guid.Empty) == Guid.Empty) return 0;
            var tax = await Accounting.Tax.TaxBusiness.GetAsync(ContextGuid, product.TaxGuid.Value, token, tranName);
            return tax?.DetailList?.FirstOrDefault()?.ProductTaxPercent ?? 0;
        }

        /// <summary>
        /// The quantity of the third unit in the main unit, read from the full product (0 without it).
        /// </summary>
        public async Task<decimal> GetV3QtAsync(CancellationToken token = default, string tranName = "")
        {
            return (await GetFullProductAsync(token, tranName))?.V3Qt ?? 0;
        }

        /// <summary>
        /// The quantity of the fourth unit in the main unit, read from the full product (0 without it).
        /// </summary>
        /// <summary>Whether each unit of the product carries its own serial (read from the full product).</summary>
        public async Task<bool> GetIsSerialAsync(CancellationToken token = default, string tranName = "")
            => (await GetFullProductAsync(token, tranName))?.IsSerial ?? false;

        public async Task<decimal> GetV4QtAsync(CancellationToken token = default, string tranName = "")
        {
            return (await GetFullProductAsync(token, tranName))?.V4Qt ?? 0;
        }

        /// <summary>
        /// The production formula of the product, read from the full product (null without one).
        /// </summary>
        public async Task<Guid?> GetTolidFormulaGuidAsync(CancellationToken token = default, string tranName = "")
        {
            return (await GetFullProductAsync(token, tranName))?.TolidFormulaGuid;
        }

        /// <summary>
        /// The technical specifications of the product.
        /// </summary>
        public Task<IReadOnlyList<Accounting.PrdTechnicalBusiness>> GetPrdTechnicalListAsync(CancellationToken token = default)
        {
            return ProductBusiness.GetPrdTechnicalListAsync(ContextGuid, Guid, token);
        }

        public Task<IReadOnlyList<Accounting.PrdTechnicalBusiness>> GetPrdTechnicalListAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            return ProductBusiness.GetPrdTechnicalListAsync(ContextGuid, Guid, token);
        }

        /// <summary>
        /// The relation of the product to the depot depotGuid (null when there is none).
        /// </summary>
        public async Task<PrdAnbarRelationBusiness> GetAnbarRelationAsync(string contextGuid, Guid depotGuid, CancellationToken token = default, string tranName = "")
        {
            var lst = await ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarRelation.GetAnbarRelationsAsync(Guid, depotGuid, token, tranName);
            return lst?.SingleOrDefault();
        }

        /// <summary>The products of the list moved into the group (the repository's UpdateGroupOfProductsAsync).</summary>
        public static Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> UpdateGroupOfProductsAsync(string contextGuid, List<Guid> productGuids,
            Guid groupGuid, short tryCount = 0, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IProductCompact.UpdateGroupOfProductsAsync(productGuids, groupGuid, tryCount, token, tranName);

        /// <summary>
        /// The average unit price of the product's entries (the cardex rows that bring it in), in one depot or in
        /// all, up to a date where given; 0 without entries.
        /// </summary>
        public static async Task<decimal> LastVorodPriceAvgAsync(string contextGuid, Guid prdGuid, Guid? depotGuid, DateTime? toDate,
            CancellationToken token = default, string tranName = "")
        {
            var rows = (await Accounting.KardexBusiness.GetAllAsync(contextGuid, new PacketParser.Filters.KardexFilter { PrdGuid = prdGuid, DepotGuid = depotGuid }, token, tranName))
                .value?.Where(q => q.VorodQT > 0 && (toDate == null || q.DateM <= toDate.Value)).ToList();
            var quantity = rows?.Sum(q => q.VorodQT) ?? 0;
            return quantity == 0 ? 0 : Math.Round(rows.Sum(q => q.VorodQT * q.UnitPrice) / quantity, 2);
        }

        /// <summary>The name of the product's group.</summary>
        public Task<string> GetGroupNameAsync(CancellationToken token = default, string tranName = "")
            => GuidGroup == Guid.Empty ? Task.FromResult("") : PrdGroupBusiness.GetGroupNameAsync(ContextGuid, new[] { GuidGroup }, token, tranName);

        /// <summary>
        /// Check 43 (مغایرت بین تنوع ها و ویژگی های کالا): the active variations (تنوع کالایی) that have no attribute value.
        /// </summary>
        public static async Task<List<ProductCompactBusiness>> GetAllAttributeConflictAsync(string contextGuid, CancellationToken token = default)
        {
            var result = new List<ProductCompactBusiness>();
            foreach (var variation in (await GetAllAsync(contextGuid, EnSystem.Accounting, null, token)).Where(q => q.Kind == EnProductKind.Variation))
                if ((await ProductAttributeRelationBusiness.GetAllAsync(contextGuid, variation.Guid, token))?.Any() != true)
                    result.Add(variation);
            return result;
        }

        /// <summary>
        /// Check 45 (مغایرت تعداد ویژگی تنوع کالا با کالای مرجع): the active variations whose number of attributes differs
        /// from the number of attributes of their reference (master) product, where the master has attributes.
        /// </summary>
        public static async Task<List<ProductCompactBusiness>> GetAllAttributeRelationConflictAsync(string contextGuid, CancellationToken token = default)
        {
            var result = new List<ProductCompactBusiness>();
            var masterCounts = new Dictionary<Guid, int>();
            foreach (var variation in (await GetAllAsync(contextGuid, EnSystem.Accounting, null, token)).Where(q => q.Kind == EnProductKind.Variation && q.MasterGuid.HasValue))
            {
                var masterGuid = variation.MasterGuid.Value;
                if (!masterCounts.TryGetValue(masterGuid, out var masterCount))
                    masterCounts[masterGuid] = masterCount = await CountAttributesAsync(contextGuid, masterGuid, token);
                if (masterCount > 0 && await CountAttributesAsync(contextGuid, variation.Guid, token) != masterCount)
                    result.Add(variation);
            }
            return result;
        }

        private static async Task<int> CountAttributesAsync(string contextGuid, Guid productGuid, CancellationToken token)
            => (await ProductAttributeRelationBusiness.GetAllAsync(contextGuid, productGuid, token))?.Select(q => q.AttributeGuid).Distinct().Count() ?? 0;
    }
}
