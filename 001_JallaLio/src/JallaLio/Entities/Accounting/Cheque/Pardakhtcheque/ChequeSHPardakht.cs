/*
 * Maps one row of table Acc_CheckSHPardakht, whose name spells Check rather than Cheque, so raw
 * SQL must use that string. It holds a Guid key, a document status and number, a user Guid and a
 * Cashier reference. DateM and Modified clamp their input before storing it.
 */
using Entities.Interfaces.Accounting.Cheque.Pardakhtcheque;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Accounting.Cheque.Pardakhtcheque
{
    [Table("Acc_CheckSHPardakht")]
    public class ChequeSHPardakht : IChequeSHPardakht
    {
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
                // Values older than now minus twenty years are raised to that bound. For example,
                // an unset DateTime.MinValue becomes now minus twenty years.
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
        /// Excluded from mapping and without a setter, it stays false.
        /// </summary>
        [NotMapped]

        public bool Status { get; }

        public Cashier CashierItem { get; set; }
    }
}
