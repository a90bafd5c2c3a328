/*
 * Converts archive records between their business form and their database entity form for a
 * synchronising repository. One private mapper object serves both MapFromDatabase and
 * MapToDatabase, so reads and writes use the same field-by-field copy. The synchronous mapper
 * property throws NotImplementedException, which leaves the async mappers as the only working
 * path. Dispose runs at most once: it drops the mapper and then disposes the base.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core.Repository.Accounting.Sanad;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad;
using Serilog;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Sanad
{
	internal class SanadArchivesPersistenceRepository : PersistenceSyncRepository<SanadArchivesBusiness, SanadArchives>, ISanadArchivesRepository
	{
		public bool IsDisposed { get; private set; }
		/// <summary>
		/// Reading this property always throws, so callers must go through MapFromDatabase instead.
		/// </summary>
		public override IItemMapper<SanadArchives, SanadArchivesBusiness> MapFromDatabaseNoneAsync => throw new NotImplementedException();
		public override IItemAsyncMapper<SanadArchives, SanadArchivesBusiness> MapFromDatabase => Mapper;
		public override IItemAsyncMapper<SanadArchivesBusiness, SanadArchives> MapToDatabase => Mapper;
		/// <summary>
		/// Both flags return true, and the mapper copies Status and Modified in both directions.
		/// </summary>
		public override bool HasStatus => true;
		public override bool HasModified => true;

		/// <summary>
		/// The same instance backs both mapping directions. Dispose sets it to null, so after
		/// disposal both mapper properties return null.
		/// </summary>
		private mapper Mapper { get; set; } = new mapper();

		public SanadArchivesPersistenceRepository(JallaLio.ContextHolder db) : base(db)
		{ }

		public override void Dispose()
		{
			try
			{
				// The flag is set before any cleanup, so a second call returns at once even if the
				// first call failed inside base.Dispose.
				if (IsDisposed) return;
				IsDisposed = true;

				Mapper = null;
				base.Dispose();
			}
			catch (Exception ex)
			{
				// Exceptions are logged and swallowed, so Dispose never throws to its caller.
				Log.Error(ex, "");
			}
		}

		private class mapper : IItemAsyncMapper<SanadArchivesBusiness, SanadArchives>, IItemAsyncMapper<SanadArchives, SanadArchivesBusiness>
		{
			/// <summary>
			/// Copies each field from the business object onto the entity. If a destination is
			/// passed in, its fields are overwritten; otherwise a new entity is created. A null
			/// source yields a completed task holding null, whatever destination was passed. No
			/// awaiting happens, so the returned task is already complete.
			/// </summary>
			public Task<SanadArchives> MapAsync(string contextGuid, SanadArchivesBusiness source, SanadArchives destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					if (source == null)
					{
						destination = null;
						return Task.FromResult(destination);
					}
					destination ??= new SanadArchives();
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.AsType = source.AsType;
					destination.AsGuid = source.AsGuid;
					destination.Price = source.Price;
					destination.Status = source.Status;
					destination.Description = source.Description;
					destination.Data = source.Data;
					destination.ServerStatus = source.ServerStatus;
					destination.DeliveryId = source.DeliveryId;
					destination.DeliveryMessage = source.DeliveryMessage;
					destination.DeliveryShortMessage = source.DeliveryShortMessage;
					destination.HostRefrenced = source.HostRefrenced;
					destination.DeliveryDate = source.DeliveryDate;
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
					// The exception is rethrown after logging, so mapping failures still reach the
					// caller.
					throw;
				}

				return Task.FromResult(destination);
			}

			/// <summary>
			/// The reverse copy works the same way. contextGuid is used only to construct a new
			/// business object when no destination is supplied.
			/// </summary>
			public Task<SanadArchivesBusiness> MapAsync(string contextGuid, SanadArchives source, SanadArchivesBusiness destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					if (source == null)
					{
						destination = null;
						return Task.FromResult(destination);
					}
					destination ??= new SanadArchivesBusiness(contextGuid);
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.AsType = source.AsType;
					destination.AsGuid = source.AsGuid;
					destination.Price = source.Price;
					destination.Status = source.Status;
					destination.Description = source.Description;
					destination.Data = source.Data;
					destination.ServerStatus = source.ServerStatus;
					destination.DeliveryId = source.DeliveryId;
					destination.DeliveryMessage = source.DeliveryMessage;
					destination.DeliveryShortMessage = source.DeliveryShortMessage;
					destination.HostRefrenced = source.HostRefrenced;
					destination.DeliveryDate = source.DeliveryDate;
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
					throw;
				}
				return Task.FromResult(destination);
			}

			/// <summary>
			/// Delegates list mapping to MapperUtilities and passes this mapper, so each element
			/// goes through the single-item MapAsync above.
			/// </summary>
			public Task<List<SanadArchives>> MapListAsync(string contextGuid, IEnumerable<SanadArchivesBusiness> source, List<SanadArchives> destination = null, string tranName = "", CancellationToken token = default)
				=> MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);

			public Task<List<SanadArchivesBusiness>> MapListAsync(string contextGuid, IEnumerable<SanadArchives> source, List<SanadArchivesBusiness> destination = null, string tranName = "", CancellationToken token = default)
				=> MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}
	}
}
