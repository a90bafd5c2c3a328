/*
 * SQLite-net row keyed by the related cheque's Guid. It stores only DateM, UserGuid and Modified.
 */
using System;
using Entities.Interfaces.Accounting.Cheque.Pardakhtcheque;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Entities.Accounting.Cheque.Pardakhtcheque
{
    public class ChequeSHEbtal : IChequeSHEbtal
    {
        /// <summary>
        /// The Guid id of the related Cheque.
        /// </summary>
        [SQLite.PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        public Guid UserGuid { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// Status is not stored and has no initializer, so a row loaded from the table always reads
        /// Status as false.
        /// </summary>
        [SQLite.Ignore]
        public bool Status { get; set; }
    }
}
