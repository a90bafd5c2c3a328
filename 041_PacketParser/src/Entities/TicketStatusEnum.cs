namespace PacketParser.Entities
{
    /// <summary>
    /// State of a ticket; stored in the TicketStatus column and kept as the stored number.
    /// </summary>
    public enum TicketStatusEnum : short
    {
    }
}
