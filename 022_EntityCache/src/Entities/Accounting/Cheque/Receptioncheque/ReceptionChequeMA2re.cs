/*
 * SQLite-net row keyed by Guid that holds TafsilGuid, MoeinGuid, UserGuid, ReceptionDate and the
 * Is_Enteghali flag.
 */
using System;
using Entities.Interfaces.Accounting.Cheque.Receptioncheque;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Entities.Accounting.Cheque.Receptioncheque
{
    public class ReceptionChequeMA2re : IReceptionChequeMA2re
    {
        [SQLite.PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid UserGuid { get; set; }
        public DateTime ReceptionDate { get; set; }
        public bool Is_Enteghali { get; set; }
        /// <summary>
        /// Status is not persisted and has no initializer, so it reads false on every row loaded
        /// from the table.
        /// </summary>
        [SQLite.Ignore]
        public bool Status { get; set; }
    }
}
