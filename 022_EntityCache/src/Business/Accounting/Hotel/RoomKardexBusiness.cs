/*
 * Records one status change of a room: the old and new status codes, the cashier and the source
 * document (AsGuid, AsType), with ordinal, description and timestamps. The context string is set
 * only through the constructor.
 */
using System;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Hotel;

namespace EntityCache.Business.Accounting.Hotel
{
    public class RoomKardexBusiness: IRoomKardex, PacketParser.Entities.Interfaces.IHasContext
    {
        public Guid Guid { get; set; }
        public Guid AsGuid { get; set; }
        public Guid RoomGuid { get; set; }
        public Guid CashiarGuid { get; set; }
        public int OldStatus { get; set; }
        public int NewStatus { get; set; }
        /// <summary>
        /// A new instance reads true here until a caller sets it otherwise.
        /// </summary>
        public bool Status { get; set; } = true;
        public int Ordinal { get; set; }
        public string Discription { get; set; }
        public DateTime DateM { get; set; }
        public DateTime Modified { get; set; }
        public EnAsTypy AsType { get; set; }
        /// <summary>
        /// Computed from AsType on every read, so it has no setter and always follows the current
        /// AsType.
        /// </summary>
        public string AsTypeForDisplay => AsType.GetDisplay();
        public string ContextGuid { get; set; }
        public RoomKardexBusiness(string contextGuid)
        {
            ContextGuid=contextGuid;
        }
    }
}
