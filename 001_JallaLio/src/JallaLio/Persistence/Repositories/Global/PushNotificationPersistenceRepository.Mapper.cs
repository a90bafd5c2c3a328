/*
 * Converts push notifications both ways between the business object and the stored entity by
 * copying the same set of fields, including dates, display count, message text, source, type and
 * helper URI. Each direction fills the supplied destination or a new instance and returns it as a
 * completed task. Each call runs inside a JaegerMonitor scope, and failures are logged and
 * rethrown.
 */
using JallaLio.Entities.Global;
using EntityCache.Business.Global;
using EntityCache.Core;
using EntityCache.Core.Repository.Global;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence.Repositories.Global;

internal class PushNotificationPersistenceRepository : PersistenceRepository<PushNotificationBusiness, PushNotification>, IPushNotificationRepository
{
	#region classes

	private class mapper : IItemAsyncMapper<PushNotificationBusiness, PushNotification>, IItemAsyncMapper<PushNotification, PushNotificationBusiness>
	{
	

		public Task<PushNotification> MapAsync(string contextGuid, PushNotificationBusiness? source, PushNotification? destination = null, string tranName = "", CancellationToken token = default)
		{
			// Declared with using so the monitor is disposed when the method leaves, whether it
			// returns or throws.
			using var j = new JaegerMonitor();

			try
			{
				// Unlike the null handling in the card, menu and ticket mappers, a null source
				// returns the destination argument as passed: null when it was omitted, or the
				// caller's unchanged object.
				if (source is null)
				{
					return Task.FromResult(destination);
				}

				destination ??= new PushNotification();

				destination.Guid = source.Guid;
				destination.Date = source.Date;
				destination.DisplayCount = source.DisplayCount;
				destination.ExpireDate = source.ExpireDate;
				destination.Message = source.Message;
				destination.Title = source.Title;
				destination.Source = source.Source;

				destination.Type = source.Type;
                destination.ModifiedDate = source.ModifiedDate; 
				destination.HelperUri = source.HelperUri;

            }
            catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}

			return Task.FromResult(destination);
		}

		public Task<PushNotificationBusiness> MapAsync(string contextGuid, PushNotification? source, PushNotificationBusiness? destination = null, string tranName = "", CancellationToken token = default)
		{
			using var j = new JaegerMonitor();

			try
			{
				// Same null rule as the opposite direction: the passed destination comes back
				// unmodified.
				if (source is null)
				{
					return Task.FromResult(destination);
				}

				destination ??= new PushNotificationBusiness(contextGuid);
				
				destination.Guid = source.Guid;
				destination.Date = source.Date;
				destination.DisplayCount = source.DisplayCount;
				destination.ExpireDate = source.ExpireDate;
				destination.Message = source.Message;
				destination.Title = source.Title;
				destination.Source = source.Source;
				destination.Type = source.Type;
                destination.ModifiedDate = source.ModifiedDate;
                destination.HelperUri = source.HelperUri;

            }
            catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}

			return Task.FromResult(destination);
		}
	}

	#endregion
}
