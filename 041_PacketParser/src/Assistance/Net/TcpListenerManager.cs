using System;
using System.Collections.Concurrent;
using PacketParser.Entities.Interfaces;

namespace PacketParser.Assistance.Net
{
    /// <summary>
    /// The TCP listeners a service has opened, by port (ScaleService's scale listeners); clearing or disposing it
    /// closes them.
    /// </summary>
    public class TcpListenerManager<T> : ConcurrentDictionary<int, T>, IDisposable where T : INpDisposable
    {
        public new void Clear()
        {
            foreach (var listener in Values)
                listener?.Dispose();
            base.Clear();
        }

        public void Dispose() => Clear();
    }
}
