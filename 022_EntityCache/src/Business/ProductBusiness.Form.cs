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

        /// <summary>
        /// The product's technical value of type technicalType (1..8), kept in its technical list
        /// (stored with the product): the row of that type takes the name, a new row when there is
        /// none; an empty name empties a stored row and makes it inactive.
        /// </summary>
        public void AddToTechnicalList(string name, short technicalType, string tranName = "")
        {
            _prdTech ??= new List<PrdTechnicalBusiness>();
            var row = _prdTech.FirstOrDefault(q => q != null && q.TechnicalType == technicalType);
            name = name?.Trim() ?? "";
            if (name.Length == 0 && row == null) return;
            if (row == null)
            {
                row = new PrdTechnicalBusiness(ContextGuid) { Guid = Guid.NewGuid(), TechnicalType = technicalType };
                _prdTech.Add(row);
            }
            row.ProductGuid = Guid;
            row.Name = name;
            row.Status = name.Length > 0;
            row.Modified = DateTime.Now;
        }

        /// <summary>The VAT percent typed on the form; until one is set, the first row of the product's tax record.</summary>
        public void SetTaxPercent(decimal percent) => _taxPercent = percent;

        /// <summary>The levy (عوارض) percent typed on the form; until one is set, the first row's fee percent.</summary>
        public void SetAvarezPercent(decimal percent) => _avarezPercent = percent;

        public void SetTaxCode(string code) => _taxCode = code ?? "";

        public void SetTaxName(string name) => _taxName = name ?? "";

        /// <summary>The tax code and tax name typed on the form as metadata rows (key, value, type), for a save's metadata list.</summary>
        public List<Tuple<string, string, EnDataType>> GetTaxMetaDataList() => new List<Tuple<string, string, EnDataType>>
        {
            Tuple.Create(TaxCodeMetaKey, _taxCode ?? "", EnDataType.String),
            Tuple.Create(((int)EnProductNameType.Tax).ToString(), _taxName ?? "", EnDataType.String)
        };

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
            /// <summary>The form's short SaveAsync, with the related lists named.</summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(bool sendToServer, int autoFixValidationErrorsCount, CancellationToken token,
            EnSystem system, bool awaitOnSemaphore = true, bool updateAmount = false,
            Dictionary<Guid, List<PrdTechnicalBusiness>> technicalList = null,
            Dictionary<Guid, List<PrdAnbarRelationBusiness>> anbarRelations = null,
            Dictionary<Guid, List<FileInfoBusiness>> fileInfoList = null,
            Dictionary<Guid, List<BarcodeBusiness>> barcodeList = null,
            Dictionary<Guid, List<Tuple<string, string, EnDataType>>> metaDataDictionary = null)
            => SaveAsync(sendToServer, "", "", 60000, token, system, awaitOnSemaphore, autoFixValidationErrorsCount, 10, "",
                technicalList, anbarRelations, updateAmount, false, fileInfoList, barcodeList, metaDataDictionary);

        /// <summary>The first sell price (Sell1) of the accounting system.</summary>
        public Task UpdateFirstSellAsync(decimal price) => UpdateFirstSellAsync(EnSystem.Accounting, price);

        /// <summary>
        /// The variations of this master product for the chosen attribute values: the values are
        /// grouped by their attribute and every combination (one value of each attribute) that no
        /// variation has yet becomes a new variation (a copy of the master's group, unit, prices and
        /// kind, named "master - value - value"), related to its values and added to the master.
        /// </summary>
        public async Task<List<ProductBusiness>> GenerateAttributesAsync(List<Guid> valueGuids, CancellationToken token = default)
        {
            var result = new List<ProductBusiness>();
            var values = (await ProductAttributeValueBusiness.GetAllAsync(ContextGuid, token))?.ToList()
                         ?? new List<ProductAttributeValueReportBusiness>();
            var groups = (valueGuids ?? new List<Guid>()).Distinct()
                .Select(g => values.FirstOrDefault(v => v.ValueGuid == g)).Where(v => v != null)
                .GroupBy(v => v.MasterGuid).Select(g => g.ToList()).ToList();
            if (groups.Count == 0) return result;
            IEnumerable<List<ProductAttributeValueReportBusiness>> combos = new[] { new List<ProductAttributeValueReportBusiness>() };
            foreach (var group in groups)
                combos = combos.SelectMany(c => group.Select(v => new List<ProductAttributeValueReportBusiness>(c) { v })).ToList();
            var existing = (_attributeRelations ?? new List<ProductAttributeRelationBusiness>())
                .GroupBy(r => r.ProductGuid).Select(g => new HashSet<Guid>(g.Select(r => r.AttributeValueGuid))).ToList();
            foreach (var combo in combos)
            {
                var set = new HashSet<Guid>(combo.Select(v => v.ValueGuid));
                if (existing.Any(e => e.SetEquals(set))) continue;
                var variation = new ProductBusiness(ContextGuid)
                {
                    Guid = Guid.NewGuid(), MasterGuid = Guid, Name = Name + " - " + string.Join(" - ", combo.Select(v => v.Value)),
                    GuidGroup = GuidGroup, GuidVahed = GuidVahed, Type = Type, Kind = EnProductKind.SimpleProduct, Status = true,
                    CreateDate = DateTime.Now, Modified = DateTime.Now, Mojodi = Mojodi, IsTax = IsTax, TaxGuid = TaxGuid,
                    Sell1 = Sell1, Sell2 = Sell2, Sell3 = Sell3, Sell4 = Sell4, Sell5 = Sell5, Sell6 = Sell6, Sell7 = Sell7, Sell8 = Sell8,
                    Buy1 = Buy1, Buy2 = Buy2, Buy3 = Buy3
                };
                await AddAttributeRelationGuidListAsync(set.ToList(), variation.Guid, true, token);
                await AddAttributeAsync(variation);
                result.Add(variation);
            }
            return result;
        }

        /// <summary>
        /// A variation's fields the master cannot fill for it: a name and a unit are required and a
        /// first sell price of zero is a warning.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> CheckVariationValidationAsync(EnSystem system, ProductBusiness master)
        {
            var ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrWhiteSpace(Name)) ret.AddError(system, "نام تنوع کالا وارد نشده است", "", nameof(CheckVariationValidationAsync));
            if (GuidVahed == Guid.Empty) ret.AddError(system, "واحد تنوع کالا انتخاب نشده است", "", nameof(CheckVariationValidationAsync));
            if (Sell1 <= 0) ret.AddWarning("قیمت فروش تنوع کالا صفر است", nameof(CheckVariationValidationAsync));
            return Task.FromResult(ret);
        }

        /// <summary>Drops a variation that was never stored: from the master's variations and its relations.</summary>
        public Task RemoveAttributeAsync(Guid variationGuid)
        {
            _attributes?.RemoveAll(q => q.Guid == variationGuid);
            _attributeRelations?.RemoveAll(q => q.ProductGuid == variationGuid);
            return Task.CompletedTask;
        }

        /// <summary>Detaches a stored variation from this master: its relations go; the product itself stays.</summary>
        public Task RemoveFromAttributeAsync(Guid variationGuid)
        {
            _attributeRelations?.RemoveAll(q => q.ProductGuid == variationGuid);
            var variation = _attributes?.FirstOrDefault(q => q.Guid == variationGuid);
            if (variation != null)
            {
                variation.MasterGuid = null;
                _attributes.Remove(variation);
            }
            return Task.CompletedTask;
        }

        /// <summary>The master product's stock: the sum of its variations' stock, saved on the master.</summary>
        public static async Task<ReturnedSaveFuncInfo> UpdateMasterProductAmountAsync(string contextGuid, Guid masterGuid,
            CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            var master = await GetAsync(contextGuid, masterGuid, token);
            if (master == null) return ret.AddError(EnSystem.Accounting, "کالای اصلی یافت نشد", "", nameof(UpdateMasterProductAmountAsync));
            var variations = await master.GetVariationProductAsync(token) ?? new List<ProductBusiness>();
            master.Amount = variations.Sum(q => q.Amount);
            return await master.SaveAsync(false, "", "", 60000, token, EnSystem.Accounting, true);
        }
    }
}
