/*
 * Persists product barcodes through an Entity Framework context. It can look barcodes up by code
 * or by product id, stage their removal, and save business objects by mapping them to entities.
 * Each operation gets a context from the inherited dbContext holder under a transaction name, and
 * the read methods dispose that context themselves when no name is given. The remove methods and
 * SaveRangeAsync fold most failures into a ReturnedSaveFuncInfo, while the read methods and
 * SaveAsync rethrow them. A nested mapper converts in both directions between BarcodeBusiness and
 * the Barcode entity, and derived classes supply barcode filling and conflict lookup.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Product;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal abstract class BarcodePersistenceRepositoryBase : PersistenceNoGuidRepository<BarcodeBusiness, JallaLio.Entities.Barcode>, IBarcodeRepository
    {
        /// <summary>
        /// Both mapping directions are served by the one nested mapper instance, so these return
        /// null once Dispose has cleared Mapper.
        /// </summary>
        public override IItemAsyncMapper<JallaLio.Entities.Barcode, BarcodeBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<BarcodeBusiness, JallaLio.Entities.Barcode> MapToDatabase => Mapper;

        /// <summary>
        /// Set by Dispose so that a second call returns at once instead of disposing the base
        /// again.
        /// </summary>
        public bool IsDisposed { get; private set; }
        mapper Mapper { get; set; } = new mapper();
        public BarcodePersistenceRepositoryBase(ContextHolder context) : base(context)
        {
        }

        /// <summary>
        /// Delegates to the overload below, which routes to the private Guid-based RemoveAsync.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAsyncByPrdGuid(Guid prdGuid, short tryCount, string tranName, CancellationToken token) => RemoveAsyncByPrdGuid(prdGuid, tranName, token);
        public Task<ReturnedSaveFuncInfo> RemoveAsyncByPrdGuid(Guid prdGuid, string tranName, CancellationToken token)
        {
            // Named arguments select the private RemoveAsync(Guid, string, CancellationToken)
            // rather than the public string overload with the same parameter names.
            return RemoveAsync(prdGuid: prdGuid, tranName: tranName, token: token);
        }

        public Task<ReturnedSaveFuncInfo> RemoveAsync(string barCode, short tryCount, string tranName, CancellationToken token) => RemoveAsync(barCode, tranName, token);
        /// <summary>
        /// Marks every row whose code equals barCode for deletion in the context's change tracker;
        /// no save is issued here, so the rows stay in the database until the context's changes are
        /// saved.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(string barCode, string tranName, CancellationToken token)
        {
            using JaegerMonitor monitor = new(methodName: "RemoveAsync", filePath: "BarcodePersistenceRepositoryBase.cs");

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName: tranName);
                // ToList materialises the matches before the loop, so removing entities while
                // iterating does not disturb the query enumeration.
                foreach (var item in dbcontext.Barcodes?.Where(x => x.BarCode == barCode)?.ToList())
                {
                    // Cancellation is checked per item; returning here leaves any entities already
                    // removed in this loop still marked as deleted in the context.
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    if (item == null)
                    {
                        continue;
                    }
                    dbcontext.Barcodes.Remove(item);
                }
            }
            catch (ThreadAbortException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                ret.AddReturnedValue(e);
            }
            return ret;
        }
        /// <summary>
        /// Stages deletion of all barcodes belonging to one product, with the same result-reporting
        /// rules as the string overload.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid prdGuid, string tranName, CancellationToken token)
        {
            // This check sits outside the try block, so an empty transaction name escapes as an
            // exception instead of being folded into the result.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            using JaegerMonitor monitor = new(methodName: "RemoveAsync", filePath: "BarcodePersistenceRepositoryBase.cs");
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName: tranName);
                // The query stays deferred: Any runs one database query and the foreach below runs
                // it again to load the entities.
                var item = dbcontext.Barcodes?.Where(x => x.PrdGuid == prdGuid);
                if (item?.Any() == true)
                {
                    foreach (Barcode barcode in item)
                    {
                        if (barcode == null)
                        {
                            continue;
                        }
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        dbcontext.Barcodes.Remove(barcode);
                    }
                }
            }
            catch (ThreadAbortException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                ret.AddReturnedValue(e);
            }
            return ret;
        }
        public Task<ReturnedSaveFuncInfo> RemoveRangeAsync(List<Guid> prdGuid, short tryCount, string tranName, CancellationToken token) => RemoveRangeAsync(prdGuid, tranName, token);
        /// <summary>
        /// Loads all barcodes whose product id is in the list with a single query and stages them
        /// for deletion together; for ids {A, B} every barcode of both products is loaded and
        /// removed.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(List<Guid> prdGuid, string tranName, CancellationToken token)
        {
            using JaegerMonitor monitor = new(methodName: "RemoveRangeAsync", filePath: "BarcodePersistenceRepositoryBase.cs");
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // Checking before fetching the context avoids a database round trip when the token
                // is already cancelled.
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName: tranName);
                // Contains on the in-memory list is translated into a set-membership condition in
                // the query, and the token is passed so the load itself can be cancelled.
                List<Barcode> toDelete = await dbcontext.Barcodes
                    .Where(x => prdGuid.Contains(x.PrdGuid)).ToListAsync(token);
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                // An empty match returns the untouched result, meaning success with nothing
                // staged.
                if (toDelete == null || !toDelete.Any())
                {
                    return ret;
                }
                dbcontext.Barcodes.RemoveRange(toDelete);
            }
            catch (ThreadAbortException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        /// <summary>
        /// Returns mapped business objects for all barcodes of the given products; unlike the
        /// remove methods, errors are rethrown to the caller.
        /// </summary>
        public async Task<List<BarcodeBusiness>> GetByPrdGuidAsync(List<Guid> prdGuid, CancellationToken token, string tranName)
        {
            using JaegerMonitor monitor = new(methodName: "GetByPrdGuidAsync", filePath: "BarcodePersistenceRepositoryBase.cs");
            // The context is fetched outside the try, so a failure here skips the finally block
            // and nothing is disposed.
            Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                var resp = dbcontext.Barcodes?.Where(x => prdGuid.Contains(x.PrdGuid));
                token.ThrowIfCancellationRequested();
                // The mapping is awaited inside the try, so the deferred query is fully enumerated
                // before the finally block can dispose the context.
                return await MapFromDatabase.MapListAsync(ContextGuid, resp, tranName: tranName, token: token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Failures whose message carries either of these texts are turned into
                // OperationCanceledException without logging, so callers handle them as
                // cancellation.
                if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                // With no transaction name the context belongs to this call alone and is disposed
                // here; a named context is left open for the transaction that shares it.
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbcontext.DisposeAsync();
                }

            }

        }
        /// <summary>
        /// Finds the first barcode with the exact code and maps it; when none matches, the mapper
        /// receives null and returns null.
        /// </summary>
        public async Task<BarcodeBusiness?> GetAsync(string barcode, CancellationToken token, string tranName)
        {
            Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            using JaegerMonitor monitor = new(methodName: "GetAsync", filePath: "BarcodePersistenceRepositoryBase.cs");
            try
            {
                Barcode? resp = await dbcontext.Barcodes.FirstOrDefaultAsync(p => p.BarCode == barcode, token);
                token.ThrowIfCancellationRequested();
                return await MapFromDatabase.MapAsync(ContextGuid, resp, tranName: tranName, token: token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbcontext.DisposeAsync();
                }
            }
        }
        /// <summary>
        /// Logs rather than throws any failure during disposal, so disposing never raises to the
        /// caller.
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
                // Clearing Mapper makes MapFromDatabase and MapToDatabase null, so mapping calls
                // after disposal cannot reuse it.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        /// <summary>
        /// Maps the business object to an entity and passes the entity with its barcode text to
        /// AddOrUpdateAsync on the context.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(BarcodeBusiness item, CancellationToken token, string tranName)
        {
            using JaegerMonitor monitor = new(methodName: "SaveAsync", filePath: "BarcodePersistenceRepositoryBase.cs");
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName: tranName);
                JallaLio.Entities.Barcode db = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token);
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(db, db.BarCode));
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                // The error is logged and recorded, but then rethrown, so the caller receives the
                // exception and never sees this result.
                WebErrorLog.Instance.StartLog(e);
                ret.AddReturnedValue(e);
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Saves items one by one through SaveAsync, collecting each result into one aggregate.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<BarcodeBusiness> items, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using JaegerMonitor monitor = new(methodName: "SaveRangeAsync", filePath: "BarcodePersistenceRepositoryBase.cs");
            try
            {
                // Because SaveAsync rethrows, the first failing item stops the loop; with items X,
                // Y, Z and a failure on Y, X's result is kept, Y's exception is recorded, and Z is
                // never saved.
                foreach (BarcodeBusiness item in items)
                {
                    ret.AddReturnedValue(await SaveAsync(item, token, tranName));
                }
            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        /// <summary>
        /// Derived classes define how barcodes are filled in under the given transaction.
        /// </summary>
        public abstract Task<ReturnedSaveFuncInfo> FillBarcodesAsync(CancellationToken token, string tranName);

        /// <summary>
        /// Derived classes define how conflicting barcodes are found and returned as models.
        /// </summary>
        public abstract Task<IEnumerable<BarcodeModel>> GetAllConflictsAsync(CancellationToken token, string tranName);

        /// <summary>
        /// Implements both mapping directions so one instance can serve as both the to-database and
        /// from-database mapper.
        /// </summary>
        class mapper : IItemAsyncMapper<BarcodeBusiness, JallaLio.Entities.Barcode>, IItemAsyncMapper<JallaLio.Entities.Barcode, BarcodeBusiness>
        {
            Task<JallaLio.Entities.Barcode> IItemAsyncMapper<BarcodeBusiness, JallaLio.Entities.Barcode>.MapAsync(string contextGuid, BarcodeBusiness source, JallaLio.Entities.Barcode destination, string tranName, CancellationToken token)
            {
                using JaegerMonitor monitor = new(methodName: "Source: Business Dest: DataBase", filePath: "BarcodePersistenceRepositoryBase.cs");
                try
                {
                    // A null source maps to null regardless of any destination passed in.
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        // Without a destination a new entity is created; with one, its fields are
                        // overwritten in place.
                        destination = new JallaLio.Entities.Barcode();
                    }

                    destination.BarCode = source.BarCode;
                    destination.PrdGuid = source.PrdGuid;
                    destination.CreateDate = source.CreateDate;
                    destination.Ordinal = source.Ordinal;
                    destination.DepotGuid = source.DepotGuid;
                    // Null Description and Name become empty strings, so the entity never receives
                    // null for these two fields.
                    destination.Description = source.Description ?? "";
                    destination.Name = source.Name ?? "";
                    destination.Price = source.Price;
                    destination.PriceTypeGuid = source.PriceTypeGuid;
                    destination.Quantity = source.Quantity;
                    destination.Type = source.Type;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
            }

            Task<BarcodeBusiness> IItemAsyncMapper<JallaLio.Entities.Barcode, BarcodeBusiness>.MapAsync(string contextGuid, JallaLio.Entities.Barcode source, BarcodeBusiness destination, string tranName, CancellationToken token)
            {
                using JaegerMonitor monitor = new(methodName: "Source: DataBase Dest: Business", filePath: "BarcodePersistenceRepositoryBase.cs");
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination is null)
                    {
                        // A new business object is built with the context id, and the id is
                        // assigned again below so a caller-supplied destination also receives it.
                        destination = new BarcodeBusiness(contextGuid);
                    }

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
                    // Objects freshly read from the database are marked NotChanged, so they start
                    // out unmodified.
                    destination.ChangeStatus = EntityChangeSt.NotChanged;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
            }

            Task<List<JallaLio.Entities.Barcode>> IItemAsyncMapper<BarcodeBusiness, JallaLio.Entities.Barcode>.MapListAsync(string contextGuid, IEnumerable<BarcodeBusiness> source, List<JallaLio.Entities.Barcode> destination, string tranName, CancellationToken token)
            {
                // List mapping is delegated to MapperUtilities with this instance as the per-item
                // mapper.
                return MapperUtilities.MapListAsync(source, contextGuid, mapper: this, destination, tranName, 20);
            }

            Task<List<BarcodeBusiness>> IItemAsyncMapper<JallaLio.Entities.Barcode, BarcodeBusiness>.MapListAsync(string contextGuid, IEnumerable<JallaLio.Entities.Barcode> source, List<BarcodeBusiness> destination, string tranName, CancellationToken token)
            {
                // Same delegation for the database-to-business direction, used by
                // GetByPrdGuidAsync.
                return MapperUtilities.MapListAsync(source, contextGuid, mapper: this, destination, tranName, 20);
            }
        }
    }
}
