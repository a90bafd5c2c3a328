/*
 * Contract for web-shop sync: building an IWooInstance from a connection and an AggregateDal,
 * starting and stopping the WordPress sync, and sending a packet through an instance.
 */
using System.Threading.Tasks;
using PacketParser.Entities;
using Server.Core.Connection;
using System.Threading;

namespace Server.Core
{
    public interface IDalWooCommerce
    {
        Task<IWooInstance> GetWooInstanceAsync(ClsConnectionData clsConnectionData, AggregateDal dal);
        Task StatWordPressSyncAsync(WebContextHolder context, short countOfReceiveDataFromWp);
        Task StopWordPressSyncAsync();
        Task WooSendPacketAsync(IWooInstance instance, PacketParser.Packet packet, CancellationToken cancellationToken);
    }
}
