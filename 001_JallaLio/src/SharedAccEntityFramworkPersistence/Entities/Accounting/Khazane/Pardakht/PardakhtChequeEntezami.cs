/*
 * Database row for the Acc_PardakhtChequeEntezami table that books one cheque against a debit and
 * a credit account. Each account is a required Moein Guid plus an optional Tafsil Guid, and the
 * row also holds a cashier, a SanadNo, a description, metadata and a PardakhtDateM date.
 * Navigation properties expose the referenced cashier, cheque, Moein and Tafsil entities.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Khazane.Pardakht;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht
{

    [Table("Acc_PardakhtChequeEntezami")]
    public class PardakhtChequeEntezami : IPardakhtChequeEntezami
    {
        #region Base Properties
        private DateTime _modified;
        [Key]
        public Guid ChequeGuid { get; set ; }
        /// <summary>
        /// Unlike the twenty-year clamp to the bound used elsewhere, a value older than now minus
        /// twenty years becomes the current time. For example, default(DateTime) is stored as the
        /// moment of assignment, and the given date is discarded.
        /// </summary>
        public DateTime Modified { get => _modified; set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value; }
        #endregion

        public Guid         CashierGuid     { get; set; }
        /// <summary>
        /// The Moein Guids are non-nullable and must always be set, while the Tafsil Guids beside
        /// them are optional.
        /// </summary>
        public Guid         DebitMoeinGuid  { get; set; }
        public Guid?        DebitTafsilGuid { get; set; }
        public Guid         CreditMoeinGuid { get; set; }
        public Guid?        CreditTafsilGuid { get; set; }
        public int            SanadNo         { get; set; }
        public string        Description     { get; set; }
        /// <summary>
        /// Free-form string with no length limit declared here.
        /// </summary>
        public string        MetaData        { get; set; }
        public DateTime      PardakhtDateM    { get; set; }
        public JallaLio.Entities.Accounting.Cashier   CashierItem     { get; set; }
        public JallaLio.Entities.Details.PardakhtCheckSh    ChequeItem      { get; set; }
        public JallaLio.Entities.Accounting.Moein CreditMoeinItem { get; set; }
        public JallaLio.Entities.Accounting.Tafsil    DebitTafsilItem { get; set; }
        public JallaLio.Entities.Accounting.Moein DebitMoeinItem { get; set; }
        public JallaLio.Entities.Accounting.Tafsil    CreditTafsilItem { get; set; }
    }
}
