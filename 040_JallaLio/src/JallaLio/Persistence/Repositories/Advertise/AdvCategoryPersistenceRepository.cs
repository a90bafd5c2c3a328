/*
 * Reads advertise categories and converts between the stored AdvCategory entity and
 * AdvCategoryBusiness objects. GetAllAsync gets a context for the transaction name, filters by
 * parent, type and optionally status, and maps the rows through one private mapper. That mapper
 * implements both directions and also backs MapToDatabase. It is set to null on Dispose.
 */
using JallaLio.Entities.Advertise;
using JallaLio.Model;
using EntityCache.Business.Advertise;
using EntityCache.Core.Mapping;
using EntityCache.Core.Repository.Advertise;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;


namespace JallaLio.Persistence.Repositories.Advertise;
internal class AdvCategoryPersistenceRepository : Persistence.PersistenceRepository<AdvCategoryBusiness, AdvCategory>, IAdvCategoryRepository
{
    /// <summary>
    /// Reported as true because AdvCategory carries both a Status and a Modified value, which the
    /// mapper copies in each direction.
    /// </summary>
    public override bool HasStatus { get { return true; } }
    public override bool HasModified { get { return true; } }

    /// <summary>
    /// A single instance serves both mapping directions; the mapping properties return null after
    /// Dispose clears it.
    /// </summary>
    private mapper Mapper { get; set; } = new mapper();

    internal AdvCategoryPersistenceRepository(ContextHolder db) : base(db)
    {

    }


    public async Task<IEnumerable<AdvCategoryBusiness>> GetAllAsync(Guid parentGuid, AdvertiseType type, bool? status, string tranName)
    {
        // The transaction name picks the context; with an empty name this call owns the context
        // and disposes it in the finally block.
        var context1 = await dbContext.GetContextAsync(tranName);
        var db = (Adv_ModelContext)context1;
        using PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor();
        try
        {
            // The query stays deferred until ToList, so the optional status filter below joins the
            // same database query.
            var q = db.AdvCategory.Where(q => q.ParentGuid == parentGuid && q.Type == type);
            // A null status adds no filter: status true keeps only rows whose Status is true,
            // while null returns every category under parentGuid with that type.
            if (status.HasValue)
                q = q?.Where(q => q.Status == status);
            return await MapFromDatabase.MapListAsync(ContextGuid, q.ToList());
        }
        catch (Exception ex)
        {
            // Logged and rethrown so the caller still sees the original exception.
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (monitor != null)
                // End Jaeger Monitoring
                monitor.Dispose();
            
            // Only contexts opened without a transaction name are disposed here; a named
            // transaction keeps its context for later calls.
            if (string.IsNullOrEmpty(tranName))
                await db.DisposeAsync("GetAllAsync");
        }
    }


    public bool IsDisposed { get; private set; }

    public override void Dispose()
    {
        try
        {
            if (IsDisposed)
                return;

            // The flag is set before the base call, so a second Dispose returns early even if
            // base.Dispose threw.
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

    public override IItemAsyncMapper<AdvCategory, AdvCategoryBusiness> MapFromDatabase
    {
        get { return Mapper; }
    }

    public override IItemAsyncMapper<AdvCategoryBusiness, AdvCategory> MapToDatabase
    {
        get { return Mapper; }
    }

    public override IItemMapper<AdvCategory, AdvCategoryBusiness> MapFromDatabaseNoneAsync
    {
        get { throw new NotImplementedException(); }
    }


    private class mapper :
        IItemAsyncMapper<AdvCategoryBusiness, AdvCategory>,
        IItemAsyncMapper<AdvCategory, AdvCategoryBusiness>
    {
        /// <summary>
        /// A null source yields null. A given destination is updated in place; otherwise a new
        /// entity is created. Status is copied in both directions.
        /// </summary>
        public Task<AdvCategory> MapAsync(string contextGuid, AdvCategoryBusiness source, AdvCategory destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }


                if (destination == null)
                    destination = new AdvCategory();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.ParentGuid = source.ParentGuid;
                destination.Type = source.Type;
                destination.Status = source.Status;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);

        }
        /// <summary>
        /// Entity-to-business direction: a null source yields null. ContextGuid is written even
        /// into an existing destination, so the result carries the caller's context.
        /// </summary>
        public Task<AdvCategoryBusiness> MapAsync(string contextGuid, AdvCategory source, AdvCategoryBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }


                if (destination == null)
                    destination = new AdvCategoryBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.ParentGuid = source.ParentGuid;
                destination.Type = source.Type;
                destination.Status = source.Status;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);

        }
        /// <summary>
        /// List mapping is handed to MapperUtilities together with this mapper, the context guid,
        /// any destination list and the transaction name.
        /// </summary>
        public Task<List<AdvCategory>> MapListAsync(string contextGuid, IEnumerable<AdvCategoryBusiness> source, List<AdvCategory> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<AdvCategoryBusiness>> MapListAsync(string contextGuid, IEnumerable<AdvCategory> source, List<AdvCategoryBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }


    }
}
