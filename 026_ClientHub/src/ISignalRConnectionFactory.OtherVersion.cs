/*
 * Declares a factory that returns RetriableHubConnection instances by a key of type T and offers
 * connect and disconnect calls with matching Connected and Disconnected events.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

using PacketParser.Connection.LowLevel.Enums;
using PacketParser.Entities.Interfaces;

using System;
using System.Threading.Tasks;

namespace ClientHub
{
    public interface ISignalRConnectionFactory<T> : IDisposable, IHasContext
    {
        public event EventHandler Connected;
        public event EventHandler Disconnected;


        RetriableHubConnection Get(T type);

        Task ConnectAsync();

        void Disconnect();
    }
}
