/*
 * Data holder for IChequeSHBargasht, with settable auto-properties and no checks. Unlike in
 * WebCheckedSave, DateM has no initializer, so it starts at DateTime.MinValue.
 */
using Entities.Interfaces.Accounting.Cheque.Pardakhtcheque;
using System;
using System.ComponentModel;

namespace PacketParser.Entities
{
    public class WebChequeShBargasht : IChequeSHBargasht
    {
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }

        public short SanadSt { get; set; }

        public int SanadNo { get; set; }

        public DateTime DateM { get; set; }

        public Guid UserGuid { get; set; }

        [DefaultValue(true)]
        public bool Status { get; set; } = true;
    }
}
