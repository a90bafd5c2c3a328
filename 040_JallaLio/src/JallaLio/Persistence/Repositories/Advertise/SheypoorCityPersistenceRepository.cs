/*
 * Reads SheypoorCity rows from the advertising database context and returns them as
 * SheypoorCityBusiness objects, with an optional city-name search. GetAllAsync gets a context for
 * a transaction name, filters and loads rows, then hands them to a private mapper. The same mapper
 * serves both mapping directions: it copies Guid, Modified and CityName, and routes lists through
 * MapperUtilities. Dispose clears the context holder and the mapper, so the repository must not be
 * used afterwards.
 */
using JallaLio.Entities.Advertise;
using JallaLio.Model;
using EntityCache.Business.Advertise;
using EntityCache.Core;
using EntityCache.Core.Repository.Advertise;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Advertise
{
    class SheypoorCityPersistenceRepository :
       PersistenceRepository<SheypoorCityBusiness, SheypoorCity>,
       ISheypoorCityRepository
    {
        /// <summary>
        /// One instance implements both directions and backs MapFromDatabase and MapToDatabase;
        /// once Dispose sets it to null, both properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public SheypoorCityPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// The token and status arguments are not read here; only search and tranName shape the
        /// result.
        /// </summary>
        public async Task<List<SheypoorCityBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
        {
            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName);
            using JaegerMonitor monitor = new(); //monitoring
            try
            {
                // The null-conditional yields a null list when the set is absent; that null is
                // handed to the list mapper as is.
                // Status is not applied: the table has no Status column.
                IQueryable<SheypoorCity>? query = context.SheypoorCity;
                // A null, empty or whitespace search skips the filter and returns every row; "Teh"
                // would keep a row named "Tehran".
                if (query != null && !string.IsNullOrWhiteSpace(search)) query = query.Where(q => q.CityName.Contains(search));
                IEnumerable<SheypoorCity>? db = query?.ToList();
                // Each business object is stamped with this repository's ContextGuid.
                return await MapFromDatabase.MapListAsync(ContextGuid, db);
            }
            catch (OperationCanceledException)
            {
                // Cancellation passes through without being logged.
                throw;
            }
            catch (Exception exp)
            {
                // Other failures are logged with their exception and then rethrown unchanged.
                Log.Error(exp, "");
                throw;
            }
            finally
            {
                // Only a context opened without a transaction name is disposed here; a named
                // transaction's context stays open for its owner.
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync();
            }

        }
        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                // A second Dispose call returns at once, so base.Dispose runs only once.
                if (IsDisposed)
                    return;
                IsDisposed = true;
                // After this, GetAllAsync cannot obtain a context.
                dbContext = null;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }

        public override IItemAsyncMapper<SheypoorCity, SheypoorCityBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<SheypoorCityBusiness, SheypoorCity> MapToDatabase => Mapper;
        /// <summary>
        /// Only async mapping is offered; reading this property throws NotSupportedException.
        /// </summary>
        public override IItemMapper<SheypoorCity, SheypoorCityBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();
        private class mapper :
           IItemAsyncMapper<SheypoorCityBusiness, SheypoorCity>,
           IItemAsyncMapper<SheypoorCity, SheypoorCityBusiness>
        {
            /// <summary>
            /// Business to entity: a null source gives a null result, and a supplied destination is
            /// updated in place rather than replaced.
            /// </summary>
            public Task<SheypoorCity> MapAsync(string contextGuid, SheypoorCityBusiness source, SheypoorCity? destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination ??= new SheypoorCity();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.CityName = source.CityName;
                }
                catch (Exception exp)
                {
                    Log.Error(exp, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            /// <summary>
            /// Entity to business: a null source gives a null result; a new object is created with
            /// contextGuid when no destination is given.
            /// </summary>
            public Task<SheypoorCityBusiness> MapAsync(string contextGuid, SheypoorCity source, SheypoorCityBusiness? destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination ??= new SheypoorCityBusiness(contextGuid);
                    // Set again so a reused destination also takes the current context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.CityName = source.CityName;
                }
                catch (Exception exp)
                {
                    Log.Error(exp, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            public Task<List<SheypoorCity>> MapListAsync(string contextGuid, IEnumerable<SheypoorCityBusiness?> source, List<SheypoorCity>? destination = null, string tranName = "", CancellationToken token = default)
            {
                // The mapper passes itself as the item mapper; the token is not forwarded.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            public Task<List<SheypoorCityBusiness>> MapListAsync(string contextGuid, IEnumerable<SheypoorCity?> source, List<SheypoorCityBusiness>? destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
