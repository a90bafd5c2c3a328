/*
 * TaxClass is a named tax category with a slug, linked to the products it applies to. Its
 * TaxClassDetail rows hold product, fee and profit tax percentages in an ordinal sequence and join
 * back through MasterGuid. TaxClass also carries the IDeliverableEntity delivery fields and the
 * clamped Modified value; the detail rows have neither.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Tax;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Tax
{
    [Table("Acc_Tax")]
    public class TaxClass : ITax, IDeliverableEntity
    {

        #region PublicProperties

        [NotMapped]
        private DateTime _modified;
        [Key]
        public Guid Guid { get; set; }
        /// <summary>
        /// Name and Slug are both required and limited to 500 characters; nothing here makes Slug
        /// unique.
        /// </summary>
        [Required]
        [MaxLength(500)]
        public string Name { get; set; }
        [Required]
        [MaxLength(500)]
        public string Slug { get; set; }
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
        #region Deliveryclass
        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        #endregion
        #endregion

        #region ForeignKey EF Navigation Properties

        public ICollection<TaxClassDetail> Details { get; set; }

        /// <summary>
        /// Products that use this tax class; null until loaded or assigned.
        /// </summary>
        public ICollection<JallaLio.Entities.Product> Products { get; set; }

        #endregion

        #region Constructors

        #endregion
    }

    [Table("Acc_TaxDetail")]
    public class TaxClassDetail : ITaxDetail
    {

        #region PublicProperties
        [Key]
        public Guid Guid { get; set; }
        public Guid MasterGuid { get; set; }
        /// <summary>
        /// Three independent rates per detail row; nothing in these classes adds them together or
        /// applies them to a price.
        /// </summary>
        public decimal ProductTaxPercent { get; set; }
        public decimal FeeTaxPercent { get; set; }
        public decimal ProfitTaxPercent { get; set; }
        /// <summary>
        /// A short, so ordinal values must fit within -32768 to 32767.
        /// </summary>
        public short Ordinal { get; set; }
        public string Description { get; set; }

        #endregion

        #region ForeignKey EF Navigation Properties

        public TaxClass MasterItem { get; set; }

        #endregion

        #region Constructors

        #endregion
    }
}
