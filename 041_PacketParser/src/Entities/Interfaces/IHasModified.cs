/*
 * Declares a settable Modified DateTime, shared by many entity contracts here.
 */
using System;

namespace PacketParser.Entities.Interfaces
{
    public interface IHasModified
    {
        DateTime Modified { get; set; }
    }
}
