/*
 * Maps one bank line of a payment to Acc_PardakhtBank. Each line holds an amount, a required
 * number and description, and the Tafsil and Moein guids it posts to. It can also carry an
 * optional wage with its own amount and Moein/Tafsil guids. MasterGuid holds the owning row's key,
 * and PardakhtItem is its navigation. Modified and DateM both replace any value older than twenty
 * years with the current time when set.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using JallaLio.Entities.Accounting;

namespace JallaLio.Entities.Details
{
    [Table("Acc_PardakhtBank")]
    public class PardakhtBank : IPardakhtBank, PacketParser.Entities.Interfaces.IHasMasterGuid
    {
        private DateTime _modified;
        private DateTime _dateM;

        [Key]
        public Guid Guid { get; set; }
        // Add_UtcDate: the row's time, filled by the database (getdate()) when an insert leaves it unset.
        public DateTime? DateUtc { get; set; }
        public DateTime Modified
        {
            get => _modified;
            set =>
                _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
        }
        [NotMapped]
        public bool Status { get; }
        /// <summary>
        /// Uses the same rule as Modified: a value earlier than twenty years before now, such as
        /// DateTime.MinValue, becomes DateTime.Now.
        /// </summary>
        public DateTime DateM
        {
            get => _dateM;
            set =>
                _dateM = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
        }
        [Required]
        public string Description { get; set; }
        [Required]
        public string Number { get; set; }
        public decimal Price { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid? DecimalGuid { get; set; }
        public Guid MasterGuid { get; set; }
        [NotMapped]
        public string ShortDescription { get; set; }
        public int Ordinal { get; set; }
        /// <summary>
        /// The internal setter lets only code inside this assembly assign it, while any caller can
        /// read it.
        /// </summary>
        public decimal? BankRealAccount { get; internal set; }
        public string MetaData { get; set; }
        public Guid? WageGuid { get; set; }
        public Guid? WageMoeinGuid { get; set; }
        public Guid? WageTafsilGuid { get; set; }
        public decimal WagePrice { get; set; }
        /// <summary>
        /// Ignores all three arguments and completes with the current ShortDescription. Because
        /// that property is NotMapped, it holds null on a freshly loaded row unless something sets
        /// it first.
        /// </summary>
        public async Task<string> GetShortDescriptionAsync(EnSystem system, CancellationToken token, string tranName)
        {
            return ShortDescription;
        }
        /// <summary>
        /// 0:تفصیل
        /// </summary>
        public Tafsil TafsilItem { get; set; }
        /// <summary>
        /// 0:حساب
        /// </summary>
        public Moein MoeinItem { get; set; }
        /// <summary>
        /// 0:پرداخت
        /// </summary>
        public Pardakht PardakhtItem { get; set; }
        public DecimalEntity DeciamlItem { get; set; }
        public Moein WageMoeinItem { get; set; }
        public Tafsil WageTafsilItem { get; set; }
    }
}
