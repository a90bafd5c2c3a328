namespace PacketParser.Entities
{
    /// <summary>
    /// Kind of application chosen in the first-run wizard; kept in the settings as its number.
    /// </summary>
    public enum TypeAppSelection : short
    {
    }
}
