namespace PacketParser.Entities
{
    /// <summary>
    /// The entity an UpdateThenRetrive packet saves and reads back; its action number is this value
    /// (the customer-title handler of Server.Core marks its packets so).
    /// </summary>
    public enum UpdateThenRetriveType : short
    {
        Unknown = 0,
        CusTitle = 1,
    }
}
