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
    /// accounts sync): a save through Initializer.Dal.ViewCheckM, answered; the partitioned sync to a client.
    /// </summary>
    public class ClsViewCheckM
    {
        public static ClsViewCheckM ViewCheckMInstance { get; } = new ClsViewCheckM();

        internal Task ViewCheckMInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebViewCheckM> e)
            => EntityHandlers.SaveAndAnswerAsync(e, PacketType.ViewCheckM, (short)ViewCheckMActions.SaveRequest,
                connection => Server.Core.Assistance.Initializer.Dal.ViewCheckM.SaveAsync(e.Connection.DepId, e.ConnectionData, e.Connection.Source, connection.cancellationToken),
                WebViewCheckM.GenerateSaveResponse);

        public Task<ReturnedSaveFuncInfo> Sync2ClientAsync(ClsConnectionData connection, string connectionUniqueId, StringBuilder sb, short maxParalel)
            => EntityHandlers.SyncPartitionsAsync<WebViewCheckM>(connection, EntityPart.ViewCheckM,
                async () => await Server.Core.Assistance.Initializer.Dal.ViewCheckM.GetPartitionsAsync(connection.DepId, connection.HashId, connection.cancellationToken),
                async partition => await Server.Core.Assistance.Initializer.Dal.ViewCheckM.GetAllAsync(connection.DepId, connection.HashId, partition, connection.cancellationToken),
                (lst, partition) => WebViewCheckM.GenerateReadResponse(lst, partition, true));
    }
}
