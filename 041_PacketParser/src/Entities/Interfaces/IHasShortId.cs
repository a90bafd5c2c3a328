/*
 * Exposes a read-only short Id, the short-typed counterpart of IHasIntId.Id.
 */
namespace PacketParser.Entities.Interfaces
{
    public interface IHasShortId
    {
        short Id { get; }
    }
}
