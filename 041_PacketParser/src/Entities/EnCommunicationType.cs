namespace PacketParser.Entities
{
    /// <summary>
    /// How often a message on the dedicated link is tried; passed as the TryCount of a send.
    /// </summary>
    public enum EnCommunicationType : short
    {
        OneTime
    }
}
