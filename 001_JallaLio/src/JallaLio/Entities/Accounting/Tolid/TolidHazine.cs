/*
 * Persistence entity for one cost line of a Tolid in Acc_Tolid_Hazine. It holds an amount charged
 * to a required Moein and an optional Tafsil, a HazineType, a required description, and an
 * optional reference to a formula with an index.
 */
using System;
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
        
        /// <summary>
        /// Typed as HazineType; nothing in this class checks the value.
        /// </summary>
        public HazineType Type { get; set; }

        #region NotMapped

        /// <summary>
        /// Not stored and never assigned, so it always reads false.
        /// </summary>
        [NotMapped]
        public bool Status { get; }

        #endregion
        #region Navigations

        public Tolid Master { get; set; }
        public Moein Moein { get; set; }
        public Tafsil Tafsil { get; set; }

        #endregion

        /// <summary>
        /// The master row is a Tolid, not a TolidFormula. These two values only record an optional
        /// formula identifier and a short index, and no navigation is attached to them.
        /// </summary>
        public Guid? TolidFormulaGuid { get; set; }
        public short TolidFormulaIndex { get; set; }
        public string MetaData { get; set; }
    }
}
