namespace PacketParser.Entities
{
    /// <summary>
    /// How an outgoing SMS is scheduled; stored as a short in the SchadulingType column and kept
    /// as the stored number.
    /// </summary>
    public enum SMSSchadulingType : short
    {
    }
}
