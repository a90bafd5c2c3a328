/*
 * Declares one settable Guid; ISyncFromClient2Server constrains its T to this interface.
 */
using System;

namespace PacketParser.Entities.Interfaces
{
    public interface IHasJustGuid
    {
        Guid Guid { get; set; }
    }
}
