/*
 * Maps a check record to the Acc_PardakhtCheckSh table, keyed by Guid, with number, amount, Sayadi
 * data and several Moein and Tafsil references. Modified, DateSaresid and PardakhtDate share one
 * setter rule that replaces dates more than 20 years old with the current time. Interface members
 * collide with the public ones. The enum Status and the nullable MasterGuid are public, while
 * IHasStatus.Status and the two interface MasterGuid members are implemented explicitly.
 * ShortDescription lives only in memory.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Cheque;

namespace JallaLio.Entities.Details
{
    [Table("Acc_PardakhtCheckSh")]
    public class PardakhtCheckSh : IPardakhtCheckSh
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
            // The value is compared with DateTime.Now at each set. A value more than 20 years
            // back, such as an unset default, becomes the current time, and anything newer is kept
            // as given.
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
        }
        /// <summary>
        /// This explicit implementation has no setter, so code reading Status through IHasStatus
        /// always gets false, whatever the public enum Status holds.
        /// </summary>
        bool IHasStatus.Status { get; }
        #endregion

        #region Details
        private DateTime _dateSarresid;
        public DateTime DateSaresid
        {
            get => _dateSarresid;
            // Follows the same 20-year rule as Modified, so a default DateTime assigned here turns
            // into DateTime.Now.
            set => _dateSarresid = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
        }
        [Required]
        public string Description { get; set; }
        [Required]
        public string Number { get; set; }
        public decimal Price { get; set; }
        /// <summary>
        /// This enum state is visible only through the class type, since IHasStatus callers see the
        /// always-false member instead.
        /// </summary>
        public ENCheckSHStatus Status { get; set; }
        #endregion

        #region EnRelated
        public Guid BankTafsilGuid { get; set; }
        /// <summary>
        /// Nullable; the IPardakhtCheckSh view below turns null into Guid.Empty.
        /// </summary>
        public Guid? MasterGuid { get; set; }
        /// <summary>
        /// Reading through IPardakhtCheckSh returns Guid.Empty when MasterGuid is null. Writing
        /// through it stores the Guid, so after such a write MasterGuid is non-null, even if
        /// Guid.Empty was written.
        /// </summary>
        Guid IPardakhtCheckSh.MasterGuid { get => MasterGuid ?? Guid.Empty; set => MasterGuid = value; }
        public string MetaData { get; set; }
        /// <summary>
        /// A separate auto-property with its own storage that neither reads nor writes the public
        /// MasterGuid. A value set through IHasMasterGuid is not seen through the class or
        /// IPardakhtCheckSh, and the reverse also holds.
        /// </summary>
        Guid IHasMasterGuid.MasterGuid { get; set; }
        #endregion

        #region Easy
        private DateTime _pardakhtDate;
        public DateTime PardakhtDate
        {
            get => _pardakhtDate;
            // Same 20-year rule: an assigned value older than 20 years before now is stored as
            // DateTime.Now.
            set => _pardakhtDate = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
        }

        public bool Aval2re { get; set; }
        public Guid? A2re_MoeinGuid { get; set; }
        public Guid? A2re_TafsilGuid { get; set; }
        public Guid CreditMoeinGuid { get; set; }
        public Guid? CreditTafsilGuid { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public bool IsEnteghali { get; set; }
        public Guid? UserGuid { get; set; }
        public Guid? DebitA2reMoeinGuid { get; set; }
        public Guid? DebitA2reTafsiGuid { get; set; }

        [NotMapped]
        public string ShortDescription { get; set; }

        public int? SanadNo { get; set; }

        /// <summary>
        /// Ignores all three arguments and returns ShortDescription. With no await inside, it
        /// completes synchronously but still hands back a Task.
        /// </summary>
        public async Task<string> GetShortDescriptionAsync(EnSystem system, CancellationToken token, string tranName)
        {
            return ShortDescription;
        }

        #region Sayadi

        public long SayadiNationalCode { get; set; }

        /// <summary>
        /// SayadiIdentity and SayadiName are both Required and limited to 100 characters.
        /// </summary>
        [MaxLength(100), Required]
        public string SayadiIdentity { get; set; }

        [MaxLength(100), Required]
        public string SayadiName { get; set; }

        public bool SayadiRegistered { get; set; }

        #endregion

        #endregion

        #region Base
        public int Ordinal { get; set; }

        #endregion
        #region Navigation Propery
        public Tafsil TafsilItem { get; set; }
        public Moein MoeinItem { get; set; }
        public Pardakht PardakhtItem { get; set; }
        public Tafsil BankTafsilItem { get; set; }
        public Cashier CashierItem { get; set; }
        public Tafsil CreditTafsil { get; set; }
        public Moein CreditMoein { get; set; }
        public Tafsil DebitA2reTafsil { get; set; }
        public Moein DebitA2reMoein { get; set; }

        public PardakhtChequeEntezami PardakhtChequeEntezami { get; set; }
        public ICollection<ChequeShOperation> ChequeShOperation { get; set; }

        #endregion
    }
}
