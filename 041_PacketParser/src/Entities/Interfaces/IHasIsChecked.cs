/*
 * Adds a checked flag to any entity identified through IHasJustGuid.
 */
namespace PacketParser.Entities.Interfaces
{
    public interface IHasIsChecked: IHasJustGuid
    {
        bool IsChecked { get; set; }
    }
}
