/*
 * EF entities for hotel stays. A Receipt header links a customer, an order and an optional
 * presenter to ReceiptDetail lines, and each line covers one Placement between a start and an end
 * date with its stored price, tax, avarez, extra, discount and penalty figures.
 * PlacementFacilitiesRelation is a join row that links one Placement to one Facilities entry. None
 * of these classes computes any amount: every figure is stored exactly as the caller sets it.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Hotel;
using SharedAccEntityFramworkPersistence.Entities.Accounting.ReservationClass;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting;
using JallaLio.Entities;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel
{
    [Table("Hotel_Receipt")]
    public class Receipt : IReceipt
    {

        #region PublicProperties

        [NotMapped]
        private DateTime _modified;
        [Key]
        public Guid Guid { get; set; }
        public Guid CustomerGuid { get; set; }


        public Guid OrderGuid { get; set; }
        /// <summary>
        /// Only the presenter is optional; the customer and order Guids are required values.
        /// </summary>
        public Guid? PresenterGuid { get; set; }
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
        public bool Status { get; set; }
        public string MetaData { get; set; }
        #endregion

        #region AditionalProperties
        public int Number { get; set; }
        public decimal Discount { get; set; }
        public int PepolCount { get; set; }
        public decimal Penalty { get; set; }
        public DateTime DateM { get; set; }
        public string Description { get; set; }
        #endregion

        #region ForeignKey EF Navigation Properties
        /// <summary>
        /// Tafsil and PresenterTafsil both reference the same Tafsil type, one for each role on the
        /// receipt.
        /// </summary>
        public JallaLio.Entities.Accounting.Tafsil Tafsil { get; set; }

        public JallaLio.Entities.Accounting.Tafsil PresenterTafsil { get; set; }

        public Order Order { get; set; }

        public ICollection<ReceiptDetail> ReceiptDetails { get; set; }

        public ICollection<CustomerReceiptRelation> CustomerReceipt { get; set; }

        #endregion


        #region Constructors

        #endregion
    }


    [Table("Hotel_ReceiptDetail")]
    public class ReceiptDetail : IReceiptDetail
    {

        #region PublicProperties

        [NotMapped]
        private DateTime _modified;
        [Key]
        public Guid Guid { get; set; }

        public DateTime StartDate { get; set; }


        public DateTime EndDate { get; set; }


        /// <summary>
        /// TotalPrice, Tax and Avarez are stored next to their percent values, and the class never
        /// derives one from the other. Callers must keep each pair consistent; for example,
        /// changing TaxPercent leaves Tax unchanged.
        /// </summary>
        public decimal TotalPrice { get; set; }


        public decimal Tax { get; set; }


        public decimal TaxPercent { get; set; }


        public decimal Avarez { get; set; }


        public decimal AvarezPercent { get; set; }
        public Guid PlacementGuid { get; set; }
        public Guid MasterGuid { get; set; }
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
        public bool Status { get; set; }
        /// <summary>
        /// ExtraCount and ExtraPrice, and the discount pair after them, are further stored figures
        /// that nothing here recomputes.
        /// </summary>
        public int ExtraCount { get; set; }
        public decimal ExtraPrice { get; set; }
        public decimal Discount { get; set; }
        public decimal DiscountPercent { get; set; }
        public string MetaData { get; set; }
        #endregion

        #region EntityProperties
        public decimal PricePerNight { get; set; }
        public decimal Penalty { get; set; }
        #endregion

        #region ForeignKey EF Navigation Properties

        /// <summary>
        /// Navigation to the Bill.Placement row that this line covers; Placement.ReciptDetails
        /// lists the lines for a placement.
        /// </summary>
        public Bill.Placement placement { get; set; }

        public Receipt Master { get; set; }

        public ICollection<ServiceReceiptDetailRelation> ServiceReceiptDetail { get; set; }

        #endregion

        #region Constructors

        #endregion
    }



        /// <summary>
        /// Join row between placements and facilities. A link is identified by its two Guids, and
        /// no single key property is declared.
        /// </summary>
        [Table("Acc_PlacementFacilitiesRelation")]
        public class PlacementFacilitiesRelation : IPlacementFacilitiesRelation
        {
            #region Properties
            public Guid PlacementGuid { get; set; }
            public Guid FacilitiesGuid { get; set; }

            #endregion

            #region ForeignKey EF Navigation Properties

            /// <summary>
            /// Room is the Placement side of the link; Placement.PlacementFacilities holds the
            /// reverse list.
            /// </summary>
            public Bill.Placement Room { get; set; }
            public Facilities Facility { get; set; }

            #endregion

            #region Constructors

            #endregion
        }
}
