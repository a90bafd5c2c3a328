/*
 * Maps one row of table Acc_ChequeMBargasht, keyed by Guid. It refers to a cheque both through
 * GuidCheque and a ReceptionCheck reference. It stores BeforeSt and SanadSt as separate shorts
 * next to the document number, two dates, a user Guid and a Cashier reference. Only Modified is
 * clamped.
 */
using JallaLio.Entities.Details;
using Entities.Interfaces.Accounting.Cheque.Receptioncheque;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Accounting.Cheque.Receptioncheque
{
    [Table("Acc_ChequeMBargasht")]
    public class ChequeMBargasht : IChequeMBargasht
    {
        [NotMapped]
        private DateTime _modified;

        public System.Guid GuidCheque { get; set; }
        public System.DateTime DateM { get; set; }
        public System.Guid UserGuid { get; set; }
        public int SanadNO { get; set; }
        public short BeforeSt { get; set; }
        public short SanadSt { get; set; }

        /// <summary>
        /// Guid is the primary key, so several rows may share one GuidCheque.
        /// </summary>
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
                // Inputs earlier than twenty years before now are raised to that bound.
                var valNew = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _modified = valNew;
            }
        }

        /// <summary>
        /// Not mapped and getter-only, so it is always false.
        /// </summary>
        [NotMapped]
        public bool Status { get; }

        public Cashier CashierItem { get; set; }
        public ReceptionCheck Receptioncheque { get; set; }
    }

}
