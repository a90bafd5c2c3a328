/*
 * Data holder for IChequeMBargasht, with settable auto-properties and no validation. Unassigned
 * DateTime fields keep DateTime.MinValue, and numeric fields stay zero.
 */
using Entities.Interfaces.Accounting.Cheque.Receptioncheque;
using System;
using System.ComponentModel;

namespace PacketParser.Entities
{
    public class WebChequeMBargasht : IChequeMBargasht
    {
        public DateTime DateM { get; set; }

        public Guid UserGuid { get; set; }

        public int SanadNO { get; set; }

        public short BeforeSt { get; set; }

        public short SanadSt { get; set; }

        public Guid Guid { get; set; }

        public DateTime DateSabt { get; set; }

        public DateTime Modified { get; set; }

        public Guid GuidCheque { get; set; }

        /// <summary>
        /// DefaultValue is only metadata; the initializer is what sets new instances to true.
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
    }
}
