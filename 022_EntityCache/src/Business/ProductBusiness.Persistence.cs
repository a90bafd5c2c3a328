using EntityCache.Business.Accounting.Selection;
using EntityCache.Business.Products;

using PacketParser.Entities;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// The stored product fields and the list setters JallaLio's product repository reads and fills when it
    /// saves a product with its variations (ProductAttributes) and loads it back.
    /// </summary>
    public partial class ProductBusiness
    {
        /// <summary>قیمت تخفیف خورده کالا (در بازه DiscountStartDate تا DiscountEndDate)</summary>
        public decimal DiscountPrice { get; set; }

        /// <summary>نامی که به جای نام کالا نمایش داده می شود</summary>
        public string NameForDisplay { get; set; } = "";

        /// <summary>زیرکالای (variation) پیش فرض کالای دارای تنوع</summary>
        public Guid? DefaultVariable { get; set; }

        /// <summary>Price of the variation at the second sale price level (VariationPrice is the first).</summary>
        public decimal VariationPrice2 { get; set; }

        /// <summary>زیرکالاهای ویژگی (variation) که همراه این کالا ذخیره می شوند</summary>
        public IReadOnlyList<ProductBusiness> ProductAttributes => _attributes;

        public Task AddAttributeAsync(ProductBusiness item, CancellationToken token) => AddAttributeAsync(item);

        /// <summary>
        /// Adds the groups of the list to the product's group relations; with clearFirst the current
        /// relations are dropped first, so the list replaces them.
        /// </summary>
        public void AddRangeToGroupRelationList(IEnumerable<ProductGroupRelationBusiness> list, bool clearFirst)
        {
            if (clearFirst || _prdGroupRelation == null)
                _prdGroupRelation = new List<ProductGroupRelationBusiness>();
            foreach (var item in list ?? Enumerable.Empty<ProductGroupRelationBusiness>())
            {
                if (item == null || _prdGroupRelation.Any(q => q.GroupGuid == item.GroupGuid)) continue;
                item.ProductGuid = Guid;
                _prdGroupRelation.Add(item);
            }
        }

        /// <summary>واحد کالا را عوض می کند</summary>
        public Task SetVahedGuidAsync(Guid vahedGuid, CancellationToken token = default, string tranName = "")
        {
            GuidVahed = vahedGuid;
            return Task.CompletedTask;
        }

        /// <summary>نخستین قیمت فروش کالا (Sell1)</summary>
        public Task UpdateFirstSellAsync(EnSystem system, decimal price, CancellationToken token = default, string tranName = "")
        {
            Sell1 = price;
            return Task.CompletedTask;
        }

        /// <summary>
        /// قیمت کالا در سطح قیمت priceLevelGuid: ردیف همان سطح در فهرست قیمت ها بروز می شود یا ردیفی تازه
        /// با نوع type افزوده می شود
        /// </summary>
        public void UpdatePrice(Guid priceLevelGuid, decimal price, EnPriceLevelType type, CancellationToken token = default, string tranName = "")
        {
            var row = PriceList?.FirstOrDefault(q => q.PriceLevelGuid == priceLevelGuid);
            if (row != null)
            {
                row.Price = price;
                row.Type = type;
                return;
            }
            AddToPriceList(new ProductPriceRelationBusiness(ContextGuid)
            {
                Guid = Guid.NewGuid(),
                ProductGuid = Guid,
                PriceLevelGuid = priceLevelGuid,
                Price = price,
                Type = type,
                Modified = DateTime.Now,
            });
        }
    }
}
