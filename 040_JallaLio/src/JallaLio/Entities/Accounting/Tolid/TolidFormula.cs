/*
 * Maps a row of Acc_Tolid_Formula, keyed by Guid, with a required Title and Description and a
 * DateM.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Tolid;

namespace JallaLio.Entities.Accounting.Tolid
{
    [Table("Acc_Tolid_Formula")]

    public class TolidFormula : ITolidFormula
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public DateTime DateM { get; set; }
        [Required]
        public string Title { get; set; }
        [Required]
        public string Description { get; set; }
        /// <summary>
        /// These are the formula's lines: each TolidFormulaExport, TolidFormulaMavad and
        /// TolidFormulaHazine row names its formula through MasterGuid and its Master reference.
        /// </summary>
        public ICollection<TolidFormulaExport> TolidFormulaExport { get; set; }
        public ICollection<TolidFormulaMavad> TolidFormulaMavad { get; set; }
        public ICollection<TolidFormulaHazine> TolidFormulaHaizne { get; set; }
        public ICollection<Product> Products { get; set; }
        public string MetaData { get; set; }
    }
}
