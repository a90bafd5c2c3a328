/*
 * Maps a row of Acc_Tolid_Mavad, keyed by Guid, that gives a Quantity and Price of a Product from
 * a Depot under the Tolid named by MasterGuid. Like TolidHazine, it may name a TolidFormulaGuid
 * and TolidFormulaIndex, and its Master is a Tolid rather than a TolidFormula.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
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
        /// V2Qt, V2Price and RowSum are nullable decimals, so a stored null stays distinct from
        /// zero.
        /// </summary>
        public decimal? V2Qt { get; set; }
        public decimal? V2Price { get; set; }
        public decimal? RowSum { get; set; }
        /// <summary>
        /// Status is not stored and always reads false.
        /// </summary>
        [NotMapped]
        public bool Status => false;
        public Guid? TolidFormulaGuid { get; set; }
        public short TolidFormulaIndex { get; set; }
        public string MetaData { get; set; }
        public Tolid Master { get; set; }
        public Product Product { get; set; }
        public Depot Depot { get; set; }
        public ProductVahed Vahed { get; set; }
    }
}
