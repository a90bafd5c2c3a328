/*
 * Handles save requests for warehouse records (WebPrdAnbarGardani) that arrive on a connection,
 * and relays them between the accounting client and the other connections of the same department.
 * It also pushes data to a client. When the client's sync info asks for a reset, it sends the list
 * of record Guids and waits for the client to confirm. It also resends records that the
 * delivery-status store lists as not yet sent. One shared instance is exposed through
 * PrdAnbarGardaniInstance, and the two static dictionaries are keyed by department id.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Nito.AsyncEx;
using Server.Core;
using Server.Core.Connection;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using ServerHub.Connection;
using ServerHub.Stratifier;
using System.Collections.Generic;
using System.Linq;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using ServerHub.IoT;

namespace ServerHub.Dal
{

	public class ClsPrdAnbarGardani : IEntity<WebPrdAnbarGardani>
	{
		/// <summary>
		/// Holds a timestamp per department, written by UpdateDictionary.
		/// </summary>
		private static ConcurrentDictionary<short, DateTime> _dicIsModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();
		/// <summary>
		/// Holds a flag per department; SendNotDeliverd sets it to false when nothing is pending
		/// for that department.
		/// </summary>
		private static ConcurrentDictionary<short, bool> _dicIsNewPrdAnbarGardaniExistsFromClient = new ConcurrentDictionary<short, bool>();

		/// <summary>
		/// TryAdd never overwrites an existing key, so the old entry is removed first; this way the
		/// stored time always ends up as the time of the latest call.
		/// </summary>
		public static void UpdateDictionary(short depId)
		{
			_dicIsModifiedDepartmentData.TryRemove(depId, out var _);
			_dicIsModifiedDepartmentData.TryAdd(depId, DateTime.Now);
		}

		/// <summary>
		/// Returns the whole list unchanged for accounting-family connections and null for any
		/// other connection; callers treat null as "nothing readable".
		/// </summary>
		public async Task<IEnumerable<WebPrdAnbarGardani>> ApplyAccessAsync(IEnumerable<WebPrdAnbarGardani> lst, Server.Core.Connection.IClsConnectionData connection)
		{
			if (!connection.IsAccountingFamily) return null;
			return lst;
		}


		/// <summary>
		/// Saves the incoming records and answers the sender. It then either forwards the records
		/// to the accounting connection or, when the sender is the accounting client, shares them
		/// with the other accounting-family connections.
		/// </summary>
		internal async Task PrdAnbarGardaniInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebPrdAnbarGardani> e)
		{
			if (e?.ConnectionData == null || e.ConnectionData.Count <= 0) return;

			// Starts empty so the catch block can always append a failure entry to it.
			IEnumerable<SaveResponse> ret = new List<SaveResponse>();
			var partNumber = 0;
			// partNumber tracks the last step reached; the catch block logs it as "Line:n" to
			// locate the failure.
			partNumber = 1;

			using var monitor = new JaegerMonitor();
			try
			{
				ExpiredPacketLogger.MarkPacketAsProcced(PacketType.SaveRequest, 1);
				if (e.ConnectionData == null || !e.ConnectionData.Any()) throw new Exception("Connection contains no element");
				var connection = ConnectionManager.GetConnection(e.ConnectionUniqueId);
				partNumber = 2;
				e?.Connection?.cancellationToken.ThrowIfCancellationRequested();
				partNumber = 3;
				// A missing or non-positive department id raises OperationCanceledException, which
				// is swallowed below, so no response is sent in that case.
				if (!(e?.Connection?.DepId > 0)) throw new OperationCanceledException();
				partNumber = 4;
				e.Connection.cancellationToken.ThrowIfCancellationRequested();
				partNumber = 5;
				ret = await Initializer.Dal.PrdAnbarGardani.SaveAsync(connection.DepId, e.ConnectionData, connection.Source, connection.cancellationToken);
				// A null result goes to the general catch, which sends a failure response.
				if (ret == null) throw new NullReferenceException(nameof(ret));

				foreach (var item in ret)
				{
					e.Connection.cancellationToken.ThrowIfCancellationRequested();
					// Each response carries the request's partition id.
					item.PartitionId = e.PartitionId;
				}

				partNumber = 6;
				e.Connection.cancellationToken.ThrowIfCancellationRequested();

				// Multi-part packets are tracked by PacketManager, and the save response is sent
				// only when it returns true for this part.
				if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
				{
					e.Connection.cancellationToken.ThrowIfCancellationRequested();
					partNumber = 7;
					var conn = ConnectionManager.GetConnection(e.ConnectionUniqueId);
					partNumber = 8;
					if (conn != null) await conn.SendPacketAsync(WebPrdAnbarGardani.GenerateSaveResponse(ret), Priority.Normal, 0, e.Connection.cancellationToken);
					partNumber = 9;
				}

				// Saves that do not come from the accounting client are forwarded as a save
				// request, but only if the department's accounting connection exists and is not
				// disposed.
				if (e.Connection.Source != ENSource.AccPcClient)
				{
					e.Connection.cancellationToken.ThrowIfCancellationRequested();
					partNumber = 10;
					var accounting = ConnectionManager.GetAccountingConnection(e.Connection.DepId);
					partNumber = 11;
					if (!(accounting?.IsDisposed ?? true)) //اکانتینگ تو دسترس باشه
						accounting.SendPacketAsync(WebPrdAnbarGardani.GenerateSaveRequest(e.ConnectionData), Priority.Normal, 0, e.Connection.cancellationToken);
					partNumber = 12;
				}
				partNumber = 15;
				// Saves from the accounting client are sent as low-priority read responses to
				// every other live accounting-family connection of the department, after the
				// ApplyAccessAsync filter.
				if (e.Connection.Source == ENSource.AccPcClient)
				{
					var connsData = ConnectionManager.GetConnectionsData(e.Connection.DepId)?.Where(p =>
						 p != null &&
						 !p.IsDisposed &&
						 p.IsAccountingFamily &&
						 p.Source != ENSource.AccPcClient
					);
					if (connsData?.Any() ?? false)
						foreach (var conn in connsData)
						{
							if (conn?.IsDisposed ?? true) continue;
							partNumber = 17;
							var readAbleData = await PrdAnbarGardaniInstance.ApplyAccessAsync(e.ConnectionData, conn);
							if (readAbleData?.Any() ?? false) conn.SendPacketAsync(WebPrdAnbarGardani.GenerateReadResponse(readAbleData), Priority.Low, 0, conn.cancellationToken);
							partNumber = 18;
						}
				}
			}
			catch (OperationCanceledException)
			{
				//ignored
			}
			catch (Exception ex)
			{
				// The failure entry is added after any results already gathered, so the sender
				// always receives at least one entry with a false status.
				ret = (ret ?? new List<SaveResponse>()).Append(new SaveResponse()
				{
					SaveResultStatus = false
				});
				InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, false);

				var connection = ConnectionManager.GetConnection(e.ConnectionUniqueId);
				// The send uses the default token, so the error response does not depend on the
				// connection's cancellation token.
				if (connection != null) await connection.SendPacketAsync(WebPrdAnbarGardani.GenerateSaveResponse(ret), Priority.Normal, 0, default);
				WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{partNumber}");
			}
		}

		public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId, short maxParalel = 10)
		{
			using var monitor = new JaegerMonitor();
			var ret = new ReturnedSaveFuncInfo();
			var line = 0;
			try
			{
				line = 1000;
				// A null or disposed connection returns an error result; ActivationUpdateServer
				// connections skip syncing without an error.
				if (connection?.IsDisposed ?? true) return ret.AddError("connection is disposed");
				line = 1001;
				if (connection.Source == ENSource.ActivationUpdateServer) return ret;
				line = 1002;
				var syncInfo = await connection.GetSyncInfoAsync();
				if (syncInfo.PrdAnbarGardaniReset)
				{
					line = 5;
					// If three records pass ApplyAccessAsync, resetItems holds their three Guids;
					// if the result is null or empty, an empty reset list is still sent.
					var prdAnbarGardani = await Initializer.Dal.PrdAnbarGardani.GetAll(connection.DepId, DateTime.Now, CancellationToken.None);
					prdAnbarGardani = await ApplyAccessAsync(prdAnbarGardani, connection);
					var resetItems = new List<SyncResetItem>();
					line = 10;
					if (prdAnbarGardani != null && prdAnbarGardani.Any())
					{
						foreach (var webPrdAnbarGardani in prdAnbarGardani)
						{
							resetItems.Add(new SyncResetItem
							{
								Guid = webPrdAnbarGardani.Guid
							});
						}
					}
					line = 20;

					// The waiter is created before the reset is sent, so the client's reply has
					// something waiting for it; it times out after 300000 ms (five minutes).
					var waiter = new SyncDoneWaiter(connection.HashId, 0, EntityPart.WebPrdAnbarGardani, 300000, connection.cancellationToken);
					connection.SendPacketAsync(Sync.GenerateSyncReset(EntityPart.WebPrdAnbarGardani, resetItems), Priority.Normal, 0, default);

					line = 25;
					// Sync-done is stored only when the waiter reports that the done packet
					// arrived.
					if (await waiter.WaitForSyncDonePacket())
						await Initializer.Dal.Sync.SetSyncDoneAsync(connection.DepId, connection.HashId, EntityPart.WebPrdAnbarGardani, connection.cancellationToken);
				}
			}
			catch (OperationCanceledException ex)
			{
				ret.AddReturnedValue(ex);
			}
			catch (Exception ex)
			{
				WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
				ret.AddReturnedValue(ex);
			}
			finally
			{
				// Runs on every path, including early returns and exceptions, whenever the
				// connection is not null.
				if (connection != null)
					ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
			}
			return ret;
		}

		public async Task<bool> SendNotDeliverd(ClsConnectionData connection, string ConnectionUniqueId)
		{
			using var monitor = new JaegerMonitor();
			try
			{
				var lst = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.WebPrdAnbarGardani, connection.cancellationToken);
				connection.cancellationToken.ThrowIfCancellationRequested();

				// With nothing pending, the department's flag is set to false and the method
				// reports success.
				if (lst == null || lst.Count <= 0)
				{
					_dicIsNewPrdAnbarGardaniExistsFromClient.TryRemove(connection.DepId, out _);
					_dicIsNewPrdAnbarGardaniExistsFromClient.TryAdd(connection.DepId, false);
					return true;
				}

				foreach (var item in lst)
				{
					connection.cancellationToken.ThrowIfCancellationRequested();
					// Each pending record is loaded on its own and sent as a one-element save
					// request; records that load as null are skipped.
					var data = await Initializer.Dal.PrdAnbarGardani.LoadDataAsync(connection.DepId, item);
					if (data != null)
						await connection.SendPacketAsync(WebPrdAnbarGardani.GenerateSaveRequest(new List<WebPrdAnbarGardani>() {data}), Priority.AboveNormal, 0, default);
				}

				return true;
			}
			catch (OperationCanceledException)
			{
				// Cancellation reaches the caller; other errors are logged and the method returns
				// false.
				throw;
			}
			catch (Exception ex)
			{
				WebErrorLog.ErrorLogInstance.StartLog(ex);
				return false;
			}
		}


		/// <summary>
		/// The explicit static constructor keeps the instance from being created before the first
		/// access of PrdAnbarGardaniInstance.
		/// </summary>
		private class NestedPrdAnbarGardani
		{
			internal static readonly ClsPrdAnbarGardani PrdAnbarGardaniInstance = new ClsPrdAnbarGardani();
			static NestedPrdAnbarGardani() { }
		}

		public static ClsPrdAnbarGardani PrdAnbarGardaniInstance => NestedPrdAnbarGardani.PrdAnbarGardaniInstance;
	}
}
