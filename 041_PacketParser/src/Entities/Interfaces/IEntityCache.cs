/*
 * Adds ChangeStatus to the shared members; it does not extend IHasChangeStatus, so an IEntityCache
 * is not one.
 */
namespace PacketParser.Entities.Interfaces
{
    public interface IEntityCache : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        EntityChangeSt ChangeStatus { get; set; }
    }
}
