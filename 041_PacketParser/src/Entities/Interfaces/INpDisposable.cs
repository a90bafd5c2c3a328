/*
 * Extends IDisposable with IsDisposed, so holders can test the disposed state before use.
 */
using System;

namespace PacketParser.Entities.Interfaces
{
    public interface INpDisposable : IDisposable
    {
        bool IsDisposed { get; }
    }
}
