/*
 * Pairs a HashId with received and sent ConnectionLoggerDets lists, both exposed without setters.
 */
using System.Collections.Generic;

namespace PacketParser.Entities.Interfaces
{
    public interface IConnectionLogger
    {
        long HashId { get; set; }
        List<ConnectionLoggerDets> LogReceivedDets { get; }
        List<ConnectionLoggerDets> LogSendDets { get; }
    }
}
