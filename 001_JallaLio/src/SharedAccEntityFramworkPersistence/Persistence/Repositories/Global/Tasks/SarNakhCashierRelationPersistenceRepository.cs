/*
 * Stores SarNakh–cashier link records by converting each business object to its table entity and
 * handing it to the context's AddOrUpdateAsync with both key Guids. One nested mapper object
 * serves both conversion directions and is returned by MapFromDatabase and MapToDatabase alike.
 * SaveRangeAsync saves items one by one through SaveAsync. Every save collects its outcome, errors
 * included, in a ReturnedSaveFuncInfo instead of throwing. Dispose clears the mapper and then
 * releases the base repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Global.Tasks;
using EntityCache.Core.Repository.Global.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Global.Tasks
{
    public class SarNakhCashierRelationPersistenceRepository : PersistenceNoGuidRepository<SarNakhCashierRelationBusiness, Entities.Global.Tasks.SarNakhCashierRelation>, ISarNakhCashierRelationRepoeitory
    {
        /// <summary>
        /// Set on the first Dispose call so later calls return at once.
        /// </summary>
        public bool IsDisposed { get; private set; }

        #region Encapsulation

        public override IItemAsyncMapper<Entities.Global.Tasks.SarNakhCashierRelation, SarNakhCashierRelationBusiness> MapFromDatabase
        { get { return Mapper; } }
        public override IItemAsyncMapper<SarNakhCashierRelationBusiness, Entities.Global.Tasks.SarNakhCashierRelation> MapToDatabase { get { return Mapper; } }
        private mapper Mapper { set; get; } = new mapper();

        /// <summary>
        /// Converts in both directions by copying only the two key Guids; the SarNakh navigation
        /// property is never filled.
        /// </summary>
        private class mapper :
            IItemAsyncMapper<Entities.Global.Tasks.SarNakhCashierRelation, SarNakhCashierRelationBusiness>,
            IItemAsyncMapper<SarNakhCashierRelationBusiness, Entities.Global.Tasks.SarNakhCashierRelation>
        {
            /// <summary>
            /// A null source gives a completed task holding null. When no destination is given, a
            /// new business object is built for contextGuid. ContextGuid is then assigned again, so
            /// a supplied destination is also rebound to the caller's context. Errors are logged
            /// and rethrown.
            /// </summary>
            public Task<SarNakhCashierRelationBusiness> MapAsync(string contextGuid, Entities.Global.Tasks.SarNakhCashierRelation source, SarNakhCashierRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null) destination = new SarNakhCashierRelationBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.SarNakhGuid = source.SarNakhGuid;
                    destination.CashierGuid = source.CashierGuid;
                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                { Serilog.Log.Error(ex, ""); throw; }
            }

            /// <summary>
            /// Same null rule as the reverse mapping; the entity has no context field, so only the
            /// two Guids are set.
            /// </summary>
            public Task<Entities.Global.Tasks.SarNakhCashierRelation> MapAsync(string contextGuid, SarNakhCashierRelationBusiness source, Entities.Global.Tasks.SarNakhCashierRelation destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null) destination = new Entities.Global.Tasks.SarNakhCashierRelation();
                    destination.SarNakhGuid = source.SarNakhGuid;
                    destination.CashierGuid = source.CashierGuid;
                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                { Serilog.Log.Error(ex, ""); throw; }
            }

            /// <summary>
            /// List forms hand this mapper to MapperUtilities.MapListAsync together with the source
            /// and the optional destination list.
            /// </summary>
            public Task<List<SarNakhCashierRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Global.Tasks.SarNakhCashierRelation> source, List<SarNakhCashierRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<Entities.Global.Tasks.SarNakhCashierRelation>> MapListAsync(string contextGuid, IEnumerable<SarNakhCashierRelationBusiness> source, List<Entities.Global.Tasks.SarNakhCashierRelation> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
        #endregion

        public SarNakhCashierRelationPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        /// <summary>
        /// Runs once: the flag is raised before cleanup, and any exception is logged rather than
        /// thrown, so Dispose never fails to the caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        // The base's token forms: TryCount is not used by these saves.
        public override Task<ReturnedSaveFuncInfo> SaveAsync(SarNakhCashierRelationBusiness item, CancellationToken token, string tranName) => SaveAsync(item, 0, token, tranName);
        public override Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<SarNakhCashierRelationBusiness> items, CancellationToken token, string tranName) => SaveRangeAsync(items, 0, token, tranName);
        /// <summary>
        /// A null item returns an empty result without touching the database. Otherwise the item is
        /// mapped and passed to AddOrUpdateAsync with the cashier Guid, then the SarNakh Guid, as
        /// key values. Any exception, including a mapping failure, is logged and added to the
        /// result instead of being thrown.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(SarNakhCashierRelationBusiness item, short TryCount, CancellationToken token, string tranName)
        {
            using (var monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                if (item == null) return ret;
                try
                {
                    var c = (await dbContext.GetContextAsync(tranName)) as Global_ModelContext;
                    var entity = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
                    ret.AddReturnedValue(await c.AddOrUpdateAsync(entity, entity.CashierGuid, entity.SarNakhGuid));
                }
                catch (Exception ex) { Log.Error(ex, ""); ret.AddReturnedValue(ex); }
                return ret;
            }
        }
        /// <summary>
        /// Saves items in sequence, awaiting each before the next. Because SaveAsync catches its
        /// own errors, one bad item does not stop the rest: with three items where the second
        /// fails, ret receives three results and the second holds the exception.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<SarNakhCashierRelationBusiness> items, short tryCount, CancellationToken token, string tranName)
        {
            using (var monitor = new JaegerMonitor())
            {

                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                // A null list returns an empty result; an empty list does the same by skipping the
                // loop.
                if (items == null) return ret;
                try
                {
                    if (items != null && items.Any())
                        foreach (var item in items)
                        {
                            ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName));
                        }
                }
                catch (Exception ex) { Log.Error(ex, ""); ret.AddReturnedValue(ex); }
                return ret;
            }
        }
    }

}
