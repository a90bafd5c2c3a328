/*
 * Handles ticket-part traffic for server connections through a lazily created single instance. Its
 * save handler stores incoming ticket parts, answers the sender with save responses and forwards
 * the data to the department's other connections. Access filtering passes data only to
 * accounting-family connections. A resend routine loads ticket parts still marked as not delivered
 * and pushes them to a connection again. The client sync entry point returns an empty result but
 * still queues a sync-done response.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Initializer = Server.Core.Assistance.Initializer;

namespace Server.Core.Connection.Dal.Tickets
{
    public class ClsTicketPart : IEntity<WebTicketPart>
    {
        /// <summary>
        /// Private so the only instance is the one that NestedTicketPart creates.
        /// </summary>
        private ClsTicketPart()
        {

        }

        public async Task SendLog(string data)
        {
        }
        public Task<List<WebTicketPart>> ApplyAccessAsync(IEnumerable<WebTicketPart> lst, IClsConnectionData connection)
        {
			try
			{
				// Non-accounting connections get null rather than an empty list, and so does a
				// null input; the caller's `?.Any() == true` check treats both as nothing to send.
				if (!connection.IsAccountingFamily)
					return Task.FromResult<List<WebTicketPart>>(null);

				return Task.FromResult(lst?.ToList());
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
				return Task.FromResult<List<WebTicketPart>>(null);
			}
		}

        /// <summary>
        /// Holding the instance in a nested static field defers its creation until
        /// TicketPartInstance is first read, and the runtime runs that initialisation only once.
        /// </summary>
        private class NestedTicketPart
        {
            internal static readonly ClsTicketPart TicketPartInstance = new ClsTicketPart();
        }
        public static ClsTicketPart TicketPartInstance => NestedTicketPart.TicketPartInstance;

        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId, bool runInLoopOnce = true)
        {
			var returnedInfo = new ReturnedSaveFuncInfo();
			try
			{
				if (DateTime.Now.Year > 2025 && DateTime.Now.Month > 10)
					WebErrorLog.Instance.StartLog("یادت باشه پیاده کنی.");

				// Returns the empty result without sending any data, but the finally block still
				// runs.
				return returnedInfo;
			}
			catch (OperationCanceledException ex)
			{
				returnedInfo.AddReturnedValue(ex);
			}
			catch (Exception _ex)
			{
				WebErrorLog.Instance.StartLog(_ex);
				await this.SendLog($"🦞 #TicketPart{connection.DepId} \r\n Sync2Client.#DepId_{connection.DepId}.Source:{connection.Source.GetDisplay()}.Exception:{_ex.Message}.🦞");
				returnedInfo.AddReturnedValue(_ex);
			}
			finally
			{
				// Runs in finally and is not awaited, so the sync-done response is queued even
				// after an exception; a null connection falls back to the default cancellation
				// token.
				_ = Task.Run(async () => await ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? default, connection));
			}

			return returnedInfo;
		}
		private async Task InsertDefaultParts(ClsConnectionData connection)
		{
		}

		internal async Task TicketPartInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebTicketPart> e)
		{
			// Records the last step reached, so the catch log shows where the failure happened;
			// for example, "Line:232" means it failed while filtering data for a peer connection.
			int line = 0;
			try
			{
				line = 1;
				PacketParser.LogPacket.ExpiredPacketLogger.MarkPacketAsProcced(PacketType.SaveRequest, 9, true);

				// An empty payload, a missing connection or a non-positive DepId ends the handler
				// without any save response to the sender.
				if (e?.ConnectionData == null ||
					e.ConnectionData?.Count <= 0 ||
					e.Connection == null ||
					e.Connection.DepId <= 0)
				{
					return;
				}

				ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);

				line = 5;
				var lst = new List<SaveResponse>();
				await this.SendLog($"🦨 #TicketPart{e.Connection.DepId} \r\n OnSaveRequest.#DepId_{e.Connection.DepId}.Source:{e.Connection.Source.GetDisplay()}.Data Count:{e.ConnectionData.Count} 🦨");

				line = 10;
				lst = await Initializer.Dal.TicketPart.SaveAsync(e.Connection.DepId, e.Connection.HashId, e.ConnectionData, e.Connection.Source, ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken);

				// Each response carries the request's partition id back to the sender.
				foreach (var saveResponse in lst)
					saveResponse.PartitionId = e.PartitionId;

				line = 15;
				// The save response goes to the sender only when PacketManager returns true for
				// this part number, total and reference id.
				if (PacketParser.Assistance.InstanceOnSyncManagement
					.PacketManager(e.Part,
					e.TotalParts,
					e.PacketReferenceId, true))
				{

					line = 16;
					_ = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebTicketPart.GenerateSaveResponse(lst)
																									 , Priority.Highest);
					await this.SendLog($"🐿 #TicketPart{e.Connection.DepId} \r\n OnSaveRequest .#DepId_{e.Connection.DepId}.Source:{e.Connection.Source.GetDisplay()}.Delivery Sent to sender 🐿");
				}

				line = 20;
				if (e.ConnectionData?.Count > 0)
				{
					line = 21;
					// Peers are the department's other connections, excluding any with the
					// sender's HashId and any whose source is client software.
					var lstConns = ConnectionManager.Instance.GetConnectionsData(e.Connection.DepId)
							?.Where(p => p?.HashId != e.Connection.HashId && p.Source != ENSource.ClientSoftware)
							.ToList();

					line = 230;
					if (lstConns != null)
					{
						foreach (var conn in lstConns)
						{
							if (conn == null || conn.IsDisposed) continue;
							line = 232;
							var dataForSend = await ApplyAccessAsync(e.ConnectionData, conn);
							if (dataForSend?.Any() == true)
							{
								line = 233;
								// Each peer send runs in its own task, so a slow peer does not
								// hold up the loop.
								_ = Task.Run(async () => await conn.SendPacketAsync(WebTicketPart.GenerateReadResponse(dataForSend, 0, false)));
							}
						}
					}
				}
			}
			catch (OperationCanceledException) { }
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
				// On failure the sender receives one SaveResponse with a false status, and
				// PacketManager is still called for this part without the true flag.
				var lst = new List<SaveResponse>();
				lst.Add(new SaveResponse()
				{
					SaveResultStatus = false
				});
				await this.SendLog($"🐙 #TicketPart{e.Connection.DepId} \r\n OnSaveRequest Exception.#DepId_{e.Connection.DepId}.message:{ex.Message} 🐙");
				PacketParser.Assistance.InstanceOnSyncManagement
									.PacketManager(e.Part,
									e.TotalParts,
									e.PacketReferenceId);

				ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebTicketPart.GenerateSaveResponse(lst), Priority.Highest);
			}
		}

		public async Task SendNotDeliveredAsync(ClsConnectionData connection, string ConnectionUniqueId)
		{
			try
			{
				// Cancellation is checked after loading and again before each item, so a closing
				// connection stops the resend partway through.
				var notDeliveredPackets = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.TicketPart, connection.cancellationToken);
				if (connection.cancellationToken.IsCancellationRequested) return;

				if (notDeliveredPackets == null || notDeliveredPackets?.Count <= 0) return;

				foreach (var tracking in notDeliveredPackets)
				{
					if (connection.cancellationToken.IsCancellationRequested) return;
					// Entries that load as null are skipped; each loaded part is sent in its own
					// save request at normal priority.
					var payment = await Initializer.Dal.TicketPart.LoadDataAsync(tracking);
					if (payment != null)
						await connection.SendPacketAsync(WebTicketPart.GenerateSaveRequest(new List<WebTicketPart>() { payment }), Priority.Normal);


				}

			}
			catch (OperationCanceledException) { }
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
			}
		}





	}
}
