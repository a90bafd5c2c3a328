/*
 * Holds one order header as a SQLite-net row keyed by Guid, with amounts, account references and
 * customer details as plain columns. Detail rows and voucher rows sit in the [Ignore] lists
 * DetList and SanadDetList, so saving the header does not save them; they must be stored and
 * loaded on their own. A composite unique index on FactorType and Id2 keeps each per-type number
 * unique, and ServerStatus is indexed for finding orders by sync state. TotalBarcode derives a
 * barcode string from the order's Id2, Sum and Date.
 */
namespace EntityCache.Entities
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;

    using PacketParser.Entities;
    using PacketParser.Entities.Interfaces;
    using PacketParser;

    using SQLite;
    using Details;

    public class Order : Serializable<IOrder>, IOrder
    {
        public decimal AfterAccount { get; set; }
        public Guid? AghsatGuid { get; set; }
        /// <summary>
        /// Not a column: only AndroidImeLong survives a save and reload, so this string is null
        /// after loading until it is set again.
        /// </summary>
        [Ignore]
        public string AndroidIme { get; set; }
        public long AndroidImeLong { get; set; }
        public decimal Avarez { get; set; }
        public int AvarezHTreeId { get; set; }
        public decimal B1 { get; set; }
        public Guid? B1TafsilGuid { get; set; }
        public Guid? B2TafsilGuid { get; set; }
        public Guid? B3TafsilGuid { get; set; }
        public Guid? B4TafsilGuid { get; set; }
        public decimal B2 { get; set; }
        public decimal B3 { get; set; }
        public decimal B4 { get; set; }
        public string BarnameNo { get; set; }
        public string BazaryabFullName { get; set; }
        public decimal BeforeAccount { get; set; }
        public string CpuSerial { get; set; }
        public string CustomerFullName { get; set; }
        public DateTime Date { get; set; }
        public DateTime DateSabt { get; set; }
        public string DateSh { get; set; }
        public string Description { get; set; }
        public decimal Discount { get; set; }
        public decimal DiscountRows { get; set; }
        /// <summary>
        /// First part of IX_Order_ID2_Type with Id2, so the pair must be unique. Id2 5 may repeat
        /// across different FactorType values, but a second insert with the same FactorType and Id2
        /// 5 fails.
        /// </summary>
        [Indexed(Name = "IX_Order_ID2_Type", Order = 1, Unique = true)]
        public Document FactorType { get; set; }
        public short DailyFactorNo { get; set; }
        public Guid? HazineTafsilGuid1 { get; set; }
        public Guid? HazineTafsilGuid2 { get; set; }
        public Guid? HazineTafsilGuid3 { get; set; }
        public Guid? HazineTafsilGuid4 { get; set; }
        public Guid? HazineTafsilGuid5 { get; set; }
        public Guid? HazineMoeinGuid1 { get; set; }
        public Guid? HazineMoeinGuid2 { get; set; }
        public Guid? HazineMoeinGuid3 { get; set; }
        public Guid? HazineMoeinGuid4 { get; set; }
        public Guid? HazineMoeinGuid5 { get; set; }
        public string HddSerial { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        [Indexed(Name = "IX_Order_ID2_Type", Order = 2, Unique = true)]
        public int Id2 { get; set; }
        public string Ip { get; set; }
        public decimal Keraye { get; set; }
        public Guid? FareMoeinGuid { get; set; }
        public Guid? FareTafsilGuid { get; set; }
        public string LkSerial { get; set; }
        public Guid? PardakhtGuid { get; set; }
        public decimal PardakhtSum { get; set; }
        public short PrintCount { get; set; }
        public DateTime? PrintDate { get; set; }
        public Guid? ReceptionGuid { get; set; }
        public decimal ReceptionSum { get; set; }
        /// <summary>
        /// No property exposes this field, so SQLite-net does not store it. A loaded Order reads 0
        /// from GetSanadNo until SetSanadNo is called.
        /// </summary>
        private int sanadNo;
        public int GetSanadNo() => this.sanadNo;
        public void SetSanadNo(int value) => this.sanadNo = value;
        [Ignore]
        public int SanadNumber { get; }
        public PacketParser.Entities.SanadSt SanadSt { get; set; }
        public decimal Sum { get; set; }
        public decimal SumKala { get; set; }
        public int TasvieDay { get; set; }
        public decimal Tax { get; set; }
        public decimal TotalBazaryab { get; set; }
        public decimal TotalDiscount { get; set; }
        public decimal TotalHazine { get; set; }
        public decimal TotalHazine1 { get; set; }
        public decimal TotalHazine2 { get; set; }
        public decimal TotalHazine3 { get; set; }
        public decimal TotalHazine4 { get; set; }
        public decimal TotalHazine5 { get; set; }
        public decimal TotalSum { get; set; }
        public Guid UserAccGuid { get; set; }
        public short UserAccId { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public Guid? DeliveryGuid { get; set; }
        /// <summary>
        /// Both lists start empty, so callers can add to them without a null check. Because they
        /// are ignored, saving the Order writes none of their items.
        /// </summary>
        [Ignore]
        public List<OrderDetail> DetList { get; set; } = new List<OrderDetail>();
        [Ignore]
        public List<Sanad_Det> SanadDetList { get; set; } = new List<Sanad_Det>();
        [PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public PacketParser.Entities.EnPriceType PriceType { get; set; }
        public bool IsTemp { get; set; }
        public string HostRefrenced { get; set; }
        public Guid? B1MoeinGuid { get; set; }
        public Guid? B2MoeinGuid { get; set; }
        public Guid? B3MoeinGuid { get; set; }
        public Guid? B4MoeinGuid { get; set; }
        public Guid? AvarezTafsilGuid { get; set; }
        public Guid? AvarezMoeinGuid { get; set; }
        public Guid? TaxTafsilGuid { get; set; }
        public Guid? TaxMoeinGuid { get; set; }
        public string CustName { get; set; }
        public string CustFamily { get; set; }
        public string CustMobile { get; set; }
        public string CustAddress { get; set; }
        public string CustZipCode { get; set; }
        public string CustTell { get; set; }
        public PacketParser.Entities.PaymentMethod PaymentMethod { get; set; }
        public string SellerFactorNo { get; set; }
        /// <summary>
        /// Indexed for queries that select orders by sync state.
        /// </summary>
        [Indexed]
        public ServerStatusForClient ServerStatus { get; set; }
        public string WooSerializedData { get; set; }
        /// <summary>
        /// Nullable, so a row can record no delivery outcome as well as true or false.
        /// </summary>
        public bool? DeliveryStatus { get; set; }
        /// <summary>
        /// Builds the barcode from the order's current Id2, Sum and Date, with a fixed 0 as the
        /// fourth argument. The result changes if any of these is edited before the call.
        /// </summary>
        public string TotalBarcode(bool BarcodeTotalEnable, string format, string Contorol, double ZaribRial, string cashierCode, string tranName)
        {
            return new PacketParser.BarcodeCreator(format, Contorol, ZaribRial, 0, Id2, Sum, Date, cashierCode).TotalBarcode();
        }
        public bool Status { get; set; } = true;
        public ENSource Source { get; set; }

    }


}
