/*
 * Keeps cached descriptions in step with the peer over the web connection. The constructor
 * attaches handlers for WebDesc read responses, sync parts and save responses, plus the shared
 * Sync reset event, and Dispose detaches all four. Incoming WebDesc lists are mapped by DescMapper
 * and stored through DescBusiness.SaveRangeAsync at Urgent priority. A sync reset re-saves the
 * cached descriptions the peer listed, and save responses are written back onto the matching
 * cached entries. Each handler logs and swallows its exceptions.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository
{
	public class DescWebServiceRepository : WebServiceRepository<DescBusiness>, IDisposable
	{

		public DescWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.IDesc, cache)
		{
			try
			{
				Cache = cache;
				Cache.Context.WebDesc.OnReadResponse += DescInstance_OnReadResponse;
				Cache.Context.WebDesc.OnSync += DescInstance_OnSync;
				cache.Context.Sync.OnSyncReset+= SyncInstance_OnSyncReset;
				Cache.Context.WebDesc.OnSaveResponse += DescInstance_OnSaveResponse;
			}
			catch (Exception exp)
			{
				Log.Error(exp,"");
			}
		}

		public override void Dispose()
		{
			try
			{
				// Returns early once IsDisposed is set.
				if (IsDisposed)
					return;
				Cache.Context.WebDesc.OnReadResponse -= DescInstance_OnReadResponse;
				Cache.Context.WebDesc.OnSync -= DescInstance_OnSync;
				Cache.Context.Sync.OnSyncReset -= SyncInstance_OnSyncReset;
				Cache.Context.WebDesc.OnSaveResponse -= DescInstance_OnSaveResponse;
				base.Dispose();
			}
			catch (Exception exp)
			{
				Log.Error(exp, "");
			}
		}

		/// <summary>
		/// Reacts only to resets aimed at the Desc entity; resets for other entity parts are
		/// ignored.
		/// </summary>
		private async Task SyncInstance_OnSyncReset(object arg1, SyncResetEventArgs e)
		{
			using var monitor = new JaegerMonitor();
			try
			{
				if (e.EntityPart == EntityPart.Desc)
				{
					// The load is started here and awaited only at the filter, after the key set
					// is built.
					var a = ((INoGuidRepository<DescBusiness>)CacheRepository).GetAllAsync(((BaseEventArgs)e).Connection.cancellationToken);
					// A HashSet gives one lookup per cached item. For example, reset items A and B
					// against a cache holding A and C save only A.
					var keepIds = new System.Collections.Generic.HashSet<Guid>(e.SyncResetItems.Select(x => x.Guid));
					var all = (await a).Where(x => keepIds.Contains(x.Guid)).ToList();
					// Here, and in the read-response handler, forwarding depends on the connection
					// coming from the server, not from the web service as in the depot repository.
					var sendToServer =((BaseEventArgs)e).Connection.Source == ENSource.Server;
					(await DescBusiness.SaveRangeAsync(EnSystem.WebService, all, sendToServer, Priority.Urgent, true, 10, "", ((BaseEventArgs)e).Connection.cancellationToken)).throwExceptionIfError();
					// A failed save throws above and a cancelled connection returns here; either
					// way SyncResetDone is not sent.
					if (((BaseEventArgs)e).Connection.cancellationToken.IsCancellationRequested)
						return;
					await Cache.SendData(Sync.GenerateSyncResetDone(e.EntityPart), Priority.Urgent);
				}
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}

		private async Task DescInstance_OnSync(object sender, ConnectionEventArgs<WebDesc> e)
		{
			using var monitor = new JaegerMonitor();
			try
			{
				// line records the last step reached, so the log entry in the catch shows where a
				// failure happened.
				int line = 0;
				try
				{
					line = 1;
					LogBusiness.CreateLog(contextGuid: Cache.ContextGuid, message: $"DescInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", userDescription: "", Part: LogPartEnum.Desc);
					line = 2;
					if (e.ConnectionData == null)
					{
						line = 3;
						WebErrorLog.Instance.Warning("desc sync received but data is null!", "");
						return;
					}
					line = 4;
					if (e.ConnectionData == null || !e.ConnectionData.Any())
					{
						WebErrorLog.Instance.Warning("desc sync received but data is empty!", "");
						return;
					}

					line = 5;
					line = 6;
					var _Desc = e.ConnectionData.ToList();
					line = 7;
					var mapper = DescMapper.Instance;
					var descs = await mapper.MapListAsync(((BaseEventArgs)e).Connection.Context.Guid, _Desc);

					// Passes false where the other handlers pass their computed sendToServer flag.
					var state= await DescBusiness.SaveRangeAsync(EnSystem.WebService, descs, false, Priority.Urgent, true, 10, "", ((BaseEventArgs)e).Connection.cancellationToken);
					line = 80;
					if (((BaseEventArgs)e).Connection.cancellationToken.IsCancellationRequested)
						return;
					line = 81;
					// The error check runs only after the cancellation test. An error throws, is
					// logged with its step marker, and no SyncDone is sent.
					state.throwExceptionIfError();


					line = 10;
					if (InstanceOnSyncManagement.PacketManager(((BaseEventArgs)e).Part, ((BaseEventArgs)e).TotalParts, ((BaseEventArgs)e).PacketReferenceId, true))
					{
						line = 11;
						var pack = Sync.GenerateSyncDone(EntityPart.Desc, e.PartitionId);

						line = 120;
						if (pack == null)
						{ throw new NullReferenceException("pack"); }
						line = 121;
						// Skips the SyncDone without logging when the repository or cache has been
						// disposed or the cache's buffer is off, because the awaits above may
						// finish after teardown.
						if (IsDisposed || Cache == null || Cache.IsDisposed || !Cache.BufferEnable)
							return;
						line = 122;
						await Cache.SendData(pack, Priority.Urgent);
						line = 13;
						LogBusiness.CreateLog(contextGuid: Cache.ContextGuid, message: $"DescInstance_OnSync Send SyncDone Part:{e.Part} TotalPart:{e.TotalParts}  ", userDescription: "", Part: LogPartEnum.Desc);
					}
					line = 15;
					return;


				}
				catch (Exception exp)
				{
					Log.Error(exp, $"#Line_{line}\r\n" + $"#IsDisposed_{IsDisposed}");

				}
			}
			finally
			{
			}
		}

		/// <summary>
		/// Stores descriptions that arrive as a read response. The save result is not inspected and
		/// nothing is sent back.
		/// </summary>
		private async Task DescInstance_OnReadResponse(object sender, ConnectionEventArgs<WebDesc> e)
		{
			using var monitor = new JaegerMonitor();
			try
			{
				LogBusiness.CreateLog(contextGuid: Cache.ContextGuid, message: $"DescInstance_OnReadResponse with Count {e.ConnectionData?.Count} ", userDescription: "", Part: LogPartEnum.Desc);
				if (e.ConnectionData == null)
				{
					WebErrorLog.Instance.Warning("Customer Title received but data is null!", "");
					return;
				}
				if (e.ConnectionData == null || !e.ConnectionData.Any())
				{
					WebErrorLog.Instance.Warning("Customer Title received but data is empty!", "");
					return;
				}


				var _Desc = e.ConnectionData.ToList();
				var sendToServer = ((BaseEventArgs)e).Connection.Source == ENSource.Server;
				var lst = await DescMapper.Instance.MapListAsync(((BaseEventArgs)e).Connection.Context.Guid, _Desc);
				await DescBusiness.SaveRangeAsync(EnSystem.WebService, lst, sendToServer, Priority.Urgent, true, 10, "", ((BaseEventArgs)e).Connection.cancellationToken);

			}
			catch (Exception exp)
			{
				Log.Error(exp, "");
			}
			finally
			{
			}
		}

		/// <summary>
		/// Applies each save response to the cached description with the same Guid through
		/// SetSaveResultAsync. Null responses and Guids missing from the cache are skipped.
		/// </summary>
		private async Task DescInstance_OnSaveResponse(object arg1, SaveResponseEventArgs e)
		{
			using var monitor = new JaegerMonitor();
			int line = 0;
			try
			{
				LogBusiness.CreateLog(contextGuid: Cache.ContextGuid, message: $"DescInstance_OnSaveResponse with Count {e.SaveResponses?.Count} ", userDescription: "", Part: LogPartEnum.Desc);
				line = 1;
				// A null SaveResponses list gives a null count, which compares false, so the loop
				// is skipped.
				if (e?.SaveResponses?.Count > 0)
				{
					foreach (var resopnse in e.SaveResponses)
					{
						line = 2;
						if (resopnse != null)
						{
							line = 3;
							var getResult = await DescBusiness.GetAsync(contextGuid: Cache.ContextGuid, guid: resopnse.Guid);
							line = 4;
							if (getResult != null)
							{
								line = 5;
								await getResult.SetSaveResultAsync(resopnse, ((BaseEventArgs)e).Connection.cancellationToken);
							}
						}
					}
				}
				return;
			}
			catch (OperationCanceledException)
			{
				return;
			}
			catch (Exception exp)
			{
				Log.Error(exp, $"Line:{line}");
				return;
			}
			finally
			{
			}
		}
	}
}
