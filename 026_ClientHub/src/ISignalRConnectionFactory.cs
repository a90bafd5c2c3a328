/*
 * Contract for a disposable factory that carries a context through IHasContext, returns a
 * RetriableHubConnection for a value of T, exposes ConnectAsync and Disconnect, and raises
 * Connected and Disconnected events.
 */
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace ClientHub
{
    public interface ISignalRConnectionFactory<T> : IDisposable, IHasContext
    {
        event EventHandler Connected;
        event EventHandler Disconnected;
        RetriableHubConnection Get(T type);
        Task ConnectAsync();
        void Disconnect();
    }
}
