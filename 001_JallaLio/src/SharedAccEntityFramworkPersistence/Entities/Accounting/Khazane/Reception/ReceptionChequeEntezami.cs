/*
 * Database row for the Acc_ReceptionChequeEntezami table that books one received cheque against a
 * debit and a credit account. Each account is a required Moein Guid plus an optional Tafsil Guid,
 * and the row also holds a cashier, a SanadNo, a description, metadata and a ReceptionDateM date.
 * Navigation properties expose the cashier, the ReceptionCheck and the Moein and Tafsil entities.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces.Accounting.Khazane.Reception;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Reception
{

    [Table("Acc_ReceptionChequeEntezami")]
    public class ReceptionChequeEntezami : IReceptionChequeEntezami
    {
        #region Base Properties
        private DateTime _modified;
        [Key]
        public Guid ChequeGuid { get; set; }
        /// <summary>
        /// A value older than now minus twenty years is replaced by the current time, not by the
        /// bound. Setting default(DateTime) therefore records the moment of assignment.
        /// </summary>
        public DateTime Modified { get => _modified; set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value; }
        #endregion

        public Guid         CashierGuid     { get; set; }
        public Guid         DebitMoeinGuid  { get; set; }
        /// <summary>
        /// The Tafsil Guids are nullable and optional; the Moein Guids on each side are not.
        /// </summary>
        public Guid?        DebitTafsilGuid { get; set; }
        public Guid         CreditMoeinGuid  { get; set; }
        public Guid?        CreditTafsilGuid { get; set; }
        public int            SanadNo       { get; set; }
        public string       Description   { get; set; }
        public string MetaData { get; set; }
        public DateTime ReceptionDateM { get ; set ; }
        public JallaLio.Entities.Accounting.Cashier   CashierItem   { get; set; }
        public JallaLio.Entities.Details.ReceptionCheck     ChequeItem    { get; set; }
        public JallaLio.Entities.Accounting.Moein     DebitMoeinItem  { get; set; }
        public JallaLio.Entities.Accounting.Tafsil    DebitTafsilItem { get; set; }
        public JallaLio.Entities.Accounting.Moein CreditMoeinItem { get; set; }
        public JallaLio.Entities.Accounting.Tafsil    CreditTafsilItem { get; set; }
    }
}
