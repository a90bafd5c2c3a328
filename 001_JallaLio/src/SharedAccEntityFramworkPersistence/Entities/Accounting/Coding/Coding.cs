/*
 * EF entities for account figures. AccountClass holds a decimal Account amount for one Moein and
 * Tafsil pair. AccountLog stores an old and a new amount, together with the Document type and Guid
 * of its source and the action taken. AccountBallance keeps a raw byte array per Moein and Tafsil
 * pair. AccountClass and AccountLog both reference Moein and Tafsil by Guid plus navigation
 * property and clamp Modified on assignment.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Coding;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Coding
{

    [Table("Acc_AccountBallance")]
    public class AccountBallance
    {

        #region Constructors
        public Guid MoeinGuid { get; set; }
        public Guid TafsilGuid { get; set; }
        /// <summary>
        /// An opaque byte array that is stored and returned as-is; nothing in these classes reads
        /// its contents.
        /// </summary>
        public byte[] GardeshHesab { get; set; }
        #endregion
    }



    [Table("Acc_Accounts")]
    public class AccountClass : IAccount, IDeliverableEntity
    {

        #region PublicProperties

        [NotMapped]
        private DateTime _modified;
        public Guid Guid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid TafsilGuid { get; set; }
        public decimal Account { get; set; }
        public string MetaData { get; set; }
        public DateTime Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
            }
        }
        public bool Status { get; set; }
        #region Deliveryclass
        /// <summary>
        /// Delivery-tracking members of IDeliverableEntity, stored as columns of the account row.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        #endregion
        #endregion

        #region ForeignKey EF Navigation Properties
        public JallaLio.Entities.Accounting.Moein Moein { get; set; }

        public JallaLio.Entities.Accounting.Tafsil Tafsil { get; set; }

        #endregion

        #region Constructors

        #endregion
    }


    [Table("Acc_AccountLog")]
    public class AccountLog : IAccountLog
    {

        #region PublicProperties

        [NotMapped]
        private DateTime _modified;
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
            }
        }
        public Guid MoeinGuid { get; set; }
        /// <summary>
        /// Nullable here, unlike TafsilGuid on AccountClass, so a log entry can refer to a Moein
        /// alone and leave its Tafsil navigation null.
        /// </summary>
        public Guid? TafsilGuid { get; set; }
        /// <summary>
        /// AsGuid and AsType together identify the record that produced this entry. No navigation
        /// property is declared for AsGuid, so it is a bare value in this model.
        /// </summary>
        public Guid AsGuid { get; set; }
        public Document AsType { get; set; }
        public DateTime Date { get; set; }
        public decimal NewAccount { get; set; }
        public decimal OldAccount { get; set; }
        /// <summary>
        /// Caps DebuggerInfo at 1000 characters in the EF model.
        /// </summary>
        [MaxLength(1000)]
        public string DebuggerInfo { get; set; }
        public ENAction Action { get; set; }
        /// <summary>
        /// Not stored, so Status never survives a round trip through Acc_AccountLog.
        /// </summary>
        [NotMapped]
        public bool Status { get; set; }

        #endregion

        #region ForeignKey EF Navigation Properties
        public JallaLio.Entities.Accounting.Moein Moein { get; set; }

        public JallaLio.Entities.Accounting.Tafsil Tafsil { get; set; }

        #endregion

        #region Constructors

        #endregion
    }
}
