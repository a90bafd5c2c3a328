/*
 * Data holder for IChequeSHEbtal: an identifier, timestamps and a user Guid as settable
 * auto-properties, with no validation.
 */
using Entities.Interfaces.Accounting.Cheque.Pardakhtcheque;
using System;
using System.ComponentModel;

namespace PacketParser.Entities
{
    public class WebChequeShEbtal : IChequeSHEbtal
    {
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public DateTime DateM { get; set; }
        public Guid UserGuid { get; set; }

        /// <summary>
        /// Initialized to true.
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
    }
}
