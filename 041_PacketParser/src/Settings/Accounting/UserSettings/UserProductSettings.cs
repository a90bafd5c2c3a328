/*
 * Per-user product options: the fields a search covers, which of eight price levels are on, the
 * sort and search options, and three in-memory dictionaries. SellPricesDic and
 * SellPricesIncreaseDic map a Guid to the sell-price sets from ProductSetSellPrice.cs.
 * LastVahedPrdGuidDic keeps one Vahed Guid per product and Document type. GetLastVahedGUId and
 * SetLastVahedGUId both build that dictionary's key through GenerateKey, so a value stored by one
 * can be found by the other only while both use that method.
 */
using PacketParser.Entities;
using PacketParser.Settings.Accounting.UserSettings.Model;
using System;
using System.Collections.Concurrent;
using System.Xml.Serialization;

namespace PacketParser.Settings.Accounting.UserSettings
{
    public class UserProductSettings
    {
        public bool SrchByName { set; get; } = true;
        /// <summary>نام نمایشی کالا (NameForDisplay) به جای نام آن نشان داده شود</summary>
        public bool ShowNameForDisplayAgainstName { set; get; }
        public bool SrchByCode { set; get; } = true;
        public bool SrchByDescription { set; get; }
        public bool SrchByTechnical1 { set; get; }
        public bool SrchByTechnical2 { set; get; }
        public bool SrchByTechnical3 { set; get; }
        public bool SrchByTechnical4 { set; get; }
        public bool SrchByTechnical5 { set; get; }
        public bool SrchByTechnical6 { set; get; }
        public bool SrchByTechnical7 { set; get; }
        public bool SrchByTechnical8 { set; get; }
        public ProductSort ProductSort { set; get; }
        public bool PriceLevel1 { set; get; }
        public bool PriceLevel2 { set; get; }
        public bool PriceLevel3 { set; get; }
        public bool PriceLevel4 { set; get; }
        public bool PriceLevel5 { set; get; }
        public bool PriceLevel6 { set; get; }
        public bool PriceLevel7 { set; get; }
        public bool PriceLevel8 { set; get; }
        public ProductSearchOption ProductSearchOption { set; get; }
        /// <summary>
        /// کنترل فرم کالا و خدمات
        /// </summary>
        public PacketParser.Entities.SearchLocation ProductSearchLocation { set; get; }

        /// <summary>
        /// These are public fields, which XmlSerializer would otherwise write. XmlIgnore keeps them
        /// out of XML output, and a new instance always starts with empty dictionaries.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ConcurrentDictionary<Guid, ProductSetSellPrices> SellPricesDic = new ConcurrentDictionary<Guid, ProductSetSellPrices>();
        [System.Xml.Serialization.XmlIgnore]
        public ConcurrentDictionary<Guid, ProductSetSellPricesIncrease> SellPricesIncreaseDic = new ConcurrentDictionary<Guid, ProductSetSellPricesIncrease>();
        [System.Xml.Serialization.XmlIgnore]
        public ConcurrentDictionary<string, Guid> LastVahedPrdGuidDic = new ConcurrentDictionary<string, Guid>();
        /// <summary>
        /// The key is the Guid in its default 36-character hyphenated form followed by the enum's
        /// short value, with no separator. For a Type of 3 the key is the Guid text followed by
        /// "3". Because the Guid part has a fixed length, keys for different products cannot run
        /// together.
        /// </summary>
        private string GenerateKey(Guid ProductsGuid, Document Type)
        {
            return $"{ProductsGuid}{(short)Type}";
        }

        /// <summary>
        /// Returns Guid.Empty both when no entry exists for the key and when an exception is caught
        /// and logged. Callers therefore cannot tell a missing value from a failure.
        /// </summary>
        public Guid GetLastVahedGUId(Guid ProductsGuid, Document Type)
        {
            using (JaegerMonitor Monitor = new JaegerMonitor("GetLastVahedGUId"))
                try
                {
                    var key = GenerateKey(ProductsGuid, Type);
                    // The out variable named Guid hides the type inside this block, which is why
                    // the fallbacks spell out System.Guid.Empty.
                    if (LastVahedPrdGuidDic.TryGetValue(key, out var Guid))
                        return Guid;
                    return System.Guid.Empty;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return System.Guid.Empty;
                }
        }

        /// <summary>
        /// Replaces any Vahed Guid stored for the product and Document type. The old entry is
        /// removed first so that TryAdd finds the key free. The results of both calls are ignored,
        /// and exceptions are logged rather than thrown.
        /// </summary>
        public void SetLastVahedGUId(Guid ProductsGuid, Document Type, Guid VaheGuid)
        {
            using (JaegerMonitor Monitor = new JaegerMonitor("SetLastVahedGUId"))
                try
                {
                    var key = GenerateKey(ProductsGuid, Type);
                    LastVahedPrdGuidDic.TryRemove(key, out var Guid);
                    LastVahedPrdGuidDic.TryAdd(key, VaheGuid);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
        }
    }
}
