/*
 * Stores and reads key/value metadata rows attached to an entity, which is identified by an entity
 * GUID plus an EntityPart, through an EF Core context obtained by transaction name. A nested
 * mapper copies the same five fields in both directions between the MetaData row and
 * MetaDataBusiness, and it backs both MapToDatabase and MapFromDatabase. Save paths map business
 * items to rows and pass them to AddOrUpdateAsync, keyed by entity guid, entity type and key.
 * Reads build an IQueryable from the filter fields and map the results back. When no transaction
 * name is given, the read and bulk-sync methods dispose the context they obtained, while SaveAsync
 * refuses to run without one.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    /// <summary>
    /// Uses a single mapper instance for both directions, exposed through the overridden
    /// MapFromDatabase and MapToDatabase properties.
    /// </summary>
    public class MetaDataPersistenceRepository : PersistenceNoGuidRepository<MetaDataBusiness, MetaData>, IMetaDataRepository
    {
        #region Variables

        /// <summary>
        /// Makes Dispose idempotent, so a second call returns before touching Mapper or
        /// base.Dispose.
        /// </summary>
        private bool _isDisposed;

        #endregion

        #region Properties

        /// <summary>
        /// One object implements both mapper interfaces. Dispose sets it to null, so both mapping
        /// properties return null after disposal.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public override IItemAsyncMapper<MetaData, MetaDataBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<MetaDataBusiness, MetaData> MapToDatabase => Mapper;

        #endregion

        #region Constructors

        internal MetaDataPersistenceRepository(ContextHolder context) : base(context) { }

        #endregion

        #region Destructors

        public override void Dispose()
        {
            // The flag is set before base.Dispose runs, and any exception is only logged. A
            // failing base dispose is therefore not retried on a later call.
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;

                Mapper = null;

                base.Dispose();
            }
            catch (Exception e) { WebErrorLog.Instance.StartLog(e); }
        }
        #endregion

        #region Methodes
        // Saves the items one at a time on the same transaction, collecting every result.
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<MetaDataBusiness> items, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            // A null sequence is treated as empty. Items are awaited one after another, and
            // SaveAsync rethrows on failure, so an exception stops the loop and leaves later items
            // unsaved.
            foreach (var item in items ?? Enumerable.Empty<MetaDataBusiness>()) ret.AddReturnedValue(await SaveAsync(item, token, tranName).ConfigureAwait(false));
            return ret;
        }
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(MetaDataBusiness item, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();

            // An empty string is rejected the same way as null, because this path always needs a
            // transaction-scoped context.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            try
            {
                var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Global_ModelContext;
                // Passing a null destination makes the mapper create a fresh MetaData row.
                var entity = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);

                // The row is matched on the triple of entity guid, entity type and key.
                // SaveChangesAsync is not called here, so the change stays in the context.
                ret.AddReturnedValue(await context.AddOrUpdateAsync(entity, entity.EntityGuid, entity.EntityType, entity.Key).ConfigureAwait(false));
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                ret.AddReturnedValue(e);
                throw;
            }

            return ret;
        }

        public async Task<IEnumerable<MetaDataBusiness>> GetAllAsync(MetaDataFilter filter, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var ret = default(List<MetaDataBusiness>);
            // The context is obtained outside the try so that the finally block can dispose it.
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Global_ModelContext;

            try
            {
#pragma warning disable AsyncFixer02
                IQueryable<MetaData> items = context.MetaData;
#pragma warning restore AsyncFixer02

                // Each populated filter field narrows the query further. A null filter returns
                // every MetaData row.
                if (filter is not null)
                {
                    // Guid.Empty counts as "no guid filter", the same as null.
                    if (filter.EntityGuid != null && filter.EntityGuid != Guid.Empty)
                        items = items.Where(p => p.EntityGuid == filter.EntityGuid);

                    // Both sides are cast to int, so the enums are compared by their numeric
                    // values.
                    if (filter.EntityType != null)
                        items = items.Where(p => (int)p.EntityType == (int)filter.EntityType);

                    // An empty Key or Value is treated as absent, so these filters cannot select
                    // rows whose key or value is empty.
                    if (!string.IsNullOrEmpty(filter.Key))
                        items = items.Where(p => p.Key == filter.Key);

                    if (!string.IsNullOrEmpty(filter.Value))
                        items = items.Where(p => p.Value == filter.Value);

                    if (filter.DataType != null)
                        items = items.Where(p => (int)p.DataType == (int)filter.DataType);
                }

                // ToListAsync is where the built query actually runs against the database.
                ret = await MapFromDatabase.MapListAsync(ContextGuid, await items.ToListAsync(token).ConfigureAwait(false), null, tranName, token);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception e)
            {
                // These two message texts are turned into OperationCanceledException, so callers
                // see them as a cancellation instead of a logged failure.
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                // With a named transaction, the context belongs to the caller and is left open.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }

            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid entityGuid, EntityPart part, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Global_ModelContext;

                // The query is deferred. Any() runs it once to check for matches, and RemoveRange
                // enumerates it again.
                var items = context.MetaData.Where(x => x.EntityGuid == entityGuid && (int)x.EntityType == (int)part);
                if (items is null || !items.Any())
                    return ret;

                // This only marks the rows as deleted, with no save. The deletion takes effect
                // when the context's changes are saved.
                context.MetaData.RemoveRange(items);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        /// <summary>
        /// Returns the distinct entity guids of OrderWorkFlow rows whose key is "1" to "4" and
        /// whose value is non-empty. For example, rows (A,"1","x"), (A,"3","y") and (B,"2","") give
        /// [A].
        /// </summary>
        public async Task<List<Guid>> GetGuidListForFixAsync(CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Global_ModelContext;
            try
            {
                var items = await context.MetaData.Where(q => (int)q.EntityType == (int)EntityPart.OrderWorkFlow &&
                     (q.Key == "1" || q.Key == "2" || q.Key == "3" || q.Key == "4") && !string.IsNullOrEmpty(q.Value))
                    .ToListAsync(token).ConfigureAwait(false);

                // When nothing matches, the result is null (default), not an empty list.
                if (items is null || !items.Any()) return default;
                // Grouping by EntityGuid and taking each key removes duplicates, keeping
                // first-seen order.
                return items.GroupBy(q => q.EntityGuid).Select(q => q.Key).ToList();
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Syncs the given metadata for one entity. Items that are not MetaDataBusiness are
        /// skipped. Each remaining key is either deleted, inserted, updated or left alone.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync<T>(Guid entityGuid, EntityPart part, List<T> data, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            Global_ModelContext context = null;

            try
            {
                context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Global_ModelContext;
                // A null data list throws inside the try, so it is logged and returned in res.
                foreach (var item in data)
                {
                    if (item is MetaDataBusiness meta)
                    {
                        // SingleOrDefaultAsync throws when two rows share the same guid, part and
                        // key. That exception is caught, and SaveChangesAsync below is then
                        // skipped.
                        var item2 = await context.MetaData.SingleOrDefaultAsync(q => q.EntityGuid == entityGuid 
                        && q.EntityType == part && q.Key == meta.Key).ConfigureAwait(false);

                        // For example, with an existing row color="red": a value of "" removes the
                        // row, "blue" updates it, and "red" changes nothing and adds nothing to
                        // res.
                        if (string.IsNullOrEmpty(meta.Value))
                        {
                            if (item2 != null)
                                context.Remove(item2);
                        }
                        else if (item2 is null || item2.Value != meta.Value)
                        {
                            // A new row takes EntityGuid and EntityType from the entityGuid and part
                            // arguments, not from the item itself.
                            if (item2 is null)
                            {
                                // A new row gets DataType, Key and Value from meta through the
                                // mapper, then has its guid and type overwritten.
                                item2 = await MapToDatabase.MapAsync(ContextGuid, meta, null, tranName, token).ConfigureAwait(false);
                                item2.EntityGuid = entityGuid;
                                item2.EntityType = part;
                            }

                            // For an existing row only Value changes; its stored DataType is kept.
                            item2.Value = meta.Value;
                            res.AddReturnedValue(await context.AddOrUpdateAsync(item2, item2.EntityGuid, item2.EntityType,
                            item2.Key).ConfigureAwait(false));
                        }
                    }
                }

                // The method saves on its own only when it owns the context. Under a named
                // transaction, the changes wait for the caller.
                if (string.IsNullOrEmpty(tranName))
                    await context.SaveChangesAsync(token).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            finally
            {
                // The null check covers GetContextAsync throwing before context was assigned.
                if (string.IsNullOrEmpty(tranName) && context != null)
                    await context.DisposeAsync().ConfigureAwait(false);
            }
            return res;
        }

        #endregion

        #region Mapper Methodes

        /// <summary>
        /// Copies exactly DataType, EntityGuid, EntityType, Key and Value, and nothing else. A null
        /// source yields a null result, and a supplied destination is filled in place.
        /// </summary>
        sealed class mapper : IItemAsyncMapper<MetaDataBusiness, MetaData>, IItemAsyncMapper<MetaData, MetaDataBusiness>
        {
            public Task<MetaData> MapAsync(string contextGuid, MetaDataBusiness source, MetaData destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination is null)
                        destination = new MetaData();

                    destination.DataType = source.DataType;
                    destination.EntityGuid = source.EntityGuid;
                    destination.EntityType = source.EntityType;
                    destination.Key = source.Key;
                    destination.Value = source.Value;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception e)
                {
                    // This applies the same message-based cancellation translation as the
                    // repository methods, although the body only copies fields.
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
            }

            public Task<MetaDataBusiness> MapAsync(string contextGuid, MetaData source, MetaDataBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination is null)
                        destination = new MetaDataBusiness(contextGuid);

                    destination.DataType = source.DataType;
                    destination.EntityGuid = source.EntityGuid;
                    destination.EntityType = source.EntityType;
                    destination.Key = source.Key;
                    destination.Value = source.Value;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
            }

            public Task<List<MetaData>> MapListAsync(string contextGuid,
                IEnumerable<MetaDataBusiness> source, List<MetaData> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                // The cast picks the row-producing interface, so MapperUtilities calls the
                // business-to-row MapAsync for each element.
                return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<MetaDataBusiness, MetaData>)this, destination, tranName,
                    20);
            }

            public Task<List<MetaDataBusiness>> MapListAsync(string contextGuid,
                IEnumerable<MetaData> source, List<MetaDataBusiness> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                // This cast picks the opposite direction, building MetaDataBusiness objects from
                // rows.
                return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<MetaData, MetaDataBusiness>)this, destination, tranName,
                    20);
            }
        }

        #endregion
    }
}
