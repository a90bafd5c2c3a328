/*
 * Int status of an auto answer entry: None at 0, Deleted at 1.
 */
namespace PacketParser.Entities
{
    public enum AutoAnswerStatus : int
    {
        None = 0,
        Deleted = 1
    }
}
