/*
 * Maps a record to the Acc_PardakhtCheckM table, keyed by Guid. It links a ReceptionCheck
 * (CheckItem), a Pardakht (PardakhtItem) and credit Moein and Tafsil records, and MasterGuid
 * serves both interfaces it implements. ReceptionCheck holds a collection of this type in
 * PardakhtCheckMItem.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting;

namespace JallaLio.Entities.Details
{
    [Table("Acc_PardakhtCheckM")]
    public class PardakhtCheckM: IPardakhtCheckM, PacketParser.Entities.Interfaces.IHasMasterGuid
    {
        #region IHasPK
        [Key]
        public Guid Guid { get; set; }

        private DateTime _modified;
        public DateTime Modified 
        {
            get => _modified;
            // The value is compared with the local clock at each assignment. Any value more than
            // 20 years before now, including the default DateTime.MinValue, is replaced by
            // DateTime.Now. For example, a value 25 years back becomes the current time, while one
            // 19 years back is kept.
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
        }
        [NotMapped]
        public bool Status { get; }
        #endregion

        #region Details
        [Required]
        public string Description { get; set; }
        public Guid GuidCheck { get; set; }
        public decimal Price { get; set; }

        #endregion

        #region EnRelated
        public Guid MasterGuid { get; set; }
        public Guid CreditMoeinGuid { get; set; }
        /// <summary>
        /// Nullable, unlike CreditMoeinGuid. A credit Tafsil may therefore be absent, while the
        /// credit Moein id always holds a value, Guid.Empty if never set.
        /// </summary>
        public Guid? CreditTafsilGuid { get; set; }
        public long SayadiNationalCode { get; set; }
        
        [MaxLength(100), Required]
        public string SayadiName { get; set; }
        public bool SayadiRegistered { get; set; }
        public int Ordinal { get; set; }
        #endregion

        #region Navigation Propery
        public ReceptionCheck CheckItem { get; set; }
        public Pardakht PardakhtItem { get; set; }
        public Tafsil CreditTafsil { get; set; }
        public Moein CreditMoein { get; set; }
        #endregion
    }
}
