/*
 * Stores and loads cash payment rows (PardakhtNaghd) through the shared master repository base. A
 * private two-way mapper converts between the business object and the database entity, and one
 * instance backs both MapFromDatabase and MapToDatabase. Unlike a repository that adds its own
 * checks, saving and reading are left entirely to the base class. Dispose marks the repository
 * disposed and clears the mapper, after which the mapping properties return null.
 */
using JallaLio.Contexdb;
using JallaLio.Entities.Details;
using JallaLio.Persistence.Mapping;

using EntityCache.Business;
using EntityCache.Core.Repository.Accounting.Details;

using PacketParser.Entities;
using PacketParser.Mapping;

using Serilog;

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "<Pending>")]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    internal class PardakhtNaghdPersistenceRepository : PersistenceMasterRepository<PardakhtNaghdBusiness, PardakhtNaghd>,
        IPardakhtNaghdRepository
    {
        /// <summary>
        /// Shared by both mapping directions; it is null after Dispose.
        /// </summary>
        private mapper Mapper { get; set; } = new();


        #region IDisposable
        /// <summary>
        /// Reflects only this class's own flag, set by Dispose; it does not consult the base
        /// repository.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Setting the flag first makes repeat calls return at once. Any exception from
        /// base.Dispose is logged and swallowed.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed == true)
                {
                    return;
                }

                IsDisposed = true;

                Mapper = null;

                base.Dispose();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        #endregion IDisposable



        #region Overrides of PersistenceMasterRepository

        /// <summary>
        /// Both properties return the same mapper, which is null once the repository is disposed.
        /// </summary>
        public override IItemAsyncMapper<PardakhtNaghd, PardakhtNaghdBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<PardakhtNaghdBusiness, PardakhtNaghd> MapToDatabase => Mapper;

        #endregion Overrides of PersistenceMasterRepository



        public PardakhtNaghdPersistenceRepository(ContextHolder db) : base(db) { }



        private class mapper : IItemAsyncMapper<PardakhtNaghdBusiness, PardakhtNaghd>,
            IItemAsyncMapper<PardakhtNaghd, PardakhtNaghdBusiness>
        {
            /// <summary>
            /// A null source yields null. Otherwise a supplied destination is reused or a new
            /// entity is created, and a null RowDesc becomes an empty Description.
            /// </summary>
            public async Task<PardakhtNaghd> MapAsync(string contextGuid, PardakhtNaghdBusiness source,
                PardakhtNaghd destination = null, string tranName = "", CancellationToken token=default)
            {
                using var monitor = new JaegerMonitor(nameof(MapAsync));
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    destination ??= new PardakhtNaghd();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;

                    destination.Description = source.RowDesc ?? "";
                    destination.Price = source.Price;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.MasterGuid = source.MasterGuid;
                    // The short description is computed for EnSystem.KhazaneDari, the same system
                    // that reading back uses for the ordinal. Changing one system value
                    // does not change the other.
                    destination.ShortDescription = await source.GetShortDescriptionAsync(EnSystem.KhazaneDari,token,tranName);
                    // Copied as a plain value here, whereas the inbound mapper sets it through
                    // SetOrdinal.
                    destination.Ordinal = source.Ordinal;
                    destination.DateM = source.DateM;
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                    // Rethrown after logging, so callers such as the base save still see the
                    // failure.
                    throw;
                }

                return destination;
            }

            /// <summary>
            /// Not async, so exceptions escape the call directly and the result is wrapped with
            /// Task.FromResult. ContextGuid is set even on a supplied destination. ShortDescription
            /// is not read back, and no change status is set here, so the object keeps whatever
            /// status it already had or the constructor gives it.
            /// </summary>
            public Task<PardakhtNaghdBusiness> MapAsync(string contextGuid, PardakhtNaghd source,
                PardakhtNaghdBusiness destination = null, string tranName = "", CancellationToken token=default)
            {
                using var monitor = new JaegerMonitor(nameof(MapAsync));
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    destination ??= new PardakhtNaghdBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;

                    destination.RowDesc = source.Description;
                    destination.Price = source.Price;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.MasterGuid = source.MasterGuid;
                    // The ordinal is set through SetOrdinal for EnSystem.KhazaneDari, matching the
                    // system used for the outbound short description.
                    destination.SetOrdinal(EnSystem.KhazaneDari, source.Ordinal);
                    destination.DateM = source.DateM;
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// Delegates each element to the matching MapAsync through MapperUtilities, passing
            /// this mapper.
            /// </summary>
            public Task<List<PardakhtNaghd>> MapListAsync(string contextGuid,
                IEnumerable<PardakhtNaghdBusiness> source, List<PardakhtNaghd> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<PardakhtNaghdBusiness>> MapListAsync(string contextGuid,
                IEnumerable<PardakhtNaghd> source, List<PardakhtNaghdBusiness> destination = null,
                string tranName = "", CancellationToken token=default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }


    }
}
