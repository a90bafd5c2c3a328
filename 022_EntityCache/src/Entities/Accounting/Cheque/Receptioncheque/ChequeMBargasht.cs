/*
 * SQLite-net row keyed by its own Guid. GuidCheque is a separate column, and the row keeps two
 * short states, BeforeSt and SanadSt, next to SanadNO.
 */
using System;
using Entities.Interfaces.Accounting.Cheque.Receptioncheque;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Entities.Accounting.Cheque.Receptioncheque
{
    public class ChequeMBargasht : IChequeMBargasht
    {
        public Guid GuidCheque { get; set; }
        public DateTime DateM { get; set; }
        public Guid UserGuid { get; set; }
        public int SanadNO { get; set; }
        public short BeforeSt { get; set; }
        public short SanadSt { get; set; }
        [SQLite.PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime DateSabt { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// Status has no column, but its initializer runs when SQLite-net builds the object, so
        /// every loaded row reads Status as true.
        /// </summary>
        [SQLite.Ignore]
        public bool Status { get; set; } = true;
    }
}
