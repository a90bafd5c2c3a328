/*
 * Looks up a DecimalEntity row by Name and Country in an Acc_ModelContext and returns it as a
 * DecimalBusiness. GetAsync gets a context for the transaction name, fetches the first matching
 * row and passes it through the nested mapper, which copies ten fields in either direction.
 * Without a transaction name the context is disposed after the lookup; with one it is left open.
 * Dispose guards against repeat calls and clears the mapper, so the mapping properties return null
 * afterwards.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using System.Threading;

namespace JallaLio.Persistence.Repositories.Accounting;

internal class DecimalPersistenceRepository :
     PersistenceRepository<DecimalBusiness, DecimalEntity>, IDecimalRepository
{
    /// <summary>
    /// A single instance handles both mapping directions and is set to null by Dispose.
    /// </summary>
    private mapper Mapper { get; set; } = new();

    internal DecimalPersistenceRepository(ContextHolder db) : base(db)
    {
    }

    public bool IsDisposed { get; private set; }

    public override bool HasStatus => true;

    public override bool HasModified => true;

    /// <summary>
    /// A second call returns at once because of the IsDisposed flag; errors from base disposal are
    /// logged and not rethrown.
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
            Serilog.Log.Error(ex, "");
        }
    }
    /// <summary>
    /// Returns null when no row matches: FirstOrDefaultAsync yields null, and the mapper turns a
    /// null source into null. The query applies no ordering, so when several rows share a name and
    /// country, the database order decides which one is returned.
    /// </summary>
    public async Task<DecimalBusiness> GetAsync(string name, string country, CancellationToken token, string tranName)
    {
        Acc_ModelContext db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
        using var j = new JaegerMonitor();
        try
        {
            var r = await db.Set<DecimalEntity>()
                .FirstOrDefaultAsync(x => x.Name == name && x.Country == country, token);

            return await MapFromDatabase.MapAsync(ContextGuid, r, null, tranName, token);
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            throw;
        }
        finally
        {
            // An empty tranName means the context belongs only to this call, so it is disposed
            // here; a named context stays open for the rest of its transaction.
            if (string.IsNullOrEmpty(tranName))
                await db.DisposeAsync();
        }
    }

    public override IItemAsyncMapper<DecimalEntity, DecimalBusiness> MapFromDatabase => Mapper;

    public override IItemAsyncMapper<DecimalBusiness, DecimalEntity> MapToDatabase => Mapper;

    /// <summary>
    /// Only the async mappers are available; reading this property throws NotSupportedException.
    /// </summary>
    public override IItemMapper<DecimalEntity, DecimalBusiness> MapFromDatabaseNoneAsync
    {
        get => throw new NotSupportedException();

    }
    /// <summary>
    /// Both directions copy Guid, Name, Country, Description, Abstract, LastUpdate, LastPrice,
    /// IconIndex, Modified and Status. A null source yields null, and a supplied destination is
    /// filled in place.
    /// </summary>
    private class mapper : IItemAsyncMapper<DecimalBusiness, DecimalEntity>,
        IItemAsyncMapper<DecimalEntity, DecimalBusiness>
    {
        public Task<DecimalEntity> MapAsync(string contextGuid, DecimalBusiness source,
            DecimalEntity destination = null, string tranName = "" 
            , CancellationToken token = new())
        {
            using var j = new JaegerMonitor();
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new DecimalEntity();
                }

                destination.Guid = source.Guid;
                destination.Name = source.Name;
                destination.Country = source.Country;
                destination.Description = source.Description;
                destination.Abstract = source.Abstract;
                destination.LastUpdate = source.LastUpdate;
                destination.LastPrice = source.LastPrice;
                destination.IconIndex = source.IconIndex;
                destination.Modified = source.Modified;
                destination.Status = source.Status;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<DecimalBusiness> MapAsync(string contextGuid, DecimalEntity source,
            DecimalBusiness destination = null, string tranName = "", CancellationToken token = new())
        {
            using var j = new JaegerMonitor();
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    // The new business object is created with the caller's contextGuid; a supplied
                    // destination keeps whatever context it already had.
                    destination = new DecimalBusiness(contextGuid);
                }
                destination.Guid = source.Guid;
                destination.Name = source.Name;
                destination.Country = source.Country;
                destination.Description = source.Description;
                destination.Abstract = source.Abstract;
                destination.LastUpdate = source.LastUpdate;
                destination.LastPrice = source.LastPrice;
                destination.IconIndex = source.IconIndex;
                destination.Modified = source.Modified;
                destination.Status = source.Status;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// List mapping is delegated to MapperUtilities, with this mapper passed as the per-item
        /// mapper for every element.
        /// </summary>
        public Task<List<DecimalEntity>> MapListAsync(string contextGuid,
     IEnumerable<DecimalBusiness> source, List<DecimalEntity> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        public Task<List<DecimalBusiness>> MapListAsync(string contextGuid,
            IEnumerable<DecimalEntity> source, List<DecimalBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
