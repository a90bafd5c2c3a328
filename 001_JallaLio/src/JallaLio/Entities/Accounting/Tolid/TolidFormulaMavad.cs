/*
 * Persistence entity for one material line of a TolidFormula in Acc_Tolid_Formula_Mavad. It names
 * a product, a depot, a quantity and a serial, and MasterGuid holds the owning formula's
 * identifier. The navigation region exposes the formula, product, depot and a ProductVahed.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Tolid;


namespace JallaLio.Entities.Accounting.Tolid
{
    [Table("Acc_Tolid_Formula_Mavad")]
    public class TolidFormulaMavad : ITolidFormulaMavad
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public Guid MasterGuid { get; set; }
        public Guid ProductGuid { get; set; }
        public Guid DepotGuid { get; set; }
        public decimal Quantity { get; set; }
        public string Serial { get; set; }
        [Required]
        public string Description { get; set; }
        /// <summary>
        /// Optional identifier; no navigation in this class uses it.
        /// </summary>
        public Guid? V2Guid { get; set; }
        
        #region NotMapped

        /// <summary>
        /// Not stored. It has no setter or initialiser, so it always reads false.
        /// </summary>
        [NotMapped]
        public bool Status { get; }

        #endregion
        #region Navigations

        public TolidFormula Master { get; set; }
        public Product Product { get; set; }
        public Depot Depot { get; set; }
        /// <summary>
        /// No matching identifier property for Vahed is declared in this class.
        /// </summary>
        public ProductVahed Vahed { get; set; }

        #endregion

        public string MetaData { get; set; }
    }
}
