namespace PacketParser.Scale.Entities.Interfaces
{
    /// <summary>
    /// Product group of the scale service (sent to its ProductGroup hub).
    /// </summary>
    public interface IScaleProductGroup
    {
        short Id { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        bool St { get; set; }
    }
}
