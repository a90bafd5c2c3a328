using PacketParser.Entities;
using SQLite;
using System;
using System.ComponentModel;

namespace EntityCache.Entities
{
    /// <summary>
    /// Fixes the table name to Product no matter how the class is renamed.
    /// </summary>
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
        /// Defaults to the time of construction.
        /// </summary>
        private DateTime _createDate = DateTime.Now;
        /// <summary>
        /// A stored value more than one year ahead or more than ten years back reads as now; e.g. a
        /// stored 1900-01-01 comes back as the current time, while the raw value is kept unchanged.
        /// </summary>
        public DateTime CreateDate
        {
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
        public double SellKasr1 { get; set; }
        public double SellKasr2 { get; set; }
        public double SellKasr3 { get; set; }
        public double SellKasr4 { get; set; }
        public double SellKasr5 { get; set; }
        public double SellKasr6 { get; set; }
        public double SellKasr7 { get; set; }
        public double SellKasr8 { get; set; }
        public double SellSood1 { get; set; }
        public double SellSood2 { get; set; }
        public double SellSood3 { get; set; }
        public double SellSood4 { get; set; }
        public double SellSood5 { get; set; }
        public double SellSood6 { get; set; }
        public double SellSood7 { get; set; }
        public double SellSood8 { get; set; }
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
        /// <summary>
        /// Has no setter, is not stored and nothing here fills it.
        /// </summary>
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
        [DefaultValue("")]
        public string ImageList { get; set; }
        /// <summary>
        /// Indexed so products can be picked by sync state.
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
    }
}
