/*
 * Deletes locally cached GPS records once the web service confirms they were saved. The
 * constructor subscribes to WebGPS.OnSaveResponse and Dispose detaches that handler before
 * base.Dispose. For each response that is not null, reports success and still has its record in
 * the cache repository, the handler calls GPSBusiness.RemoveAsync.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository
{
	public class GpsWebServiceRepository : WebServiceRepository<GPSBusiness>, IDisposable
	{
		public GpsWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.IGps, cache)
		{
			try
			{
				Cache = cache;
				Cache.Context.WebGPS.OnSaveResponse += GpsInstance_OnSaveResponse;
			}
			catch (Exception exp)
			{
				Log.Error(exp, "");
			}
		}

		public virtual void Dispose()
		{
			try
			{
				if (IsDisposed)
					return;
				Cache.Context.WebGPS.OnSaveResponse -= GpsInstance_OnSaveResponse;
				base.Dispose();
			}
			catch (Exception exp)
			{
				Log.Error(exp, "");
			}
		}

		private async Task GpsInstance_OnSaveResponse(object sender, SaveResponseEventArgs e)
		{
			using var monitor = new JaegerMonitor();
			int line = 0;
			try
			{
				LogBusiness.CreateLog(contextGuid: Cache.ContextGuid, message: $"GpsInstance_OnSaveResponse with Count {e.SaveResponses?.Count}  ", userDescription: "", Part: LogPartEnum.Gps);
				line = 1;
				// A null argument, a null list or an empty list ends the handler before any
				// lookup.
				if (e?.SaveResponses == null) return;
				if (e.SaveResponses.Count == 0) return;
				line = 2;

				line = 3;
				foreach (var item in e.SaveResponses)
				{
					if (item != null)
					{
						line = 4;
						// A record is removed only if it is still in the cache and the response
						// reports a successful save; failed saves keep their records.
						var getResult = await CacheRepository?.GetAsync(item.Guid, e.Connection.cancellationToken);
						if (getResult != null && item.SaveResultStatus)
							await GPSBusiness.RemoveAsync(e.Connection.ContextGuid, getResult.Guid, 10);
						line = 5;
					}
				}
				return;
			}
			catch (Exception exp)
			{
				// Exceptions raised after disposal are logged as warnings and others as errors,
				// each with the last step marker reached.
				if (IsDisposed)
					Log.Warning(exp, $"Line:{line}//IsDisposed:{IsDisposed}");
				else
					Log.Error(exp, $"Line:{line}//IsDisposed:{IsDisposed}");
				return;
			}
			finally
			{
			}
		}
	}
}
