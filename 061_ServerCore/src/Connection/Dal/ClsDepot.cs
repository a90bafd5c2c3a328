using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// The server's depot handlers, written from their callers (the hub's save wiring, Sync2Client's
    /// products sync): a save through Initializer.Dal.Depot, answered per depot; the department's depots
    /// sent to a client as one sync read response.
    /// </summary>
    public class ClsDepot
    {
        public static ClsDepot DepotInstance { get; } = new ClsDepot();

        internal Task DepotInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebDepot> e)
            => EntityHandlers.SaveAndAnswerAsync(e, PacketType.Depot, (short)DepotActions.SaveRequest, async connection =>
            {
                var saved = await Server.Core.Assistance.Initializer.Dal.Depot.SaveAsync(e.Connection.DepId, e.Connection.HashId,
                    e.ConnectionData, e.Connection.Source, connection.cancellationToken);
                return e.ConnectionData.Select(d => new SaveResponse { Guid = d.Guid, SaveResultStatus = saved }).ToList();
            }, WebDepot.GenerateSaveResponse);

        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string connectionUniqueId)
        {
            var lst = await Server.Core.Assistance.Initializer.Dal.Depot.GetAllAsync(connection.DepId, new System.DateTime(1900, 1, 1), connection.cancellationToken);
            if (lst?.Any() == true && !connection.IsDisposed)
                await connection.SendPacketAsync(WebDepot.GenerateReadResponse(lst, true));
            return new ReturnedSaveFuncInfo();
        }
    }
}
