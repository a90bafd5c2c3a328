/*
 * Maps one row of table Acc_ChequeSHEbtal, keyed by Guid, with a user Guid and a Cashier
 * reference. It has no document status or number. DateM and Modified run every assignment through
 * a lower clamp before storing it in private fields.
 */
using Entities.Interfaces.Accounting.Cheque.Pardakhtcheque;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Accounting.Cheque.Pardakhtcheque
{
    [Table("Acc_ChequeSHEbtal")]
    public class ChequeSHEbtal : IChequeSHEbtal
    {
        [NotMapped]
        private DateTime _dateM;

        [NotMapped]
        private DateTime _modified;

        [System.ComponentModel.DataAnnotations.Key]
        public System.Guid Guid { get; set; }

        public System.DateTime DateM
        {
            get
            {
                return _dateM;
            }
            set
            {
                // The bound is taken from the local clock at each assignment. A stored DateM is
                // therefore never earlier than twenty years before the moment it was set.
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
        /// Not mapped and getter-only, so this is always false.
        /// </summary>
        [NotMapped]

        public bool Status { get; }

        public Cashier CashierItem { get; set; }
    }
}
