namespace PacketParser.Scale
{
    /// <summary>
    /// Fetch flag of a receipt held in a scale's memory. The command providers send it as the
    /// text of its integer value once the receipt has been delivered to the program, so that the
    /// scale stops offering it as unfetched. Delivered is the earlier name of the same state.
    /// </summary>
    public enum FetchStatus
    {
        Fetched = 1,
        Delivered = Fetched
    }
}
