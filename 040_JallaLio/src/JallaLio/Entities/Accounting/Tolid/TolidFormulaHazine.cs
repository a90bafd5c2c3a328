/*
 * Maps a row of Acc_Tolid_Formula_Hazine, keyed by Guid, that gives a Price of a HazineType on the
 * TolidFormula named by MasterGuid. The row is tied to a Moein and, optionally, a Tafsil.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Tolid;

namespace JallaLio.Entities.Accounting.Tolid
{
    [Table("Acc_Tolid_Formula_Hazine")]

    public class TolidFormulaHazine : ITolidFormulaHazine
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public Guid MasterGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        /// <summary>
        /// TafsilGuid is nullable, unlike MoeinGuid, so a row may name a Moein without a Tafsil.
        /// </summary>
        public Guid? TafsilGuid { get; set; }
        public decimal Price { get; set; }
        public HazineType Type { get; set; }
        [Required]
        public string Description { get; set; }
        /// <summary>
        /// Status is not stored and always reads false.
        /// </summary>
        [NotMapped]
        public bool Status => false;
        public TolidFormula Master { get; set; }
        public Tafsil Tafsil { get; set; }
        public Moein Moein { get; set; }
        public string MetaData { get; set; }
    }
}
