/*
 * Holds up to three party links; only the first is required, and it is read-only.
 */
using System;

namespace PacketParser.Entities.Interfaces
{
    public interface IHasTafsilGuid
    {
        Guid TafsilGuid { get; }
        Guid? TafsilGuid2 { get; set; }
        Guid? TafsilGuid3 { get; set; }
    }
}
