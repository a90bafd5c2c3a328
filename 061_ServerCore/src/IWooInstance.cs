/*
 * Contract for one web-shop instance bound to a ClsConnectionData, an AggregateDal and a
 * department. It holds the shop URL, host, key, secret, version string and Telegram config, plus a
 * SemaphoreSlim.
 */
using System.Threading;
using System.Threading.Tasks;
using Server.Core.Connection;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;

namespace Server.Core
{
    public interface IWooInstance : INpDisposable, IDisposable
    {
        ClsConnectionData Connection { get; }
        AggregateDal Dal { get; }
        short DepId { get; }
        string FullUrl { get; }
        string HostName { get; }
        bool IsDisposed { get; }
        string TelvebexCommerceVersion { get; set; }
        SemaphoreSlim SemaphoreSlime { get; }
        WebTelegramConfig WebTelegramConfig { get; }
        string WooKey { get; }
        string WooSecret { get; }
        void Dispose();
        /// <summary>
        /// Both Dispose forms are public members of the interface, so callers can reach
        /// Dispose(bool) directly.
        /// </summary>
        void Dispose(bool disposing);
        void SendWpMessage(string message);
        Task<IWooInstance> GetWooInstance2Async(ClsConnectionData connection, AggregateDal dal);
    }
}
