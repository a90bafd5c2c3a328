/*
 * Converts product-group records between the stored entity and the business object, in both
 * directions. Each MapAsync copies Name, Status, Description and Guid onto the given destination
 * or a new one, and returns a task that is already complete. A null source gives null. Errors
 * while copying are logged and rethrown, while cancellations are rethrown without logging.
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
	internal class Scale_PrdGroupPersistenceRepository : PersistenceRepository<Scale_PrdGroupBusiness, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_PrdGroup>, IScale_PrdGroupRepository
	{
		/// <summary>
		/// A single nested type holds both directions, so one instance can map either way.
		/// </summary>
		private class mapper : PacketParser.Mapping.IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Scale.Scale_PrdGroup, Scale_PrdGroupBusiness>, PacketParser.Mapping.IItemAsyncMapper<Scale_PrdGroupBusiness, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_PrdGroup>
		{
			public Task<Scale_PrdGroupBusiness> MapAsync(string contextGuid, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_PrdGroup source, Scale_PrdGroupBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
			{
				try
				{
					if (source == null)
					{
						// Returning null here leaves a caller-supplied destination untouched.
						destination = null;
						return Task.FromResult(destination);
					}
					if (destination is null)
					{
						// Only a newly created business object takes contextGuid; a supplied one
						// keeps its own.
						destination = new Scale_PrdGroupBusiness(contextGuid);
					}
					destination.Name = source.Name;
					destination.Status = source.Status;
					destination.Description = source.Description;
					// Each assignment reads only the source, so the order of these lines has no
					// effect on the result.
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
						// A message match turns a wrapped cancellation into
						// OperationCanceledException, so it is not logged as an error.
						throw new OperationCanceledException();
					}
					PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
					throw;
				}
				return Task.FromResult(destination);
			}

			public Task<SharedAccEntityFramworkPersistence.Entities.Scale.Scale_PrdGroup> MapAsync(string contextGuid, Scale_PrdGroupBusiness source, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_PrdGroup destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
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
						// Entities are created without contextGuid; this direction does not use
						// it.
						destination = new SharedAccEntityFramworkPersistence.Entities.Scale.Scale_PrdGroup();
					}
					destination.Name = source.Name;
					destination.Status = source.Status;
					destination.Description = source.Description;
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
					// A bare throw after logging keeps the original stack trace.
					throw;
				}
				return Task.FromResult(destination);
			}
		}
	}
}
