/*
 * Maps one row of table Acc_SandoghCheque, keyed by Guid. It links GuidCheque and GuidSandogh and
 * holds Id2, a document number and status, DateM, DateSabt and a user Guid. It carries Cashier,
 * ReceptionCheck and Tafsil references. Only Modified passes through the twenty-year lower clamp;
 * the other dates are stored as given.
 */
using JallaLio.Entities.Details;
using Entities.Interfaces.Accounting.Cheque.Receptioncheque;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Accounting.Cheque.Receptioncheque
{

    [Table("Acc_SandoghCheque")]
    public class SandoghCheque : ISandoghCheque
    {
        [NotMapped]
        private DateTime _modified;

        public System.Guid GuidCheque { get; set; }

        public int Id2 { get; set; }

        public System.Guid GuidSandogh { get; set; }

        public System.DateTime DateM { get; set; }

        public System.Guid UserGuid { get; set; }

        public int SanadNO { get; set; }

        public short SanadSt { get; set; }

        /// <summary>
        /// Guid is the key, while GuidCheque may repeat across rows.
        /// </summary>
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
                // A value earlier than now minus twenty years is replaced by that bound. For
                // example, DateTime.MinValue becomes now minus twenty years.
                var valNew = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _modified = valNew;
            }
        }

        /// <summary>
        /// Not mapped and getter-only, so it always reads false.
        /// </summary>
        [NotMapped]
        public bool Status { get; }

        public System.DateTime DateSabt { get; set; }

        public Cashier CashierItem { get; set; }

        public ReceptionCheck ReceptionCheck { get; set; }

        public Tafsil Tafsil { get; set; }
    }
}
