/*
 * Declares a settable EntityChangeSt ChangeStatus for any implementing type.
 */
namespace PacketParser.Entities.Interfaces
{
    public interface IHasChangeStatus
    {
        EntityChangeSt ChangeStatus { get; set; }
    }
}
