/*
 * Exposes a read-only int Id; a type that also implements IHasShortId needs explicit
 * implementation for one of them.
 */
namespace PacketParser.Entities.Interfaces
{
    public interface IHasIntId
    {
        int Id { get; }
    }
}
