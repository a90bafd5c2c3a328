/*
 * Int buffer states: none, free or sending, 0 to 2.
 */
namespace PacketParser.Entities
{
    public enum BufferStatus : int
    {
        none = 0,
        free = 1,
        sending = 2
    }
}
