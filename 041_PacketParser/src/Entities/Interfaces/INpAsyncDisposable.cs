/*
 * Adds an IsDisposed flag to IAsyncDisposable, so callers can check it before use.
 */
using System;

namespace PacketParser.Entities.Interfaces
{
  public interface INpAsyncDisposable : IAsyncDisposable
  {
    bool IsDisposed { get; }
  }
}
