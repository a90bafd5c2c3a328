/*
 * Persists detail rows that belong to a master record, converting between business objects and
 * database entities through one private two-way mapper. SaveAsync maps each business item to a
 * fresh entity, stamps it with the given master guid, and adds or updates it through a context
 * looked up by transaction name. Each outcome, or a caught exception, is gathered into a single
 * result. Dispose releases the serial repository and the mapper once, guarded by IsDisposed, and
 * loading rows for a master is left to subclasses through the abstract GetAllAsync.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Business.Comon;
using EntityCache.Businesses.Comon;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Core.Repository.Comon;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    public abstract class PrdAnbarGardaniDetBasePersistenceRepository : PersistenceMasterRepository<PrdAnbarGardaniDetBusiness, PrdAnbarGardaniDet>, IPrdAnbargardaniDetRepository

    {

        /// <summary>
        /// Held by this repository and disposed with it; set to null in Dispose, so it must not be
        /// used afterwards.
        /// </summary>
        protected PrdSerialPersistanceRepositoryBase _serialRepo;

        public abstract Task GetAllAsync(PrdAnbarGardaniBusiness master, CancellationToken token, string tranName);

        /// <summary>
        /// One instance serves both directions: MapFromDatabase and MapToDatabase both return it,
        /// so after Dispose nulls it, both properties return null.
        /// </summary>
        mapper Mapper { get; set; } = new mapper();

        public PrdAnbarGardaniDetBasePersistenceRepository(ContextHolder db, PrdSerialPersistanceRepositoryBase serialRepo) : base(db)
        {
            _serialRepo = serialRepo;
        }
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// The flag is set before any cleanup, so a second call returns at once even if the first
        /// failed partway. Exceptions are only logged, so a failure in base.Dispose does not reach
        /// the caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                IsDisposed = true;
                _serialRepo?.Dispose();
                _serialRepo = null;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<PrdAnbarGardaniDetBusiness> items, Guid masterGuid, short trycount, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {

                // A null or empty sequence returns an empty result without opening a context.
                // Count() enumerates items once here, and the foreach enumerates them again.
                if (items != null && items?.Count() > 0)
                {
                    // The context is obtained once, by transaction name, and reused for every item
                    // in the loop.
                    var dbcontext = await dbContext.GetContextAsync(tranName, 60000);
                    foreach (var item in items)
                    {

                        var model = await MapToDatabase.MapAsync(ContextGuid, item, new PrdAnbarGardaniDet(), tranName, token);
                        // The mapper already copied item.MasterGuid, but this overwrites it, so
                        // every saved row points at the masterGuid argument whatever the business
                        // object held.
                        model.MasterGuid = masterGuid;
                        // The add-or-update is keyed by the business item's Guid. If a later item
                        // throws, earlier items have already been passed to the context, and the
                        // exception is added to res rather than rethrown.
                        res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(model, item.Guid));

                    }


                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        public override IItemAsyncMapper<PrdAnbarGardaniDet, PrdAnbarGardaniDetBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<PrdAnbarGardaniDetBusiness, PrdAnbarGardaniDet> MapToDatabase => Mapper;

        /// <summary>
        /// Copies fields one by one in each direction. A null source yields null, and a null
        /// destination is replaced by a new object.
        /// </summary>
        private class mapper : IItemAsyncMapper<PrdAnbarGardaniDetBusiness, PrdAnbarGardaniDet>, IItemAsyncMapper<PrdAnbarGardaniDet, PrdAnbarGardaniDetBusiness>
        {

            public Task<PrdAnbarGardaniDet> MapAsync(string contextGuid, PrdAnbarGardaniDetBusiness source, PrdAnbarGardaniDet destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                using (var ts = new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        if (destination == null)
                        {
                            destination = new PrdAnbarGardaniDet();
                        }
                        // KasrSum and EzafeSum are written only in this direction. The
                        // entity-to-business overload leaves them as the new or passed business
                        // object holds them.
                        destination.Guid = source.Guid;
                        destination.MasterGuid = source.MasterGuid;
                        destination.PrdGuid = source.PrdGuid;
                        destination.DptGuid = source.DptGuid;
                        destination.QtKasr = source.QtKasr;
                        destination.QtEzafe = source.QtEzafe;
                        destination.UnitPrice = source.UnitPrice;
                        destination.Modified = source.Modified;
                        destination.KasrSum = source.KasrSum;
                        destination.EzafeSum = source.EzafeSum;
                        destination.QtRealAmount = source.QtRealAmount;
                    }
                    catch (Exception ex)
                    {
                        // Rethrown after logging, so SaveAsync's catch turns a mapping error into
                        // an entry in its result.
                        Log.Error(ex, "");
                        throw;
                    }
                    return Task.FromResult(destination);
                }
            }

            public Task<PrdAnbarGardaniDetBusiness> MapAsync(string contextGuid, PrdAnbarGardaniDet source, PrdAnbarGardaniDetBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                using (var ts = new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        if (destination == null)
                        {
                            destination = new PrdAnbarGardaniDetBusiness(contextGuid);
                        }
                        // Set even when a destination was passed in, so a reused business object
                        // also carries the current context guid.
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.MasterGuid = source.MasterGuid;
                        destination.PrdGuid = source.PrdGuid;
                        destination.DptGuid = source.DptGuid;
                        destination.QtRealAmount = source.QtRealAmount;
                        destination.QtKasr = source.QtKasr;
                        destination.QtEzafe = source.QtEzafe;
                        destination.UnitPrice = source.UnitPrice;
                        destination.Modified = source.Modified;


                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                        throw;
                    }
                    return Task.FromResult(destination);
                }
            }

            public Task<List<PrdAnbarGardaniDet>> MapListAsync(string contextGuid, IEnumerable<PrdAnbarGardaniDetBusiness> source, List<PrdAnbarGardaniDet> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                // Both list overloads delegate to MapperUtilities with this mapper, and the
                // cancellation token is not forwarded.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<PrdAnbarGardaniDetBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdAnbarGardaniDet> source, List<PrdAnbarGardaniDetBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }


}
