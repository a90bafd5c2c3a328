/*
 * SQLite-net row keyed by the related cheque's Guid. It stores SanadSt, SanadNo, DateM, UserGuid
 * and Modified.
 */
using System;
using Entities.Interfaces.Accounting.Cheque.Pardakhtcheque;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Entities.Accounting.Cheque.Pardakhtcheque
{
    public class ChequeSHBargasht : IChequeSHBargasht
    {
        /// <summary>
        /// The Guid id of the related Cheque.
        /// </summary>
        [SQLite.PrimaryKey]
        public Guid Guid { get; set; }
        public short SanadSt { get; set; }
        public int SanadNo { get; set; }
        public DateTime DateM { get; set; }
        public Guid UserGuid { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// Status has no column and no initializer, so every row read back from the table has
        /// Status false, whatever it held when saved.
        /// </summary>
        [SQLite.Ignore]
        public bool Status { get; set; }
    }
}
