/*
 * Maps a check record to the Acc_ReceptionCheck table, keyed by Guid, with bank, account and
 * number details, amount, an ENUMCheck status and Sayadi data. Modified and Date replace dates
 * more than 20 years old with the current time. The public enum Status and nullable MasterGuid sit
 * beside explicit interface members. IHasStatus.Status is always false, IReceptionCheck.MasterGuid
 * turns null into Guid.Empty, and IHasMasterGuid.MasterGuid keeps its own value. Navigations reach
 * the Reception, cashier, debit, credit, A2re and visitor accounts, the PardakhtCheckM rows that
 * use this check, and operation records.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Reception;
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
    [Table("Acc_ReceptionCheck")]
    public class ReceptionCheck : IReceptionCheck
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
            // Checked against DateTime.Now at each set. A value more than 20 years back, such as
            // DateTime.MinValue, is stored as the current time.
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
        }
        #endregion

        public ServerStatusForClient ServerStatus { get; set; }

        /// <summary>
        /// This explicit implementation has no setter, so it always reads false through IHasStatus,
        /// independent of the ENUMCheck Status.
        /// </summary>
        bool IHasStatus.Status { get; }
        #region Details

        [Required]
        public string BankName { get; set; }

        private DateTime _date;
        public DateTime Date
        {
            get => _date;
            // Same 20-year rule as Modified applies to the check's Date.
            set => _date = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
        }

        /// <summary>
        /// The enum state is visible only through the class type.
        /// </summary>
        public ENUMCheck Status { get; set; }
        [Required]
        public string Description { get; set; }
        [Required]
        public string HesabNum { get; set; }
        [Required]
        public string Number { get; set; }
        public bool Personal { get; set; }
        public long PoshtNomreh { get; set; }
        public decimal Price { get; set; }

        #endregion

        #region EnRelated
        /// <summary>
        /// Nullable in storage; the IReceptionCheck view below maps null to Guid.Empty.
        /// </summary>
        public Guid? MasterGuid { get; set; }
        /// <summary>
        /// Reads return Guid.Empty for null. Writes store the Guid, so any write through
        /// IReceptionCheck leaves MasterGuid non-null.
        /// </summary>
        Guid IReceptionCheck.MasterGuid { get => MasterGuid ?? Guid.Empty; set => MasterGuid = value; }

        /// <summary>
        /// A separate auto-property with its own hidden storage. Values set through IHasMasterGuid
        /// are not seen through the public MasterGuid or IReceptionCheck, and values set there are
        /// not seen here.
        /// </summary>
        Guid IHasMasterGuid.MasterGuid { get; set; }
        /// <summary>
        /// Nullable, so each A2re and credit A2re link may be absent, while DebitMoeinGuid always
        /// holds a value, Guid.Empty if unset.
        /// </summary>
        public Guid? A2re_PardazandeMoeinGuid { get; set; }
        public Guid? A2re_PardazandeTafsilGuid { get; set; }
        public Guid DebitMoeinGuid { get; set; }
        public Guid? DebitTafsilGuid { get; set; }
        public Guid? CreditA2reMoeinGuid { get; set; }
        public Guid? CreditA2reTafsilGuid { get; set; }

        public DateTime? A2re_ReceptionDate { get; set; }

        #endregion

        #region Easy

        public bool Aval2re { get; set; }
        public bool IsEnteghali { get; set; }
        public Guid? UserGuid { get; set; }
        public Guid? VisitorGuid { get; set; }

        [NotMapped]
        public string ShortDescription { get; set; }

        public int? SanadNo { get; set; }

        /// <summary>
        /// Ignores system, token and tranName, and returns ShortDescription synchronously inside a
        /// Task.
        /// </summary>
        public async Task<string> GetShortDescriptionAsync(EnSystem system, CancellationToken token, string tranName)
        {
            return ShortDescription;
        }
        #region Sayadi

        public long SayadiNationalCode { get; set; }

        [MaxLength(100), Required]
        public string SayadiIdentity { get; set; }

        [MaxLength(100), Required]
        public string SayadiName { get; set; }

        public string MetaData { get; set; }
        public bool SayadiRegistered { get; set; }

        #endregion

        #endregion
        #region Base
        public int Ordinal { get; set; }

        #endregion
        #region Navigation Propery

        /// <summary>
        /// PardakhtCheckM rows that carry this check as their CheckItem.
        /// </summary>
        public ICollection<PardakhtCheckM> PardakhtCheckMItem { get; set; }

        public ICollection<ChequeMOperation> ChequeMOperation { get; set; }

        public ReceptionChequeEntezami ReceptionChequeEntezami { get; set; }
        public Tafsil A2re_TafsilItem { get; set; }
        public Moein A2re_MoeinItem { get; set; }
        public Tafsil DebitTafsil { get; set; }
        public Moein DebitMoein { get; set; }
        public Reception ReceptionItem { get; set; }
        public Cashier CashierItem { get; set; }
        public Tafsil CreditTafsil { get; set; }
        public Moein CreditMoein { get; set; }
        public Tafsil VisitorTafsil { get; set; }

        #endregion
    }
}
