namespace PacketParser.Entities
{
    /// <summary>
    /// How a user's SMS are sent; stored as a short in the SmsType column and kept as the stored
    /// number.
    /// </summary>
    public enum SMSSendType : short
    {
    }
}
