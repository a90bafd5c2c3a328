/*
 * Maps a record to the Acc_PardakhtNaghd table, keyed by Guid, holding an amount with required
 * description, Tafsil and Moein references, a Pardakht navigation and an optional DecimalEntity
 * reached through DecimalGuid and DeciamlItem. Modified and DateM share a setter that replaces
 * dates more than 20 years old with the current time. ShortDescription lives only in memory.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;

namespace JallaLio.Entities.Details
{
    [Table("Acc_PardakhtNaghd")]
    public class PardakhtNaghd: IPardakhtNaghd, PacketParser.Entities.Interfaces.IHasMasterGuid
    {
        #region IHasPK
        [Key]
        public Guid Guid { get; set; }


        private DateTime _modified;
        // Add_UtcDate: the row's time, filled by the database (getdate()) when an insert leaves it unset.
        public DateTime? DateUtc { get; set; }
        public DateTime Modified
        {
            get => _modified;
            // The cutoff moves with the clock because it is computed from DateTime.Now at each
            // set. For example, a value 21 years back is replaced by now, while one 5 years back
            // is stored unchanged.
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
        }
        [NotMapped]
        public bool Status { get; }
        #endregion

        #region Details
        [Required]
        public string Description { get; set; }
        public decimal Price { get; set; }
        #endregion

        #region EnRelated
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        /// <summary>
        /// Non-nullable, so it always holds a value, Guid.Empty when never set. It satisfies
        /// IHasMasterGuid directly.
        /// </summary>
        public Guid MasterGuid { get; set; }
        public Guid? DecimalGuid { get; set; }

        private DateTime _dateM;
        public DateTime DateM
        {
            get => _dateM;
            // Same 20-year rule, so a default DateTime becomes DateTime.Now.
            set => _dateM = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
        }

        [NotMapped]
        public string ShortDescription { get; set; }

        /// <summary>
        /// Ignores its arguments and returns ShortDescription, which is null after a database load
        /// unless code set it.
        /// </summary>
        public async Task<string> GetShortDescriptionAsync(EnSystem system, CancellationToken token, string tranName)
        {
            return ShortDescription;
        }
        #endregion

        #region Base
        public int Ordinal { get; set; }

        #endregion

        #region Navigation Propery
        public Tafsil TafsilItem { get; set; }
        public Moein MoeinItem { get; set; }
        public Pardakht PardakhtItem { get; set; }
        public DecimalEntity DeciamlItem { get; set; }
        #endregion
    }
}
