/*
 * Persists advertisement groups. Each query method gets a model context for the given transaction
 * name, runs a LINQ lookup over AdvGroup rows and turns the rows into AdvGroupBusiness objects
 * through the nested mapper exposed as MapFromDatabase. The same mapper instance serves both
 * directions, and the base PersistenceRepository reaches it through MapFromDatabase and
 * MapToDatabase. Every query method disposes its context only when no transaction name is given,
 * so a context tied to a named transaction stays open for later calls. Dispose clears the mapper,
 * so both mapping properties return null afterwards.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Advertise;

namespace JallaLio.Persistence.Repositories.Advertise;

internal class AdvGroupPersistenceRepository
    : PersistenceRepository<AdvGroupBusiness, AdvGroup>, IAdvGroupRepository
{
    public AdvGroupPersistenceRepository(ContextHolder db) : base(db)
    {
    }

    /// <summary>
    /// Returns true when no group other than the one identified by guid already uses the name, so a
    /// group can keep its own name when it is updated. Example: with one row {g1, "News"},
    /// CheckNameAsync("News", g1, t) finds nothing and returns true, while CheckNameAsync("News",
    /// g2, t) finds g1 and returns false. Unlike GetAsync, the name is compared as given, without
    /// trimming.
    /// </summary>
    public async Task<bool> CheckNameAsync(string name, Guid guid, string tranName)
    {
        // The cast throws InvalidCastException if the holder returns a context of another type.
        var ctx = (Adv_ModelContext)await dbContext.GetContextAsync(tranName);

        using var monitor = new JaegerMonitor();
        try
        {
            var _cm = ctx
                .AdvGroup
                .FirstOrDefault(p => p.GroupName == name
                    && p.Guid != guid);

            return _cm == null;
        }
        catch (Exception ex)
        {
            // The error is logged with an empty message and rethrown unchanged, so callers still
            // see the original exception, and the finally block still runs.
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            // Disposing only when tranName is empty leaves a named transaction's context open for
            // the other calls that share it.
            if (string.IsNullOrEmpty(tranName))
                await ctx.DisposeAsync();
        }
    }

    public async Task<AdvGroupBusiness> GetAsyncByParent(Guid parentGuid, string tranName)
    {
        var ctx = (Adv_ModelContext)await dbContext.GetContextAsync(tranName);

        using var monitor = new JaegerMonitor();
        try
        {
            // Matches the row's own Guid, not its ParentGuid. When no row matches, the mapper
            // receives null and returns null.
            var _cm = ctx.AdvGroup.FirstOrDefault(p => p.Guid ==  parentGuid);

            var groupBusiness =
                await
                    MapFromDatabase.MapAsync(ContextGuid, _cm);

            return groupBusiness;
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

    public async Task<List<AdvGroupBusiness>> GetAllAsync(Guid parentGuid, string tranName)
    {
        var ctx = (Adv_ModelContext)await dbContext.GetContextAsync(tranName);

        using var monitor = new JaegerMonitor();
        try
        {
            // Filters on ParentGuid, so only the direct children of the given group are returned.
            var db = ctx
                .AdvGroup
                .Where(p => p.ParentGuid == parentGuid);

            var m = db?.ToList();
            return await MapFromDatabase.MapListAsync(ContextGuid, m);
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

    public async Task<AdvGroupBusiness> GetAsync(string name, string tranName)
    {
        var ctx = (Adv_ModelContext)await dbContext.GetContextAsync(tranName);

        using var monitor = new JaegerMonitor();
        try
        {
            // Trims only the argument, so " News " finds a row stored as "News" but not one stored
            // with spaces. A null name throws before the query runs.
            var _cm = ctx.AdvGroup.FirstOrDefault(p => p.GroupName == name.Trim());
            return await MapFromDatabase.MapAsync(ContextGuid, _cm);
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

    public bool IsDisposed { get; private set; }
    /// <summary>
    /// Repeat calls return at once because of IsDisposed. The first call clears Mapper before
    /// base.Dispose, after which MapFromDatabase and MapToDatabase yield null.
    /// </summary>
    public override void Dispose()
    {
        try
        {
            if (IsDisposed == true)
                return;

            IsDisposed = true;

            Mapper = null;

            base.Dispose();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
    }

    /// <summary>
    /// Both flags are true because AdvGroup rows carry Status and Modified, and the mapper copies
    /// both in each direction.
    /// </summary>
    public override bool HasStatus => true;
    public override bool HasModified => true;

    private mapper Mapper { get; set; } = new mapper();

    /// <summary>
    /// Both mapping directions live in one class. A null source maps to null, and a supplied
    /// destination is updated in place rather than replaced.
    /// </summary>
    private class mapper : IItemAsyncMapper<AdvGroupBusiness, AdvGroup>, IItemAsyncMapper<AdvGroup, AdvGroupBusiness>
    {

        public Task<AdvGroup> MapAsync(string contextGuid, AdvGroupBusiness source, AdvGroup destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new AdvGroup();

                #region Basic

                destination.Guid = source.Guid;


                #endregion

                destination.Modified = source.Modified;
                destination.GroupName = source.GroupName;
                destination.Status = source.Status;
                destination.ParentGuid = source.ParentGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<AdvGroupBusiness> MapAsync(string contextGuid, AdvGroup source, AdvGroupBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new AdvGroupBusiness(contextGuid);

                #region Basic

                // ContextGuid is set even on a supplied destination, so a reused object takes the
                // caller's context.
                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;


                #endregion

                destination.Modified = source.Modified;
                destination.GroupName = source.GroupName;
                destination.Status = source.Status;
                destination.ParentGuid = source.ParentGuid;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<AdvGroup>> MapListAsync(string contextGuid, IEnumerable<AdvGroupBusiness> source, List<AdvGroup> destination = null, string tranName = "", CancellationToken token = default)
        {
            // List mapping goes through MapperUtilities with this instance as the item mapper, so
            // each item passes through the MapAsync overloads above. The cancellation token is not
            // passed on.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<AdvGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<AdvGroup> source, List<AdvGroupBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }

    public override IItemAsyncMapper<AdvGroup, AdvGroupBusiness> MapFromDatabase => Mapper;
    public override IItemAsyncMapper<AdvGroupBusiness, AdvGroup> MapToDatabase => Mapper;
    public override IItemMapper<AdvGroup, AdvGroupBusiness> MapFromDatabaseNoneAsync => throw new NotImplementedException();
}
