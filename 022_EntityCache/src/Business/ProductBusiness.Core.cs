/*
 * Holds a product's stored fields and the lists that travel with it until it is saved. These are
 * sub-products and attribute relations of a variant master, price relations, group relations,
 * added and removed files, and page metadata. Lookups are thin wrappers that resolve the context's
 * cache through ClsCache.GetCache and call its IProduct, MetaData or other repositories.
 * CheckValidationAsync guards a save and can replace a missing or duplicate product code with the
 * group's next code, while FillSkuAndSlugAsync fills an empty Sku and Slug. UpdateAmountAsync
 * sends stock changes to the warehouse repository first and only then adjusts the compact
 * product's Amount.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Selection;
using EntityCache.Business.Products;

using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// The stored fields of a product (prices, profit and kasr percents, units, sizes, texts), the
    /// attribute-variant fields, and the price, group and attribute lists the other pieces of
    /// ProductBusiness read and fill.
    /// </summary>
    public partial class ProductBusiness
    {
        #region ========== فیلدها

        /// <summary>
        /// Static, so every product of every context shares this one semaphore, unlike the
        /// per-instance _databaseSemaphore below.
        /// </summary>
        private static readonly SemaphoreSlim _resendToServerSemaphore = new SemaphoreSlim(1, 1);
        private readonly SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        private Guid? v2Guid;
        private Guid? v3Guid;
        private Guid? v4Guid;
        private decimal bPercent1;
        private decimal bPercent2;
        private decimal bPercent3;
        private decimal bPercent4;
        private decimal _v2Qt;
        private decimal _v3Qt;
        private decimal _v4Qt;
        private decimal _weight;
        private decimal _width;
        private decimal _height;
        private decimal _length;
        private decimal _discountPercent;
        private string _idProduct = "";
        private string _name = "";
        private string _fullContent = "";
        private string _keywords = "";
        private string _metaDesc = "";
        private string _otherPics = "";
        private string _quickText = "";

        private List<PrdTechnicalBusiness> _prdTech;
        private List<ProductPriceRelationBusiness> _priceList;
        private List<ProductGroupRelationBusiness> _prdGroupRelation;
        /// <summary>زیرکالاهای ویژگی (variation) که همراه این کالا ذخیره می شوند</summary>
        private List<ProductBusiness> _attributes;
        private List<ProductAttributeRelationBusiness> _attributeRelations;
        /// <summary>
        /// When set, this list wins over _attributeRelations in GetAttributeGuidListAsync.
        /// </summary>
        private List<Guid> _attributeGuidList;

        #endregion

        public ProductBusiness()
        {
            ChangeStatus = EntityChangeSt.New;
        }

        #region ========== قیمت ها

        public decimal Sell1 { get; set; }
        public decimal Sell2 { get; set; }
        public decimal Sell3 { get; set; }
        public decimal Sell4 { get; set; }
        public decimal Sell5 { get; set; }
        public decimal Sell6 { get; set; }
        public decimal Sell7 { get; set; }
        public decimal Sell8 { get; set; }
        public decimal Sell1Qt { get; set; }
        public decimal Sell2Qt { get; set; }
        public decimal Sell3Qt { get; set; }
        public decimal Sell4Qt { get; set; }
        public decimal Sell5Qt { get; set; }
        public decimal Sell6Qt { get; set; }
        public decimal Sell7Qt { get; set; }
        public decimal Sell8Qt { get; set; }
        public decimal SellSood1 { get; set; }
        public decimal SellSood2 { get; set; }
        public decimal SellSood3 { get; set; }
        public decimal SellSood4 { get; set; }
        public decimal SellSood5 { get; set; }
        public decimal SellSood6 { get; set; }
        public decimal SellSood7 { get; set; }
        public decimal SellSood8 { get; set; }
        public decimal SellKasr1 { get; set; }
        public decimal SellKasr2 { get; set; }
        public decimal SellKasr3 { get; set; }
        public decimal SellKasr4 { get; set; }
        public decimal SellKasr5 { get; set; }
        public decimal SellKasr6 { get; set; }
        public decimal SellKasr7 { get; set; }
        public decimal SellKasr8 { get; set; }
        public decimal Buy1 { get; set; }
        public decimal Buy2 { get; set; }
        public decimal Buy3 { get; set; }
        public decimal BuyLast { get; set; }

        #endregion

        #region ========== مشخصات

        public Guid GuidGroup { get; set; }
        public string Pic { get; set; }
        public string Tags { get; set; }
        public string T1 { get; set; }
        public string T2 { get; set; }
        public string T3 { get; set; }
        public string T4 { get; set; }
        public string T5 { get; set; }
        public string T6 { get; set; }
        public string T7 { get; set; }
        public string T8 { get; set; }
        public short PartitionId { get; set; }
        public string VahedName { get; set; }

        // IProduct/IProductCompact keep these as double/float; the business and its callers use decimal.
        float IProductCompact.Sell1Qt { get => (float)Sell1Qt; set => Sell1Qt = (decimal)value; }
        /// <summary>
        /// Each value passes through float, which keeps about seven significant digits. For
        /// example, 1.23456789 reads back through this interface as about 1.234568.
        /// </summary>
        float IProductCompact.Sell2Qt { get => (float)Sell2Qt; set => Sell2Qt = (decimal)value; }
        float IProductCompact.Sell3Qt { get => (float)Sell3Qt; set => Sell3Qt = (decimal)value; }
        float IProductCompact.Sell4Qt { get => (float)Sell4Qt; set => Sell4Qt = (decimal)value; }
        float IProductCompact.Sell5Qt { get => (float)Sell5Qt; set => Sell5Qt = (decimal)value; }
        float IProductCompact.Sell6Qt { get => (float)Sell6Qt; set => Sell6Qt = (decimal)value; }
        float IProductCompact.Sell7Qt { get => (float)Sell7Qt; set => Sell7Qt = (decimal)value; }
        float IProductCompact.Sell8Qt { get => (float)Sell8Qt; set => Sell8Qt = (decimal)value; }
        /// <summary>
        /// Double keeps about fifteen significant digits. Setting NaN or an infinity through this
        /// interface throws OverflowException from the decimal cast.
        /// </summary>
        double IProduct.SellSood1 { get => (double)SellSood1; set => SellSood1 = (decimal)value; }
        double IProduct.SellSood2 { get => (double)SellSood2; set => SellSood2 = (decimal)value; }
        double IProduct.SellSood3 { get => (double)SellSood3; set => SellSood3 = (decimal)value; }
        double IProduct.SellSood4 { get => (double)SellSood4; set => SellSood4 = (decimal)value; }
        double IProduct.SellSood5 { get => (double)SellSood5; set => SellSood5 = (decimal)value; }
        double IProduct.SellSood6 { get => (double)SellSood6; set => SellSood6 = (decimal)value; }
        double IProduct.SellSood7 { get => (double)SellSood7; set => SellSood7 = (decimal)value; }
        double IProduct.SellSood8 { get => (double)SellSood8; set => SellSood8 = (decimal)value; }
        double IProduct.SellKasr1 { get => (double)SellKasr1; set => SellKasr1 = (decimal)value; }
        double IProduct.SellKasr2 { get => (double)SellKasr2; set => SellKasr2 = (decimal)value; }
        double IProduct.SellKasr3 { get => (double)SellKasr3; set => SellKasr3 = (decimal)value; }
        double IProduct.SellKasr4 { get => (double)SellKasr4; set => SellKasr4 = (decimal)value; }
        double IProduct.SellKasr5 { get => (double)SellKasr5; set => SellKasr5 = (decimal)value; }
        double IProduct.SellKasr6 { get => (double)SellKasr6; set => SellKasr6 = (decimal)value; }
        double IProduct.SellKasr7 { get => (double)SellKasr7; set => SellKasr7 = (decimal)value; }
        double IProduct.SellKasr8 { get => (double)SellKasr8; set => SellKasr8 = (decimal)value; }

        #endregion

        #region ========== ویژگی ها (variation)

        public Guid? GuidProductKind { get; set; }
        public Guid? GuidProductKindReport { get; set; }
        public Guid? GuidGroupSsystem { get; set; }
        /// <summary>نام کالای پایه که نام زیرکالا از آن و مقدار ویژگی ساخته می شود</summary>
        public string NotChangedName { get; set; }
        public string Prefix { get; set; }
        public string Suffix { get; set; }
        public string Join { get; set; }
        public decimal StartAmount { get; set; }
        public Guid? AttributeBaseGuid { get; set; }
        public short Ordinal { get; set; }
        public short AttributeOrdinal { get; set; }
        public string Barcode { get; set; }

        /// <summary>
        /// Exposes the live list without copying it. It stays null until
        /// AddAttributeRelationListAsync first runs.
        /// </summary>
        public IReadOnlyList<ProductAttributeRelationBusiness> AttributeRelations => _attributeRelations;

        public Task AddAttributeRelationListAsync(IEnumerable<ProductAttributeRelationBusiness> list, CancellationToken token = default)
        {
            _attributeRelations ??= new List<ProductAttributeRelationBusiness>();
            foreach (var item in list ?? Enumerable.Empty<ProductAttributeRelationBusiness>())
            {
                if (item == null) continue;
                // Each relation is re-pointed at this product's current Guid, so Guid must be
                // final before relations are added. Null items are skipped, and duplicates are
                // kept.
                item.ProductGuid = Guid;
                _attributeRelations.Add(item);
            }
            return Task.CompletedTask;
        }

        public Task AddAttributeRelationAsync(ProductAttributeRelationBusiness item, CancellationToken token = default)
            => AddAttributeRelationListAsync(new[] { item }, token);

        /// <summary>زیرکالایی را به فهرست ویژگی های این کالا می افزاید (با ذخیره کالا ذخیره می شود)</summary>
        public Task AddAttributeAsync(ProductBusiness item)
        {
            if (item == null) return Task.CompletedTask;
            _attributes ??= new List<ProductBusiness>();
            // A sub-product is kept once per Guid. A second object with the same Guid is dropped,
            // and that includes two objects with Guid.Empty.
            if (_attributes.All(q => q.Guid != item.Guid))
                _attributes.Add(item);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Copies the list, so later edits by the caller do not reach it. Null clears it, which
        /// lets GetAttributeGuidListAsync fall back to the relations.
        /// </summary>
        public void SetAttributeGuidList(List<Guid> list) => _attributeGuidList = list?.ToList();

        /// <summary>Adds one attribute to the attributes of this master product (each once).</summary>
        public void AddAttributeGuid(Guid attributeGuid)
        {
            _attributeGuidList ??= new List<Guid>();
            if (!_attributeGuidList.Contains(attributeGuid)) _attributeGuidList.Add(attributeGuid);
        }

        /// <summary>
        /// Returns the stored list itself when one is set, so edits by the caller change it.
        /// Otherwise it returns a new list of AttributeValueGuid taken from the relations, or else
        /// an empty list. All of this runs synchronously.
        /// </summary>
        public Task<List<Guid>> GetAttributeGuidListAsync(CancellationToken token = default, string tranName = "")
            => Task.FromResult(_attributeGuidList
                               ?? _attributeRelations?.Select(q => q.AttributeValueGuid).ToList()
                               ?? new List<Guid>());

        #endregion

        #region ========== مخزن

        /// <summary>
        /// Overrides the base member so that it returns this context's IProduct repository.
        /// </summary>
        public override IEditableDelivery GetRepository() => ClsCache.GetCache(ContextGuid).CacheRepository.IProduct;

        public static Task<ProductBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IProduct.GetAsync(guid, token, tranName);

        /// <summary>The product of this slug (null when none has it).</summary>
        public static Task<ProductBusiness> GetBySlugAsync(string contextGuid, string slug, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IProduct.GetBySlugAsync(slug, token, tranName);

        /// <summary>The product of this sku (null when none has it).</summary>
        public static Task<ProductBusiness> GetBySkuAsync(string contextGuid, string sku, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IProduct.GetBySkuAsync(sku, token, tranName);

        /// <summary>The product of this mapping key (null when none has it).</summary>
        public static Task<ProductBusiness> GetByMappedIdAsync(string contextGuid, string mappedId, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IProduct.GetByMappedIdAsync(mappedId, token, tranName);

        /// <summary>کالا را بی گذر از کش از پایگاه داده می خواند</summary>
        public static Task<ProductBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IProduct.GetFromDatabaseAsync(guid, token, tranName);

        /// <summary>کد پیشنهادی کالای تازه در گروه groupGuid؛ بی روش پیشنهاد، بزرگترین کد بعدی</summary>
        public static Task<long> GetNextCodeAsync(string contextGuid, Guid groupGuid, EnSuggestionType? suggestionMode = null,
            CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IProduct.GetNextCodeAsync(groupGuid,
                suggestionMode ?? EnSuggestionType.NextBiggest, token, tranName);

        /// <summary>
        /// Guid.Empty skips the lookup entirely, and a missing group also yields an empty string.
        /// </summary>
        public async Task<string> GetGroupNameAsync(EnSystem system = default, CancellationToken token = default, string tranName = "")
            => GuidGroup == Guid.Empty ? "" : (await PrdGroupBusiness.GetAsync(ContextGuid, GuidGroup, token, tranName))?.Name ?? "";

        /// <summary>
        /// The synchronous PrdVahedBusiness.Get runs before the task is returned, so the caller's
        /// thread does the lookup. Guid.Empty gives null without any query.
        /// </summary>
        public Task<PrdVahedBusiness> GetVahedAsync(CancellationToken token = default, string tranName = "")
            => Task.FromResult(GuidVahed == Guid.Empty ? null : PrdVahedBusiness.Get(ContextGuid, GuidVahed, token, tranName));

        public static Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(string contextGuid, Guid guid, ServerStatusForClient status,
            CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IProduct.UpdateServerStatusAsync(guid, status, token, tranName);

        /// <summary>وضعیت ارسال چند کالا را یکجا عوض می کند</summary>
        public static async Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(string contextGuid, IEnumerable<Guid> guids, ServerStatusForClient status,
            CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            // Distinct means a Guid listed twice is updated only once. Every Guid is tried even
            // after an error, and all results are merged into ret.
            foreach (var guid in guids?.Distinct() ?? Enumerable.Empty<Guid>())
                ret.AddReturnedValue(await UpdateServerStatusAsync(contextGuid, guid, status, token, tranName));
            return ret;
        }

        public Task<WebProduct> ToWebItemAsync(CancellationToken token = default, string tranName = "")
            => Mapping.BusinessMappers.ProductMapper.Instance.MapAsync(ContextGuid, this, new WebProduct(), tranName, token);

        /// <summary>
        /// تغییر موجودی prd (کالا و انبار) را اعمال یا (rollBack) برمی گرداند: موجودی کالا در انبار
        /// در مخزن انبارهای کالا و موجودی کالای نگه داشته در کش فهرست کالاها
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> UpdateAmountAsync(string contextGuid, PacketParser.BusinessLayer.ProductsChanges prd,
            bool rollBack, short tryCount = 10, string tranName = "", CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            // A null change, or one without a product, is not treated as an error; an empty result
            // comes back.
            if (prd == null || prd.PrdGuid == Guid.Empty)
                return ret;
            // Warehouse stock is changed first. If that fails, the method returns and the compact
            // product's Amount is left unchanged.
            ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarRelation
                .UpdateAccountAsync(prd, rollBack, tryCount, token, tranName));
            if (ret.HasError)
                return ret;
            var compact = await ProductCompactBusiness.GetAsync(contextGuid, prd.PrdGuid, token, tranName);
            // Example: Amount 10 and qt 3 give 13, or 7 when rolling back. A product missing from
            // the compact lookup is skipped without an error.
            if (compact != null)
                compact.Amount = rollBack ? compact.Amount - prd.qt : compact.Amount + prd.qt;
            return ret;
        }

        public Task AddFileAsync(FileInfoBusiness file)
        {
            // Null is ignored. The file is only queued in _addedFileList here.
            if (file != null) _addedFileList.Add(file);
            return Task.CompletedTask;
        }

        public Task RemoveFileAsync(FileInfoBusiness file)
        {
            // Removing does not take the file out of _addedFileList, so a file that is added and
            // then removed sits in both lists.
            if (file != null) _removedFileList.Add(file);
            return Task.CompletedTask;
        }

        #endregion

        /// <summary>
        /// شناسه فروش (Sku) و نامک (Slug) خالی کالا را پر می کند: Sku از کد کالا و Slug از نام کالا
        /// (فاصله ها به خط تیره)، تا کالا در فروشگاه اینترنتی نشانی داشته باشد
        /// </summary>
        private static Task FillSkuAndSlugAsync(ProductBusiness prd)
        {
            if (prd == null) return Task.CompletedTask;
            // An existing Sku is kept. An empty one comes from IdProduct, or from Code when
            // IdProduct is blank.
            if (string.IsNullOrWhiteSpace(prd.Sku))
                prd.Sku = string.IsNullOrWhiteSpace(prd.IdProduct) ? prd.Code.ToString() : prd.IdProduct;
            // Example: Name " Red Shirt / XL " is trimmed and lowered, then split on spaces and
            // the listed signs with empty pieces dropped. Joining gives "red-shirt-xl". A blank
            // Name leaves Slug empty, and an existing Slug is kept.
            if (string.IsNullOrWhiteSpace(prd.Slug) && !string.IsNullOrWhiteSpace(prd.Name))
                prd.Slug = string.Join("-", prd.Name.Trim().ToLowerInvariant()
                    .Split(new[] { ' ', '\t', '/', '\\', '?', '#', '&' }, StringSplitOptions.RemoveEmptyEntries));
            return Task.CompletedTask;
        }

        /// <summary>
        /// بررسی کالا پیش از ذخیره: نام و واحد لازم اند، قیمت ها منفی نیستند و کد کالا (IdProduct) میان
        /// کالاها تکراری نیست. با autoFixValidationErrorsCount بزرگتر از صفر، کد خالی یا تکراری با کد بعدی
        /// گروه جایگزین می شود. فهرست های همراه (مشخصات فنی، انبارها، فایل ها) باید از آن همین کالا باشند.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token = default,
            int autoFixValidationErrorsCount = 0,
            Dictionary<Guid, List<PrdTechnicalBusiness>> prdTechnicalList = null,
            Dictionary<Guid, List<PrdAnbarRelationBusiness>> prdAnbarRalationList = null,
            Dictionary<Guid, List<FileInfoBusiness>> fileInfo = null, string tranName = "")
        {
            // Each check adds its errors to one result rather than stopping. An exception ends the
            // remaining checks; it is logged and added as an error.
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrWhiteSpace(Name))
                    res.AddError(system, "نام کالا وارد نشده است", nameof(Name));
                if (GuidVahed == Guid.Empty)
                    res.AddError(system, "واحد کالا انتخاب نشده است", nameof(GuidVahed));
                // Sell1 to Sell8 and Buy1 to Buy3 are tested here. BuyLast is not among them.
                if (new[] { Sell1, Sell2, Sell3, Sell4, Sell5, Sell6, Sell7, Sell8, Buy1, Buy2, Buy3 }.Any(p => p < 0))
                    res.AddError(system, "قیمت کالا نمی تواند منفی باشد");

                // The duplicate lookup runs only for a non-blank code. A hit carrying this
                // product's own Guid is its stored self and does not count as a duplicate.
                var duplicate = !string.IsNullOrWhiteSpace(IdProduct)
                    ? await ClsCache.GetCache(ContextGuid).CacheRepository.IProduct.GetByIdProductAsync(IdProduct, token, tranName)
                    : null;
                var codeIsInvalid = string.IsNullOrWhiteSpace(IdProduct) || (duplicate != null && duplicate.Guid != Guid);
                // Auto-fix needs a positive count and a group, taken from FirstGroupGuid first and
                // otherwise GuidGroup. It overwrites both Code and IdProduct, so Code 1025 gives
                // IdProduct "1025", and no error is added.
                if (codeIsInvalid && autoFixValidationErrorsCount > 0 && (FirstGroupGuid ?? GuidGroup) != Guid.Empty)
                {
                    Code = await GetNextCodeAsync(ContextGuid, FirstGroupGuid ?? GuidGroup, null, token, tranName);
                    IdProduct = Code.ToString();
                }
                else if (codeIsInvalid)
                    res.AddError(system, string.IsNullOrWhiteSpace(IdProduct) ? "کد کالا وارد نشده است" : $"کد کالا {IdProduct} تکراری می باشد", nameof(IdProduct));

                // Each dictionary is keyed by product Guid. Any key other than this product's Guid
                // adds an error. A null or empty dictionary passes.
                if (prdTechnicalList != null && prdTechnicalList.Keys.Any(k => k != Guid))
                    res.AddError(system, "مشخصات فنی کالای دیگری همراه این کالا فرستاده شده است");
                if (prdAnbarRalationList != null && prdAnbarRalationList.Keys.Any(k => k != Guid))
                    res.AddError(system, "انبارهای کالای دیگری همراه این کالا فرستاده شده است");
                if (fileInfo != null && fileInfo.Keys.Any(k => k != Guid))
                    res.AddError(system, "فایل های کالای دیگری همراه این کالا فرستاده شده است");
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        #region ========== همگام سازی با سرور (ISyncFromClient2Server)

        public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(PacketParser.EventArgs.SaveResponse item, CancellationToken token, short tryCount, string tranName)
            => ClsCache.GetCache(ContextGuid).CacheRepository.IProduct.SetSaveResultAsync(item, token, tryCount, tranName);

        /// <summary>
        /// Instance wrapper over the static ResendNotSentsAsync. contextGuid is passed as given and
        /// is not taken from this product.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxparalelTask)
            => ResendNotSentsAsync(contextGuid, token, tranName, maxparalelTask);

        /// <summary>The sync form of Send2ServerAsync; the product is sent with the context's own buffer login.</summary>
        public Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority)
            => Send2ServerAsync(token);

        #endregion

        #region ========== شناسه و عنوان مالیاتی (متادیتای کالا)

        /// <summary>
        /// Metadata key under which GetTaxCodeAsync looks up the tax code.
        /// </summary>
        private const string TaxCodeMetaKey = "شناسه مالیاتی کالا";

        private async Task<string> GetMetaValueAsync(string key, CancellationToken token, string tranName)
        {
            // A product still carrying Guid.Empty can have no metadata rows, so no query is made
            // and an empty string comes back.
            if (Guid == Guid.Empty) return "";
            var filter = new MetaDataFilter { EntityGuid = Guid, EntityType = EntityPart.AnbarCommodity, Key = key };
            var list = await ClsCache.GetCache(ContextGuid).CacheRepository.MetaData.GetAllAsync(filter, token, tranName);
            // When several entries share the key, only the first one returned is used.
            return list?.FirstOrDefault()?.Value ?? "";
        }

        /// <summary>Metadata the product window's pages set (SEO, other units); written with the product's next save under the key's name.</summary>
        private readonly Dictionary<ProductMetaKey, string> _pageMetaData = new Dictionary<ProductMetaKey, string>();

        /// <summary>
        /// A later call with the same key replaces the earlier value. Null is stored as an empty
        /// string.
        /// </summary>
        public void AddMetaData(ProductMetaKey key, string value) => _pageMetaData[key] = value ?? "";

        /// <summary>The value a page set for key, else the one stored in the product's metadata.</summary>
        public async Task<string> GetMetaDataAsync(ProductMetaKey key, CancellationToken token = default, string tranName = "")
            => _pageMetaData.TryGetValue(key, out var value) ? value : await GetMetaValueAsync(key.ToString(), token, tranName);

        /// <summary>شناسه مالیاتی کالا که در متادیتای کالا نگه داشته می شود</summary>
        public async Task<string> GetTaxCodeAsync(CancellationToken token = default, string tranName = "")
        {
            // The value is cached in _taxCode. An empty stored code is looked up again on every
            // call, because emptiness is what triggers the query.
            if (string.IsNullOrEmpty(_taxCode))
                _taxCode = await GetMetaValueAsync(TaxCodeMetaKey, token, tranName);
            return _taxCode;
        }

        /// <summary>عنوان دیگر کالا (مالیاتی، روی بارکد) که با کد نوع عنوان در متادیتای کالا نگه داشته می شود</summary>
        public async Task<string> GetNameAsync(EnProductNameType type, CancellationToken token = default, string tranName = "")
        {
            // The metadata key is the enum's numeric value as text, so a member with value 3 is
            // looked up under "3". Only the tax name is cached; other types query on every call.
            if (type == EnProductNameType.Tax)
            {
                if (string.IsNullOrEmpty(_taxName))
                    _taxName = await GetMetaValueAsync(((int)type).ToString(), token, tranName);
                return _taxName;
            }
            return await GetMetaValueAsync(((int)type).ToString(), token, tranName);
        }

        #endregion

        #region ========== قیمت ها و گروه ها

        /// <summary>
        /// Leaves an empty list rather than null, so later adds start from nothing.
        /// </summary>
        public void ClearPriceList() => _priceList = new List<ProductPriceRelationBusiness>();

        public void AddToPriceList(ProductPriceRelationBusiness item)
        {
            // Null items are skipped. There is no duplicate check, so adding the same relation
            // twice keeps both copies.
            if (item == null) return;
            _priceList ??= new List<ProductPriceRelationBusiness>();
            _priceList.Add(item);
        }

        /// <summary>
        /// Each item goes through AddToPriceList, so nulls are skipped the same way.
        /// </summary>
        public Task AddRangeToPriceListAsync(IEnumerable<ProductPriceRelationBusiness> list, CancellationToken token = default)
        {
            foreach (var item in list ?? Enumerable.Empty<ProductPriceRelationBusiness>())
                AddToPriceList(item);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Leaves an empty list, so groups added afterwards restart their Ordinal at 0.
        /// </summary>
        public void ClearGroupRelationList() => _prdGroupRelation = new List<ProductGroupRelationBusiness>();

        /// <summary>پیوند کالا با گروه groupGuid را برمی دارد</summary>
        public void RemoveFromGroupRelationList(Guid groupGuid) => _prdGroupRelation?.RemoveAll(q => q.GroupGuid == groupGuid);

        /// <summary>کالا را به گروه groupGuid می افزاید؛ گروه تکراری افزوده نمی شود</summary>
        public void AddToGroupRelationList(Guid groupGuid)
        {
            _prdGroupRelation ??= new List<ProductGroupRelationBusiness>();
            // A group already in the list stops the add, so each group appears only once.
            if (_prdGroupRelation.Any(q => q.GroupGuid == groupGuid)) return;
            // Ordinal is the count before the add, so the first group gets 0 and the second gets
            // 1. ProductGuid is this product's Guid at that moment.
            _prdGroupRelation.Add(new ProductGroupRelationBusiness(ContextGuid)
            {
                GroupGuid = groupGuid,
                ProductGuid = Guid,
                Ordinal = (short)_prdGroupRelation.Count,
            });
        }

        #endregion
    }
}
