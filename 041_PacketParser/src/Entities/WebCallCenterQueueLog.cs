/*
 * Holds one call-center queue log entry for ICallCenterQueueLog: the queue Guid, the action and
 * its time, plus optional position, count and status values.
 */
using PacketParser.Entities.Interfaces.Accounting.Crm;
using System;

namespace PacketParser.Entities
{
    public class WebCallCenterQueueLog : ICallCenterQueueLog
    {
        public Guid Guid { get; set; }
        public Guid QueueGuid { get; set; }
        public short? Position { get; set; }
        public short? Count { get; set; }
        public DateTime DateM { get; set; }
        public EnCallCenterQueueActions Action { get; set; }
        public short? StatusId { get; set; }
    }
}
