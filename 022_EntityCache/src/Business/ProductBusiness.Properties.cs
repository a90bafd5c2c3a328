/*
 * Holds the state and accessors of the ProductBusiness entity: plain properties, normalised text
 * fields, server and delivery status, and lazily loaded related lists. Text setters pass values
 * through Text.FixString and turn null into an empty string. Several decimal getters re-parse
 * their stored value before returning it. Technical-info records are loaded on first request into
 * _prdTech, and any missing keys are then filled from the first group's titles or from the
 * accounting settings. The full-text index builder reads that same cached list, so it only sees
 * technical names after that load. The remaining lookups delegate to the per-context repository
 * obtained from ClsCache.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Selection;
using EntityCache.Business.Core;
using EntityCache.Business.Products;
using EntityCache.Interfaces;
using EntityCache.Models.Accounting.Prd;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class ProductBusiness : BaseBusiness<ProductBusiness>, IProduct, IProductCompact, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, ISyncFromClient2Server<ProductBusiness>, IDeliverableEntity, IEditableDelivery, IFileAttachment, IProductMicro
    {
        /// <summary>
        /// JsonIgnore keeps this token source, and the two file lists below, out of the serialised
        /// form of the product.
        /// </summary>
        [JsonIgnore]
        private CancellationTokenSource _send2ServerToken = new CancellationTokenSource();

       
        [JsonIgnore]
        private List<FileInfoBusiness> _addedFileList = new List<FileInfoBusiness>();
       
        [JsonIgnore]
        private List<FileInfoBusiness> _removedFileList = new List<FileInfoBusiness>();
      
        /// <summary>
        /// Both start as empty strings rather than null.
        /// </summary>
        private string _taxCode = "",_taxName="";
     
        /// <summary>
        /// Defaults to the moment the instance is constructed, not the moment it is saved.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        /// <summary>
        /// DefaultValue(true) matches the initialiser, so a serialiser that skips default values
        /// treats true as the value to omit.
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; } = true;

        /// <summary>
        /// The getter does not return the raw field. It converts the stored decimal to its string
        /// form and runs it through PacketParser.Utilities.ParseToDecimal with 0.000m and 3, while
        /// the setter stores the value unchanged. Height, V2Qt, V3Qt, V4Qt, Width and Length follow
        /// the same pattern.
        /// </summary>
        public decimal BPercent3
        {
            get => PacketParser.Utilities.ParseToDecimal(bPercent3.ToString(), 0.000m, 3);
            set
            {
                bPercent3 = value;
            }
        }

      
        public decimal BPercent4
        {
            get => PacketParser.Utilities.ParseToDecimal(bPercent4.ToString(), 0.000m, 3);
            set
            {
                bPercent4 = value;
            }
        }

        /// <summary>
        /// Rejects any year outside 2001 to 2049. For example, 2000-12-31 and 2050-01-01 both throw
        /// ArgumentOutOfRangeException, while 2001-01-01 is stored. Because the check is in the
        /// setter, a deserialised out-of-range date fails during deserialisation.
        /// </summary>
        public DateTime CreateDate
        {
            get => _createDate;
            set
            {
                if (value.Year <= 2000 || value.Year >= 2050)
                {
                    throw new ArgumentOutOfRangeException($"Value of CreateDate in {nameof(ProductBusiness)}: {value}");
                }
                _createDate = value;
            }
        }
     
        /// <summary>
        /// Null becomes "". A non-null value is replaced by the result of Text.FixString, or by ""
        /// if that result is null. The same rule applies to every string setter written this way
        /// below.
        /// </summary>
        public string FullContent { get => _fullContent; set => _fullContent = (value != null ? Text.FixString(value) : null) ?? ""; }

        public decimal Height { get => PacketParser.Utilities.ParseToDecimal(_height.ToString(), 0.000m, 3); set => _height = value; }
        public bool IsTax { get; set; }
        public bool IsSerial { get; set; }

        public decimal KardexPrice { get; set; }

        public string Keywords { get => _keywords; set => _keywords = (value != null ? Text.FixString(value) : null) ?? ""; }

        public string MetaDesc { get => _metaDesc; set => _metaDesc = (value != null ? Text.FixString(value) : null) ?? ""; }

        public ProductMojodiSt Mojodi { get; set; }

        public string OtherPics { get => _otherPics; set => _otherPics = (value != null ? Text.FixString(value) : null) ?? ""; }

        public string QuickText { get => _quickText; set => _quickText = (value != null ? Text.FixString(value) : null) ?? ""; }

        public bool ScaleSt { get; set; }

        public decimal Score { get; set; }

        public decimal V2Qt { get => PacketParser.Utilities.ParseToDecimal(_v2Qt.ToString(), 0.000m, 3); set => _v2Qt = value; }

        public decimal V3Qt { get => PacketParser.Utilities.ParseToDecimal(_v3Qt.ToString(), 0.000m, 3); set => _v3Qt = value; }

        public decimal V4Qt { get => PacketParser.Utilities.ParseToDecimal(_v4Qt.ToString(), 0.000m, 3); set => _v4Qt = value; }

        public decimal Width { get => PacketParser.Utilities.ParseToDecimal(_width.ToString(), 0.000m, 3); set => _width = value; }

        public decimal Length { get => PacketParser.Utilities.ParseToDecimal(_length.ToString(), 0.000m, 3); set => _length = value; }

        public decimal OrderPoint { get; set; }

        public EnProductType Type { get; set; }

        public Guid? MasterGuid { get; set; }
        /// <summary>
        /// Recomputed through ServerSt on every read and excluded from JSON, so it always reflects
        /// the current ServerStatus, HostRefrenced and DeliveryId.
        /// </summary>
        [JsonIgnore]
        public string SendToServerStatus => ServerSt();
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        private string _deliveryMessage="";
        public string DeliveryMessage { get => _deliveryMessage; set => _deliveryMessage = (value != null ? Text.FixString(value) : null) ?? ""; }

        private string _deliveryShortMessage="";
        public string DeliveryShortMessage { get => _deliveryShortMessage; set => _deliveryShortMessage = (value != null ? Text.FixString(value) : null) ?? ""; }

        private string _hostRefrenced="";
        public string HostRefrenced { get => _hostRefrenced; set => _hostRefrenced = (value != null ? Text.FixString(value) : null) ?? ""; }
        public bool IsLastPriceForCustomer { get; set; }
        [JsonIgnore]
        public OrderBusiness order { get; set; }
        public Guid? TolidFormulaGuid { get; set; }
        public string MappId { get; set; }
        private string _description = "";
        private DateTime _createDate = DateTime.Now;
        [JsonIgnore]
        public bool IsChecked { get; set; }
        [JsonIgnore]
        public List<ProductTagsRecord> TagList { get; set; }

        /// <summary>
        /// Creates the backing list on first access. Every read also removes null and disposed
        /// entries from it, so reading mutates the list. The caller receives the live backing list
        /// through a read-only interface, not a copy.
        /// </summary>
        public IReadOnlyCollection<ProductPriceRelationBusiness> PriceList
        {
            get
            {
                if (_priceList == null)
                    _priceList = new List<ProductPriceRelationBusiness>();

                _priceList.RemoveAll(q => q == null || q.IsDisposed);
                return _priceList;
            }
        }
        /// <summary>
        /// Same lazy creation and pruning of null or disposed entries as PriceList, applied to the
        /// group relations.
        /// </summary>
        public IReadOnlyCollection<ProductGroupRelationBusiness> GroupList
        {
            get
            {
                
                    if (_prdGroupRelation == null)
                        _prdGroupRelation = new List<ProductGroupRelationBusiness>();

                    _prdGroupRelation.RemoveAll(q => q == null || q.IsDisposed);

                    return _prdGroupRelation;
            }
        }

        /// <summary>
        /// A freshly constructed product is marked as new and bound to the given cache context.
        /// </summary>
        public ProductBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
            ChangeStatus = EntityChangeSt.New;
        }


        /// <summary>
        /// Fetches the technical records once and caches them in _prdTech. Later calls reuse the
        /// cache, drop null entries and refill missing keys. If the loader returns null, _prdTech
        /// stays null and null is returned, so the next call tries to load again. Errors are logged
        /// and rethrown.
        /// </summary>
        public async Task<IReadOnlyList<PrdTechnicalBusiness>> GetPrdTechnicalListAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            try
            {
                if (_prdTech == null)
                {
                    var lst = await GetPrdTechnicalListAsync(ContextGuid, Guid, token);
                    _prdTech = lst != null ? lst.ToList() : null;
                }
                _prdTech = _prdTech?.Where(p => p != null)?.ToList();
                await FillPrdTechnicalKeysAsync(system, token, tranName);

                return _prdTech;
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Runs only when at least one cached record has an empty Key. Each record for types 1
        /// through 8 then gets its Key from the matching title on the first group's TechInfo,
        /// falling back to the name in the accounting settings. Records that already had a key are
        /// overwritten as well.
        /// </summary>
        private async Task FillPrdTechnicalKeysAsync(EnSystem system,CancellationToken token = default, string tranName = "")
        {
            try
            {
                if (_prdTech?.Any(q => string.IsNullOrEmpty(q.Key)) == true)
                {
                    // Without a non-empty first group there is no source for titles, so the keys
                    // stay empty.
                    if ((FirstGroupGuid ?? Guid.Empty) == Guid.Empty)
                    {
                        return;
                    }

                    var group = await PrdGroupBusiness.GetAsync(ContextGuid, FirstGroupGuid.Value, token, tranName);

                    if (group == null)
                    {
                        return;
                    }

                    AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                    // SingleOrDefault throws if two records share a TechnicalType. That exception
                    // reaches the catch below, where it is logged and rethrown.
                    var finfo = _prdTech?.SingleOrDefault(q => q.TechnicalType == 1);
                    if (finfo != null)
                    {
                        finfo.Key = !string.IsNullOrEmpty(group?.TechInfo?.TechnicalInfo1Title) ? group.TechInfo.TechnicalInfo1Title : setting.Products.TechnicalInfo1Name;
                    }

                    var finfo2 = _prdTech?.SingleOrDefault(q => q.TechnicalType == 2);
                    if (finfo2 != null)
                    {
                        finfo2.Key = !string.IsNullOrEmpty(group?.TechInfo?.TechnicalInfo2Title) ? group.TechInfo.TechnicalInfo2Title : setting.Products.TechnicalInfo2Name;
                    }

                    var finfo3 = _prdTech?.SingleOrDefault(q => q.TechnicalType == 3);
                    if (finfo3 != null)
                    {
                        finfo3.Key = !string.IsNullOrEmpty(group?.TechInfo?.TechnicalInfo3Title) ? group.TechInfo.TechnicalInfo3Title : setting.Products.TechnicalInfo3Name;
                    }

                    var finfo4 = _prdTech?.SingleOrDefault(q => q.TechnicalType == 4);
                    if (finfo4 != null)
                    {
                        finfo4.Key = !string.IsNullOrEmpty(group?.TechInfo?.TechnicalInfo4Title) ? group.TechInfo.TechnicalInfo4Title : setting.Products.TechnicalInfo4Name;
                    }

                    var finfo5 = _prdTech?.SingleOrDefault(q => q.TechnicalType == 5);
                    if (finfo5 != null)
                    {
                        finfo5.Key = !string.IsNullOrEmpty(group?.TechInfo?.TechnicalInfo5Title) ? group.TechInfo.TechnicalInfo5Title : setting.Products.TechnicalInfo5Name;
                    }

                    var finfo6 = _prdTech?.SingleOrDefault(q => q.TechnicalType == 6);
                    if (finfo6 != null)
                    {
                        finfo6.Key = !string.IsNullOrEmpty(group?.TechInfo?.TechnicalInfo6Title) ? group.TechInfo.TechnicalInfo6Title : setting.Products.TechnicalInfo6Name;
                    }


                    var finfo7 = _prdTech?.SingleOrDefault(q => q.TechnicalType == 7);
                    if (finfo7 != null)
                    {
                        finfo7.Key = !string.IsNullOrEmpty(group?.TechInfo?.TechnicalInfo7Title) ? group.TechInfo.TechnicalInfo7Title : setting.Products.TechnicalInfo7Name;
                    }

                    var finfo8 = _prdTech?.SingleOrDefault(q => q.TechnicalType == 8);
                    if (finfo8 != null)
                    {
                        finfo8.Key = !string.IsNullOrEmpty(group?.TechInfo?.TechnicalInfo8Title) ? group.TechInfo.TechnicalInfo8Title : setting.Products.TechnicalInfo8Name;
                    }
                }
                
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                throw;
            }


        }

       
        /// <summary>
        /// Passes default for the third argument of GetAllAsync. Returns null when the repository
        /// yields null; otherwise it returns a read-only wrapper over a new list.
        /// </summary>
        public static async Task<IReadOnlyList<PrdTechnicalBusiness>> GetPrdTechnicalListAsync(string contextGuid, Guid guid, CancellationToken token = default)
        {
            var lst = await PrdTechnicalBusiness.GetAllAsync(contextGuid, guid, default, token);

            return lst?.ToList()?.AsReadOnly();
        }


        /// <summary>
        /// Builds the display text for ServerStatus. Sending uses a fixed text. Error and success
        /// append HostRefrenced in parentheses, so host "A1" gives "&lt;display&gt;(A1)".
        /// DeliveryDone appends DeliveryId, so 42 gives "&lt;display&gt;(42)". Ready and wait show
        /// only the display name. Any other value falls into the default branch, which adds the raw
        /// enum value to a fixed text.
        /// </summary>
        public string ServerSt()
        {
            switch (ServerStatus)
            {
                case ServerStatusForClient.sending:
                    return "در حال ارسال..";
                case ServerStatusForClient.Error:
                    return ServerStatus.GetDisplay() + "(" + HostRefrenced + ")";
                case ServerStatusForClient.success:
                    return ServerStatus.GetDisplay() + "(" + HostRefrenced + ")";
                case ServerStatusForClient.ready:
                    return ServerStatus.GetDisplay();
                case ServerStatusForClient.wait:
                    return ServerStatus.GetDisplay() ;

                case ServerStatusForClient.DeliveryDone:
                    return string.Format("{0}({1})",ServerStatus.GetDisplay(),DeliveryId);
                default:
                    return string.Format("خطا در تشخیص{0}",ServerStatus);

            }
        }

        /// <summary>
        /// The products whose kind (goods or service) differs from their group's (data check 55).
        /// </summary>
        public static Task<List<PacketParser.BusinessLayer.Models.Product.ProductGroupConflictModel>> GetAllProductGroupConflictAsync(string contextGuid,
            CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IProduct.GetAllProductGroupConflictAsync(token, tranName);

        /// <summary>
        /// Uses this instance's own ContextGuid and Guid, so the product must already be bound to
        /// its context.
        /// </summary>
        public Task<List<ProductBusiness>> GetVariationProductAsync(CancellationToken token = default)
        {
            var variationRepo = ClsCache.GetCache(ContextGuid).CacheRepository.IProduct;
            return variationRepo.GetVariationProductAsync(Guid, token);
        }

        /// <summary>
        /// Index terms come from the name and product code joined by a space, for example "Bolt"
        /// and "B12" become "Bolt B12" before Text.PrepareForIndexing.
        /// </summary>
        internal List<string> FullTextIndexOnName_CodeFields()
        {

            return Text.PrepareForIndexing(Name + " " +  IdProduct);
        }
        /// <summary>
        /// Reads only the cached _prdTech. If GetPrdTechnicalListAsync has not run, every technical
        /// name contributes an empty string and the index covers only name, description and code. A
        /// duplicated TechnicalType makes SingleOrDefault throw, which is logged and rethrown.
        /// </summary>
        internal List<string> FullTextIndexOnAllFields()
        {
            try
            {
                var fInfo1 = _prdTech?.SingleOrDefault(q => q.TechnicalType == 1)?.Name ?? "";
                var fInfo2 = _prdTech?.SingleOrDefault(q => q.TechnicalType == 2)?.Name ?? "";
                var fInfo3 = _prdTech?.SingleOrDefault(q => q.TechnicalType == 3)?.Name ?? "";
                var fInfo4 = _prdTech?.SingleOrDefault(q => q.TechnicalType == 4)?.Name?? "";
                var fInfo5 = _prdTech?.SingleOrDefault(q => q.TechnicalType == 5)?.Name ?? "";
                var fInfo6 = _prdTech?.SingleOrDefault(q => q.TechnicalType == 6)?.Name ?? "";
                var fInfo7 = _prdTech?.SingleOrDefault(q => q.TechnicalType == 7)?.Name ?? "";
                var fInfo8 = _prdTech?.SingleOrDefault(q => q.TechnicalType == 8)?.Name ?? "";

                return Text.PrepareForIndexing(Name + " " + Description + " " + IdProduct + "  " + fInfo1 + " " + fInfo2 + " " + fInfo3 + " " + fInfo4 + " " + fInfo5 + " " + fInfo6 + " " + fInfo7 + " " + fInfo8);
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                throw;
            }
        }



        /// <summary>
        /// The URL is resolved by FileInfoBusiness from this product's context and Guid.
        /// </summary>
        public Task<string> GetPicFullPathAsync(CancellationToken token = default)
        {
            return FileInfoBusiness.GetDefaultProductUrlAsync(ContextGuid, Guid, token);


        }

     

        /// <summary>
        /// Uses the contextGuid argument rather than the instance's ContextGuid. The result is null
        /// when the repository returns null or an empty list, and SingleOrDefault throws if more
        /// than one relation matches the product and depot.
        /// </summary>
        public async Task<PrdAnbarRelationBusiness> GetAnbarRelationAsync(string contextGuid,Guid depotGuid, CancellationToken token = default, string tranName = "")
        {

            var lst = await ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarRelation.GetAnbarRelationsAsync(Guid, depotGuid, token, tranName);
            return lst?.SingleOrDefault();
        }
    }
}
