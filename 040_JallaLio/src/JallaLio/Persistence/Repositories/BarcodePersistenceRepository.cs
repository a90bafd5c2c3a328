/*
 * Stores and loads barcode rows, each tied to a product by PrdGuid and written with BarCode as its
 * key value. Every method gets its database context from the shared dbContext holder by
 * transaction name and casts it to Acc_ModelContext to reach the Barcodes set. Remove and save
 * methods only change what the context tracks and report failures inside a ReturnedSaveFuncInfo;
 * none of them calls SaveChanges. Read methods log and rethrow, and dispose the context only when
 * no transaction name is given. A nested mapper copies fields between the Barcode entity and
 * BarcodeBusiness in both directions.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository;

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

namespace JallaLio.Persistence.Repositories
{
    internal class BarcodePersistenceRepository : PersistenceNoGuidRepository<BarcodeBusiness, Barcode>, IBarcodeRepository
    {
        /// <summary>
        /// One mapper instance serves both MapFromDatabase and MapToDatabase; Dispose sets it to
        /// null, after which both properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new();

        public BarcodePersistenceRepository(ContextHolder context) : base(context)
        {


        }

        /// <summary>
        /// Public entry point for the private Guid overload, which, unlike the other methods here,
        /// requires a non-empty tranName.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAsyncByPrdGuid(Guid prdGuid, short tryCount, string tranName, CancellationToken token)
        {
            return RemoveAsync(prdGuid, tryCount, tranName, token);
        }

        public async Task<ReturnedSaveFuncInfo> RemoveAsync(string barCode, short tryCount, string tranName, CancellationToken token)
        {
            using var jaegerMonitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();
            try
            {


                // An invalid cast from the holder's context throws inside the try, so the caller
                // gets it as an error in ret rather than as an exception.
                var context = await dbContext.GetContextAsync(tranName);
                var dbcontext = (Acc_ModelContext)context;

                // The query is materialized first, so every matching row is loaded before any
                // removal and the cancellation check can run once per row.
                var dbItems = dbcontext.Barcodes?.Where(x => x.BarCode == barCode).ToList();

                foreach (var item in dbItems)
                {
                    // Rows removed before cancellation stay marked as deleted on the context;
                    // returning here does not undo them.
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (item != null)
                        dbcontext.Barcodes.Remove(item);
                }

            }
            catch (ThreadAbortException) { throw; }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        private async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid prdGuid, short tryCount, string tranName, CancellationToken token)
        {
            // This check is outside the try, so a null or empty name reaches the caller as an
            // ArgumentNullException and is not recorded in ret.
            if (String.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName");
            using var jaegerMonitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                var context = await dbContext.GetContextAsync(tranName);
                var dbcontext = (Acc_ModelContext)context;

                // The query is left unmaterialized, so Any() and the foreach below each run it
                // against the database.
                var dbItems = dbcontext.Barcodes?.Where(x => x.PrdGuid == prdGuid);
                if (dbItems != null && dbItems.Any())
                {
                    foreach (var item in dbItems)
                    {
                        if (item != null)
                        {
                            if (token.IsCancellationRequested)
                                return ret.AddErrorTokenIsCancelled();
                            dbcontext.Barcodes.Remove(item);
                        }
                    }
                }
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(List<Guid> prdGuid, short tryCount, string tranName, CancellationToken token)
        {
            using var jaegerMonitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();


                var context = await dbContext.GetContextAsync(tranName);
                var dbcontext = (Acc_ModelContext)context;

                // EF Core turns Contains on a list into an IN clause. An empty list matches no
                // rows, and RemoveRange then marks nothing.
                var dbItems = await dbcontext.Barcodes.Where(x => prdGuid.Contains(x.PrdGuid)).ToListAsync(token);
                // Checked again after the await, so a cancellation during the load returns before
                // any row is marked for removal.
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                dbcontext.Barcodes.RemoveRange(dbItems);

            }
            catch (ThreadAbortException) { throw; }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// With an empty tranName the context is disposed in the finally block; with a name it is
        /// left open here.
        /// </summary>
        public async Task<List<BarcodeBusiness>> GetByPrdGuidAsync(List<Guid> prdGuid, CancellationToken token, string tranName)
        {
            using var jaegerMonitor = new JaegerMonitor();

            var context = await dbContext.GetContextAsync(tranName);
            var dbcontext = (Acc_ModelContext)context;

            try
            {
                var qry = dbcontext.Barcodes?.Where(x => prdGuid.Contains(x.PrdGuid));
                // A cancelled token yields null rather than an exception.
                if (token.IsCancellationRequested) return null;

                // The query is passed unexecuted and runs during mapping, which is why mapping is
                // awaited inside the try before the finally block can dispose the context.
                return await MapFromDatabase.MapListAsync(ContextGuid, qry, null, tranName, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }
        /// <summary>
        /// Returns null when no row has this barcode, because the mapper maps a null entity to
        /// null.
        /// </summary>
        public async Task<BarcodeBusiness> GetAsync(string barcode, CancellationToken token, string tranName)
        {
            // The context is fetched before the try, so a failure here is neither logged nor
            // followed by disposal in this method.
            var context = await dbContext.GetContextAsync(tranName);
            var dbcontext = (Acc_ModelContext)context;
            using var jaegerMonitor = new JaegerMonitor();

            try
            {
                var dbitem = await dbcontext.Barcodes.FirstOrDefaultAsync(p => p.BarCode == barcode, token);
                if (token.IsCancellationRequested) return null;
                return await MapFromDatabase.MapAsync(ContextGuid, dbitem, null, tranName, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }

        }

        public bool IsDisposed { get; private set; } = false;
        /// <summary>
        /// Calling this a second time does nothing because of IsDisposed. An exception from
        /// base.Dispose is logged and swallowed, and IsDisposed stays true.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(BarcodeBusiness item, short TryCount, CancellationToken token, string tranName)
        {
            using var jaegerMonitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();
            try
            {

                var context = await dbContext.GetContextAsync(tranName);

                var dbcontext = (Acc_ModelContext)context;
                // A null item maps to a null entity, and the dbitem.BarCode access below then
                // throws; the catch records that error in ret.
                var dbitem = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
                // The key array holds only BarCode, so AddOrUpdateAsync looks the row up by its
                // barcode string and either inserts or updates it. Its result is merged into ret.
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(dbitem, new object[] { dbitem.BarCode }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        /// <summary>
        /// Saves run one after another on the same transaction name. SaveAsync records its own
        /// failures instead of throwing, so one bad item does not stop the rest. An empty sequence
        /// returns an empty result.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<BarcodeBusiness> items, short tryCount, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var jaegerMonitor = new JaegerMonitor();

            try
            {
                foreach (var item in items)
                {
                    ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName));
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }




        public override IItemAsyncMapper<Barcode, BarcodeBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<BarcodeBusiness, Barcode> MapToDatabase => Mapper;


        /// <summary>
        /// The mapper keeps no state. Each direction returns null for a null source, creates the
        /// target when none is passed, and otherwise overwrites the given one in place.
        /// </summary>
        class mapper : IItemAsyncMapper<BarcodeBusiness, Barcode>, IItemAsyncMapper<Barcode, BarcodeBusiness>
        {
            public Task<Barcode> MapAsync(string contextGuid, BarcodeBusiness source, Barcode destination = null, string tranName = "", CancellationToken token = default)
            {
                using var jaegerMonitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new Barcode();

                    // BarCode is the value SaveAsync uses as the key, so it must be set before the
                    // entity reaches AddOrUpdateAsync.
                    destination.BarCode = source.BarCode;
                    destination.PrdGuid = source.PrdGuid;
                    destination.CreateDate = source.CreateDate;

                    destination.DepotId = source.DepotId;
                    destination.DepotGuid = source.DepotGuid;
                    // Null text becomes empty: a business item whose Name is null is stored with
                    // Name "".
                    destination.Description = source.Description ?? "";
                    destination.ExpireDate = source.ExpireDate;
                    destination.Name = source.Name ?? "";
                    destination.Price = source.Price;
                    destination.PriceType = source.PriceType;
                    destination.Quantity = source.Quantity;
                    destination.Type = source.Type;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }
            public Task<BarcodeBusiness> MapAsync(string contextGuid, Barcode source, BarcodeBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var jaegerMonitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new BarcodeBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.BarCode = source.BarCode;
                    destination.PrdGuid = source.PrdGuid;
                    destination.CreateDate = source.CreateDate;

                    destination.DepotId = source.DepotId;
                    destination.DepotGuid = source.DepotGuid;
                    destination.Description = source.Description ?? "";
                    destination.ExpireDate = source.ExpireDate;
                    destination.Name = source.Name ?? "";
                    destination.Price = source.Price;
                    destination.PriceType = source.PriceType;
                    destination.Quantity = source.Quantity;
                    destination.Type = source.Type;

                    // A freshly loaded item is marked as unchanged, so it is not counted as edited
                    // until its fields are set later.
                    destination.ChangeStatus = PacketParser.Entities.EntityChangeSt.None;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }
            public Task<List<Barcode>> MapListAsync(string contextGuid, IEnumerable<BarcodeBusiness> source, List<Barcode> destination = null, string tranName = "", CancellationToken token = default)
            {
                // List mapping goes through MapperUtilities, using this instance for each element;
                // the cancellation token is not passed on.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            public Task<List<BarcodeBusiness>> MapListAsync(string contextGuid, IEnumerable<Barcode> source, List<BarcodeBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
