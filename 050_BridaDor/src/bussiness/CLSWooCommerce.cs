using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using Server.Core;
using Server.Core.Connection;
using PacketParser.Entities;

namespace BridaDor.bussiness
{
    /// <summary>
    /// The web-shop sync as the data layer hands it (AggregateDal.WooCommerce): the hub's WordPress sync (its sites
    /// scanned and their pending requests processed), a connection's shop link, and a packet sent through a shop link.
    /// </summary>
    public class CLSWooCommerce : IDalWooCommerce
    {
        public static CLSWooCommerce WooCommerceInstance { get; } = new CLSWooCommerce();

        public Task<IWooInstance> GetWooInstanceAsync(ClsConnectionData clsConnectionData, AggregateDal dal)
            => Task.FromResult<IWooInstance>(new SharedWpApi.WooInstance(clsConnectionData, dal));

        public Task StatWordPressSyncAsync(WebContextHolder context, short countOfReceiveDataFromWp)
            => HubConnection.StatWordPressSyncAsync(context, new SharedWpApi.WooPendingRequests(), countOfReceiveDataFromWp);

        public Task StopWordPressSyncAsync() => HubConnection.StopWordPressSyncAsync();

        public Task WooSendPacketAsync(IWooInstance instance, Packet packet, CancellationToken cancellationToken)
            => instance.Connection.SendPacketAsync(packet, Priority.Normal, 0, cancellationToken);
    }
}
