using System;

namespace PacketParser.Filters
{
    /// <summary>
    /// A null SourceGuid leaves this criterion unset.
    /// </summary>
    public class TicketFilter
    {
        public Guid? SourceGuid { get; set; }
    }
}
