/*
 * Maps backup time entries between the cache-side business object and the SQL Server entity, in
 * both directions, for the enclosing repository. Each direction copies Guid, Modified, ParentId,
 * DayOfWeek and DateTime, and returns a completed task without awaiting anything. A null source
 * always maps to null. Exceptions follow the shared pattern: cancellations are rethrown, and
 * anything else is logged before it is rethrown.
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
	using PersistenceRepository = JallaLio.Persistence.SqlServers.PersistenceRepository<EntityCache.Business.BackupTimeBusiness, JallaLio.Entities.Uploader.BackupTime>;

	internal partial class BackupTimePersistenceRepository : PersistenceRepository, IBackupTimeRepository
	{
		/// <summary>
		/// Stateless. One instance handles both directions because it implements both generic
		/// interfaces.
		/// </summary>
		private class mapper : IItemAsyncMapper<BackupTimeBusiness, Entities.Uploader.BackupTime>
			, IItemAsyncMapper<Entities.Uploader.BackupTime, BackupTimeBusiness>
		{
			public Task<Entities.Uploader.BackupTime> MapAsync(string contextGuid, BackupTimeBusiness source, Entities.Uploader.BackupTime destination = null
				, string tranName = "", CancellationToken token = default)
			{
				using (new JaegerMonitor(nameof(MapAsync)))
				{
					try
					{
						// Returning here skips field copying entirely. For example, passing null
						// with an existing destination yields null, and that destination keeps its
						// old values.
						if (source is null)
						{
							destination = null;
							return Task.FromResult(destination);
						}
						// The entity side is created with no context argument. Only the business
						// side needs one (see the reverse direction).
						if (destination is null)
							destination = new Entities.Uploader.BackupTime();


						destination.Guid = source.Guid;
						destination.Modified = source.Modified;
						destination.ParentId = source.ParentId;
						destination.DayOfWeek = source.DayOfWeek;
						destination.DateTime = source.DateTime;
					}
					catch (OperationCanceledException)
					{
						// Caught ahead of the general handler so that real cancellations are not
						// written to the error log.
						throw;
					}
					catch (System.Exception ex)
					{
						// Only the message text is checked. The new exception replaces the
						// original and carries no inner exception.
						if (ex.Message.Contains("Operation cancelled by user."))
							throw new OperationCanceledException();
						// Logging happens before the bare throw, which keeps the original stack
						// trace for the caller.
						WebErrorLog.Instance.StartLog(ex);
						throw;
					}
					return Task.FromResult(destination);
				}
			}

			public Task<BackupTimeBusiness> MapAsync(string contextGuid, Entities.Uploader.BackupTime source, BackupTimeBusiness destination = null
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

						if (destination is null)
							destination = new BackupTimeBusiness(contextGuid);
						// ContextGuid is overwritten on every call, including when a destination
						// was supplied, so the result always belongs to the given context.
						destination.ContextGuid = contextGuid;
						destination.Guid = source.Guid;
						destination.Modified = source.Modified;
						destination.ParentId = source.ParentId;
						destination.DayOfWeek = source.DayOfWeek;
						destination.DateTime = source.DateTime;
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
