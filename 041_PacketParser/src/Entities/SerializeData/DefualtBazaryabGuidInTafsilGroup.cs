namespace PacketParser.Entities.SerializeData
{
    /// <summary>
    /// Default marketer (bazaryab) setting of a tafsil group, kept as JSON in the group's
    /// BazaryabDefaultGuidData column.
    /// </summary>
    public class DefualtBazaryabGuidInTafsilGroup
    {
    }
}
