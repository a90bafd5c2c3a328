/*
 * EF entities for depot receipts. A DepotReceipt header carries a date, a type, transport details,
 * a cashier, an optional order and optional debit and credit Moein and Tafsil references, and it
 * owns DepotReceiptDetail lines. Each line names a product, a depot and a quantity, may add a
 * second Guid and quantity, and points back to its header through MasterGuid and MasterItem. Both
 * classes clamp Modified in the same setter and keep Status out of the table.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.DepotReceipt;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.DepotReceiptClass
{
    [Table("Acc_DepotReceipt")]
    public class DepotReceipt : IDepotReceipt
    {

        #region PublicProperties

        [NotMapped]
        private DateTime _modified;
        [Key]
        public Guid Guid { get; set; }
        public int Id2 { get; set; }
        public DateTime DateM { get; set; }
        public string Description { get; set; }
        public bool IsTemp { get; set; }
        public Guid CashierGuid { get; set; }
        /// <summary>
        /// CarNumber and DriverName allow 500 characters, while the phone, bill, reference and
        /// CarInfo fields further down allow 150.
        /// </summary>
        [MaxLength(500)]
        public string CarNumber { get; set; }
        [MaxLength(500)]
        public string DriverName { get; set; }
        public EnDepotReceiptType Type { get; set; }
        public DateTime Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
            }
        }
        /// <summary>
        /// Not stored; the value is lost whenever the receipt is reloaded.
        /// </summary>
        [NotMapped]
        public bool Status { get; set; }
        public string MetaData { get; set; }

        [MaxLength(150)]
        public string DriverPhone { get; set; }
        [MaxLength(150)]
        public string BarnameNo { get; set; }
        [MaxLength(150)]
        public string RefrencedNumber { get; set; }
        /// <summary>
        /// All nullable, so a receipt can be saved without an order and with any of the debit or
        /// credit accounts left empty. The matching navigations then stay null.
        /// </summary>
        public Guid? OrderGuid { get; set; }

        public Guid? DebitMoeinGuid { get; set; }
        public Guid? DebitTafsilGuid { get; set; }
        public Guid? CreditMoeinGuid { get; set; }
        public Guid? CreditTafsilGuid { get; set; }
        public int SanadNo { get; set; }
        #endregion

        #region ForeignKey EF Navigation Properties
        /// <summary>
        /// Two more optional Tafsil references, backing SourceTafsilItem and DestinationTafsilItem.
        /// </summary>
        public Guid? SourceTafsilGuid { get; set; }
        public Guid? DestinationTafsilGuid { get; set; }
        [MaxLength(150)]
        public string CarInfo { get; set; }
        /// <summary>
        /// Declared virtual, so EF lazy-loading proxies, when enabled, can override these and load
        /// the related row on first access.
        /// </summary>
        public virtual JallaLio.Entities.Accounting.Tafsil SourceTafsilItem { get; set; }
        public virtual JallaLio.Entities.Accounting.Tafsil DestinationTafsilItem { get; set; }
        public virtual JallaLio.Entities.Accounting.Cashier CashierItem { get; set; }
        public virtual Order OrderItem { get; set; }
        public virtual JallaLio.Entities.Accounting.Tafsil DebitTafsilItem { get; set; }
        public virtual JallaLio.Entities.Accounting.Tafsil CreditTafsilItem { get; set; }
        public virtual JallaLio.Entities.Accounting.Moein DebitMoeinItem { get; set; }
        public virtual JallaLio.Entities.Accounting.Moein CreditMoeinItem { get; set; }

        /// <summary>
        /// Lines of the receipt. Each line is tied to its header through
        /// DepotReceiptDetail.MasterGuid, and the collection is null until loaded or assigned.
        /// </summary>
        public ICollection<DepotReceiptDetail> DepotReceiptDetail { get; set; }

        #endregion

        #region Constructors

        #endregion
    }

    [Table("Acc_DepotReceiptDetail")]
    public class DepotReceiptDetail : IDepotReceiptDetail
    {

        #region PublicProperties

        [NotMapped]
        private DateTime _modified;
        [Key]
        public Guid Guid { get; set; }
        public Guid ProductGuid { get; set; }
        public Guid DepotGuid { get; set; }
        public decimal Quantity { get; set; }

        public string Description { get; set; }
        /// <summary>
        /// An optional Guid and quantity pair; null means the line stores no second value beside
        /// Quantity.
        /// </summary>
        public Guid? V2Guid { get; set; }
        public decimal? V2Quantity { get; set; }

        /// <summary>
        /// A plain int for ordering lines; nothing here keeps it unique or gap-free within a
        /// receipt.
        /// </summary>
        public int Ordinal { get; set; }
        public DateTime Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
            }
        }
        /// <summary>
        /// Not stored in Acc_DepotReceiptDetail.
        /// </summary>
        [NotMapped]
        public bool Status { get; set; }
        public Guid MasterGuid { get; set; }
        /// <summary>
        /// Nullable, so a line may carry no reference; ReferenceItem then stays null.
        /// </summary>
        public Guid? ReferenceGuid { get; set; }
        public string MetaData { get; set; }
        /// <summary>
        /// No navigation is declared for ShippingMarkGuid, so it is only a stored value here.
        /// </summary>
        public Guid? ShippingMarkGuid { get; set; }

        #endregion

        #region ForeignKey EF Navigation Properties
        public virtual Product ProductItem { get; set; }
        public virtual Depot DepotItem { get; set; }
        public virtual ProductVahed VahedItem { get; set; }
        public virtual DepotReceipt MasterItem { get; set; }
        public virtual JallaLio.Entities.Accounting.ViewSanadDetail ReferenceItem { get; set; }

        #endregion

        #region Constructors

        #endregion
    }
}
