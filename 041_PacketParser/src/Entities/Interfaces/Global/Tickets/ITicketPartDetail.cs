/*
 * Detail row under a master record, naming a target by EnTargetType and Guid.
 */
using System;

namespace PacketParser.Entities.Interfaces.Global.Tickets 
{
    public interface ITicketPartDetail : IHasMasterGuid
    {
        EnTargetType TargetType { get; set; }
        Guid TargetGuid { get; set; }
    }
}
