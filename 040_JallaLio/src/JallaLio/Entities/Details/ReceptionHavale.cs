/*
 * Maps a record to the Acc_ReceptionHavale table, keyed by Guid. It holds number, amount, an
 * ENHavaleType, Tafsil and Moein references and a set of terminal and message identifier strings.
 * Modified, Date and DateTasviye replace dates more than 20 years old with the current time. A
 * wage part sits alongside: WageGuid, WageMoeinGuid and WageTafsilGuid are optional, WagePrice
 * always holds a number, and navigations reach the wage Moein and Tafsil. ShortDescription has no
 * setter, so GetShortDescriptionAsync always yields null.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Khazane;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;

namespace JallaLio.Entities.Details
{
    [Table("Acc_ReceptionHavale")]
    public class ReceptionHavale : IReceptionHavale, PacketParser.Entities.Interfaces.IHasMasterGuid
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
            // Compared with DateTime.Now on every set. For example, a value 30 years back is
            // stored as now, while a recent one is kept as given.
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
        }

        [NotMapped]
        public bool Status { get; }
        #endregion

        #region Details

        private DateTime _date;
        public DateTime Date
        {
            get => _date;
            // Same 20-year rule, so an unset default DateTime becomes the current time.
            set => _date = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
        }
        [Required]
        public string Description { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        [Required]
        public string Number { get; set; }
        public decimal Price { get; set; }
        public ENHavaleType Type { get; set; }
        /// <summary>
        /// TerminalId, PAN, STAN, RRN, MerchantId and MessageId have no length limit or Required
        /// mark, so each may be null.
        /// </summary>
        public string TerminalId { get; set; }
        public string PAN { get; set; }
        public string STAN { get; set; }
        public string RRN { get; set; }
        public string MerchantId { get; set; }
        public string MessageId { get; set; }

        private DateTime _dateTasviye;
        public DateTime DateTasviye
        {
            get => _dateTasviye;
            // Same 20-year rule as the other dates here.
            set => _dateTasviye = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
        }

        public string FullDescription { get; set; }
        public decimal Qt { get; set; }

        #endregion

        #region EnRelated
        public Guid? DecimalGuid { get; set; }

        /// <summary>
        /// Non-nullable, so it holds Guid.Empty when never set, and it satisfies IHasMasterGuid
        /// directly.
        /// </summary>
        public Guid MasterGuid { get; set; }

        [NotMapped]
        public string ShortDescription { get; }

        /// <summary>
        /// Ignores its arguments and returns ShortDescription, so the result is a completed Task
        /// holding null.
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
        /// <summary>
        /// A nullable scalar column, despite sitting among the navigation properties; null means no
        /// value was recorded.
        /// </summary>
        public decimal? BankRealAccount { get; set; }
        public DecimalEntity DeciamlItem { get; set; }

        public string MetaData { get; set; }

        public Guid? WageGuid { get; set; }

        public Guid? WageMoeinGuid { get; set; }

        public Guid? WageTafsilGuid { get; set; }

        /// <summary>
        /// Non-nullable, so it reads 0 when no wage amount was set, even while WageGuid is null.
        /// </summary>
        public decimal WagePrice { get; set; }

        public Moein WageMoeinItem { get; set; }
        public Tafsil WageTafsilItem { get; set; }
        #endregion

    }
}
