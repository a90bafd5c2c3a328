/*
 * Describes one client connection as the server sees it. It holds settable identity values:
 * department, hash, serial, source, user and version. It fetches customer, department, account,
 * user, cashier and settings data through async getters, and it receives and sends packets. It
 * adds IDisposable to IConnectionData, and IsDisposed lets holders check the connection's state
 * before use.
 */
using PacketParser.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.TransferLayer.Interfaces;
using PacketParser;
using PacketParser.Settings.Accounting;
using System.Threading;
using System;

namespace Server.Core.Connection
{
    public interface IClsConnectionData : IConnectionData, IDisposable
    {
        bool IsAccountingFamily { get; }
        bool IsAttendanceFamily { get; }
        Task<ICus> GetCustomerInfoAsync();
        Task<WebDepartment> GetDepartmentAsync();
        string DepName { get; set; }
        Task<IHesabTree> GetHesabInfoAsync();
        bool IsDisposed { get; }
        Task<AccGlobalSettings> GetSettingsAsync();
        Task<SyncInformation> GetSyncInfoAsync(CancellationToken token = default);
        Task<WebUser> GetUserAsync();
        Task<WebCashier> GetCashierInfoAsync(CancellationToken token = default);
        string Username { get; set; }
        Task RecievePacketAndParse(Packet packet, WebContextHolder context, string ConnectionUniqueId, string ip, System.Text.StringBuilder sb);
        /// <summary>
        /// Both SendPacketAsync overloads take the same priority, partition and token. One sends a
        /// list of packets and the other a single packet.
        /// </summary>
        Task SendPacketAsync(List<Packet> packs, Priority priority, int partitiion, CancellationToken token);
        Task SendPacketAsync(Packet packet, Priority priority, int partitiion, CancellationToken token);
        CancellationToken cancellationToken { get; }
        short DepId { get; set; }
        long HashId { get; set; }
        long LkSerial { get; set; }
        ENSource Source { get; set; }

        Guid UserAccGuid { get; set; }
        Guid CustomerTafsilGuid { get; set; }
        CancellationToken GetSaveSyncToken();
        Task<WebUserAcc> GetUserAccInfoAsync(CancellationToken token = default);
        short ClientVersion { get; set; }
    }
}
