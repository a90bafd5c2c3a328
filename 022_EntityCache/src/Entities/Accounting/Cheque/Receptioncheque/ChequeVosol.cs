/*
 * SQLite-net row keyed by its own Guid. GuidCheque, SanadNO, SanadSt and the dates are ordinary
 * columns.
 */
using System;
using Entities.Interfaces.Accounting.Cheque.Receptioncheque;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Entities.Accounting.Cheque.Receptioncheque
{
    public class ChequeVosol : IChequeVosol
    {
        public Guid GuidCheque { get; set; }
        public DateTime DateM { get; set; }
        public Guid UserGuid { get; set; }
        public int SanadNO { get; set; }
        public short SanadSt { get; set; }
        [SQLite.PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime DateSabt { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// Status is skipped by SQLite-net and has no initializer, so loaded rows always read
        /// false.
        /// </summary>
        [SQLite.Ignore]
        public bool Status { get; set; }
    }
}
