namespace PacketParser.Scale.Entities.Interfaces
{
    /// <summary>
    /// Unit of measure a scale product refers to through its VahedId.
    /// </summary>
    public interface IScalePrdVahed
    {
        string Description { get; set; }

        short Id { get; set; }

        string Name { get; set; }

        bool Status { get; set; }
    }
}
