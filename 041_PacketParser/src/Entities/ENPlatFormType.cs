/*
 * Messaging platform kind stored as short; None is 0 and so is the default.
 */
namespace PacketParser.Entities
{
    public enum ENPlatFormType : short
    {
        None = 0,
        Telegram = 1,
        WhatsApp = 2
    }
}
