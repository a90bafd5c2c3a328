namespace PacketParser.Entities
{
    /// <summary>
    /// A named setting; its value is kept as text.
    /// </summary>
    public interface IApplicationSetting
    {
        string Name { get; set; }
        string Val { get; set; }
    }
}
