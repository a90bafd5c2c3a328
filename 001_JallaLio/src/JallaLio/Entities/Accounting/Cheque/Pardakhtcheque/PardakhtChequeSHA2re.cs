/*
 * Maps one row of table Acc_PardakhtCheckSHA2re, keyed by Guid. It holds Tafsil and Moein Guids
 * alongside their reference properties, a user Guid, PardakhtDate, an Is_Enteghali flag and a
 * Cashier reference. Only Modified is clamped; PardakhtDate is stored exactly as assigned.
 */
using Entities.Interfaces.Accounting.Cheque.Pardakhtcheque;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Accounting.Cheque.Pardakhtcheque
{
    [Table("Acc_PardakhtCheckSHA2re")]
    public class PardakhtChequeSHA2re : IPardakhtChequeSHA2re
    {
        [NotMapped]
        private DateTime _modified;

        [System.ComponentModel.DataAnnotations.Key]
        public System.Guid Guid { get; set; }

        public System.Guid TafsilGuid { get; set; }

        public System.Guid MoeinGuid { get; set; }

        public System.Guid UserGuid { get; set; }

        public System.DateTime PardakhtDate { get; set; }
        public bool Is_Enteghali { get; set; }
        public System.DateTime Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                // Anything earlier than twenty years before now becomes exactly that bound; newer
                // values are kept.
                var valNew = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _modified = valNew;
            }
        }

        /// <summary>
        /// Not a column, and with no setter it always reads false.
        /// </summary>
        [NotMapped]
        public bool Status { get; }

        public Cashier CashierItem { get; set; }
        public Tafsil Tafsil { get; set; }
        public Moein Moein { get; set; }
    }
}
