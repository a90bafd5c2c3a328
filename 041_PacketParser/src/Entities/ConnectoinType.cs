namespace PacketParser.Entities
{
    /// <summary>
    /// How an Android print template reaches its printer; ConnectionValue beside it holds the
    /// address. No member is named by the code yet, so values travel as plain numbers.
    /// </summary>
    public enum ConnectoinType
    {
    }
}
