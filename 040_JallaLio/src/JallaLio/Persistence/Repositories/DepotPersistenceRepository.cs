/*
 * Stores and loads depots, converting between the database entity Depot and the business object
 * DepotBusiness. A nested mapper converts in both directions and backs all three mapper
 * properties. It also clamps Modified so it is never earlier than twenty years before the current
 * local time. Reads take an Acc_ModelContext from the shared holder by transaction name and
 * dispose it only when no name was given. Saves require a transaction name: each item is mapped to
 * a new Depot and passed to AddOrUpdateAsync keyed by its Guid. Failures are logged and recorded
 * in the returned ReturnedSaveFuncInfo rather than thrown.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Extentions;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal class DepotPersistenceRepository : PersistenceSyncRepository<DepotBusiness, Depot>, IDepotRepository
    {
        /// <summary>
        /// One mapper instance backs MapFromDatabase, MapToDatabase and MapFromDatabaseNoneAsync;
        /// Dispose sets it to null.
        /// </summary>
        mapper Mapper { get; set; } = new mapper();
        internal DepotPersistenceRepository(ContextHolder db) : base(db)
        {

        }
        /// <summary>
        /// Both flags report true to the base repository; the mapper copies Status and Modified in
        /// each direction.
        /// </summary>
        public override bool HasStatus => true;

        public override bool HasModified => true;

        public async Task<DepotBusiness> GetByNameAsync(string name, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName);
            var _context = (Acc_ModelContext)context;
            using var monitor = new JaegerMonitor();
            try
            {
                // Matches the name exactly; with duplicate names there is no ordering, so which
                // row comes back is not defined.
                var result = await _context.Depot.FirstOrDefaultAsync(x => x.Name == name, token);

                // There is no null check here; when no row matches, the mapper's null-source
                // branch returns null, so the caller still gets null.
                return await MapFromDatabase.MapAsync(ContextGuid, result, null, tranName, token);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception dbEx)
            {
                Log.Error(dbEx, "");
                throw;
            }
            finally
            {
                // Without a transaction name the context is disposed here; with one it stays open
                // for later calls in that transaction.
                if (string.IsNullOrEmpty(tranName))
                    await _context.DisposeAsync();
            }
        }


        public override async Task<ReturnedSaveFuncInfo> SaveAsync(DepotBusiness item, short tryCount, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            // This check sits outside the try, so a missing name throws to the caller instead of
            // landing in ret.
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));

            try
            {
                var context = await dbContext.GetContextAsync(tranName);
                var _context = (Acc_ModelContext)context;
                // A fresh Depot is built on every save, and tryCount is not used. A null item maps
                // to null and then fails on item.Guid. That NullReferenceException is caught below
                // and recorded in ret.
                var take = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
                // The item's Guid is the key AddOrUpdateAsync receives; its outcome is merged into
                // ret.
                ret.AddReturnedValue(await _context.AddOrUpdateAsync(take, item.Guid));

            }
            catch (Exception p)
            {
                // Errors are logged and added to ret instead of thrown, so callers must inspect
                // the returned info to detect failure.
                Log.Error(p, "");
                ret.AddReturnedValue(p);

            }
            return ret;
        }



        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(
            IEnumerable<DepotBusiness> items,
            short tryCount,
            CancellationToken token,
            string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));

            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // SaveAsync records its own failures, so one bad item does not stop later ones. A
                // null items sequence throws here, and that exception is caught and recorded in
                // ret.
                foreach (var item in items)
                    ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName));
                
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public override async Task<IEnumerable<DepotBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName);
            var _context = (Acc_ModelContext)context;
            try
            {
                // A null status returns every depot; otherwise only rows whose Status equals the
                // given value are kept.
                IQueryable<Depot> list = _context.Depot;
                if (status.HasValue)
                    list = list?.Where(q => q.Status == status);


                // The mapping task is awaited inside the try, so query errors are logged here and
                // the finally block disposes the context only after mapping completes.
                return await Mapper.MapListAsync(ContextGuid, list, tranName: tranName, token: token);
            }
            catch (Exception dbEx)
            {
                Log.Error(dbEx, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await _context.DisposeAsync();
            }
        }
        /// <summary>
        /// Set once by Dispose and never cleared.
        /// </summary>
        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                // A second Dispose returns immediately, so base.Dispose runs at most once.
                if (IsDisposed) return;

                IsDisposed = true;

                // After this the mapper properties return null, so the repository must not be used
                // again.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public override IItemAsyncMapper<Depot, DepotBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<DepotBusiness, Depot> MapToDatabase => Mapper;

        public override IItemMapper<Depot, DepotBusiness> MapFromDatabaseNoneAsync => Mapper;


        private class mapper : IItemAsyncMapper<DepotBusiness, Depot>, IItemAsyncMapper<Depot, DepotBusiness>, IItemMapper<Depot, DepotBusiness>
        {
            /// <summary>
            /// Database-to-business mapping. A null source yields null; otherwise it fills the
            /// given destination or a new one built with contextGuid, overwriting ContextGuid.
            /// Manfi and Description are copied in addition to the shared delivery fields.
            /// </summary>
            public DepotBusiness Map(string contextGuid, Depot source, DepotBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    destination ??= new DepotBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Description = source.Description;
                    destination.Manfi = source.Manfi;
                    destination.Name = source.Name;
                    
                    destination.Status = source.Status;
                    
                    destination.Guid = source.Guid;
                    
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    // A Modified earlier than now minus twenty years is raised to that bound; a
                    // DateTime.MinValue, for example, becomes now minus twenty years. Now is read
                    // twice, so the bound compared and the bound assigned can differ by the time
                    // between the two reads.
                    destination.Modified = source.Modified < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : source.Modified;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return destination;
            }
            /// <summary>
            /// Business-to-database mapping copies the same fields and applies the same twenty-year
            /// clamp on Modified, but sets no ContextGuid.
            /// </summary>
            public Task<Depot> MapAsync(string contextGuid, DepotBusiness source, Depot destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if(destination == null) destination = new Depot();
                    destination.Description = source.Description;
                    destination.Manfi = source.Manfi;
                    destination.Name = source.Name;
                    
                    destination.Status = source.Status;
                    
                    destination.Guid = source.Guid;
                    
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.Modified = source.Modified < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : source.Modified;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Runs the synchronous Map and wraps the result in a completed task; the token is not
            /// forwarded.
            /// </summary>
            public Task<DepotBusiness> MapAsync(string contextGuid, Depot source, DepotBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                return Task.FromResult(Map(contextGuid, source, destination, tranName));
            }

            /// <summary>
            /// Both list overloads give the helper this mapper as the item mapper and do not pass
            /// the cancellation token.
            /// </summary>
            public Task<List<Depot>> MapListAsync(string contextGuid, IEnumerable<DepotBusiness> source, List<Depot> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<DepotBusiness>> MapListAsync(string contextGuid, IEnumerable<Depot> source, List<DepotBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
