/*
 * Persistence entity for one material line of a Tolid in Acc_Tolid_Mavad. It extends the formula
 * material shape with a Price, optional V2 quantity and price, a nullable RowSum, and the same
 * optional formula reference that TolidHazine carries. MasterGuid holds the owning Tolid's
 * identifier.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Tolid;

namespace JallaLio.Entities.Accounting.Tolid
{
    [Table("Acc_Tolid_Mavad")]
    public class TolidMavad : ITolidMavad
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public Guid MasterGuid { get; set; }
        public Guid ProductGuid { get; set; }
        public Guid DepotGuid { get; set; }
        public decimal Quantity { get; set; }
        public decimal Price { get; set; }
        public string Serial { get; set; }
        [Required]
        public string Description { get; set; }
        public Guid? V2Guid { get; set; }

        /// <summary>
        /// All three are nullable and only stored. Nothing here computes RowSum from Quantity and
        /// Price, so any total must be set by the caller.
        /// </summary>
        public decimal? V2Qt { get; set; }
        public decimal? V2Price { get; set; }
        public decimal? RowSum { get; set; }


        #region NotMapped

        /// <summary>
        /// Not stored. With no setter or initialiser it always reads false.
        /// </summary>
        [NotMapped]
        public bool Status { get; }

        #endregion
        #region Navigations

        public Tolid Master { get; set; }
        public Product Product { get; set; }
        public Depot Depot { get; set; }
        public ProductVahed Vahed { get; set; }

        #endregion
        /// <summary>
        /// Optional formula identifier and a short index, with no navigation attached. Both are
        /// kept only as stored values.
        /// </summary>
        public Guid? TolidFormulaGuid { get; set; }
        public short TolidFormulaIndex { get; set; }
        public string MetaData { get; set; }
    }
}
