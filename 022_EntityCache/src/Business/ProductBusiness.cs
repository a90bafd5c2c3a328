/*
 * Builds the attribute-value combinations used for product variations. It also splits a product
 * into a new parent record of kind Variation and turns the current instance into a simple product
 * that points at that parent. While splitting it copies attributes, existing child products,
 * technical specifications, images, groups and prices onto the new record. The split runs all of
 * its work inside one named transaction across the accounting and global database managers; it
 * opens that transaction itself when the caller supplies none. It also checks the children's
 * attribute counts and declares the product's persisted and computed properties.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Selection;
using EntityCache.Business.Core;
using EntityCache.Business.Products;
using EntityCache.Core;
using EntityCache.Filters;
using EntityCache.Interfaces;
using EntityCache.Mapping.BusinessMappers.Accounting;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class ProductBusiness : BaseBusiness<ProductBusiness>, PacketParser.Entities.IProduct, PacketParser.Entities.IProductCompact, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, ISyncFromClient2Server<ProductBusiness>, IDeliverableEntity, IEditableDelivery, IFileAttachment, IProductMicro
    {
        #region Genarate master code by attribute

        /// <summary>
        /// Returns the cartesian product of the attribute values grouped by Ordinal, as an already
        /// completed task. For example, Color {Red, Blue} at minOrdinal and Size {S, M} at another
        /// ordinal give "Red S", "Red M", "Blue S" and "Blue M", each with two value Guids. Null or
        /// empty input throws ArgumentException.
        /// </summary>
        private Task<List<clsProductAttributeName>> GenerateAttributeNameAsync(List<clsProductAttribute> list, short minOrdinal)
        {
            if (list is null || !list.Any())
                throw new ArgumentException(nameof(list));
            try
            {
                // The remaining ordinals are combined in order of their first appearance in the
                // list, not in numeric order, and this order decides the word order in the names.
                var ordinalList = list.Where(p => p.Ordinal != minOrdinal).Select(p => p.Ordinal).Distinct().ToList();

                // Seeds the combinations from the minOrdinal group. If no entry has that ordinal,
                // the seed is empty and the nested loops below never add anything, so the result
                // stays empty.
                var ret = list.Where(p => p.Ordinal == minOrdinal).Select(p => new clsProductAttributeName(p.Name, new List<Guid> { p.AttributeValueGuid })).ToList();
                foreach (var ordinal in ordinalList)
                {
                    var retNew = new List<clsProductAttributeName>();
                    var newList = list.Where(p => p.Ordinal == ordinal).ToList();
                    foreach (var res in ret)
                        foreach (var item in newList)
                        {
                            // Copies the Guid list so that each new combination owns its own list
                            // instead of growing one that is shared with the previous combination.
                            var valueGuid = res.AttributeValueGuidList.ToList();
                            valueGuid.Add(item.AttributeValueGuid);
                            retNew.Add(new clsProductAttributeName($"{res.Name} {item.Name}", valueGuid));
                        }

                    ret = retNew;
                }
              
                return Task.FromResult(ret);

            }
            catch (Exception ex)
            {
                // Logs the exception and rethrows it unchanged.
                Log.Error(ex, "");

                throw;
            }
        }

        #endregion

        #region GenerateMaster product
        /// <summary>
        /// Returns a result wrapper whose value is the new parent record. Failures are gathered
        /// into that wrapper rather than thrown. When tranName is empty, the method starts a
        /// transaction named by a fresh Guid and closes it in the finally block; otherwise the work
        /// joins the caller's transaction.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<ProductBusiness>> GenerateAndSaveMasterProductAsync(List<Guid> attributeValueList, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            var res = new ReturnedSaveFuncInfoWithValue<ProductBusiness>();
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            try
            {
                if (autoTran)
                {
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.NewCalling);
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.NewCalling);
                }

                ProductBusiness mappedProduct = await Mapping.BusinessMappers.ProductMapper.Instance.MapAsync(ContextGuid, this, new ProductBusiness(ContextGuid), tranName, token);
                // Returns null instead of a result wrapper. The finally block still runs and
                // closes the transaction this method opened, if it opened one.
                if (mappedProduct == null) return null;
                // The copy gets a new identity and no master of its own, so it can act as the
                // parent that the current product will point to.
                mappedProduct.Guid = Guid.NewGuid();
                mappedProduct.MasterGuid = null;
                mappedProduct.IndexingType = EnProductIndex.None;
                mappedProduct.ServerStatus = ServerStatusForClient.Normal;
                mappedProduct.Kind = EnProductKind.Variation;
                if (AttributeRelations?.Any() == true)
                {
                    await mappedProduct.AddAttributeRelationListAsync(AttributeRelations, token);
                }

                // Registers the current product with the new record through AddAttributeAsync; the
                // loop below does the same for each existing child.
                await mappedProduct.AddAttributeAsync(this);

                // add zir majmoe ha
                var filter = new ProductCompactFilter() { MasterGuid = this.Guid, LoadJustParents = false };
                // Finds the products whose MasterGuid is the current product. Each one is loaded
                // in full and moved under the new record before it is registered.
                var child = await ProductCompactBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, filter, token, tranName);
                if (child != null && child.Any())
                    foreach (var item in child)
                    {
                        var cls = await item.GetFullProductAsync();
                        cls.MasterGuid = mappedProduct.Guid;
                        await mappedProduct.AddAttributeAsync(cls);
                    }


                ClsCache.GetCache(ContextGuid).CacheRepository.IProduct.ResetCache(token, tranName);

                mappedProduct.SetAttributeGuidList(attributeValueList);
                Dictionary<Guid, List<PrdTechnicalBusiness>> masterTechnicalDic = new Dictionary<Guid, List<PrdTechnicalBusiness>>();
                Dictionary<Guid, List<FileInfoBusiness>> masterFileInfoDic = new Dictionary<Guid, List<FileInfoBusiness>>();
              
                ///این قسمت جدید برای قابلیت مشخصات فنی کالا برای محصولات مستر اضافه گردیده است
                var child2 = await GetPrdTechnicalListAsync(EnSystem.Accounting, token, tranName);

                if (child2 != null && child2.Any())
                {
                    // Maps copies of the technical rows, so the rows of the current product stay
                    // attached to it. The copies get new Guids and point at the new record.
                    var x=await Mapping.BusinessMappers.Accounting.PrdTechnicalMapper.Instance.MapListAsync(ContextGuid, child2, new List<PrdTechnicalBusiness>(), tranName, token);
                    foreach (PrdTechnicalBusiness item in x)
                    {
                        item.ProductGuid = mappedProduct.Guid;
                        item.Guid = Guid.NewGuid();
                    }
                    // Both dictionaries are keyed by the new record's Guid and are handed to its
                    // SaveAsync at the end.
                    masterTechnicalDic.Add(mappedProduct.Guid, x);
                }

                /// این قسمت دوم جدید برای قابلیت عکس های کالا برای محصولات مستر اضافه گردیده است
                var child3 = await FileInfoBusiness.GetAsync(ContextGuid, Guid, FileManagement_Parts.Product, token, tranName,false);
                // SingleOrDefault throws when more than one active main image exists. That
                // exception ends in the catch block and is recorded in the result.
                var mainImage = child3?.SingleOrDefault(p => p.Status == true) ;
                // child3 is reused here to hold the sub-product images; only the active ones are
                // copied.
                child3 = await FileInfoBusiness.GetAsync(ContextGuid, Guid, FileManagement_Parts.SubProduct, token, tranName,false);
                var secondryImage = child3?.Where(p => p.Status == true).ToList();
                List<FileInfoBusiness> listFileInfo = new List<FileInfoBusiness>();
                if(mainImage != null)
                {
                    FileInfoBusiness fil = await Mapping.BusinessMappers.FileInfoMapper.Instance.MapAsync(ContextGuid, mainImage, new FileInfoBusiness(ContextGuid), tranName, token);
                   
                    fil.Guid = Guid.NewGuid();
                    fil.EntityGuid =  mappedProduct.Guid;
                    listFileInfo.Add(fil);
                }
                if(secondryImage?.Any()==true)
                {
                    var x = await Mapping.BusinessMappers.FileInfoMapper.Instance.MapListAsync(ContextGuid, secondryImage, new List<FileInfoBusiness>(), tranName, token);
                    foreach (FileInfoBusiness item in x)
                    {
                        item.Guid = Guid.NewGuid();
                        item.EntityGuid = mappedProduct.Guid; ;
                    }
                    listFileInfo.AddRange(x);
               }
                if (listFileInfo?.Any() == true)
                {
                    // The dictionary entry is added only when at least one image was copied.
                    masterFileInfoDic.Add(mappedProduct.Guid, listFileInfo);
                }

                ClsCache.GetCache(ContextGuid).CacheRepository.IProduct.ResetCache(token, tranName);

                // From here on the current instance becomes a simple product under the new record.
                // It gets a new Code from its first group when it has one; otherwise it keeps its
                // old Code, which also becomes IdProduct.
                MasterGuid = mappedProduct.Guid;
                if ((FirstGroupGuid ?? Guid.Empty) != Guid.Empty)
                    Code = await GetNextCodeAsync(ContextGuid, FirstGroupGuid.Value, null, token, tranName);
                
                IdProduct = Code.ToString();
                Kind = EnProductKind.SimpleProduct;
                await FillSkuAndSlugAsync(this);
                // Replaces the new record's group links with the current product's groups.
                mappedProduct.ClearGroupRelationList();
                if (GroupList?.Any() == true)
                {
                    foreach (var item in GroupList)
                    {
                        mappedProduct.AddToGroupRelationList(item.GroupGuid);
                    }
                }

                // Replaces the new record's prices with fresh price rows that copy the current
                // values, each with a new Guid and tied to the new record.
                mappedProduct.ClearPriceList();
                if (PriceList?.Any() == true)
                {
                    foreach (var item in PriceList)
                    {
                        mappedProduct.AddToPriceList(new ProductPriceRelationBusiness(ContextGuid) { ContextGuid = ContextGuid, ChangeStatus = EntityChangeSt.New, Guid = Guid.NewGuid(), KasrRial = item.KasrRial, Price = item.Price, PriceLevelGuid = item.PriceLevelGuid, ProductGuid = mappedProduct.Guid, Profit = item.Profit, Quantity = item.Quantity, ServerStatus = ServerStatusForClient.Normal, Type = item.Type, UnitGuid = item.UnitGuid });
                    }
                }

                // The current product is saved first. If that save fails, the method returns
                // before the transaction calls and before the new record is saved.
                res.AddReturnedValue(await SaveAsync(true, "", "", 60000, token, EnSystem.Accounting, true, autoFixValidationErrorsCount: 1, tryCount: 10, tranName: tranName), ReturnedState.NewCalling);

                if (res.HasError)
                {
                    return res;
                }

                // TransactionDestiny is called twice with the current error state, whether or not
                // this method opened the transaction. The finally block makes the same pair of
                // calls with an extra true argument.
                res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError), ReturnedState.NewCalling);
                res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError), ReturnedState.NewCalling);

                if (res.HasError)
                {
                    return res;
                }
             
                // The new record is saved last, together with the technical rows and images
                // gathered earlier under its Guid.
                res.AddReturnedValue(await mappedProduct.SaveAsync(true, "", "", 60000, token, EnSystem.Accounting, true, autoFixValidationErrorsCount: 1, tryCount: 10, tranName: tranName, prdTechnicalList: masterTechnicalDic, fileInfo: masterFileInfoDic), ReturnedState.NewCalling);

                // The value is set after this save, whatever the save reported in res.
                res.value = mappedProduct;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception becomes part of res, so callers must check HasError rather than
                // catch.
                res.AddReturnedValue(ex);
            }
            finally
            {
                // Runs only for a transaction this method opened, and passes the gathered error
                // state into the closing calls.
                if (autoTran)
                {
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError, true), ReturnedState.NewCalling);
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError, true), ReturnedState.NewCalling);
                }
            }

            return res;
        }
        #endregion

        #region check attribut

        /// <summary>
        /// Returns the child products whose number of attribute relations differs from this
        /// product's number of attribute Guids. It returns null when there are no children to
        /// check. For example, with two attribute Guids, a child that has one relation is returned.
        /// </summary>
        public async Task<List<ProductCompactBusiness>> CheckAttributeValidationAsync(EnSystem system, CancellationToken token, string tranName)
        {
            try
            {
                var res = new List<ProductCompactBusiness>();
                var attributeGuidList = await GetAttributeGuidListAsync(token, tranName);
                var filter = new ProductCompactFilter() { KindList = new List<EnProductKind>(1) { EnProductKind.Variation }, MasterGuid = this.Guid, LoadJustParents = false };
                // KindList is cleared right after it is set, so children of every kind are loaded.
                filter.KindList = null;
                var child = await ProductCompactBusiness.GetAllAsync(ContextGuid, system, filter, token, tranName);
                // Leaves out this product itself and any child that has the same Name.
                child = child?.Where(q => q.Guid != Guid && q.Name != Name);
                if (child == null || !child.Any())
                    return null;
                foreach (ProductCompactBusiness item in child)
                {
                    var foundChild = AttributeRelations
                        .Where(q => q.ProductGuid == item.Guid);
                    // Counts only the entries in this product's AttributeRelations whose
                    // ProductGuid is the child; a missing attribute list counts as zero.
                    if ((foundChild?.Count() ?? 0) != (attributeGuidList?.Count() ?? 0))
                        res.Add(item);


                }

                return res;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        #endregion

        #region DatabaseManager

        /// <summary>
        /// Every save and query of this entity goes through the accounting database manager of the
        /// current context.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;

        #endregion

        #region Properties

        public override string ContextGuid { get; set; }

        public Guid Guid { get; set; }

        public bool Special { get; set; }
        public long Code { get; set; }
        public EnProductIndex IndexingType { get; set; }
        public EnProductKind Kind { get; set; }
        public bool IsDependentOnCurrency { get; set; }
        /// <summary>
        /// V2Guid, V3Guid and V4Guid store Guid.Empty as null, so an empty Guid and no value are
        /// never both kept.
        /// </summary>
        public Guid? V2Guid {
            get => v2Guid;
            set => v2Guid = value == Guid.Empty ? null : value;
        }
        public Guid? V3Guid
        {
            get => v3Guid;
            set => v3Guid = value == Guid.Empty ? null : value;
        }
        public Guid? V4Guid
        {
            get => v4Guid;
            set => v4Guid = value == Guid.Empty ? null : value;
        }

        public DateTime? DiscountStartDate { get; set; }
        public DateTime? DiscountEndDate { get; set; }

        public ProductDecimalMetaData DecimalMetaData { get; set; }

        public override EntityChangeSt ChangeStatus { get; set; }

        /// <summary>
        /// Description, IdProduct and Name pass every assigned value through FixString before
        /// storing it.
        /// </summary>
        public string Description { get => _description; set => _description = value.FixString(); }
        public decimal FQuantity { get; set; }
        public FileManagement_Parts Part => FileManagement_Parts.PicPrd;

        public IReadOnlyCollection<FileInfoBusiness> AddedFiles => _addedFileList;

        public IReadOnlyCollection<FileInfoBusiness> RemovedFiles => _removedFileList;

        public Guid? TaxGuid { get; set; }

        /// <summary>
        /// The getter turns the stored value into a string and parses it back through
        /// ParseToDecimal; Weight and the two BPercent properties do the same.
        /// </summary>
        public decimal DiscountPercent { get => PacketParser.Utilities.ParseToDecimal(_discountPercent.ToString()); set => _discountPercent = value; }

        public string IdProduct { get => _idProduct; set => _idProduct = value.FixString(); }
        public DateTime? SendToServerDate { get; set; }
        public string Name
        {
            get => _name;
            set => _name = value.FixString();
        }
        public int Version { get; set; }
        /// <summary>
        /// VariationPrice is left out of JSON serialization.
        /// </summary>
        [JsonIgnore] public decimal VariationPrice { get; set; }
        public List<string> ImageListData { get; set; }
        public PayementType PayementType { get; set; }
        public string Sku  { get; set; }
        public string Slug  { get; set; }

        public decimal Weight
        {
            get => PacketParser.Utilities.ParseToDecimal(_weight.ToString());
            set => _weight = value;
        }
        [JsonIgnore]
        public Guid? FirstGroupGuid { get {

                if (GroupList?.Any()==true)
                    return GroupList.OrderBy(x => x.Ordinal).Take(1).SingleOrDefault().GroupGuid;

                return null;
            } }

        public Guid GuidVahed { get; set; }
        public decimal Amount { get; set; }
        public string AmountForDisplay
        {
            get
            {
                // A product without a MasterGuid, or with an empty one, shows Amount followed by a
                // fixed label. Any other product shows only the number. N0 rounds to a whole
                // number with group separators, for example 1234.6 becomes "1,235" under an
                // English culture.
                if ((MasterGuid ?? Guid.Empty) == Guid.Empty)
                {
                    return string.Format("{0:N0} (زیرمجموعه)", Amount);
                }
                else
                    return Amount.ToString("N0");
            }
        }

        public bool AutoSellSt { get; set; }

        public decimal BPercent1
        {
            get => PacketParser.Utilities.ParseToDecimal(bPercent1.ToString());
            set => bPercent1 = value;
        }
        public decimal BPercent2
        {
            get => PacketParser.Utilities.ParseToDecimal(bPercent2.ToString());
            set => bPercent2 = value;
        }

        #endregion

        #region handeling save event
        /// <summary>
        /// Handlers return a Task, so code that raises this event can await each subscriber.
        /// </summary>
        public event Func<object, PacketParser.EventArgs.ProductOnBusinessSavedEventArgs, Task> OnProductSaved;

        #endregion
    }
}
