/*
 * Maps one row of table Acc_BankCheque, keyed by Guid, which ties GuidCheque to GuidBank. It also
 * holds a document number and status, DateM, DateSabt, a user Guid and an Avale2re_Transfer flag.
 * Unlike the other entities here, Status is a mapped, settable column, and only Modified is
 * clamped.
 */
using Entities.Interfaces.Accounting.Cheque.Receptioncheque;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Accounting.Cheque.Receptioncheque
{
    [Table("Acc_BankCheque")]
    public class BankCheque : IBankCheque
    {
        [NotMapped]
        private DateTime _modified;

        public System.Guid GuidCheque { get; set; }

        public System.Guid GuidBank { get; set; }

        public System.DateTime DateM { get; set; }

        public System.Guid UserGuid { get; set; }

        public int SanadNO { get; set; }

        public short SanadSt { get; set; }

        /// <summary>
        /// The primary key is Guid, not GuidCheque, so one cheque Guid can appear in several rows.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        public System.Guid Guid { get; set; }

        public System.DateTime DateSabt { get; set; }

        public bool Avale2re_Transfer { get; set; }

        public System.DateTime Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                // A value older than now minus twenty years is replaced by that bound.
                var valNew = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _modified = valNew;
            }
        }

        /// <summary>
        /// Each new instance starts as true until it is assigned or loaded.
        /// </summary>
        public bool Status { get; set; } = true;

        public Cashier CashierItem { get; set; }
        public Tafsil Tafsils { get; set; }
    }

}
