/*
 * Maps one row of table Acc_ChequeSHBargasht. The row is keyed by Guid and holds a document status
 * and number, a user Guid and a Cashier reference. DateM and Modified do not store what they are
 * given as-is: each setter clamps the value and writes it to a private field.
 */
using Entities.Interfaces.Accounting.Cheque.Pardakhtcheque;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Accounting.Cheque.Pardakhtcheque
{
    [Table("Acc_ChequeSHBargasht")]
    public class ChequeSHBargasht : IChequeSHBargasht
    {
        /// <summary>
        /// Backing store for DateM. Until the setter runs it holds DateTime.MinValue, and the
        /// getter returns that unclamped.
        /// </summary>
        [NotMapped]
        private DateTime _dateM;

        [NotMapped]
        private DateTime _modified;

        [System.ComponentModel.DataAnnotations.Key]
        public System.Guid Guid { get; set; }

        public short SanadSt { get; set; }

        public int SanadNo { get; set; }

        public System.DateTime DateM
        {
            get
            {
                return _dateM;
            }
            set
            {
                // The setter replaces any value earlier than now minus twenty years with that
                // bound. For example, DateTime.MinValue is stored as now minus twenty years, while
                // later values pass unchanged.
                var valNew = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _dateM = valNew;
            }
        }

        public System.Guid UserGuid { get; set; }

        public System.DateTime Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                var valNew = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _modified = valNew;
            }
        }

        /// <summary>
        /// Kept out of the table, and it has no setter, so it always reads false.
        /// </summary>
        [NotMapped]

        public bool Status { get; }

        public Cashier CashierItem { get; set; }
    }
}
