/*
 * Declares a Word string with its int Id.
 */
namespace PacketParser.Entities.Interfaces
{
    public interface IFullTextWord
    {
        int Id { get; set; }
        string Word { get; set; }
    }

}
