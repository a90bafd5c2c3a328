/*
 * Describes a product unit with only a name, a description and a server status, on top of the
 * shared contracts.
 */
namespace PacketParser.Entities
{
    using PacketParser.Entities.Interfaces;

    public interface IPrdVahed : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Description { get; set; }

        string Name { get; set; }

        ServerStatusForClient ServerStatus { get; set; }
    }
}
