/*
 * Maps a row of Acc_Tolid_Hazine, keyed by Guid, that gives a Price of a HazineType under the
 * Tolid named by MasterGuid, with a Moein and an optional Tafsil. It has the same fields as
 * TolidFormulaHazine plus TolidFormulaGuid and TolidFormulaIndex. Because TolidFormulaGuid is
 * nullable, a row can stand without any formula.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Tolid;

namespace JallaLio.Entities.Accounting.Tolid
{
    [Table("Acc_Tolid_Hazine")]

    public class TolidHazine : ITolidHazine
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public Guid MasterGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid? TafsilGuid { get; set; }
        public decimal Price { get; set; }
        [Required]
        public string Description { get; set; }
        public HazineType Type { get; set; }
        [NotMapped]
        public bool Status => false;
        public Guid? TolidFormulaGuid { get; set; }
        public short TolidFormulaIndex { get; set; }
        public string MetaData { get; set; }
        /// <summary>
        /// Master is a Tolid, not a TolidFormula. The formula is referenced only by the
        /// TolidFormulaGuid key, with no navigation object.
        /// </summary>
        public Tolid Master { get; set; }
        public Tafsil Tafsil { get; set; }
        public Moein Moein { get; set; }
    }
}
