/*
 * Maps a row of Acc_Tolid_Formula_Export, keyed by Guid, that is one line of the TolidFormula
 * named by MasterGuid. The line gives a Quantity of a Product in a Depot, with an optional V2Guid
 * and a ProductVahed reference.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Tolid;

namespace JallaLio.Entities.Accounting.Tolid
{
    [Table("Acc_Tolid_Formula_Export")]

    public class TolidFormulaExport : ITolidFormulaExport
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public Guid MasterGuid { get; set; }

        public Guid ProductGuid { get; set; }
        public Guid DepotGuid { get; set; }
        public decimal Quantity { get; set; }
        public Guid? V2Guid { get; set; }
        [Required]
        public string Description { get; set; }
        /// <summary>
        /// Status is not stored; it is computed and reads false for every instance.
        /// </summary>
        [NotMapped]
        public bool Status => false;
        public TolidFormula Master { get; set; }
        public Product Product { get; set; }
        public Depot Depot { get; set; }
        public ProductVahed Vahed { get; set; }
        public string MetaData { get; set; }
    }
}
