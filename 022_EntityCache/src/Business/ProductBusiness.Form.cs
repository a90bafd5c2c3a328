using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.ProductAttrebutes;
using EntityCache.Business.Products;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// The members the product form (AccountingUi FRMproduct) calls: a new product with the
    /// settings' defaults, the regular (list) price, the tax fields typed on the form, the
    /// variation relations of a master product and the form's positional SaveAsync.
    /// </summary>
    public partial class ProductBusiness
    {
        private decimal? _taxPercent, _avarezPercent;

        /// <summary>
        /// A new product (new Guid, today, active, a simple product) in the settings' default group
        /// and unit, with the next code of that group.
        /// </summary>
        public static async Task<ProductBusiness> GenerateNewWithDefaultsAsync(string contextGuid, EnSystem system = EnSystem.Accounting,
            CancellationToken token = default, string tranName = "")
        {
            var settings = await LocalSettingBusiness.GetSettingAsync(contextGuid, token, tranName);
            var product = new ProductBusiness(contextGuid)
            {
                Guid = Guid.NewGuid(),
                CreateDate = DateTime.Now,
                Modified = DateTime.Now,
                Status = true,
                Type = EnProductType.Product,
                Kind = EnProductKind.SimpleProduct,
                Mojodi = ProductMojodiSt.EnableAtThisMoment,
                GuidGroup = settings?.Products?.DefaultGroupGuid ?? Guid.Empty,
                GuidVahed = settings?.Products?.DefaultUnitGuid ?? Guid.Empty
            };
            if (product.GuidGroup != Guid.Empty)
                product.Code = await GetNextCodeAsync(contextGuid, product.GuidGroup, null, token, tranName);
            product.IdProduct = product.Code > 0 ? product.Code.ToString() : "";
            return product;
        }

        /// <summary>The regular (list) price: the product's price of the RegularPrice level, 0 without one.</summary>
        public decimal RegularPrice
        {
            get => PriceList?.FirstOrDefault(q => q.PriceLevelGuid == ParentDefaults.PriceLevel.RegularPrice)?.Price ?? 0;
            set
            {
                var item = PriceList?.FirstOrDefault(q => q.PriceLevelGuid == ParentDefaults.PriceLevel.RegularPrice);
                if (item != null)
                {
                    item.Price = value;
                    return;
                }
                if (value == 0) return;
                AddToPriceList(new ProductPriceRelationBusiness(ContextGuid)
                {
                    Guid = Guid.NewGuid(), ProductGuid = Guid, PriceLevelGuid = ParentDefaults.PriceLevel.RegularPrice, Price = value
                });
            }
        }

        /// <summary>The VAT percent typed on the form; until one is set, the first row of the product's tax record.</summary>
        public void SetTaxPercent(decimal percent) => _taxPercent = percent;

        /// <summary>The levy (عوارض) percent typed on the form; until one is set, the first row's fee percent.</summary>
        public void SetAvarezPercent(decimal percent) => _avarezPercent = percent;

        public void SetTaxCode(string code) => _taxCode = code ?? "";

        public void SetTaxName(string name) => _taxName = name ?? "";

        public async Task<decimal> GetTaxPercentAsync(CancellationToken token = default, string tranName = "")
            => _taxPercent ?? (await GetTaxDetailAsync(token, tranName))?.ProductTaxPercent ?? 0;

        public async Task<decimal> GetAvarezPercentAsync(CancellationToken token = default, string tranName = "")
            => _avarezPercent ?? (await GetTaxDetailAsync(token, tranName))?.FeeTaxPercent ?? 0;

        private async Task<Accounting.Tax.TaxDetailBusiness> GetTaxDetailAsync(CancellationToken token, string tranName)
        {
            if ((TaxGuid ?? Guid.Empty) == Guid.Empty) return null;
            var tax = await Accounting.Tax.TaxBusiness.GetAsync(ContextGuid, TaxGuid.Value, token, tranName);
            return tax?.DetailList?.FirstOrDefault();
        }

        /// <summary>
        /// Relates the attribute values valueGuids to the variation productGuid of this master
        /// product (each with the attribute it belongs to); replace first drops that variation's
        /// earlier relations. They are stored with the master's next save.
        /// </summary>
        public async Task AddAttributeRelationGuidListAsync(List<Guid> valueGuids, Guid productGuid, bool replace,
            CancellationToken token = default)
        {
            _attributeRelations ??= new List<ProductAttributeRelationBusiness>();
            if (replace) _attributeRelations.RemoveAll(q => q.ProductGuid == productGuid);
            var values = (await ProductAttributeValueBusiness.GetAllAsync(ContextGuid, token))?.ToList()
                         ?? new List<ProductAttributeValueReportBusiness>();
            foreach (var valueGuid in valueGuids ?? new List<Guid>())
            {
                if (_attributeRelations.Any(q => q.ProductGuid == productGuid && q.AttributeValueGuid == valueGuid)) continue;
                _attributeRelations.Add(new ProductAttributeRelationBusiness(ContextGuid)
                {
                    ProductGuid = productGuid,
                    AttributeValueGuid = valueGuid,
                    AttributeGuid = values.FirstOrDefault(v => v.ValueGuid == valueGuid)?.MasterGuid ?? Guid.Empty
                });
            }
        }

        /// <summary>The form's positional order of the full SaveAsync.</summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(bool sendToServer, int autoFixValidationErrorsCount, CancellationToken token,
            EnSystem system, bool awaitOnSemaphore, bool updateAmount, string customerUserName, string customerPassword, int timeout,
            Dictionary<Guid, List<PrdTechnicalBusiness>> prdTechnicalList, Dictionary<Guid, List<PrdAnbarRelationBusiness>> prdAnbarRalationList,
            int tryCount, string tranName, Dictionary<Guid, List<FileInfoBusiness>> fileInfo, bool await4send,
            Dictionary<Guid, List<BarcodeBusiness>> barcodes)
            => SaveAsync(sendToServer, customerUserName, customerPassword, timeout, token, system, awaitOnSemaphore,
                autoFixValidationErrorsCount, tryCount, tranName, prdTechnicalList, prdAnbarRalationList, updateAmount, await4send,
                fileInfo, barcodes);
    }
}
