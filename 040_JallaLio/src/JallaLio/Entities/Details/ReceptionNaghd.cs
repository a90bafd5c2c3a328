/*
 * Maps a record to the Acc_ReceptionNaghd table, keyed by Guid. It holds an amount with required
 * description, Tafsil and Moein references, a Reception navigation and an optional DecimalEntity
 * reached through DecimalGuid and DeciamlItem. Modified and DateM share a setter that replaces
 * dates more than 20 years old with the current time, and ShortDescription lives only in memory.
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
    [Table("Acc_ReceptionNaghd")]
    public class ReceptionNaghd : IReceptionNaghd, PacketParser.Entities.Interfaces.IHasMasterGuid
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
            // The cutoff is recomputed from DateTime.Now at each set. For example, a value 25
            // years back is replaced by now, while one 10 years back is stored unchanged.
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
        }

        [NotMapped]
        public bool Status { get; }
        #endregion

        #region Details

        private DateTime _dateM;
        public DateTime DateM
        {
            get => _dateM;
            // Same 20-year rule, so assigning a default DateTime stores the current time instead.
            set => _dateM = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
        }

        [Required]
        public string Description { get; set; }
        public decimal Price { get; set; }
        #endregion

        #region EnRelated
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        /// <summary>
        /// Nullable, so the DecimalEntity link may be absent, while TafsilGuid and MoeinGuid always
        /// hold a value, Guid.Empty if unset.
        /// </summary>
        public Guid? DecimalGuid { get; set; }
        /// <summary>
        /// Non-nullable and public, so it satisfies IHasMasterGuid directly.
        /// </summary>
        public Guid MasterGuid { get; set; }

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
        public Reception ReceptionItem { get; set; }
        public DecimalEntity DeciamlItem { get; set; }

        #endregion
    }
}
