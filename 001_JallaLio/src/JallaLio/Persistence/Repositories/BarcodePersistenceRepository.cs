/*
 * Reads, removes and saves barcode rows in the accounting database context, converting between the
 * stored Barcode entity and BarcodeBusiness through a nested mapper. Each operation asks the base
 * class's context holder for a context keyed by tranName. When tranName is null or empty, the
 * remove and read methods treat that context as their own, so they save and dispose it themselves.
 * Otherwise they leave saving and disposal to whoever owns the transaction. Remove and save
 * failures are logged and returned inside ReturnedSaveFuncInfo, while read failures are logged and
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using Log = Serilog.Log;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// The base is a no-Guid repository, and SaveAsync passes the barcode string to
    /// AddOrUpdateAsync as the key. MapFromDatabase and MapToDatabase both expose the same nested
    /// mapper instance.
    /// </summary>
    internal class BarcodePersistenceRepository :
        PersistenceNoGuidRepository<BarcodeBusiness, Barcode>,
    IBarcodeRepository 
    {
        /// <summary>
        /// Set once by Dispose, so a second call to Dispose returns at once.
        /// </summary>
        public bool IsDisposed { get; private set; }





        /// <summary>
        /// One mapper object serves both directions. Dispose sets it to null, after which both
        /// mapping properties return null.
        /// </summary>
        mapper Mapper { get; set; } = new mapper();

        public override IItemAsyncMapper<Barcode, BarcodeBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<BarcodeBusiness, Barcode> MapToDatabase => Mapper;
        #region Constructors

        /// <summary>
        /// The context holder goes to the base class, which supplies the dbContext and ContextGuid
        /// members that every method here uses.
        /// </summary>
        public BarcodePersistenceRepository(ContextHolder context) : base(context)
        {
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// The barcode check is the accounting database's stored procedure, which the accounting
        /// repository runs; this copy hands it on over the same context.
        /// </summary>
        public Task<IEnumerable<PacketParser.BusinessLayer.Models.Product.BarcodeModel>> GetAllConflictsAsync(System.Threading.CancellationToken token, string tranName)
            => new Accounting.BarcodePersistenceRepository(dbContext).GetAllConflictsAsync(token, tranName);

        /// <summary>
        /// Forwards to the private Guid overload, which throws ArgumentNullException for a null or
        /// empty tranName, so this call only works inside a named transaction.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAsyncByPrdGuid(Guid prdGuid, short tryCount, string tranName, System.Threading.CancellationToken token)
        {
            return RemoveAsync(prdGuid, tryCount, tranName, token);
        }

        /// <summary>
        /// Deletes every row carrying the given barcode string. With tranName "" the rows are saved
        /// and the context disposed here; with a name such as "T1" they are only marked, and the
        /// caller's transaction decides.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(string barCode, short tryCount, string tranName, System.Threading.CancellationToken token)
        {



            // The using declaration disposes the monitor on every exit path, including the early
            // cancellation return.
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            // Declared outside the try so the finally block can dispose it, and kept nullable in
            // case GetContextAsync throws before assignment.
            Acc_ModelContext? dbcontext = null;
            try
            {
                dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

                // Materializes every row matching the barcode before removing any, so a
                // cancellation partway through leaves the earlier rows already marked Removed in
                // the context. Rows are only marked here; they are committed here only when the
                // context was created for this call.
                foreach (var x in dbcontext!.Barcodes?.Where(x => x.BarCode == barCode).ToList()!)
                {
                    if (token.IsCancellationRequested)
                    {
                        // Cancellation is reported in the result rather than thrown; the finally
                        // block still disposes a context this call owns.
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (x != null)
                    { dbcontext.Barcodes.Remove(x); }
                }
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.SaveChangesAsync(token);



            }
            catch (System.Threading.ThreadAbortException)
            {
                // Rethrown so a thread abort is not turned into an ordinary error result.
                throw;
            }
            catch (Exception ex)
            {
                // Other failures are logged and folded into the result, so callers must inspect
                // ret rather than expect an exception.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);


            }
            finally
            {
                // The null check covers a failure inside GetContextAsync; a named transaction's
                // context is left open for its owner.
                if (string.IsNullOrEmpty(tranName) && dbcontext != null)
                    await dbcontext.DisposeAsync();
            }
            return ret;

        }

        /// <summary>
        /// The tranName check sits before the try, so its exception reaches the caller instead of
        /// the result. Matching rows are only marked Removed. This method neither saves nor
        /// disposes the context, so the deletion happens only when the transaction owner saves.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid prdGuid, short tryCount, string tranName, System.Threading.CancellationToken token)
        {
            if (string.IsNullOrEmpty(tranName))
                throw (new ArgumentNullException(nameof(tranName)));


            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

                var db = dbcontext!.Barcodes?.Where(x => x.PrdGuid == prdGuid);
                // Any() runs its own query before the foreach streams the rows, so the table is
                // queried twice for a non-empty match.
                if (db != null && db.Any())
                {
                    foreach (var x in db)
                    {
                        if (x == null)
                            continue;

                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        dbcontext.Barcodes.Remove(x);
                    }
                }



            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);


            }
            return ret;

        }



        /// <summary>
        /// Deletes all barcode rows whose product Guid is in the list, loading them in one query.
        /// For example, Guids A and B owning three rows between them yield three removals. An empty
        /// list matches nothing and returns a successful, empty result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(List<Guid> prdGuid, short tryCount, string tranName, System.Threading.CancellationToken token)
        {


            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            Acc_ModelContext? dbcontext = null;
            try
            {

                // Checked before any context is obtained, so a cancelled call does no database
                // work at all.
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

                // Contains on the in-memory list is translated by Entity Framework into a single
                // set-membership query, and the token is passed to ToListAsync so the read itself
                // can be cancelled.
                var db = await dbcontext!.Barcodes
                                .Where(x => prdGuid.Contains(x.PrdGuid))?
                                .ToListAsync(token)!;
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                if (db == null || !db.Any())
                {
                    // Returning here still runs the finally block, so a context owned by this call
                    // is disposed even though nothing is saved.
                    return ret;
                }

                // RemoveRange only marks the rows; a context created for this call is saved here,
                // otherwise they are deleted when the owner of the transaction saves the context.
                dbcontext.Barcodes.RemoveRange(db);
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.SaveChangesAsync(token);

            }
            catch (Exception ex) when (ex is not System.Threading.ThreadAbortException)
            {
                // The filter lets a thread abort propagate. A cancelled ToListAsync or
                // SaveChangesAsync surfaces as OperationCanceledException and becomes a
                // cancellation result without being logged.
                if (ex is OperationCanceledException)
                {
                    ret.AddErrorTokenIsCancelled();
                    return ret;

                }
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName) && dbcontext != null)
                    await dbcontext.DisposeAsync();
            }
            return ret;

        }
        /// <summary>
        /// Returns the mapped barcodes for the given product Guids, or null if the token is
        /// cancelled before mapping starts. Errors are rethrown rather than folded into a result.
        /// The context is fetched outside the try, so a failure there skips the finally block.
        /// </summary>
        public async Task<List<BarcodeBusiness>?> GetByPrdGuidAsync(List<Guid> prdGuid, System.Threading.CancellationToken token, string tranName)
        {

            using var monitor = new JaegerMonitor();

            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

            try
            {

                // Nothing is read here. The Where only composes a query, which is handed
                // unexecuted to the mapper.
                var db = dbcontext.Barcodes?.Where(x => prdGuid.Contains(x.PrdGuid));

                if (token.IsCancellationRequested)
                {
                    return null;
                }

                // Awaited inside the try so the query is fully read before the finally block can
                // dispose an owned context.
                return await MapFromDatabase.MapListAsync(ContextGuid, db, tranName: tranName, token: token);



            }
            catch (System.OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // An exception whose message contains this text is rethrown as
                // OperationCanceledException, so callers see one cancellation type. Any other
                // exception is logged and rethrown unchanged.
                if (ex.Message.Contains("Operation cancelled by user."))
                {
                    throw new System.OperationCanceledException();
                }
                Log.Error(ex, "");
                throw;
            }
            finally
            {

                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }

        }
        /// <summary>
        /// Returns the first row whose barcode matches, mapped to a business object. A missing
        /// barcode maps to null, because the mapper returns null for a null source. Cancellation
        /// after the query also returns null.
        /// </summary>
        public async Task<BarcodeBusiness?> GetAsync(string barcode, System.Threading.CancellationToken token, string tranName)
        {

            // Obtained before the monitor and outside the try, so an exception here propagates
            // without logging or disposal.
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

            using var monitor = new JaegerMonitor();

            try
            {

                var db = await dbcontext.Barcodes.FirstOrDefaultAsync(p => p.BarCode == barcode, cancellationToken: token);

                if (token.IsCancellationRequested)
                {
                    return null;
                }

                return await MapFromDatabase.MapAsync(ContextGuid, db, tranName: tranName, token: token);



            }
            catch (System.OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user."))
                {
                    throw new System.OperationCanceledException();
                }
                Log.Error(ex, "");
                throw;
            }
            finally
            {

                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }


        }

        /// <summary>
        /// Repeated calls are safe: only the first clears the mapper and disposes the base.
        /// Exceptions during disposal are logged and swallowed.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                IsDisposed = true;
                Mapper = null;


                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        #region SaveUpdate
        // The token-only forms hand on to the forms with a retry budget, given none.
        public override Task<ReturnedSaveFuncInfo> SaveAsync(BarcodeBusiness item, System.Threading.CancellationToken token, string tranName) => SaveAsync(item, (short)0, token, tranName);
        public override Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<BarcodeBusiness> items, System.Threading.CancellationToken token, string tranName) => SaveRangeAsync(items, (short)0, token, tranName);
        /// <summary>
        /// Each call maps the item into a new Barcode entity, since no destination is passed. It
        /// then hands the entity to AddOrUpdateAsync keyed by its barcode string and merges that
        /// outcome into the result.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(BarcodeBusiness item, short TryCount, System.Threading.CancellationToken token, string tranName)
        {

            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                Barcode db;
                var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

                db = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token);

                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(db, db.BarCode));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);


            }
            return ret;



        }

       
        /// <summary>
        /// Items are saved one at a time, in order, each through SaveAsync. That method catches its
        /// own failures, so one bad item does not stop the rest. The catch here covers failures
        /// while enumerating items itself.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<BarcodeBusiness> items, short tryCount, System.Threading.CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            try
            {
                foreach (var item in items)
                {
                    // Passing ReturnedState.Description merges each item's outcome into the single
                    // combined result.
                    ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName), ReturnedState.Description);

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        #endregion

        #region Mapper
        /// <summary>
        /// Copies the same eleven fields in each direction and wraps the synchronous work in
        /// Task.FromResult. The database-to-business direction also stamps ContextGuid and
        /// ChangeStatus.
        /// </summary>
        class mapper :
        IItemAsyncMapper<BarcodeBusiness, Barcode>,
        IItemAsyncMapper<Barcode, BarcodeBusiness>

        {

            #region BussinessToDatabase  Async

            /// <summary>
            /// A null source yields a completed task holding null. A supplied destination is
            /// updated in place; otherwise a new entity is created.
            /// </summary>
            public Task<Barcode> MapAsync(string contextGuid, BarcodeBusiness source, Barcode? destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {

                    if (source == null)
                    {
                        destination = null;

                        return Task.FromResult(destination);
                    }


                    if (destination == null)
                    {
                        destination = new Barcode();
                    }

                    destination!.BarCode = source.BarCode;
                    destination.PrdGuid = source.PrdGuid;
                    destination.CreateDate = source.CreateDate;
                    destination.Ordinal = source.Ordinal;
                    destination.DepotGuid = source.DepotGuid;
                    // Null text is stored as an empty string; for example, a business Name of null
                    // becomes "".
                    destination.Description = source.Description ?? "";
                    destination.Name = source.Name ?? "";

                    destination.Price = source.Price;
                    destination.PriceTypeGuid = source.PriceTypeGuid;
                    destination.Quantity = source.Quantity;
                    destination.Type = source.Type;


                    return Task.FromResult(destination);
                }
                catch (System.OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user."))
                    {
                        throw new System.OperationCanceledException();
                    }
                    Log.Error(ex, "");
                    throw;
                }





            }
            #endregion


            #region DatabaseToBussiness Async


            /// <summary>
            /// ContextGuid is assigned even when an existing destination is passed in, so the
            /// object always carries the caller's context.
            /// </summary>
            public Task<BarcodeBusiness> MapAsync(string contextGuid, Barcode source, BarcodeBusiness? destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {

                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }


                    destination ??= new BarcodeBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.BarCode = source.BarCode;
                    destination.PrdGuid = source.PrdGuid;
                    destination.CreateDate = source.CreateDate;
                    destination.Ordinal = source.Ordinal;
                    destination.DepotGuid = source.DepotGuid;
                    destination.Description = source.Description ?? "";
                    destination.Name = source.Name ?? "";
                    destination.Price = source.Price;
                    destination.PriceTypeGuid = source.PriceTypeGuid;
                    destination.Quantity = source.Quantity;
                    destination.Type = source.Type;



                    destination.ChangeStatus = EntityChangeSt.None;

                    return Task.FromResult(destination);
                }
                catch (System.OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user."))
                    {
                        throw new System.OperationCanceledException();
                    }
                    Log.Error(ex, "");
                    throw;
                }





            }


            #endregion


            public Task<List<Barcode>?> MapListAsync(string contextGuid, IEnumerable<BarcodeBusiness>? source, List<Barcode>? destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // Hands the sequence to the MapListAsync extension with this mapper as the item
                // mapper, passing on the destination list and tranName.
                return source.MapListAsync(contextGuid, this, destination: destination, tranName: tranName);
            }


            public Task<List<BarcodeBusiness>?> MapListAsync(string contextGuid, IEnumerable<Barcode>? source, List<BarcodeBusiness>? destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination: destination, tranName: tranName);
            }



        }
        #endregion
    }
}
