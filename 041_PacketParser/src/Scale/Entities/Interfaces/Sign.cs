namespace PacketParser.Scale.Entities.Interfaces
{
    /// <summary>
    /// Sign of an amount reported in a scale sale record.
    /// </summary>
    public enum Sign : short
    {
        Positive = 0,
        Negative = 1,
    }
}
