/*
 * Converts scale setting records between the stored entity and the business object, in both
 * directions. Each MapAsync copies Name, Val, UserGuid, Modified and Guid onto the given
 * destination or a new one, and returns a task that is already complete. A null source gives null.
 * Copy failures are logged and rethrown, while cancellations are rethrown without logging.
 */
using JallaLio.Persistence;
using EntityCache.Business.Scale;
using EntityCache.Core;
using EntityCache.Core.Repository.Scale;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Extentions.Exceptions;
using PacketParser.Extentions.Lists;
using PacketParser.RepositoryUtils;
using SharedAccEntityFramworkPersistence.Entities;
using SharedAccEntityFramworkPersistence.Entities.Scale;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Scale
{
	internal class Scale_SettingPersistenceRepository : PersistenceRepository<Scale_SettingBusiness, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Setting>, IScale_SettingRepository
	{
		private class mapper : PacketParser.Mapping.IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Setting, Scale_SettingBusiness>, PacketParser.Mapping.IItemAsyncMapper<Scale_SettingBusiness, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Setting>
		{
			public Task<Scale_SettingBusiness> MapAsync(string contextGuid, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Setting source, Scale_SettingBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
			{
				try
				{
					if (source == null)
					{
						// A null source returns null and leaves a supplied destination unchanged.
						destination = null;
						return Task.FromResult(destination);
					}
					if (destination is null)
					{
						// Only a newly created business object takes contextGuid.
						destination = new Scale_SettingBusiness(contextGuid);
					}
					destination.Name = source.Name;
					// Val is copied as it stands; nothing here parses or checks it.
					destination.Val = source.Val;
					destination.UserGuid = source.UserGuid;
					// Modified is taken from the source rather than set to the current time, so
					// mapping alone does not mark a setting as changed.
					destination.Modified = source.Modified;
					destination.Guid = source.Guid;
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception ex)
				{
					if (ex.Message.Contains("Operation cancelled by user."))
					{
						// A message match stands in for a cancellation and skips logging.
						throw new OperationCanceledException();
					}
					PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
					throw;
				}
				return Task.FromResult(destination);
			}

			public Task<SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Setting> MapAsync(string contextGuid, Scale_SettingBusiness source, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Setting destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
			{
				try
				{
					if (source is null)
					{
						destination = null;
						return Task.FromResult(destination);
					}
					if (destination == null)
					{
						// The entity is created with no context.
						destination = new SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Setting();
					}
					destination.Name = source.Name;
					destination.Val = source.Val;
					destination.UserGuid = source.UserGuid;
					destination.Modified = source.Modified;
					destination.Guid = source.Guid;
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception ex)
				{
					if (ex.Message.Contains("Operation cancelled by user."))
					{
						throw new OperationCanceledException();
					}
					PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
					throw;
				}
				// When a destination was passed, it is returned filled in place.
				return Task.FromResult(destination);
			}
		}
	}
}
