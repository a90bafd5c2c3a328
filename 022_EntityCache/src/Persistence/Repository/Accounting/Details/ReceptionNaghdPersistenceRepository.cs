/*
 * Converts ReceptionNaghd entities stored through SQLite to and from ReceptionNaghdBusiness
 * objects for a repository built on PersistenceMasterRepository. A nested mapper, declared
 * internal, implements both directions and is returned by both overridden mapper properties. Each
 * direction copies the same nine fields, and reading also sets ContextGuid on the business object.
 * The constructor keeps its own reference to the connection besides passing it to the base.
 * Dispose drops the mapper before disposing the base.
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
    internal class ReceptionNaghdPersistenceRepository : PersistenceMasterRepository<ReceptionNaghdBusiness,ReceptionNaghd>, IReceptionNaghdRepository
    {
        /// <summary>
        /// The single mapper object behind both MapFromDatabase and MapToDatabase. It has no
        /// fields, so one instance can serve every call.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        SQLiteAsyncConnection connectionAync;
        /// <summary>
        /// Stores the connection in connectionAync in addition to passing it to the base
        /// constructor.
        /// </summary>
        public ReceptionNaghdPersistenceRepository(SQLiteAsyncConnection asyncConnection,WebContextHolder context) : base(asyncConnection,context)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            connectionAync = asyncConnection;
        }
        /// <summary>
        /// The setter is public, so code outside the class can mark the repository disposed, which
        /// makes a later Dispose call return early without clearing the mapper or disposing the
        /// base.
        /// </summary>
        public bool IsDisposed { get; set; } = false;
        /// <summary>
        /// The flag is raised before base.Dispose, so repeated calls stop at the check even if the
        /// base threw. Exceptions are logged through WebErrorLog and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                // MapFromDatabase and MapToDatabase return null once this runs.
                Mapper = null;

                base.Dispose();

            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        /// <summary>
        /// Read direction: stored ReceptionNaghd to ReceptionNaghdBusiness.
        /// </summary>
        public override IItemAsyncMapper<ReceptionNaghd, ReceptionNaghdBusiness> MapFromDatabase
        {
            get => Mapper;
        }

        /// <summary>
        /// Write direction: ReceptionNaghdBusiness to ReceptionNaghd.
        /// </summary>
        public override IItemAsyncMapper<ReceptionNaghdBusiness, ReceptionNaghd> MapToDatabase
        {
            get => Mapper;
        }
        /// <summary>
        /// It is internal rather than private, so other code in the assembly can create and use
        /// this mapper on its own.
        /// </summary>
        internal class mapper : IItemAsyncMapper<ReceptionNaghdBusiness, ReceptionNaghd>, IItemAsyncMapper<ReceptionNaghd, ReceptionNaghdBusiness>
        {
            /// <summary>
            /// Writes into the given destination if there is one, otherwise into a new entity. For
            /// example, a business object with Price 2500 and a set MasterGuid yields an entity
            /// with Price 2500 and the same MasterGuid. contextGuid, tranName and token are not
            /// used.
            /// </summary>
            public async Task<ReceptionNaghd> MapAsync(string contextGuid, ReceptionNaghdBusiness source, ReceptionNaghd destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    // With a null source the result is null, even when a destination was supplied;
                    // that object is not modified.
                    if (source is null)
                        destination = null;
                    else
                    {
                        if (destination == null)
                            destination = new ReceptionNaghd();
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.DateM = source.DateM;
                        destination.MasterGuid = source.MasterGuid;
                        destination.Description = source.Description;
                        destination.Price = source.Price;
                        destination.TafsilGuid = source.TafsilGuid;
                        destination.MoeinGuid = source.MoeinGuid;
                        destination.DecimalGuid = source.DecimalGuid;

                    }
                }
                catch (Exception exp)
                {
                    // Copy failures are logged and swallowed, and whatever was filled so far is
                    // returned.
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                }
                return destination;
            }

            public async Task<ReceptionNaghdBusiness> MapAsync(string contextGuid, ReceptionNaghd source, ReceptionNaghdBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                        destination = null;
                    else
                    {
                        // A fresh business object gets contextGuid from its constructor. The
                        // following assignment also covers a destination passed in from another
                        // context.
                        if (destination == null)
                            destination = new ReceptionNaghdBusiness(contextGuid);
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.DateM = source.DateM;
                        destination.MasterGuid = source.MasterGuid;
                        destination.Description = source.Description;
                        destination.Price = source.Price;
                        destination.TafsilGuid = source.TafsilGuid;
                        destination.MoeinGuid = source.MoeinGuid;
                        destination.DecimalGuid = source.DecimalGuid;

                    }
                }
                catch (Exception exp)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                }
                return destination;
            }

            public Task<List<ReceptionNaghd>> MapListAsync(string contextGuid, IEnumerable<ReceptionNaghdBusiness> source, List<ReceptionNaghd> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // Delegates to MapperUtilities.MapListAsync with this mapper as the item
                // converter; the argument order there puts source before contextGuid.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            public Task<List<ReceptionNaghdBusiness>> MapListAsync(string contextGuid, IEnumerable<ReceptionNaghd> source, List<ReceptionNaghdBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
