using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer.Waiters.Accounting.Product;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// The server's product handlers (the hub wires them to WebProduct's save, read and read-response
    /// events), written from their callers as the sibling classes (ClsProductVahed, ClsCustomer) do the same
    /// jobs: a save goes through Initializer.Dal.Product and is answered; a read is answered from it; a
    /// terminal's read response is handed to the department's other connections; an order's products are
    /// sent to the accounting program before the order when it does not hold them yet.
    /// </summary>
    public class ClsProduct
    {
        private ClsProduct()
        {
        }

        public static ClsProduct ProductInstance { get; } = new ClsProduct();

        internal async Task ProductInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebProduct> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Product, (short)ProductActions.SaveRequest, true);
                if (!(e?.ConnectionData?.Count > 0))
                    return;
                var connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                var res = await Initializer.Dal.Product.SaveAsync(e.Connection.DepId, e.Connection.HashId, e.ConnectionData,
                    e.Connection.Source, connection?.cancellationToken ?? default);
                foreach (var response in res ?? new List<SaveResponse>())
                    response.PartitionId = e.PartitionId;
                if (connection?.IsDisposed == false && res?.Count > 0)
                    await connection.SendPacketAsync(WebProduct.GenerateSaveResponse(res), Priority.High);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        internal async Task ProductInstance_OnReadRequest(object sender, ConnectionEventArgs<ProductReadEventArgs> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Product, (short)ProductActions.ReadRequest, true);
                var request = e?.ConnectionData?.FirstOrDefault();
                if (request == null)
                    return;
                var lst = await Initializer.Dal.Product.GetAllAsync(request, e.Connection.DepId, null);
                var connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                if (connection?.IsDisposed == false && lst?.Count > 0)
                    await connection.SendPacketAsync(WebProduct.GenerateReadResponse(lst, 0), Priority.High);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>A terminal's products go to the department's other connections, as its customers do.</summary>
        internal Task ProductInstance_OnReadResponse(object sender, ConnectionEventArgs<WebProduct> e)
        {
            try
            {
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Product, (short)ProductActions.ReadResponse, true);
                if (e.Connection.Source != ENSource.terminal)
                    throw new Exception($"Source({e.Connection.Source}) not supported!");
                var connections = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)?.Where(p => p.Source != ENSource.terminal);
                foreach (ClsConnectionData connection in connections ?? Enumerable.Empty<ClsConnectionData>())
                    Task.Run(() => connection.SendPacketAsync(WebProduct.GenerateReadResponse(e.ConnectionData, 0)));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return Task.CompletedTask;
        }

        /// <summary>The department's products sent to a client, partition by partition (after Sync2Client's other product batches).</summary>
        public Task<ReturnedSaveFuncInfo> Sync2ClientAsync(ClsConnectionData connection, string connectionUniqueId, short maxParalelTasks, int waiterDelayTimeSeconds)
            => EntityHandlers.SyncPartitionsAsync<WebProduct>(connection, EntityPart.Product,
                async () => (await Initializer.Dal.Product.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken))?.Select(p => (short)p),
                async partition => await Initializer.Dal.Product.GetAllAsync(connection.DepId, connection.HashId, partition, connection.cancellationToken),
                (lst, partition) => WebProduct.GenerateReadResponse(lst, partition, true));

        /// <summary>The products the accounting program has not received (the delivery-status store's list), sent to it one by one.</summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection, string connectionUniqueId, short maxParallelTasks = 5)
            => await SendProductIfNotDeliveredToAccAsync(connection, 60,
                await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.Product, connection.cancellationToken), connection.cancellationToken);

        /// <summary>
        /// Sends the accounting program each of the products that the server marks for transfer to it, and
        /// waits (up to waitForResponseMiliSecond seconds each) for its save response.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SendProductIfNotDeliveredToAccAsync(ClsConnectionData accountingConnection,
            short waitForResponseMiliSecond, List<Guid> guidList, CancellationToken cancellationToken = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if ((accountingConnection?.IsDisposed ?? true) || guidList?.Any() != true)
                    return ret;
                foreach (var guid in guidList.Where(g => g != Guid.Empty).Distinct())
                {
                    if (cancellationToken.IsCancellationRequested || accountingConnection.IsDisposed)
                        return ret.AddErrorTokenIsCancelled();
                    if (await Initializer.Dal.Product.GetAsync(accountingConnection.DepId, guid) is not WebProduct product)
                        continue;
                    if (product.ServerStatus != ServerStatusForClient.Add2Transfer && product.ServerStatus != ServerStatusForClient.ModifyForTransfer)
                        continue;
                    using var waiter = new ProductWaiter(accountingConnection.Context, product.Guid, accountingConnection.cancellationToken, waitForResponseMiliSecond * 1000);
                    _ = Task.Run(() => accountingConnection.SendPacketAsync(WebProduct.GenerateSaveRequest(new List<WebProduct> { product }, 0), Priority.High));
                    ret.AddReturnedValue(await waiter.WaitForSaveResponse($"ProductNotSent=>GenerateSaveRequest Guid:{product.Guid}"));
                }
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
