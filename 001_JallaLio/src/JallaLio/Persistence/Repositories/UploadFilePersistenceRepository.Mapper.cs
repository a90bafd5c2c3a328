/*
 * Converts upload-file tracking records both ways between the cache's business object and the SQL
 * Server entity for the enclosing repository. Both directions assign the same fourteen fields:
 * identity, file name and checksum, chunk sizing, part progress, paths, retry count, insert time
 * and the related entity's Guid. Unlike most sibling mappers, this one also carries the numeric
 * Id. Each call returns a completed task, gives null for a null source, logs and rethrows ordinary
 * failures, and passes cancellation through.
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
	using PersistenceRepository = JallaLio.Persistence.SqlServers.PersistenceRepository<EntityCache.Business.UploadFileBusiness, JallaLio.Entities.Uploader.UploadFile>;

	internal partial class UploadFilePersistenceRepository : PersistenceRepository, IUploadFileRepository
	{
		/// <summary>
		/// Has no state. Implementing both interfaces lets one instance map in either direction.
		/// </summary>
		private class mapper : IItemAsyncMapper<UploadFileBusiness, Entities.Uploader.UploadFile>
			, IItemAsyncMapper<Entities.Uploader.UploadFile, UploadFileBusiness>
		{
			public Task<Entities.Uploader.UploadFile> MapAsync(string contextGuid, UploadFileBusiness source, Entities.Uploader.UploadFile destination = null
				, string tranName = "", CancellationToken token = default)
			{
				// The monitor is disposed on every exit, whether the method returns early, returns
				// normally or rethrows.
				using (new JaegerMonitor(nameof(MapAsync)))
				{
					try
					{
						// A null source returns null without creating or modifying any
						// destination.
						if (source is null)
						{
							destination = null;
							return Task.FromResult(destination);
						}
						// A caller-supplied destination is updated in place. Properties not listed
						// below keep their existing values.
						if (destination is null)
							destination = new Entities.Uploader.UploadFile();


						// Id is copied along with Guid, so the mapped record keeps both keys from
						// the source.
						destination.Id = source.Id;
						destination.Guid = source.Guid;
						destination.Modified = source.Modified;
						destination.Name = source.Name;
						destination.Crc = source.Crc;
						// FileManagementParts is assigned straight from the source property, with
						// no conversion.
						destination.FileManagementParts = source.FileManagementParts;
						destination.MinChunk = source.MinChunk;
						destination.MaxChunk = source.MaxChunk;
						destination.UrlPath = source.UrlPath;
						// For example, a source with PartCount 10 and PartSent 4 gives a
						// destination with the same 10 and 4. Progress values pass through
						// unchanged.
						destination.PartCount = source.PartCount;
						destination.PartSent = source.PartSent;
						destination.SubDirectory = source.SubDirectory;
						destination.RetryCount = source.RetryCount;
						destination.InsertTime = source.InsertTime;
						destination.EntityGuid = source.EntityGuid;
					}
					catch (OperationCanceledException)
					{
						// Placed before the general catch so that genuine cancellations are never
						// logged.
						throw;
					}
					catch (System.Exception ex)
					{
						// The check uses message text only. The replacement exception carries no
						// inner exception.
						if (ex.Message.Contains("Operation cancelled by user."))
							throw new OperationCanceledException();
						// The failure is logged first, then rethrown as-is to keep its stack
						// trace.
						WebErrorLog.Instance.StartLog(ex);
						throw;
					}
					return Task.FromResult(destination);
				}
			}

			public Task<UploadFileBusiness> MapAsync(string contextGuid, Entities.Uploader.UploadFile source, UploadFileBusiness destination = null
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

						// A new business object is built for the given context. An existing one is
						// reused.
						if (destination is null)
							destination = new UploadFileBusiness(contextGuid);
						// Assigned unconditionally, so a reused object is always rebound to the
						// current context.
						destination.ContextGuid = contextGuid;
						destination.Id = source.Id;
						destination.Guid = source.Guid;
						destination.Modified = source.Modified;
						destination.Name = source.Name;
						destination.Crc = source.Crc;
						destination.FileManagementParts = source.FileManagementParts;
						destination.MinChunk = source.MinChunk;
						destination.MaxChunk = source.MaxChunk;
						destination.UrlPath = source.UrlPath;
						destination.PartCount = source.PartCount;
						destination.PartSent = source.PartSent;
						destination.SubDirectory = source.SubDirectory;
						destination.RetryCount = source.RetryCount;
						destination.InsertTime = source.InsertTime;
						destination.EntityGuid = source.EntityGuid;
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
