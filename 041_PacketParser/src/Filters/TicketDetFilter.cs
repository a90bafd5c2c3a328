using System;

namespace PacketParser.Filters
{
    /// <summary>
    /// Null values leave that criterion unset.
    /// </summary>
    public class TicketDetFilter
    {
        public Guid? TafsilGuid { get; set; }
        public Guid? CashierGuid { get; set; }
        /// <summary>The ticket the details belong to.</summary>
        public Guid? MasterGuid { get; set; }
    }
}
