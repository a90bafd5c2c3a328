/*
 * Converts hotel facility records between the business object and the database entity in both
 * directions, and hands that conversion to a generic persistence base class. The repository gives
 * one mapper instance to the base through MapFromDatabase and MapToDatabase. Reads and writes
 * through those properties therefore copy the same fields: Guid, Modified, Status, Name and Price.
 * Disposal drops the mapper, after which both properties return null. A small subclass gives the
 * business type a parameterless constructor.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Bill;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Bill;
using PacketParser.Mapping;
using Serilog;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel
{
	internal class FacilitiesPersistenceRepository : PersistenceRepository<FacilitiesBusiness, Entities.Accounting.Hotel.Facilities>, IFacilitiesRepository, IRepository<FacilitiesBusiness>, INoGuidRepository<FacilitiesBusiness>, IDisposable
	{
        /// <summary>
        /// Set on the first Dispose call so later calls return at once. It is set before
        /// base.Dispose runs, so a failure there is not retried by a second call.
        /// </summary>
        private bool _isDisposed;

        public override IItemMapper<Entities.Accounting.Hotel.Facilities, FacilitiesBusiness> MapFromDatabaseNoneAsync => throw new NotImplementedException();
        public override IItemAsyncMapper<Entities.Accounting.Hotel.Facilities, FacilitiesBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<FacilitiesBusiness, Entities.Accounting.Hotel.Facilities> MapToDatabase => Mapper;
        /// <summary>
        /// Declared true, and both mappers copy Status and Modified in each direction, so these
        /// values travel between the entity and the business object.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// Resolves to the namespace-level mapper class below, and one instance serves both mapping
        /// directions.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public FacilitiesPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Any exception from base disposal is logged and swallowed, so a caller never sees a
        /// failure from Dispose.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;
                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
	}

    /// <summary>
    /// Two-way mapper with no fields of its own. Each item method finishes synchronously and wraps
    /// its result in a completed task.
    /// </summary>
    internal class mapper : IItemAsyncMapper<FacilitiesBusiness, Entities.Accounting.Hotel.Facilities>,
        IItemAsyncMapper<Entities.Accounting.Hotel.Facilities, FacilitiesBusiness>
    {
        public Task<Entities.Accounting.Hotel.Facilities> MapAsync(string contextGuid, FacilitiesBusiness source, Entities.Accounting.Hotel.Facilities destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a completed task holding null instead of an exception.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult<Entities.Accounting.Hotel.Facilities>(destination);
                }

                // A destination passed in by the caller is updated in place rather than replaced,
                // so the caller's own entity instance receives the copied values.
                if (destination == null)
                    destination = new Entities.Accounting.Hotel.Facilities();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Name = source.Name;
                destination.Price = source.Price;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult<Entities.Accounting.Hotel.Facilities>(destination);
        }

        public Task<FacilitiesBusiness> MapAsync(string contextGuid, Entities.Accounting.Hotel.Facilities source, FacilitiesBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult<FacilitiesBusiness>(destination);
                }

                if (destination == null)
                    destination = new FacilitiesBusiness(contextGuid);

                // Set even on a reused destination, so the object reports the context passed here
                // rather than the one it was built with.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Name = source.Name;
                destination.Price = source.Price;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult<FacilitiesBusiness>(destination);
        }

        /// <summary>
        /// List mapping is delegated to MapperUtilities with this mapper as the per-item converter,
        /// so each element gets the field copies above.
        /// </summary>
        public Task<List<Entities.Accounting.Hotel.Facilities>> MapListAsync(string contextGuid, IEnumerable<FacilitiesBusiness> source, List<Entities.Accounting.Hotel.Facilities> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        public Task<List<FacilitiesBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Accounting.Hotel.Facilities> source, List<FacilitiesBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
    }

    /// <summary>
    /// Adds a parameterless constructor by forwarding a fixed context string, built from
    /// Guid.Empty, to the base constructor.
    /// </summary>
    internal class FacilitiesBusinessWithEmptyConstructor : FacilitiesBusiness
    {
        public FacilitiesBusinessWithEmptyConstructor() : base(Guid.Empty.ToString())
        {
        }
    }
}
