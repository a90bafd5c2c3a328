/*
 * Persists advertisements. GetAllAsync builds an optionally filtered query over the model
 * context's Advertise rows and maps the result to AdvertiseBusiness objects through the nested
 * mapper. The same mapper also maps the other way, and the base PersistenceRepository reaches it
 * through MapToDatabase. The context comes from the context holder for each transaction name and
 * is disposed only when no transaction name is given. Dispose drops both the context holder
 * reference and the mapper, so the repository can neither query nor map after that.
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

internal class AdvertisePersistenceRepository : PersistenceRepository<AdvertiseBusiness, Entities.Advertise.Advertise>, IAdvertiseRepository
{
    /// <summary>
    /// Copies Guid, Status, Modified, Name, Price, IsPishNevis, GroupGuid and the content, title,
    /// image and category lists field by field in both directions. A null source maps to null, and
    /// a supplied destination is overwritten in place.
    /// </summary>
    private class mapper : IItemAsyncMapper<AdvertiseBusiness, Entities.Advertise.Advertise>, IItemAsyncMapper<Entities.Advertise.Advertise, AdvertiseBusiness>
    {

        public Task<Entities.Advertise.Advertise> MapAsync(string contextGuid, AdvertiseBusiness source, Entities.Advertise.Advertise destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new Entities.Advertise.Advertise();

                #region Basic

                destination.Guid = source.Guid;
                destination.Status = source.Status;


                #endregion

                destination.Modified = source.Modified;
                destination.ContentList = source.ContentList;
                destination.DivatCategoryList = source.DivatCategoryList;
                destination.GroupGuid = source.GroupGuid;
                destination.ImageList = source.ImageList;
                destination.IsPishNevis = source.IsPishNevis;
                destination.Price = source.Price;
                destination.SheypoorCategoryList = source.SheypoorCategoryList;
                destination.TitleList = source.TitleList;
                destination.Name = source.Name;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<AdvertiseBusiness> MapAsync(string contextGuid, Entities.Advertise.Advertise source, AdvertiseBusiness destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new AdvertiseBusiness(contextGuid);

                #region Basic

                // ContextGuid is set even when the caller passes a destination, so a reused object
                // takes the new context.
                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                destination.Status = source.Status;


                #endregion

                destination.Modified = source.Modified;
                destination.ContentList = source.ContentList;
                destination.DivatCategoryList = source.DivatCategoryList;
                destination.GroupGuid = source.GroupGuid;
                destination.ImageList = source.ImageList;
                destination.IsPishNevis = source.IsPishNevis;
                destination.Price = source.Price;
                destination.SheypoorCategoryList = source.SheypoorCategoryList;
                destination.TitleList = source.TitleList;
                destination.Name = source.Name;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<Entities.Advertise.Advertise>> MapListAsync(string contextGuid, IEnumerable<AdvertiseBusiness> source,
            List<Entities.Advertise.Advertise> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Each item goes through the matching MapAsync overload above via MapperUtilities. The
            // cancellation token is not forwarded.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<AdvertiseBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Advertise.Advertise> source,
            List<AdvertiseBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }

    private mapper Mapper { get; set; } = new mapper();

    internal AdvertisePersistenceRepository(ContextHolder db) : base(db)
    {
    }

    public bool IsDisposed { get; private set; }
    /// <summary>
    /// IsDisposed makes repeat calls no-ops. The first call nulls dbContext and Mapper before
    /// base.Dispose, so a later GetAllAsync fails on the null holder and the mapping properties
    /// return null.
    /// </summary>
    public override void Dispose()
    {
        try
        {
            if (IsDisposed == true)
                return;

            IsDisposed = true;

            dbContext = null;
            Mapper = null;

            base.Dispose();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
    }

    public override bool HasStatus => true;
    public override bool HasModified => true;

    /// <summary>
    /// Both filters are optional: Guid.Empty skips the group filter and a null status skips the
    /// status filter. Example: (Guid.Empty, true) returns every advertisement with Status true
    /// across all groups. (g, null) returns all of group g's advertisements, whatever their status.
    /// </summary>
    public async Task<IEnumerable<AdvertiseBusiness>> GetAllAsync(Guid groupGuid, bool? status, string tranName)
    {
        var ctx = (Adv_ModelContext)await dbContext.GetContextAsync(tranName);

        using var monitor = new JaegerMonitor();
        try
        {
            var temp = ctx.Advertise;

            // The Where clauses are chained onto the query before ToList, so both filters run
            // together in one query.
            if (groupGuid != Guid.Empty)
            {
                temp = temp?.Where(q => q.GroupGuid == groupGuid);
            }

            if (status != null)
            {
                temp = temp?.Where(q => q.Status == status);
            }

            // ToList runs the query before mapping and before the finally block may dispose the
            // context.
            return await MapFromDatabase.MapListAsync(ContextGuid, temp?.ToList());

        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            // A context tied to a named transaction is left open for the caller's other work in
            // that transaction.
            if (string.IsNullOrEmpty(tranName))
                await ctx.DisposeAsync();
        }
    }

    public override IItemAsyncMapper<Entities.Advertise.Advertise, AdvertiseBusiness> MapFromDatabase => Mapper;
    public override IItemAsyncMapper<AdvertiseBusiness, Entities.Advertise.Advertise> MapToDatabase => Mapper;
    public override IItemMapper<Entities.Advertise.Advertise, AdvertiseBusiness> MapFromDatabaseNoneAsync => throw new NotImplementedException();
}
