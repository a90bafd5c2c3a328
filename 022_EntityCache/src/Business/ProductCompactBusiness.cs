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
    public class ProductCompactBusiness : Serializable<ProductCompactBusiness>, IProductCompact, IHasContext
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
        /// <summary>
        /// The name of the product's unit (GuidVahed), read from the unit cache.
        /// </summary>
        public string VahedName => GuidVahed == Guid.Empty ? "" : PrdVahedBusiness.Get(ContextGuid, GuidVahed)?.Name ?? "";
        /// <summary>
        /// The name of the product's group (GuidGroup), read from the group cache.
        /// </summary>
        public string GroupName => GuidGroup == Guid.Empty ? "" : PrdGroupBusiness.Get(ContextGuid, GuidGroup)?.Name ?? "";
        public bool IsTax { get; set; }
        public string Tags { get; set; }
        public EnProductType Type { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public string ContextGuid { get; set; }

        public ProductCompactBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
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
        /// The product with this code (barcode or serial); status true reads only active products.
        /// </summary>
        public static Task<ProductCompactBusiness> GetAsync(string contextGuid, string code, EnSystem system, bool status, string tranName = "", Guid? depotGuid = null, CancellationToken token = default)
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
    }
}
