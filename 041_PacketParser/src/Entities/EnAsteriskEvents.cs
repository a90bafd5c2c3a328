/*
 * Asterisk event kinds stored as short; None is 0 and the default, and the others are numbered 1
 * to 5.
 */
namespace PacketParser.Entities
{
    public enum EnAsteriskEvents : short
    {
        None = 0,
        Hangup = 1,
        NewExten = 2,
        QueueCallerJoin = 3,
        QueueCallerLeave = 4,
        QueueCallerAbandon = 5,
    }
}
