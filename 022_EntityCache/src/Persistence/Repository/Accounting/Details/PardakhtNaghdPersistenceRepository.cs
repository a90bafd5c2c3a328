/*
 * Converts PardakhtNaghd entities stored through SQLite to and from PardakhtNaghdBusiness objects
 * for a repository derived from PersistenceMasterRepository. One nested mapper instance implements
 * both directions and is returned by both overridden mapper properties. Writing to the entity
 * copies eight fields, including ShortDescription. Reading back copies seven of them plus
 * ContextGuid, and neither direction touches DateM, Number or DecimalGuid. List conversion is
 * delegated to MapperUtilities with that same mapper, and Dispose clears the mapper before
 * disposing the base.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Details;
using EntityCache.Entities.Details;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting.Details
{
    internal class PardakhtNaghdPersistenceRepository : PersistenceMasterRepository<PardakhtNaghdBusiness, PardakhtNaghd>, IPardakhtNaghdRepository
    {
        /// <summary>
        /// A stateless shared instance; both mapper properties hand out this one object.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        /// <summary>سازنده کلاس</summary>
        public PardakhtNaghdPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {

        }

        /// <summary>
        /// Only Dispose sets this flag, so callers can check whether the mapper has already been
        /// released.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Marks the repository disposed first, so a second call does nothing even if base.Dispose
        /// failed the first time. Exceptions are logged, not propagated.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                // After this, MapFromDatabase and MapToDatabase return null.
                Mapper = null;

                base.Dispose();

            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        /// <summary>
        /// Read direction: PardakhtNaghd entity to business object.
        /// </summary>
        public override IItemAsyncMapper<PardakhtNaghd, PardakhtNaghdBusiness> MapFromDatabase
        {
            get => Mapper;
        }

        /// <summary>
        /// Write direction: business object to PardakhtNaghd entity.
        /// </summary>
        public override IItemAsyncMapper<PardakhtNaghdBusiness, PardakhtNaghd> MapToDatabase
        {
            get => Mapper;
        }
        private class mapper : IItemAsyncMapper<PardakhtNaghdBusiness, PardakhtNaghd>, IItemAsyncMapper<PardakhtNaghd, PardakhtNaghdBusiness>
        {
            /// <summary>
            /// Overwrites the passed destination in place, or builds a new entity when none is
            /// given; contextGuid, tranName and token play no part.
            /// </summary>
            public async Task<PardakhtNaghd> MapAsync(string contextGuid, PardakhtNaghdBusiness source, PardakhtNaghd destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    // A null source gives null back, discarding any destination argument without
                    // changing it.
                    if (source is null)
                        destination = null;
                    else
                    {
                        if (destination == null)
                            destination = new PardakhtNaghd();
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Description = source.Description;
                        destination.Price = source.Price;
                        destination.TafsilGuid = source.TafsilGuid;
                        destination.MoeinGuid = source.MoeinGuid;
                        destination.MasterGuid = source.MasterGuid;
                        // ShortDescription goes to the entity here. The reverse overload below
                        // does not set it, so a business object built from an entity keeps
                        // whatever value its constructor or earlier use left.
                        destination.ShortDescription = source.ShortDescription;

                    }
                }
                catch (Exception exp)
                {
                    // A failing copy is logged and swallowed, and the partly filled destination is
                    // still returned.
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                }
                return destination;
            }

            public async Task<PardakhtNaghdBusiness> MapAsync(string contextGuid, PardakhtNaghd source, PardakhtNaghdBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                        destination = null;
                    else
                    {
                        // The constructor already takes contextGuid. Setting ContextGuid again
                        // also re-tags a reused destination with the current context.
                        if (destination == null)
                            destination = new PardakhtNaghdBusiness(contextGuid);
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Description = source.Description;
                        destination.Price = source.Price;
                        destination.TafsilGuid = source.TafsilGuid;
                        destination.MoeinGuid = source.MoeinGuid;
                        destination.MasterGuid = source.MasterGuid;

                    }
                }
                catch (Exception exp)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                }
                return destination;
            }

            public Task<List<PardakhtNaghd>> MapListAsync(string contextGuid, IEnumerable<PardakhtNaghdBusiness> source, List<PardakhtNaghd> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // Hands the list and this mapper to MapperUtilities.MapListAsync, passing source
                // first and contextGuid second.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            public Task<List<PardakhtNaghdBusiness>> MapListAsync(string contextGuid, IEnumerable<PardakhtNaghd> source, List<PardakhtNaghdBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
