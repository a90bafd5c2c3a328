/*
 * Translates GPS point records both ways between the cache's business object and the SQL Server
 * entity used by the enclosing synchronising repository. Both methods assign the same list of
 * location, timing, distance, display and delivery fields. The business direction also stamps the
 * caller's context. Each call finishes synchronously and hands back Task.FromResult, so awaiting
 * it never yields. A null source produces null. Cancellation is rethrown unlogged, a failure whose
 * message contains the cancellation text is turned into OperationCanceledException, and every
 * other exception is logged and rethrown.
 */
namespace JallaLio.Persistence.Repositories
{
	using System;
	using EntityCache.Business;
	using PacketParser.Entities;
	using PacketParser.Mapping;
	using System.Threading;
	using System.Threading.Tasks;
	using EntityCache.Core.Repository;
	using PersistenceSyncRepository = JallaLio.Persistence.SqlServers.PersistenceSyncRepository<EntityCache.Business.GPSBusiness, JallaLio.Entities.Gps>;

	internal partial class GpsPersistenceRepository : PersistenceSyncRepository, IGpsRepository
	{
		/// <summary>
		/// Holds no fields and implements both mapping interfaces, so the repository can use a
		/// single instance for each direction.
		/// </summary>
		private class mapper : IItemAsyncMapper<GPSBusiness, Entities.Gps>
			, IItemAsyncMapper<Entities.Gps, GPSBusiness>
		{
			public Task<Entities.Gps> MapAsync(string contextGuid, GPSBusiness source, Entities.Gps destination = null
				, string tranName = "", CancellationToken token = default)
			{
				// Because of the using block, the monitor is disposed on every exit path: the null
				// return, a normal return, or a rethrow.
				using (new JaegerMonitor(nameof(MapAsync)))
				{
					try
					{
						// This check comes before destination creation, so a null source never
						// allocates an entity and never touches a supplied one.
						if (source is null)
						{
							destination = null;
							return Task.FromResult(destination);
						}
						// A caller-supplied entity is updated in place rather than replaced.
						// Properties this method does not assign keep whatever values they had.
						if (destination is null)
							destination = new Entities.Gps();


						// For example, a point with Latitude 35.7, Longitude 51.4 and Speed 12
						// gives an entity whose Latitude, Longitude and Speed hold those same
						// values. Every other listed property is assigned the same way, from the
						// same-named source property.
						destination.Guid = source.Guid;
						destination.Modified = source.Modified;
						destination.Accuracy = source.Accuracy;
						destination.Activity = source.Activity;
						destination.Altitude = source.Altitude;
						destination.Bearing = source.Bearing;
						destination.ColorHex = source.ColorHex;
						destination.DateM = source.DateM;
						destination.Description = source.Description;
						destination.Distance = source.Distance;
						destination.FromLastPointDistance = source.FromLastPointDistance;
						destination.FromStartPointDistance = source.FromStartPointDistance;
						destination.GPSTime = source.GPSTime;
						destination.Icon = source.Icon;
						destination.Latitude = source.Latitude;
						destination.Longitude = source.Longitude;
						destination.PointDurationSeconds = source.PointDurationSeconds;
						destination.PreviewsID = source.PreviewsID;
						destination.Speed = source.Speed;
						destination.Time = source.Time;
						destination.UId = source.UId;
						destination.UserAccGuid = source.UserAccGuid;
						destination.ServerStatus = source.ServerStatus;
						destination.DeliveryDate = source.DeliveryDate;
						destination.DeliveryId = source.DeliveryId;
						destination.DeliveryMessage = source.DeliveryMessage;
						destination.DeliveryShortMessage = source.DeliveryShortMessage;
						destination.HostRefrenced = source.HostRefrenced;
					}
					catch (OperationCanceledException)
					{
						// This clause precedes the general catch, so genuine cancellations skip
						// the logging below.
						throw;
					}
					catch (System.Exception ex)
					{
						// Matching is done on message text only. The replacement exception drops
						// the original exception and its stack trace.
						if (ex.Message.Contains("Operation cancelled by user."))
							throw new OperationCanceledException();
						// The error is logged first, then the bare throw rethrows the same
						// exception with its stack trace kept.
						WebErrorLog.Instance.StartLog(ex);
						throw;
					}
					return Task.FromResult(destination);
				}
			}

			public Task<GPSBusiness> MapAsync(string contextGuid, Entities.Gps source, GPSBusiness destination = null
				   , string tranName = "", CancellationToken token = default)
			{
				using (new JaegerMonitor(nameof(MapAsync)))
				{
					try
					{
						if (source is null)
						{
							destination = null;
							return Task.FromResult(destination);
						}

						// A new business object receives the context both through its constructor
						// and through the assignment below.
						if (destination is null)
							destination = new GPSBusiness(contextGuid);

						// Assigned unconditionally, so a reused destination from another context
						// is rebound to the one given here.
						destination.ContextGuid = contextGuid;
						destination.Guid = source.Guid;
						destination.Modified = source.Modified;
						destination.Accuracy = source.Accuracy;
						destination.Activity = source.Activity;
						destination.Altitude = source.Altitude;
						destination.Bearing = source.Bearing;
						destination.ColorHex = source.ColorHex;
						destination.DateM = source.DateM;
						destination.Description = source.Description;
						destination.Distance = source.Distance;
						destination.FromLastPointDistance = source.FromLastPointDistance;
						destination.FromStartPointDistance = source.FromStartPointDistance;
						destination.GPSTime = source.GPSTime;
						destination.Icon = source.Icon;
						destination.Latitude = source.Latitude;
						destination.Longitude = source.Longitude;
						destination.PointDurationSeconds = source.PointDurationSeconds;
						destination.PreviewsID = source.PreviewsID;
						destination.Speed = source.Speed;
						destination.Time = source.Time;
						destination.UId = source.UId;
						destination.UserAccGuid = source.UserAccGuid;
						destination.ServerStatus = source.ServerStatus;
						destination.DeliveryDate = source.DeliveryDate;
						destination.DeliveryId = source.DeliveryId;
						destination.DeliveryMessage = source.DeliveryMessage;
						destination.DeliveryShortMessage = source.DeliveryShortMessage;
						destination.HostRefrenced = source.HostRefrenced;
					}
					catch (OperationCanceledException)
					{
						throw;
					}
					catch (System.Exception ex)
					{
						if (ex.Message.Contains("Operation cancelled by user."))
							throw new OperationCanceledException();
						WebErrorLog.Instance.StartLog(ex);
						throw;
					}
					return Task.FromResult(destination);
				}
			}
		}
	}
}
