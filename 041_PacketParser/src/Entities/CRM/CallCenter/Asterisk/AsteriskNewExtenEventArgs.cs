/*
 * Adds no members; its type alone distinguishes this Asterisk event.
 */
namespace PacketParser.Entities.CRM.CallCenter.Asterisk
{
    public class AsteriskNewExtenEventArgs : BaseAsteriskEventArgs
    {
    }
}
