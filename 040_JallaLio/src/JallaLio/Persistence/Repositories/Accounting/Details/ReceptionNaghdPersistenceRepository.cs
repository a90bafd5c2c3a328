/*
 * Stores and loads ReceptionNaghdBusiness items through the base master repository, with saving
 * and loading handled by that base. A nested mapper converts in both directions. The
 * business-to-entity direction is truly asynchronous because it awaits GetShortDescriptionAsync
 * under EnSystem.Khazane within the caller's transaction. The entity-to-business direction
 * completes synchronously and does not read ShortDescription back. Dispose drops the mapper and
 * runs base cleanup at most once.
 */
using JallaLio.Entities.Details;
using JallaLio.Entities.MetaData;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Details;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;

namespace JallaLio.Persistence.Repositories.Accounting.Details
{
    internal class ReceptionNaghdPersistenceRepository :
        PersistenceMasterRepository<ReceptionNaghdBusiness, ReceptionNaghd>,
        IReceptionNaghdRepository
    {
        /// <summary>
        /// The base repository reaches this mapper through MapFromDatabase and MapToDatabase; after
        /// Dispose sets it to null, both return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public ReceptionNaghdPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        public bool IsDisposed { get; private set; } = false;

        public override void Dispose()
        {
            try
            {
                // A second Dispose returns here, so base.Dispose runs once; an exception during
                // cleanup is logged and not rethrown.
                if (IsDisposed)
                    return;

                IsDisposed = true;
                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        public override IItemAsyncMapper<ReceptionNaghd, ReceptionNaghdBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<ReceptionNaghdBusiness, ReceptionNaghd> MapToDatabase => Mapper;

        private class mapper: IItemAsyncMapper<ReceptionNaghdBusiness, ReceptionNaghd>, IItemAsyncMapper<ReceptionNaghd, ReceptionNaghdBusiness>
        {
            /// <summary>
            /// Converts business to entity. A null source yields null, and a supplied destination
            /// is filled in place.
            /// </summary>
            public async Task<ReceptionNaghd> MapAsync(string contextGuid, ReceptionNaghdBusiness source, ReceptionNaghd destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                        destination = new ReceptionNaghd();

                    destination.Guid = source.Guid;
                    // Modified is copied from the business object here, unlike the ReceptionHavale
                    // mapper, which stamps the current time.
                    destination.Modified = source.Modified;
                    destination.DateM = source.DateM;
                    // A null Description is written as an empty string.
                    destination.Description = source.Description ?? "";
                    destination.Price = source.Price;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.MasterGuid = source.MasterGuid;
                    // ShortDescription is computed from the business object for EnSystem.Khazane.
                    // It uses tranName and token, so it runs within the same transaction and can
                    // be cancelled.
                    destination.ShortDescription = await source.GetShortDescriptionAsync(EnSystem.Khazane, token, tranName);
                    destination.Ordinal = source.Ordinal;
                }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                    throw;
                }

                return destination;
            }

            /// <summary>
            /// Converts entity to business. ShortDescription is not copied, so it exists only on
            /// the stored row.
            /// </summary>
            public Task<ReceptionNaghdBusiness> MapAsync(string contextGuid, ReceptionNaghd source, ReceptionNaghdBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new ReceptionNaghdBusiness(contextGuid);

                    // ContextGuid is also set on a supplied destination so that it follows the
                    // context being read.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateM = source.DateM;
                    destination.Description = source.Description;
                    destination.Price = source.Price;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.MasterGuid = source.MasterGuid;
                    // Ordinal is set through SetOrdinal with EnSystem.Khazane rather than assigned
                    // directly.
                    destination.SetOrdinal(EnSystem.Khazane, source.Ordinal);
                }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                    throw;
                }

                return Task.FromResult(destination);
            }



            /// <summary>
            /// Lists are mapped item by item by the MapListAsync extension, which is given this
            /// mapper and the value 20.
            /// </summary>
            public Task<List<ReceptionNaghd>> MapListAsync(string contextGuid, IEnumerable<ReceptionNaghdBusiness> source, List<ReceptionNaghd> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName, 20);
            }


            public Task<List<ReceptionNaghdBusiness>> MapListAsync(string contextGuid, IEnumerable<ReceptionNaghd> source, List<ReceptionNaghdBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName, 20);
            }
        }

    }
}
