 /*
  * SQLite row keyed by Guid for IChequeSHPardakht and IHasJustGuid, holding SanadSt, SanadNo,
  * DateM and UserGuid.
  */
 using Entities.Interfaces.Accounting.Cheque.Pardakhtcheque;
using PacketParser.Entities.Interfaces;
using SQLite;
using System;

namespace EntityCache.Entities.Accounting.Cheque.Pardakhtcheque
{
    public class ChequeSHPardakht : IChequeSHPardakht, IHasJustGuid
    {
        [PrimaryKey]
        public Guid Guid { get; set; }
        public short SanadSt { get; set; }
        public int SanadNo { get; set; }
        public DateTime DateM { get; set; }
        public Guid UserGuid { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// Ignore keeps Status out of the table, so it is never saved and reads back false after
        /// loading.
        /// </summary>
        [Ignore]
        public bool Status { get; set; }
    }
}
