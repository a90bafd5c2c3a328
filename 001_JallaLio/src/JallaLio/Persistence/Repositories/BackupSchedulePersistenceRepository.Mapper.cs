/*
 * Converts backup schedule records both ways between the entity cache's business object and the
 * SQL Server entity for the enclosing repository. Each MapAsync copies the same eight data fields,
 * updates a supplied destination or creates one, and returns an already completed task, so nothing
 * inside is awaited. Both directions share one failure path: cancellation passes through without
 * logging, and other exceptions are logged and rethrown.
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
	using PersistenceRepository = JallaLio.Persistence.SqlServers.PersistenceRepository<EntityCache.Business.BackupScheduleBusiness, JallaLio.Entities.Uploader.BackupSchedule>;

	internal partial class BackupSchedulePersistenceRepository : PersistenceRepository, IBackupScheduleRepository
	{
		/// <summary>
		/// Implements both mapping interfaces, so one instance serves reads and writes for this
		/// repository. It has no fields, so instances keep no state between calls.
		/// </summary>
		private class mapper : IItemAsyncMapper<BackupScheduleBusiness, Entities.Uploader.BackupSchedule>
			, IItemAsyncMapper<Entities.Uploader.BackupSchedule, BackupScheduleBusiness>
		{
			public Task<Entities.Uploader.BackupSchedule> MapAsync(string contextGuid, BackupScheduleBusiness source, Entities.Uploader.BackupSchedule destination = null
				, string tranName = "", CancellationToken token = default)
			{
				// The monitor is disposed whenever the block exits, including the early null
				// return and any rethrown exception.
				using (new JaegerMonitor(nameof(MapAsync)))
				{
					try
					{
						// A null source gives a null result even when a destination was passed in,
						// and that object is left as it was.
						if (source is null)
						{
							destination = null;
							return Task.FromResult(destination);
						}
						// A supplied destination is filled in place and returned, so the caller's
						// instance and the result are the same object.
						if (destination is null)
							destination = new Entities.Uploader.BackupSchedule();


						destination.Guid = source.Guid;
						destination.Modified = source.Modified;
						destination.Title = source.Title;
						destination.ConnectionString = source.ConnectionString;
						destination.BackupType = source.BackupType;
						destination.Houre = source.Houre;
						destination.CreateDate = source.CreateDate;
						destination.BackupPath = source.BackupPath;
					}
					catch (OperationCanceledException)
					{
						throw;
					}
					catch (System.Exception ex)
					{
						// A failure whose message carries the cancellation text becomes a plain
						// OperationCanceledException with no inner exception, and it is not
						// logged.
						if (ex.Message.Contains("Operation cancelled by user."))
							throw new OperationCanceledException();
						WebErrorLog.Instance.StartLog(ex);
						throw;
					}
					return Task.FromResult(destination);
				}
			}

			public Task<BackupScheduleBusiness> MapAsync(string contextGuid, Entities.Uploader.BackupSchedule source, BackupScheduleBusiness destination = null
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
							destination = new BackupScheduleBusiness(contextGuid);
						// This is assigned even on a reused destination, so an object built under
						// another context is rebound to the one passed in.
						destination.ContextGuid = contextGuid;
						destination.Guid = source.Guid;
						destination.Modified = source.Modified;
						destination.Title = source.Title;
						destination.ConnectionString = source.ConnectionString;
						destination.BackupType = source.BackupType;
						destination.Houre = source.Houre;
						destination.CreateDate = source.CreateDate;
						destination.BackupPath = source.BackupPath;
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
