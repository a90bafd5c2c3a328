/*
 * Persists hotel halls through the generic persistence base class, which receives a private
 * two-way mapper for reads and writes. The mapper copies Guid, Modified, Status, Title and
 * MasterGuid between the business object and the database entity. It creates the target when none
 * is passed and otherwise updates the given one in place. Mapping to the business side also stamps
 * the context guid passed in. Dispose acts once: it drops the mapper, then disposes the base, and
 * logs any failure rather than rethrowing it.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Hotel;
using PacketParser.Mapping;
using Serilog;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel
{
	internal class HallPersistenceRepository : PersistenceRepository<HallBusiness, Entities.Accounting.Hotel.Hall>, IHallRepository, IRepository<HallBusiness>, INoGuidRepository<HallBusiness>, IDisposable
	{
        /// <summary>
        /// Set on the first Dispose call so repeat calls do nothing. It is set before base.Dispose,
        /// so a failure there is not retried.
        /// </summary>
        private bool _isDisposed;

        public override IItemMapper<Entities.Accounting.Hotel.Hall, HallBusiness> MapFromDatabaseNoneAsync => throw new NotImplementedException();
        public override IItemAsyncMapper<Entities.Accounting.Hotel.Hall, HallBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<HallBusiness, Entities.Accounting.Hotel.Hall> MapToDatabase => Mapper;
        /// <summary>
        /// Declared true, and the mappers copy both Status and Modified in each direction.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// Inside this class the name mapper resolves to the nested private class below, not to the
        /// namespace-level mapper declared beside the facilities repository.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public HallPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;
                // After this, MapFromDatabase and MapToDatabase return null, so the repository
                // cannot map once it is disposed.
                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private class mapper : IItemAsyncMapper<HallBusiness, Entities.Accounting.Hotel.Hall>, IItemAsyncMapper<Entities.Accounting.Hotel.Hall, HallBusiness>
        {
            public Task<Entities.Accounting.Hotel.Hall> MapAsync(string contextGuid, HallBusiness source, Entities.Accounting.Hotel.Hall destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source gives a completed task holding null, and no exception is
                    // raised.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult<Entities.Accounting.Hotel.Hall>(destination);
                    }

                    if (destination == null)
                        destination = new Entities.Accounting.Hotel.Hall();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.Title = source.Title;
                    // MasterGuid is copied as is, with no check that the referenced record exists.
                    destination.MasterGuid = source.MasterGuid;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult<Entities.Accounting.Hotel.Hall>(destination);
            }
            public Task<HallBusiness> MapAsync(string contextGuid, Entities.Accounting.Hotel.Hall source, HallBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult<HallBusiness>(destination);
                    }

                    // The new business object gets contextGuid through its constructor. The next
                    // line sets it again so a reused destination is updated as well.
                    if (destination == null)
                        destination = new HallBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.Title = source.Title;
                    destination.MasterGuid = source.MasterGuid;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult<HallBusiness>(destination);
            }

            /// <summary>
            /// Both list overloads pass the sequence to MapperUtilities with this mapper as the
            /// element converter, so list results follow the field copies above.
            /// </summary>
            public Task<List<Entities.Accounting.Hotel.Hall>> MapListAsync(string contextGuid, IEnumerable<HallBusiness> source, List<Entities.Accounting.Hotel.Hall> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<HallBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Accounting.Hotel.Hall> source, List<HallBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
