/*
 * Reads Divar city rows from the Adv_ModelContext, optionally filtered by a city name fragment,
 * and converts them to and from DivarCityBusiness objects. GetAllAsync takes a context from the
 * holder by transaction name and builds the query. It then runs the query asynchronously with the
 * caller's cancellation token and maps the rows through MapFromDatabase. The nested mapper copies
 * Guid, Modified and CityName in both directions. Dispose releases it once.
 */
#region Using Directives

using JallaLio.Model;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using Microsoft.EntityFrameworkCore;
using Accdb = JallaLio.Entities.Advertise;

using PacketParser.Entities;
using PacketParser.Mapping;

using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

#endregion

namespace JallaLio.Persistence.Repositories.Advertise;


internal class DivarCityPersistenceRepository : PersistenceRepository<DivarCityBusiness, Accdb.DivarCity>, IDivarCityRepository
{

    /// <summary>
    /// Unlike the other repositories in this folder, this constructor is public.
    /// </summary>
    public DivarCityPersistenceRepository(ContextHolder db) : base(db)
    { }

    #region Properties

    public override bool HasStatus => true;
    public override bool HasModified => true;

    /// <summary>
    /// Held in a settable property so that Dispose can release it; both mapper properties return
    /// whatever it holds.
    /// </summary>
    private mapper Mapper { get; set; } = new();

    #endregion



    #region Public Methods
    /// <summary>
    /// Returns the matching cities mapped with this repository's ContextGuid. The token cancels the
    /// database read but is not used while mapping.
    /// </summary>
    public async Task<List<DivarCityBusiness>?> GetAllAsync(string search, CancellationToken token, bool? status, string? tranName)
    {
        // A null or empty tranName yields a context owned by this call and disposed in the finally
        // block.
        var dbContext = await this.dbContext.GetContextAsync(tranName);
        var entity = (Adv_ModelContext)dbContext;

        using var monitor = new JaegerMonitor();
        try
        {
            // The DivarCity rows are filtered by search on CityName; status is not applied, as the
            // table has no Status column.
            IQueryable<Accdb.DivarCity>? query = entity.DivarCity;
            // A null, empty or whitespace search skips the filter and returns every city. For
            // example, "  " returns all rows, while "ab" keeps names that contain "ab".
            if (query != null && !string.IsNullOrWhiteSpace(search))
                query = query.Where(c => c.CityName.Contains(search));
            // ToListAsync is where the query runs and where the token can cancel it; a missing
            // DivarCity set passes null to the mapper.
            return await this.MapFromDatabase.MapListAsync(this.ContextGuid, query == null ? null : await query.ToListAsync(token));
        }
        catch (OperationCanceledException)
        {
            // Cancellation from ToListAsync is rethrown without being logged.
            throw;
        }
        catch (Exception Err)
        {
            Log.Error(Err, "");
            throw;
        }
        finally
        {
            // A context obtained under a transaction name is left open, so it can still be used
            // after this call.
            if (string.IsNullOrEmpty(tranName))
                await entity.DisposeAsync();
        }
    }

    #endregion

    #region IDisposable

    public bool IsDisposed { get; private set; }

    public override void Dispose()
    {
        try
        {
            // The flag is set before base.Dispose, so a second call returns at once.
            if (IsDisposed == true)
                return;

            IsDisposed = true;
            this.Mapper = null;

            base.Dispose();
        }
        catch (Exception Err)
        {
            Log.Error(Err, "");
            throw;
        }
    }

    #endregion


    #region Mappers

    public override IItemAsyncMapper<Accdb.DivarCity, DivarCityBusiness>? MapFromDatabase => this.Mapper;
    public override IItemAsyncMapper<DivarCityBusiness, Accdb.DivarCity> MapToDatabase => this.Mapper;

    /// <summary>
    /// No synchronous mapper is offered, so reads must go through the async MapFromDatabase.
    /// </summary>
    public override IItemMapper<Accdb.DivarCity, DivarCityBusiness>? MapFromDatabaseNoneAsync => null;

    private class mapper : IItemAsyncMapper<DivarCityBusiness, Accdb.DivarCity>,
                   IItemAsyncMapper<Accdb.DivarCity, DivarCityBusiness>
    {
        public Task<Accdb.DivarCity?> MapAsync(string contextGuid, DivarCityBusiness? source, Accdb.DivarCity? destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a null result, even if a destination object was supplied.
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // Reusing a supplied entity updates that instance in place; otherwise a new one is
                // created.
                destination ??= new Accdb.DivarCity();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.CityName = source.CityName;

            }
            catch (Exception Err)
            {
                Log.Error(Err, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<DivarCityBusiness?> MapAsync(string contextGuid, Accdb.DivarCity? source, DivarCityBusiness? destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination ??= new DivarCityBusiness(contextGuid);
                // Overwritten even on a reused destination, so the result always carries the
                // current context.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.CityName = source.CityName;

            }
            catch (Exception Err)
            {
                Log.Error(Err, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<Accdb.DivarCity>?> MapListAsync(string contextGuid, IEnumerable<DivarCityBusiness>? source, List<Accdb.DivarCity>? destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Both list overloads pass this mapper to MapperUtilities, and the element type of source
        /// decides which overload is used.
        /// </summary>
        public Task<List<DivarCityBusiness>?> MapListAsync(string contextGuid, IEnumerable<Accdb.DivarCity>? source, List<DivarCityBusiness>? destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }



    #endregion
}
