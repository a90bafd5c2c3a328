/*
 * Maps one row of table Acc_ReceptionChequeMA2re, keyed by Guid. It carries the same shape as the
 * PardakhtChequeSHA2re entity, but with ReceptionDate: Tafsil and Moein Guids with their reference
 * properties, a user Guid, an Is_Enteghali flag and a Cashier reference. Only Modified is clamped.
 */
using Entities.Interfaces.Accounting.Cheque.Receptioncheque;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Accounting.Cheque.Receptioncheque
{
    [Table("Acc_ReceptionChequeMA2re")]
    public class ReceptionChequeMA2re : IReceptionChequeMA2re
    {
        [NotMapped]
        private DateTime _modified;

        [System.ComponentModel.DataAnnotations.Key]
        public System.Guid Guid { get; set; }

        public System.DateTime Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                // The bound is computed from DateTime.Now at each assignment, so older values
                // become now minus twenty years.
                var valNew = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _modified = valNew;
            }
        }

        /// <summary>
        /// Not a column and without a setter, it is always false.
        /// </summary>
        [NotMapped]
        public bool Status { get; }

        public System.Guid TafsilGuid { get; set; }

        public System.Guid MoeinGuid { get; set; }

        public System.Guid UserGuid { get; set; }

        /// <summary>
        /// Stored as assigned, with no lower clamp.
        /// </summary>
        public System.DateTime ReceptionDate { get; set; }
        public bool Is_Enteghali { get; set; }
        public Tafsil Tafsil { get; set; }
        public Moein Moein { get; set; }
        public Cashier CashierItem { get; set; }
    }

}
