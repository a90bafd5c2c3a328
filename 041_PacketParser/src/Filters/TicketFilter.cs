using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Filters
{
    /// <summary>
    /// A null SourceGuid leaves this criterion unset.
    /// </summary>
    public class TicketFilter
    {
        public Guid? SourceGuid { get; set; }
        /// <summary>Null or Guid.Empty leaves the target unset; TargetType None does the same for the kind.</summary>
        public Guid? TargetGuid { get; set; }
        public EnTargetType TargetType { get; set; }
        public DateTime? DateTimeFrom { get; set; }
        public DateTime? DateTimeTo { get; set; }
        /// <summary>Ticket status ids (Ticket.StatusId); empty, null or holding 0 means every status.</summary>
        public List<short> StatusId { get; set; }
        public List<Priority> Priorities { get; set; }
    }
}
