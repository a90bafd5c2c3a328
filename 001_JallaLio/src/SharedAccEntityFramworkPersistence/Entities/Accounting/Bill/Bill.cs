/*
 * Entity Framework classes for bill records, each mapped to the table in its Table attribute. A
 * BillMaster header owns BillDetail lines, and each line points at one Placement and one Order;
 * TempBill pairs a Placement with an Order and declares no key of its own. Each class links to
 * related rows twice: once by a Guid value and once by a navigation property that EF can load. On
 * the bill classes Modified and Status are NotMapped and live only in memory, whereas Placement
 * stores both and clamps Modified whenever it is assigned.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Bill;
using PacketParser.Entities.Interfaces.Accounting.Hotel;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Bill
{
    [Table("Acc_BillDetail")]
    public class BillDetail : IBillDetail
    {

        #region PublicProperties
        [Key]
        public Guid Guid { get; set; }
        /// <summary>
        /// PlacementGuid and OrderGuid hold the scalar keys behind the Placement and Order
        /// navigations below, so a line can be linked without loading either row.
        /// </summary>
        public Guid PlacementGuid { get; set; }
        public Guid OrderGuid { get; set; }
        public Guid MasterGuid { get; set; }

        /// <summary>
        /// Not stored in Acc_BillDetail. Whatever is assigned exists only on the loaded object and
        /// is gone when the row is read again.
        /// </summary>
        [NotMapped]
        public DateTime Modified { get; set; }
        [NotMapped]
        public bool Status { get; set; }

        #endregion

        #region ForeignKey EF Navigation Properties

        public BillMaster BillMaster { get; set; }
        public Placement Placement { get; set; }

        public Order Order { get; set; }

        #endregion

        #region Constructors

        #endregion
    }


    [Table("Acc_BillMaster")]
    public class BillMaster : IBillMaster
    {

        #region PublicProperties
        [Key]
        public Guid Guid { get; set; }
        public Guid CashierGuid { get; set; }

        /// <summary>
        /// Nullable, so a bill can be saved with no payment or reception, and the matching
        /// navigation then stays null. The cashier, by contrast, is a required value.
        /// </summary>
        public Guid? PardakhtGuid { get; set; }

        public Guid? ReceptionGuid { get; set; }
        public SanadSt SanadSt { get; set; }
        public int SanadNumber { get; set; }
        public DateTime Date { get; set; }

        public decimal Sum { get; set; }
        [NotMapped]
        public DateTime Modified { get; set; }
        [NotMapped]
        public bool Status { get; set; }
        #endregion

        #region ForeignKey EF Navigation Properties
        public JallaLio.Entities.Accounting.Cashier Cashier { get; set; }

        public Pardakht Pardakht { get; set; }

        public Reception Reception { get; set; }

        /// <summary>
        /// Lines of this bill. It is null until EF loads it or a caller assigns it, because the
        /// class never creates the collection itself.
        /// </summary>
        public ICollection<BillDetail> BillDetail { get; set; }

        #endregion

        #region Constructors

        #endregion
    }




    [Table("Acc_TempBill")]
    public class TempBill : ITempBill
    {

        #region PublicProperties
        public Guid PlacementGuid { get; set; }
        public Guid OrderGuid { get; set; }
        #endregion

        #region ForeignKey EF Navigation Properties

        public Order Order { get; set; }

        public Placement Placement { get; set; }

        #endregion
    }


    [Table("Acc_Placement")]
    public class Placement : IPlacement, IDeliverableEntity
    {

        #region PublicProperties

        [NotMapped]
        private DateTime _modified;
        [Key]
        public Guid Guid { get; set; }
        public Guid? MasterGuid { get; set; }
        /// <summary>
        /// Explicit IPlacement view of the nullable MasterGuid: a stored null reads back as
        /// Guid.Empty. A write through the interface always stores a non-null value, so assigning
        /// Guid.Empty that way saves Guid.Empty instead of null. GroupGuid below follows the same
        /// rule.
        /// </summary>
        Guid IPlacement.MasterGuid { get => MasterGuid ?? Guid.Empty; set => MasterGuid = value; }

        public Guid? GroupGuid { get; set; }
        Guid IPlacement.GroupGuid { get => GroupGuid ?? Guid.Empty; set => GroupGuid = value; }
        public DateTime Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                // Raises any value older than twenty years before the current local time up to
                // that bound. An unset DateTime (DateTime.MinValue) becomes now minus twenty
                // years, while newer or future values pass through unchanged. Every Modified
                // setter with a backing field in these entities uses this same rule.
                _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
            }
        }
        public bool Status { get; set; }
        public int Number { get; set; }
        public decimal Price { get; set; }
        public decimal ExtraPrice { get; set; }
        public int ItemCount { get; set; }
        /// <summary>
        /// MaxLength limits the Title column to 500 characters in the EF model. Description carries
        /// no limit.
        /// </summary>
        [MaxLength(500)]
        public string Title { get; set; }
        public string Description { get; set; }
        #region Deliveryclass
        /// <summary>
        /// Members of IDeliverableEntity. They are ordinary mapped columns, so delivery state is
        /// saved in the same row as the placement.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        #endregion
        #endregion

        #region ForeignKey EF Navigation Properties

        /// <summary>
        /// Single-row references: Master is a Hotel Hall. Because MasterGuid and GroupGuid are
        /// nullable, a placement may exist with neither set.
        /// </summary>
        public Hotel.Hall Master { get; set; }

        public JallaLio.Entities.ProductGroup ProductGroup { get; set; }

        public ICollection<Hotel.ReceiptDetail> ReciptDetails { get; set; }

        public ICollection<Hotel.PlacementFacilitiesRelation> PlacementFacilities { get; set; }


        /// <summary>
        /// Inverse sides of the relationships declared on TempBill, BillDetail and the hotel and
        /// reservation classes. Each stays null until loaded or assigned.
        /// </summary>
        public ICollection<TempBill> TempBills { get; set; }

        public ICollection<BillDetail> BillDetails { get; set; }
        public ICollection<OpenInvoicePlacementRelation> PlacementRelation { get; set; }

        public ICollection<PlacementOrderRelation> PlacementOrderRelation { get; set; }
        public ICollection<SharedAccEntityFramworkPersistence.Entities.Accounting.ReservationClass.ReservationDetail> ReservationDetail { get; set; }
        #endregion

        #region Constructors

        #endregion
    }
}
