/*
 * Reads News rows through Entity Framework Core and turns them into NewsBusiness objects, and maps
 * NewsBusiness back to News in the other direction. Each query method gets a context from the
 * shared holder by transaction name, then filters and sorts News. It loads the rows and hands them
 * to the nested mapper through MapFromDatabase. Every query method handles errors the same way:
 * cancellation passes through, two known connection messages become OperationCanceledException,
 * and anything else is logged and rethrown. A context fetched without a transaction name is
 * disposed when the call ends, and Dispose clears the mapper.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal class NewsPersistenceRepository : PersistenceRepository<NewsBusiness, News>, INewsRepository
    {
        /// <summary>
        /// One mapper instance serves both directions through MapFromDatabase and MapToDatabase;
        /// Dispose sets it to null, after which both of those properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        internal NewsPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// News carries both a Status and a Modified value, and the nested mapper copies both in
        /// each direction.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// Returns up to top records of the given type, newest DateM first. For example, with 10
        /// rows of that type and top = 3, the three latest dates come back; with top = 0 the query
        /// yields no rows.
        /// </summary>
        public async Task<List<NewsBusiness>> GetTopAsync(NewsType type, short top, CancellationToken token, string tranName)
        {
            // The cast exposes the News set. The context is disposed in finally only when tranName
            // is null or empty; a context fetched under a name is left for the caller.
            var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (new JaegerMonitor())
            {
                try
                {
                    var result = await context.News.Where(w => w.Type == type).OrderByDescending(p => p.DateM).Take(top).ToListAsync(token).ConfigureAwait(false);
                    // Mapping runs inside the try, so mapping errors also go through the
                    // translation and logging below.
                    return await MapFromDatabase.MapListAsync(ContextGuid, result, null, tranName, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // These two provider messages are treated as cancellation, so callers get an
                    // OperationCanceledException instead of a logged failure, and the original
                    // exception is dropped.
                    if (ex.Message.Contains("Operation cancelled by user.")
                       || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    // Other failures are logged, then rethrown with a bare throw so the original
                    // stack trace is kept.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // Runs on both success and failure, after the mapping has finished, so the
                    // mapper still sees an open context.
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Filters on both type and exact category. A null status applies no status filter, while
        /// true or false keeps only matching rows; results come newest DateM first.
        /// </summary>
        public async Task<IEnumerable<NewsBusiness>> GetAllByTypeCategoryAsync(NewsType type, string category, bool? status, CancellationToken token, string tranName)
        {
            var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (new JaegerMonitor())
            {
                try
                {
                    var query = context.News?.Where(w => w.Type == type && w.Category == category);
                    if (status != null)
                        query = query?.Where(q => q.Status == status);

                    // Any runs a separate query before the list is loaded. When nothing matches,
                    // the method returns null rather than an empty list, so callers must check for
                    // null.
                    if (query == null || !query.Any())
                        return null;

                    // ToListAsync is given the token, so cancellation while loading surfaces as
                    // OperationCanceledException and skips the logger.
                    var result = await query.OrderByDescending(p => p.DateM).ToListAsync(token).ConfigureAwait(false);
                    return await MapFromDatabase.MapListAsync(ContextGuid, result, null, tranName, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.")
                       || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Works like GetAllByTypeCategoryAsync but ignores type, filtering only on category and
        /// the optional status; returns null when nothing matches.
        /// </summary>
        public async Task<IEnumerable<NewsBusiness>> GetByCategoryAsync(string category, bool? status, CancellationToken token, string tranName)
        {
            var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (new JaegerMonitor())
            {
                try
                {
                    var query = context.News?.Where(w => w.Category == category);
                    if (status != null)
                        query = query.Where(q => q.Status == status);

                    if (query == null || !query.Any())
                        return null;

                    var result = await query.OrderByDescending(p => p.DateM).ToListAsync(token).ConfigureAwait(false);
                    return await MapFromDatabase.MapListAsync(ContextGuid, result, null, tranName, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.")
                       || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Returns the five newest records across all types and categories, ordered by DateM
        /// descending.
        /// </summary>
        internal async Task<List<NewsBusiness>> GetRelatedNewsAsync(object id, short top, CancellationToken token, string tranName)
        {
            var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (new JaegerMonitor())
            {
                try
                {
                    var result = await context.News.OrderByDescending(x => x.DateM).Take(5).ToListAsync(token).ConfigureAwait(false);
                    return await MapFromDatabase.MapListAsync(ContextGuid, result, null, tranName, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.")
                       || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Returns every record of a type, optionally filtered by status, and null when nothing
        /// matches. Unlike the other queries it applies no ordering, so row order is whatever the
        /// database returns.
        /// </summary>
        public async Task<IEnumerable<NewsBusiness>> GetAllByTypeAsync(NewsType type, bool? status, CancellationToken token, string tranName)
        {
            var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (new JaegerMonitor())
            {
                try
                {
                    var query = context.News?.Where(x => x.Type == type);
                    if (status != null)
                        query = query?.Where(q => q.Status == status);

                    if (query == null || !query.Any())
                        return null;
                    var result = await query.ToListAsync(token).ConfigureAwait(false);
                    return await MapFromDatabase.MapListAsync(ContextGuid, result, null, tranName, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.")
                       || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Set by the first Dispose call so that later calls return early.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Clears the mapper and disposes the base repository only once. Any exception is logged
        /// and swallowed, so Dispose never throws.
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
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "", "Dispose");
            }
        }

        /// <summary>
        /// Both mapping directions resolve to the same nested mapper instance.
        /// </summary>
        public override IItemAsyncMapper<News, NewsBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<NewsBusiness, News> MapToDatabase => Mapper;
        public override IItemMapper<News, NewsBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();

        /// <summary>
        /// Copies the same twelve fields in each direction, and the entity-to-business method also
        /// sets the context id; neither single-item method uses tranName or the token.
        /// </summary>
        private class mapper : IItemAsyncMapper<NewsBusiness, News>, IItemAsyncMapper<News, NewsBusiness>
        {
            /// <summary>
            /// Maps business to entity. A null source gives a completed task holding null;
            /// otherwise the given News is updated in place, or a new one is created when none is
            /// passed. The result is wrapped with Task.FromResult, so no work runs asynchronously.
            /// </summary>
            public Task<News> MapAsync(string contextGuid, NewsBusiness source, News destination = null, string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor())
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
                            destination = new News();
                        }
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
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
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("Operation cancelled by user.")
                           || ex.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                    return Task.FromResult(destination);
                }
            }

            /// <summary>
            /// Maps entity to business. It mirrors the method above, creating a NewsBusiness bound
            /// to contextGuid when no destination is passed.
            /// </summary>
            public Task<NewsBusiness> MapAsync(string contextGuid, News source, NewsBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new NewsBusiness(contextGuid);
                    }
                    // Set even when a destination is passed in, so a reused NewsBusiness takes the
                    // caller's context id instead of keeping its old one.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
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
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.")
                       || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Both list overloads hand the work to MapperUtilities, passing the source, the
            /// context id, this mapper, the destination list and the transaction name.
            /// </summary>
            public Task<List<News>> MapListAsync(string contextGuid, IEnumerable<NewsBusiness> source, List<News> destination = null, string tranName = "", CancellationToken token = default) =>
               MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);

            public Task<List<NewsBusiness>> MapListAsync(string contextGuid, IEnumerable<News> source, List<NewsBusiness> destination = null, string tranName = "", CancellationToken token = default) =>
               MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
