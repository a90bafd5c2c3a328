/*
 * Maps one row of table Acc_ChequeVosol, keyed by Guid. It refers to a cheque by GuidCheque and a
 * ReceptionCheck reference, and holds a document number and status, DateM, DateSabt, a user Guid
 * and a Cashier reference. DateM and DateSabt keep any value; only Modified is clamped.
 */
using JallaLio.Entities.Details;
using Entities.Interfaces.Accounting.Cheque.Receptioncheque;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Accounting.Cheque.Receptioncheque
{
    [Table("Acc_ChequeVosol")]
    public class ChequeVosol : IChequeVosol
    {
        [NotMapped]
        private DateTime _modified;

        public System.Guid GuidCheque { get; set; }
        public System.DateTime DateM { get; set; }
        public System.Guid UserGuid { get; set; }
        public int SanadNO { get; set; }
        public short SanadSt { get; set; }

        [System.ComponentModel.DataAnnotations.Key]
        public System.Guid Guid { get; set; }

        public System.DateTime DateSabt { get; set; }

        public System.DateTime Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                // For example, DateTime.MinValue is stored as now minus twenty years, and later
                // values are kept.
                var valNew = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _modified = valNew;
            }
        }

        /// <summary>
        /// Excluded from mapping, and with no setter it reads false.
        /// </summary>
        [NotMapped]
        public bool Status { get; }

        public Cashier CashierItem { get; set; }
        public ReceptionCheck ReceptionCheck { get; set; }
    }

}
