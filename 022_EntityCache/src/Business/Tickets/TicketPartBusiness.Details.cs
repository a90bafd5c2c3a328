using EntityCache.Business.Global.Tickets;
using PacketParser.Entities.MetaData.Ticket;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.Business.Tickets
{
    /// <summary>
    /// The targets of a ticket part (TicketPartDetail rows: who tickets of the part go to) and its settings
    /// (TicketPartMetaData), which JallaLio's ticket-part repository saves and loads with the part.
    /// </summary>
    public partial class TicketPartBusiness
    {
        private readonly List<TicketPartDetailBusiness> _detailList = new List<TicketPartDetailBusiness>();

        public IReadOnlyList<TicketPartDetailBusiness> DetailList => _detailList;

        /// <summary>Adds a target to the part; a target of the same type and guid is added once.</summary>
        public Task AddToDetailListAsync(TicketPartDetailBusiness item)
        {
            if (item != null && !_detailList.Any(q => q.TargetGuid == item.TargetGuid && q.TargetType == item.TargetType))
            {
                item.MasterGuid = Guid;
                _detailList.Add(item);
            }
            return Task.CompletedTask;
        }

        public TicketPartMetaData MetaData { get; set; }

        /// <summary>Ticked in a list of parts (the access page of another part); not stored.</summary>
        public bool IsChecked { get; set; }
    }
}
