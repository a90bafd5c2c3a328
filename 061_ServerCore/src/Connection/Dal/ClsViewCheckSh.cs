using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// The server's cheque-view handlers, written from their callers (the hub's save wiring, Sync2Client's
    /// accounts sync): a save through Initializer.Dal.ViewCheckSh, answered; the partitioned sync to a client.
    /// </summary>
    public class ClsViewCheckSh
    {
        public static ClsViewCheckSh ViewCheckShInstance { get; } = new ClsViewCheckSh();

        internal Task ViewCheckShInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebViewCheckSh> e)
            => EntityHandlers.SaveAndAnswerAsync(e, PacketType.ViewCheckSh, (short)ViewCheckShActions.SaveRequest,
                connection => Server.Core.Assistance.Initializer.Dal.ViewCheckSh.SaveAsync(e.Connection.DepId, e.ConnectionData, e.Connection.Source, connection.cancellationToken),
                WebViewCheckSh.GenerateSaveResponse);

        public Task<ReturnedSaveFuncInfo> Sync2ClientAsync(ClsConnectionData connection, string connectionUniqueId, StringBuilder sb, short maxParalel)
            => EntityHandlers.SyncPartitionsAsync<WebViewCheckSh>(connection, EntityPart.ViewCheckSh,
                async () => await Server.Core.Assistance.Initializer.Dal.ViewCheckSh.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken),
                async partition => await Server.Core.Assistance.Initializer.Dal.ViewCheckSh.GetAllAsync(connection.DepId, connection.HashId, partition, connection.cancellationToken),
                (lst, partition) => WebViewCheckSh.GenerateReadResponse(lst, partition, true));
    }
}
