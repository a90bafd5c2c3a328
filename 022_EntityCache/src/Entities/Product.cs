/*
 * Stores one product as a SQLite-net row in table Product keyed by Guid. It holds eight price
 * tiers, each with Sell, quantity, Kasr and Sood values, plus shop, stock and delivery-tracking
 * fields. Tier values are decimal properties. The float and double members required by
 * IProductCompact and IProduct are explicit interface implementations that convert to and from
 * these same properties, so both views share one value. CreateDate is range-checked on every read,
 * and ServerStatus is indexed for sync queries.
 */
using PacketParser.Entities;
using SQLite;
using System;
using System.ComponentModel;

namespace EntityCache.Entities
{
    [Table("Product")]
    public class Product : IProduct, IProductCompact, PacketParser.Entities.Interfaces.IDeliverableEntity
    {
        [PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool AutoSellSt { get; set; }
        public decimal BPercent1 { get; set; }
        public decimal BPercent2 { get; set; }
        public decimal BPercent3 { get; set; }
        public decimal BPercent4 { get; set; }
        public decimal Buy1 { get; set; }
        public decimal Buy2 { get; set; }
        public decimal Buy3 { get; set; }
        public decimal BuyLast { get; set; }
        public long Code { get; set; }
        /// <summary>
        /// Starts at construction time; the stored value replaces it when a row is loaded.
        /// </summary>
        private DateTime _createDate = DateTime.Now;
        public DateTime CreateDate
        {
            // A value outside the window from ten years ago to one year ahead reads as the current
            // time, while the field keeps what was stored. The bounds move with the clock, so a
            // date 9 years back reads as stored now but reads as the current time once it is past
            // 10 years. A save reads through this getter, so it writes the replaced value.
            get => (_createDate > DateTime.Now.AddYears(1) || _createDate < DateTime.Now.AddYears(-10)) ? DateTime.Now : _createDate;
            set => _createDate = value;
        }
        public string Description { get; set; }
        public decimal DiscountPercent { get; set; }
        public string FullContent { get; set; }
        public decimal Height { get; set; }
        public string IdProduct { get; set; }
        public bool IsTax { get; set; }
        public bool IsSerial { get; set; }
        public decimal KardexPrice { get; set; }
        public string Keywords { get; set; }
        public string MetaDesc { get; set; }
        public ProductMojodiSt Mojodi { get; set; }
        public string Name { get; set; }
        public string OtherPics { get; set; }
        public string Pic { get; set; }
        public string QuickText { get; set; }
        public bool ScaleSt { get; set; }
        public decimal Score { get; set; }
        public decimal Sell1 { get; set; }
        public decimal Sell1Qt { get; set; }
        public decimal Sell2 { get; set; }
        public decimal Sell2Qt { get; set; }
        public decimal Sell3 { get; set; }
        public decimal Sell3Qt { get; set; }
        public decimal Sell4 { get; set; }
        public decimal Sell4Qt { get; set; }
        public decimal Sell5 { get; set; }
        public decimal Sell5Qt { get; set; }
        public decimal Sell6 { get; set; }
        public decimal Sell6Qt { get; set; }
        public decimal Sell7 { get; set; }
        public decimal Sell7Qt { get; set; }
        public decimal Sell8 { get; set; }
        public decimal Sell8Qt { get; set; }
        public decimal SellKasr1 { get; set; }
        public decimal SellKasr2 { get; set; }
        public decimal SellKasr3 { get; set; }
        public decimal SellKasr4 { get; set; }
        public decimal SellKasr5 { get; set; }
        public decimal SellKasr6 { get; set; }
        public decimal SellKasr7 { get; set; }
        public decimal SellKasr8 { get; set; }
        public decimal SellSood1 { get; set; }
        public decimal SellSood2 { get; set; }
        public decimal SellSood3 { get; set; }
        public decimal SellSood4 { get; set; }
        public decimal SellSood5 { get; set; }
        public decimal SellSood6 { get; set; }
        public decimal SellSood7 { get; set; }
        public decimal SellSood8 { get; set; }
        // The columns hold decimals like ProductBusiness; the older interfaces still declare double/float.
        float IProductCompact.Sell1Qt { get => (float)Sell1Qt; set => Sell1Qt = (decimal)value; }
        float IProductCompact.Sell2Qt { get => (float)Sell2Qt; set => Sell2Qt = (decimal)value; }
        float IProductCompact.Sell3Qt { get => (float)Sell3Qt; set => Sell3Qt = (decimal)value; }
        float IProductCompact.Sell4Qt { get => (float)Sell4Qt; set => Sell4Qt = (decimal)value; }
        float IProductCompact.Sell5Qt { get => (float)Sell5Qt; set => Sell5Qt = (decimal)value; }
        float IProductCompact.Sell6Qt { get => (float)Sell6Qt; set => Sell6Qt = (decimal)value; }
        float IProductCompact.Sell7Qt { get => (float)Sell7Qt; set => Sell7Qt = (decimal)value; }
        float IProductCompact.Sell8Qt { get => (float)Sell8Qt; set => Sell8Qt = (decimal)value; }
        /// <summary>
        /// Double-to-decimal keeps at most 15 significant digits, so round trips through these
        /// members only change values with more digits than that. Setting NaN, infinity or a
        /// magnitude beyond decimal's range throws OverflowException.
        /// </summary>
        double IProduct.SellKasr1 { get => (double)SellKasr1; set => SellKasr1 = (decimal)value; }
        double IProduct.SellKasr2 { get => (double)SellKasr2; set => SellKasr2 = (decimal)value; }
        double IProduct.SellKasr3 { get => (double)SellKasr3; set => SellKasr3 = (decimal)value; }
        double IProduct.SellKasr4 { get => (double)SellKasr4; set => SellKasr4 = (decimal)value; }
        double IProduct.SellKasr5 { get => (double)SellKasr5; set => SellKasr5 = (decimal)value; }
        double IProduct.SellKasr6 { get => (double)SellKasr6; set => SellKasr6 = (decimal)value; }
        double IProduct.SellKasr7 { get => (double)SellKasr7; set => SellKasr7 = (decimal)value; }
        double IProduct.SellKasr8 { get => (double)SellKasr8; set => SellKasr8 = (decimal)value; }
        double IProduct.SellSood1 { get => (double)SellSood1; set => SellSood1 = (decimal)value; }
        double IProduct.SellSood2 { get => (double)SellSood2; set => SellSood2 = (decimal)value; }
        double IProduct.SellSood3 { get => (double)SellSood3; set => SellSood3 = (decimal)value; }
        double IProduct.SellSood4 { get => (double)SellSood4; set => SellSood4 = (decimal)value; }
        double IProduct.SellSood5 { get => (double)SellSood5; set => SellSood5 = (decimal)value; }
        double IProduct.SellSood6 { get => (double)SellSood6; set => SellSood6 = (decimal)value; }
        double IProduct.SellSood7 { get => (double)SellSood7; set => SellSood7 = (decimal)value; }
        double IProduct.SellSood8 { get => (double)SellSood8; set => SellSood8 = (decimal)value; }
        public bool Special { get; set; }
        public bool Status { get; set; }
        public string T1 { get; set; }
        public string T2 { get; set; }
        public string T3 { get; set; }
        public string T4 { get; set; }
        public string T5 { get; set; }
        public string T6 { get; set; }
        public string T7 { get; set; }
        public string T8 { get; set; }
        public decimal V2Qt { get; set; }
        public decimal V3Qt { get; set; }
        public decimal V4Qt { get; set; }
        public short PartitionId { get; set; }
        [Ignore]
        public string VahedName { get; }
        public PayementType PayementType { get; set; }
        public string Sku { get; set; }
        public string Slug { get; set; }
        public decimal Width { get; set; }
        public decimal Weight { get; set; }
        public Guid GuidGroup { get; set; }
        public Guid GuidVahed { get; set; }
        public Guid? V2Guid { get; set; }
        public Guid? V3Guid { get; set; }
        public Guid? V4Guid { get; set; }
        /// <summary>
        /// DefaultValue does not assign the property, so a new Product holds null here until it is
        /// set.
        /// </summary>
        [DefaultValue("")]
        public string ImageList { get; set; }
        /// <summary>
        /// Indexed for queries that select products by sync state.
        /// </summary>
        [Indexed]
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public decimal OrderPoint { get; set; }
        public string Tags { get; set; }
        public EnProductType Type { get; set; }
        public Guid? MasterGuid { get; set; }
        /// <summary>When the product was last sent to the web shop.</summary>
        public DateTime? SendToServerDate { get; set; }
        /// <summary>The full-text index the product waits for (None when indexed).</summary>
        public EnProductIndex IndexType { get; set; }
        /// <summary>The regular (list) price shown by the web shop.</summary>
        public decimal RegularPrice { get; set; }
    }
}
