using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Business
{
    /// <summary>
    /// The smallest view of a product (name, codes, unit, stock, discount), for the lists and
    /// labels that need only these; read from the product.
    /// </summary>
    public class ProductMicroBusiness : IProductMicro
    {
        public ProductMicroBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>The micro view with the name of its unit as the product row keeps it.</summary>
        public ProductMicroBusiness(string contextGuid, string vahedName) : this(contextGuid)
        {
            VahedName = vahedName;
        }

        public string ContextGuid { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        public string Name { get; set; }
        public long Code { get; set; }
        public decimal Amount { get; set; }
        public string IdProduct { get; set; }
        public bool Special { get; set; }
        public string VahedName { get; set; }
        public Guid? V2Guid { get; set; }
        public decimal V2Qt { get; set; }
        public EnProductKind Kind { get; set; }
        public bool IsLastPriceForCustomer { get; set; }
        public string Description { get; set; }
        public decimal DiscountPercent { get; set; }
        public Guid? MasterGuid { get; set; }
        public EnProductType Type { get; set; }

        /// <summary>The product guid as its micro view; null when there is no such product.</summary>
        public static async Task<ProductMicroBusiness> GetAsync(string contextGuid, Guid guid, EnSystem system = default,
            CancellationToken token = default, string tranName = "")
        {
            var prd = await ProductBusiness.GetAsync(contextGuid, guid, token, tranName);
            if (prd == null)
                return null;
            return new ProductMicroBusiness(contextGuid)
            {
                Guid = prd.Guid,
                Modified = prd.Modified,
                Status = prd.Status,
                Name = prd.Name,
                Code = prd.Code,
                Amount = prd.Amount,
                IdProduct = prd.IdProduct,
                Special = prd.Special,
                VahedName = string.IsNullOrEmpty(prd.VahedName) ? (await prd.GetVahedAsync(token, tranName))?.Name : prd.VahedName,
                V2Guid = prd.V2Guid,
                V2Qt = prd.V2Qt,
                Kind = prd.Kind,
                IsLastPriceForCustomer = prd.IsLastPriceForCustomer,
                Description = prd.Description,
                DiscountPercent = prd.DiscountPercent,
                MasterGuid = prd.MasterGuid,
            };
        }

        /// <summary>
        /// The products whose parent product's kardex quantity does not match their own (data check 60).
        /// </summary>
        public static Task<System.Collections.Generic.IEnumerable<PacketParser.BusinessLayer.Models.Product.ProductInvalidParentKardexModel>> GetInvalidParentProductKardexAsync(
            string contextGuid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IProductCompact.GetInvalidParentProductKardexAsync(token, tranName);
    }
}
