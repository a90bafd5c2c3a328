/*
 * Data holder for IChequeVosol, with the same properties as WebChequeMBargasht except BeforeSt.
 * All are settable auto-properties with no validation.
 */
using Entities.Interfaces.Accounting.Cheque.Receptioncheque;
using System;
using System.ComponentModel;

namespace PacketParser.Entities
{
    public class WebChequeVosol : IChequeVosol
    {
        public DateTime DateM { get; set; }

        public Guid UserGuid { get; set; }

        public int SanadNO { get; set; }

        public short SanadSt { get; set; }

        public Guid Guid { get; set; }

        public DateTime DateSabt { get; set; }

        public DateTime Modified { get; set; }

        public Guid GuidCheque { get; set; }

        /// <summary>
        /// The initializer, not the DefaultValue attribute, is what makes Status true.
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
    }
}
