/*
 * One logged queue event: which queue, the action taken, when, and an optional position, count and
 * status.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting.Crm 
{
    public interface ICallCenterQueueLog : IHasJustGuid
    {
        Guid QueueGuid { get; set; }
        short? Position { get; set; }
        short? Count { get; set; }
        DateTime DateM { get; set; }
        EnCallCenterQueueActions Action { get; set; }
        short? StatusId { get; set; }
    }
}
