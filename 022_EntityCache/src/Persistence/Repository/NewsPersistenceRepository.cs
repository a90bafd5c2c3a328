/*
 * Reads news rows from a SQLite table and returns them as business objects, filtered by type,
 * category or status, or the newest few. Each query method first checks the disposed flag, then
 * runs inside a JaegerMonitor scope, builds a query on AsyncConnection and passes the rows to the
 * MapFromDatabase mapper, tagging each result with the repository's ContextGuid. Exceptions are
 * logged and become a null result rather than being thrown. The private mapper copies the same
 * fields in both directions and backs both MapFromDatabase and MapToDatabase. Dispose clears that
 * mapper, so the IsDisposed checks keep every query method from reaching a null mapper.
 */
using System.Threading;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    internal class NewsPersistenceRepository : PersistenceRepository<NewsBusiness, News>, INewsRepository
    {
        /// <summary>
        /// Both flags are overridden to true, and the mapper copies Status and Modified in each
        /// direction, so these columns go with every row.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        public NewsPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }

        /// <summary>
        /// One instance serves both mapping directions; Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// The type filter is applied and the first top rows are returned; no ordering is
        /// applied, so rows come back in store order.
        /// </summary>
        public async Task<List<NewsBusiness>> GetTopAsync(NewsType type, short top)
        {
            // Every public query starts with this check, so a disposed repository throws rather
            // than mapping through a null Mapper.
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // The using block disposes the monitor on every exit path, including the early return
            // from the catch.
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // The query runs only when ToListAsync is awaited; the rows are then mapped
                    // with ContextGuid so each business object carries this repository's context.
                    return await MapFromDatabase
                    .MapListAsync(ContextGuid, await AsyncConnection
                    .Table<News>()
                    .Where(w => w.Type == type)
                    .Take(top)
                    ?.ToListAsync());
                }
                catch (Exception e)
                {
                    // Failures are logged and turned into null, so callers must check for null
                    // rather than catch an exception.
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    return null;
                }
            }
        }
        /// <summary>
        /// Matches type and category exactly, optionally narrows by status, and returns the newest
        /// DateM first.
        /// </summary>
        public async Task<IEnumerable<NewsBusiness>> GetAllByTypeCategoryAsync(NewsType type, string category, bool? status, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var query = AsyncConnection
                   .Table<News>()
                   .Where(w => w.Type == type && w.Category == category);
                    // A null status leaves the status filter off; for example, false returns only
                    // rows whose Status is false, and null returns both.
                    if (status != null)
                        query = query.Where(q => q.Status == status);

                    return await MapFromDatabase
                    .MapListAsync(ContextGuid, await query.OrderByDescending(p => p.DateM).ToListAsync());
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    return null;
                }
            }

        }
        /// <summary>
        /// Same filtering and newest-first order as the type and category query, but matching
        /// category alone.
        /// </summary>
        public async Task<IEnumerable<NewsBusiness>> GetByCategoryAsync(string category, bool? status, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var query = AsyncConnection
                    .Table<News>()
                    .Where(w => w.Category == category);
                    if (status != null)
                        query = query.Where(q => q.Status == status);

                    return await MapFromDatabase
                    .MapListAsync(ContextGuid, await query.OrderByDescending(p => p.DateM).ToListAsync());
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    return null;
                }
            }
        }
        /// <summary>
        /// Returns the five rows with the latest DateM across the whole table, whatever their type
        /// or category.
        /// </summary>
        internal async Task<List<NewsBusiness>> GetRelatedNewsAsync(object id, short top)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var data = await AsyncConnection
                    .Table<News>().OrderByDescending(x => x.DateM).Take(5)
                    ?.ToListAsync();

                    return await MapFromDatabase
                    .MapListAsync(ContextGuid, data);
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    return null;
                }
            }
        }

        /// <summary>
        /// Unlike the category queries, no ordering is applied here, so rows come back in store
        /// order.
        /// </summary>
        public async Task<IEnumerable<NewsBusiness>> GetAllByTypeAsync(NewsType type, bool? status, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var query = AsyncConnection
                   .Table<News>()
                   .Where(x => x.Type == type);
                    if (status != null)
                        query = query.Where(q => q.Status == status);

                    return await MapFromDatabase
                    .MapListAsync(ContextGuid, await query.ToListAsync());
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    return null;
                }
            }
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// The flag is set before teardown, so a second call returns at once; an exception from the
        /// base Dispose is logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                IsDisposed = true;

                // After this MapFromDatabase and MapToDatabase return null.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        /// <summary>
        /// The same mapper object serves both directions, since it implements both interfaces.
        /// </summary>
        public override IItemAsyncMapper<News, NewsBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<NewsBusiness, News> MapToDatabase => Mapper;

        private class mapper : IItemAsyncMapper<NewsBusiness, News>,
            IItemAsyncMapper<News, NewsBusiness>
        {
            public async Task<News> MapAsync(string contextGuid, NewsBusiness source, News destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    // A null source maps to null, even when a destination was passed in.
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    // A passed-in destination is updated in place; otherwise a new entity is
                    // created.
                    if (destination == null)
                    {
                        destination = new News();
                    }

                    destination.Category = source.Category;
                    destination.DateM = source.DateM;
                    destination.FullContent = source.FullContent;
                    destination.KeyWords = source.KeyWords;
                    destination.MetaDescription = source.MetaDescription;
                    destination.PicUrl = source.PicUrl;
                    destination.QuickText = source.QuickText;
                    destination.Title = source.Title;
                    destination.Type = source.Type;
                    destination.Status = source.Status;

                    // Copying Guid and Modified keeps the row's identity and change stamp matched
                    // to the business object.
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                }
                catch (Exception e)
                {
                    // On failure the exception is logged and the partly filled destination is
                    // returned rather than null.
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }

                return destination;
            }

            public async Task<NewsBusiness> MapAsync(string contextGuid, News source, NewsBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                    {
                        // A new business object is built with the context, and the next line sets
                        // it again so a passed-in destination also gets this call's context.
                        destination = new NewsBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.Category = source.Category;
                    destination.DateM = source.DateM;
                    destination.FullContent = source.FullContent;
                    destination.KeyWords = source.KeyWords;
                    destination.MetaDescription = source.MetaDescription;
                    destination.PicUrl = source.PicUrl;
                    destination.QuickText = source.QuickText;
                    destination.Title = source.Title;
                    destination.Type = source.Type;
                    destination.Status = source.Status;

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }

                return destination;
            }

            public Task<List<News>> MapListAsync(string contextGuid, IEnumerable<NewsBusiness> source, List<News> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // Hands the sequence and this mapper to the MapListAsync extension; the
                // cancellation token is not passed along.
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<NewsBusiness>> MapListAsync(string contextGuid, IEnumerable<News> source, List<NewsBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<IEnumerable<NewsBusiness>> GetAllByTypeAsync(NewsType type, bool? status, CancellationToken token, string tranName = null) => GetAllByTypeAsync(type, status, tranName);
        public Task<IEnumerable<NewsBusiness>> GetAllByTypeCategoryAsync(NewsType type, string category, bool? status, CancellationToken token, string tranName = null) => GetAllByTypeCategoryAsync(type, category, status, tranName);
        public Task<IEnumerable<NewsBusiness>> GetByCategoryAsync(string category, bool? status, CancellationToken token, string tranName = null) => GetByCategoryAsync(category, status, tranName);

    }
}
