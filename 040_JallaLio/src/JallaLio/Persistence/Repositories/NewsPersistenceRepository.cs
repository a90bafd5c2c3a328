/*
 * Reads News rows through Entity Framework and turns them into NewsBusiness objects, and also
 * supplies the reverse mapping to the base repository. Each query method gets a context from
 * dbContext by transaction name and casts it to Global_ModelContext. It then builds a LINQ query
 * over News and passes the loaded rows, tagged with ContextGuid, to MapFromDatabase. Failures are
 * logged and rethrown. In the finally block the context is disposed only when no transaction name
 * was given. A single private mapper instance handles both mapping directions until Dispose clears
 * it.
 */
#nullable disable
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using Exception = System.Exception;

namespace JallaLio.Persistence.Repositories;

internal class NewsPersistenceRepository : PersistenceRepository<NewsBusiness, News>, INewsRepository
{
    /// <summary>
    /// One instance serves both directions because the nested class implements both mapper
    /// interfaces; MapFromDatabase and MapToDatabase both return it, so replacing or nulling it
    /// affects reads and writes alike.
    /// </summary>
    private mapper Mapper { get; set; } = new();

    internal NewsPersistenceRepository(ContextHolder db)
        : base(db)
    {
    }

    public override bool HasStatus => true;

    public override bool HasModified => true;

    /// <summary>
    /// Given top 3 and five matching articles, the three with the latest DateM come back.
    /// </summary>
    public async Task<List<NewsBusiness>> GetTopAsync(NewsType type, short top, CancellationToken token, string tranName)
    {
        var context = await dbContext.GetContextAsync(tranName);
        var ctx = (Global_ModelContext)context;
        using var monitor = new JaegerMonitor();

        try
        {
            // Unlike the filtered lookups, this returns an empty list rather than null when no
            // article matches; at most top articles are returned, newest first by DateM.
            var list = await ctx.News?.Where(w => w.Type == type).OrderByDescending(p => p.DateM).Take(top)?.ToListAsync(cancellationToken: token);
            return await MapFromDatabase.MapListAsync(ContextGuid, list, token: token, tranName: tranName);
        }
        catch (Exception es)
        {
            // The message template is empty, so the logged exception itself is the only detail;
            // throw keeps the original stack trace.
            Log.Error(es, "");
            throw;
        }
        finally
        {
            // A context obtained under a transaction name is left open for the caller; without a
            // name this method closes it, even when the query threw.
            if (string.IsNullOrEmpty(tranName))
                await ctx.DisposeAsync();
        }
    }

    /// <summary>
    /// Returns null rather than an empty sequence when nothing matches; a null status means the
    /// Status filter is skipped entirely, and results are ordered newest first by DateM.
    /// </summary>
    public async Task<IEnumerable<NewsBusiness>> GetAllByTypeCategoryAsync(NewsType type, string category, bool? status, CancellationToken token, string tranName)
    {
        var context = await dbContext.GetContextAsync(tranName);
        var ctx = (Global_ModelContext)context;
        using var monitor = new JaegerMonitor();

        try
        {
            var data = ctx.News?.Where(w => w.Type == type && w.Category == category);
            if (status != null)
                data = data?.Where(q => q.Status == status);
            // Any() runs its own synchronous existence query before the async load, so a match
            // costs two database round trips; on no match the null return still passes through
            // finally.
            if (!(data?.Any() ?? false)) return null;

            var list = await data?.OrderByDescending(p => p.DateM).ToListAsync(cancellationToken: token)!;

            return await MapFromDatabase.MapListAsync(ContextGuid, list, token: token, tranName: tranName);
        }
        catch (Exception es)
        {
            Log.Error(es, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await ctx.DisposeAsync();
        }
    }

    /// <summary>
    /// Same as the type-and-category lookup but filters on category only: null when nothing
    /// matches, optional status filter, newest first.
    /// </summary>
    public async Task<IEnumerable<NewsBusiness>> GetByCategoryAsync(string category, bool? status, CancellationToken token, string tranName)
    {
        var context = await dbContext.GetContextAsync(tranName);
        var ctx = (Global_ModelContext)context;
        using var monitor = new JaegerMonitor();

        try
        {
            var data = ctx.News?.Where(w => w.Category == category);
            if (status != null)
                data = data.Where(q => q.Status == status);
            if (!(data?.Any() ?? false)) return null;

            var list = await data?.OrderByDescending(p => p.DateM).ToListAsync(cancellationToken: token)!;

            return await MapFromDatabase.MapListAsync(ContextGuid, list, token: token, tranName: tranName);
        }
        catch (Exception es)
        {
            Log.Error(es, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await ctx.DisposeAsync();
        }
    }

    /// <summary>
    /// Returns the five most recent articles of any type or category, newest first by DateM, as a
    /// List.
    /// </summary>
    internal async Task<List<NewsBusiness>> GetRelatedNewsAsync(object id, short top, CancellationToken token, string tranName)
    {
        var context = await dbContext.GetContextAsync(tranName);
        var ctx = (Global_ModelContext)context;
        using var monitor = new JaegerMonitor();

        try
        {
            var list = await ctx.News?.OrderByDescending(x => x.DateM).Take(5)?.ToListAsync(cancellationToken: token);
            return await MapFromDatabase.MapListAsync(ContextGuid, list, token: token, tranName: tranName);
        }
        catch (Exception es)
        {
            Log.Error(es, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await ctx.DisposeAsync();
        }
    }

    /// <summary>
    /// Unlike the other filtered lookups, no ordering is applied, so rows come back in whatever
    /// order the database yields; null when nothing matches.
    /// </summary>
    public async Task<IEnumerable<NewsBusiness>> GetAllByTypeAsync(NewsType type, bool? status, CancellationToken token, string tranName)
    {
        var context = await dbContext.GetContextAsync(tranName);
        var ctx = (Global_ModelContext)context;
        using var monitor = new JaegerMonitor();

        try
        {
            var data = ctx.News?.Where(x => x.Type == type);
            if (status != null)
                data = data?.Where(q => q.Status == status);
            if (!(data?.Any() ?? false)) return null;

            var list = await data.ToListAsync(cancellationToken: token);

            return await MapFromDatabase.MapListAsync(ContextGuid, list, token: token, tranName: tranName);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await ctx.DisposeAsync();
        }
    }

    /// <summary>
    /// Guards Dispose so repeated calls do nothing after the first.
    /// </summary>
    public bool IsDisposed { get; private set; }

    public override void Dispose()
    {
        try
        {
            if (IsDisposed)
                return;
            // Set before the teardown so that a second call returns early even if the base Dispose
            // below throws.
            IsDisposed = true;
            // From here on MapFromDatabase and MapToDatabase return null, so query methods must
            // not run on a disposed repository.
            Mapper = null;
            base.Dispose();
        }
        catch (Exception es)
        {
            // Exceptions during disposal are logged and swallowed, so Dispose never throws to its
            // caller.
            Log.Error(es, "");
        }
    }

    public override IItemAsyncMapper<News, NewsBusiness> MapFromDatabase => Mapper;
    public override IItemAsyncMapper<NewsBusiness, News> MapToDatabase => Mapper;
    /// <summary>
    /// Only async mapping is offered; merely reading this property throws.
    /// </summary>
    public override IItemMapper<News, NewsBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();

    private class mapper : IItemAsyncMapper<NewsBusiness, News>, IItemAsyncMapper<News, NewsBusiness>
    {
        /// <summary>
        /// A null source yields null. An existing destination is overwritten field by field and
        /// returned as the same object; otherwise a new News is created. The copy is synchronous,
        /// so the result is wrapped with Task.FromResult.
        /// </summary>
        public Task<News> MapAsync(string contextGuid, NewsBusiness source, News destination = null, string tranName = "", CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination ??= new News();

                // Guid and Modified are copied along with the content fields, so the entity keeps
                // the business object's identity and modification value.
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
            catch (Exception es)
            {
                Log.Error(es, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Mirrors the entity-to-business mapping above, with the same null handling and reuse of a
        /// supplied destination.
        /// </summary>
        public Task<NewsBusiness> MapAsync(string contextGuid, News source, NewsBusiness destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination ??= new NewsBusiness(contextGuid);

                // The constructor already receives contextGuid for new objects, but this explicit
                // assignment also re-stamps a destination passed in by the caller with the current
                // context.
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
            catch (Exception es)
            {
                Log.Error(es, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Passes this instance as the item mapper for the list; the cancellation token is not
        /// forwarded.
        /// </summary>
        public Task<List<News>> MapListAsync(string contextGuid, IEnumerable<NewsBusiness> source, List<News> destination = null, string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<NewsBusiness, News>(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Used by every query method above to turn loaded News rows into NewsBusiness objects
        /// under the repository's ContextGuid.
        /// </summary>
        public Task<List<NewsBusiness>> MapListAsync(string contextGuid, IEnumerable<News> source, List<NewsBusiness> destination = null, string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<News, NewsBusiness>(source, contextGuid, this, destination, tranName);
        }
    }
}
