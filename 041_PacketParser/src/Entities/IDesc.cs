using PacketParser.Entities.Interfaces;

namespace PacketParser.Entities
{
    /// <summary>
    /// A stored description text of a section, with who it comes from and who it is for.
    /// </summary>
    public interface IDesc : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        DescSection Section { get; set; }
        string Description { get; set; }
        TicketTargetEnum SourceType { get; set; }
        string Source { get; set; }
        TicketTargetEnum DestinationType { get; set; }
        string Destination { get; set; }
    }
}
