/*
 * Handles product price levels for a connection. A save request goes through
 * EntityHandlers.SaveAndAnswerAsync, which is given a delegate that saves under the connection's
 * DepId, HashId and Source, and a builder for the reply. A sync goes through
 * EntityHandlers.SyncPartitionsAsync, which is given three delegates: one lists the partitions,
 * one reads a partition's rows and one builds each partition's read response.
 */
using System.Linq;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// The server's product price-level handlers, written from their callers (the hub's save wiring,
    /// Sync2Client's products sync): a save through Initializer.Dal.ProductPriceLevel, answered; the
    /// partitioned sync to a client.
    /// </summary>
    public class clsProductPriceLevel
    {
        /// <summary>
        /// A single shared instance, so callers subscribe its handlers without creating their own.
        /// </summary>
        public static clsProductPriceLevel Instance { get; } = new clsProductPriceLevel();

        internal Task OnSaveRequestAsync(object sender, ConnectionEventArgs<WebProductPriceLevel> e)
            => EntityHandlers.SaveAndAnswerAsync(e, PacketType.ProductPriceLevel, (short)ProductPriceLevelActions.SaveRequest,
                connection => Server.Core.Assistance.Initializer.Dal.ProductPriceLevel.SaveAsync(e.Connection.DepId, e.Connection.HashId, e.Connection.Source, e.ConnectionData, connection.cancellationToken),
                WebProductPriceLevel.GenerateSaveResponse);

        /// <summary>
        /// Each partition's rows are read by DepId and HashId, and each partition's read response
        /// is built with that partition passed to GenerateReadResponse.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SyncToClientAsync(ClsConnectionData connection, short maxParalel)
            => EntityHandlers.SyncPartitionsAsync<WebProductPriceLevel>(connection, EntityPart.ProductPriceLevel,
                async () => await Server.Core.Assistance.Initializer.Dal.ProductPriceLevel.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken),
                async partition => await Server.Core.Assistance.Initializer.Dal.ProductPriceLevel.GetAllAsync(connection.DepId, connection.HashId, partition, connection.cancellationToken),
                (lst, partition) => WebProductPriceLevel.GenerateReadResponse(lst, true, partition));
    }
}
