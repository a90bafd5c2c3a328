/*
 * Declares one settable Guid, MasterGuid, for any implementing type.
 */
using System;

namespace PacketParser.Entities.Interfaces
{
    public interface IHasMasterGuid
    {
        Guid MasterGuid { get; set; }
    }
}
