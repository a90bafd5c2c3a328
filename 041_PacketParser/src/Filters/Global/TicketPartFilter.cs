namespace PacketParser.Filters.Global
{
    /// <summary>
    /// Ticket parts; a null Status reads parts of either status, IsLoadFullName also builds each part's full name.
    /// </summary>
    public class TicketPartFilter
    {
        public bool? Status { get; set; }
        public bool IsLoadFullName { get; set; }
    }
}
