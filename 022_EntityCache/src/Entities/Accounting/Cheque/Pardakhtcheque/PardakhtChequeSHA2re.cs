 /*
  * SQLite row keyed by Guid for IPardakhtChequeSHA2re and IHasJustGuid, linking TafsilGuid and
  * MoeinGuid with a PardakhtDate and the Is_Enteghali flag.
  */
 using Entities.Interfaces.Accounting.Cheque.Pardakhtcheque;
using PacketParser.Entities.Interfaces;
using SQLite;
using System;

namespace EntityCache.Entities.Accounting.Cheque.Pardakhtcheque
{
    public class PardakhtChequeSHA2re : IPardakhtChequeSHA2re, IHasJustGuid
    {
        [PrimaryKey]
        public Guid Guid { get; set; }
        /// <summary>
        /// Ignore keeps Status out of the table, so it is not persisted and comes back false
        /// whenever a row is loaded.
        /// </summary>
        [Ignore]
        public bool Status { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid UserGuid { get; set; }
        public DateTime PardakhtDate { get; set; }
        public bool Is_Enteghali { get; set; }
        public DateTime Modified { get; set; }

    }
}
