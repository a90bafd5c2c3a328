/*
 * SQLite-net row keyed by its own Guid. It ties GuidCheque to GuidSandogh and carries Id2,
 * SanadNO, SanadSt and two dates.
 */
using System;
using Entities.Interfaces.Accounting.Cheque.Receptioncheque;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Entities.Accounting.Cheque.Receptioncheque
{
    public class SandoghCheque : ISandoghCheque
    {
        public Guid GuidCheque { get; set; }
        public int Id2 { get; set; }
        public Guid GuidSandogh { get; set; }
        public DateTime DateM { get; set; }
        public Guid UserGuid { get; set; }
        public int SanadNO { get; set; }
        public short SanadSt { get; set; }
        [SQLite.PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public DateTime DateSabt { get; set; }
        /// <summary>
        /// Unlike the ignored Status in the sibling cheque rows, this Status is a stored column;
        /// new instances start true.
        /// </summary>
        public bool Status { get; set; } = true;
    }
}
