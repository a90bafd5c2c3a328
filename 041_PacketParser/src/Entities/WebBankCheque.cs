/*
 * Links a cheque (GuidCheque) to a bank (GuidBank) together with the user, the sanad number and
 * state, dates and a transfer flag.
 */
using Entities.Interfaces.Accounting.Cheque.Receptioncheque;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel;

namespace PacketParser.Entities
{
    public class WebBankCheque : IBankCheque
    {
        public Guid GuidBank { get; set; }

        public DateTime DateM { get; set; }

        public Guid UserGuid { get; set; }

        public int SanadNO { get; set; }

        public short SanadSt { get; set; }

        public Guid Guid { get; set; }

        public DateTime DateSabt { get; set; }

        public bool Avale2re_Transfer { get; set; }
        public DateTime Modified { get; set; }

        /// <summary>
        /// DefaultValue only describes the property. A newly constructed cheque has Status false
        /// unless it is set.
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; }

        public Guid GuidCheque { get; set; }
    }
}
