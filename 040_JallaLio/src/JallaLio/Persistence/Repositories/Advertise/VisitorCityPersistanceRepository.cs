/*
 * Reads and deletes links between visitors and cities, and maps them between database entities and
 * business objects. The reads project rows straight into a business subclass that also carries the
 * visitor's full name. Each read takes its context by transaction name and disposes it at the end
 * only when no name was given. Removal by visitor needs a transaction name: it reads that
 * visitor's rows in the same transaction, then passes their Guids to the base DeleteRangeAsync. A
 * private nested mapper handles both mapping directions, is exposed through the base mapping
 * properties and is released on Dispose.
 */
using System.Linq;
using EntityCache.Business;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using JallaLio.Entities.Advertise;
using JallaLio.Entities.Base;
using JallaLio.Interface;
using JallaLio.Model;
using JallaLio.Persistence.Attribute.Advertise;

using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Persistence.Repositories;
using JallaLio.Persistence.Attribute;

namespace JallaLio.Persistence.Repositories.Advertise
{
    /// <summary>
    /// Binds the generic base repository to the VisitorCityBusiness and VisitorCity pair, and adds
    /// queries filtered by visitor and by city on top of the base contract.
    /// </summary>
    internal class VisitorCityPersistanceRepository : PersistenceRepository<VisitorCityBusiness, VisitorCity>, IVisitorCityRepository, IDisposable
    {
        /// <summary>
        /// One instance serves both mapping directions because the nested class implements both
        /// interfaces. Dispose sets it to null, after which MapFromDatabase and MapToDatabase also
        /// return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public VisitorCityPersistanceRepository(ContextHolder db) : base(db)
        { }

        /// <summary>
        /// Reported as true to the base repository; the Status column is also read in every
        /// projection below.
        /// </summary>
        public override bool HasStatus
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Reported as true to the base repository; Modified is copied by the projections and by
        /// both mapper directions.
        /// </summary>
        public override bool HasModified
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns every link for one visitor. Because the query ends in a Select into a non-entity
        /// type, EF Core builds the result from the projection, and the Include calls do not change
        /// what is loaded. VisitorName is read through the Visitor navigation inside the query
        /// rather than loaded afterwards.
        /// </summary>
        public async Task<IEnumerable<VisitorCityBusiness>> GetAllAsync(Guid visitorGuid, string tranName)
        {
            // When tranName names an open transaction, the context belongs to that transaction and
            // must stay open for the caller; the finally block below relies on this distinction.
            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName);
            using var monitor = new JaegerMonitor("GetAllAsync");
            try
            {
                var lst = await context.VisitorCity
                    .Include(p => p.City)
                    .Include(q=>q.Visitor)
                    .AsQueryable()
                    .Where(q => q.VisitorGuid == visitorGuid)
                    .Select(source => new VisitorCityBusinessWithEmptyConstructor()
                    {
                        CityGuid = source.CityGuid,
                        VisitorGuid = source.VisitorGuid,


                        Guid = source.Guid,
                        Modified = source.Modified,
                        Status = source.Status,

                        VisitorName=source.Visitor.FullName
                    })
                    .ToListAsync();
                return lst;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // Disposal happens only for a null or empty tranName. Disposing a named
                // transaction's context here would break the caller's later steps in the same
                // transaction.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }

        /// <summary>
        /// Deletes all links of one visitor inside the caller's transaction. A null or empty
        /// tranName throws ArgumentNullException before any database work. The returned
        /// ReturnedSaveFuncInfo is passed back exactly as constructed, and failures surface as
        /// rethrown exceptions.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveByVisitorGuidAsync(Guid visitorGuid, short tryCount, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName);
            using var monitor = new JaegerMonitor("RemoveByVisitorGuidAsync");
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // The read uses the same tranName, so rows added earlier in this transaction are
                // found and deleted too. If the visitor has no links, an empty Guid list goes to
                // DeleteRangeAsync.
                var oldData = await GetAllAsync(visitorGuid, tranName);
                await DeleteRangeAsync(oldData?.Select(q=>q.Guid).ToList(), tryCount, tranName: tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Same query shape as the visitor lookup, but filtered on CityGuid, so it lists every
        /// visitor linked to one city.
        /// </summary>
        public async Task<IEnumerable<VisitorCityBusiness>> GetAllCityAsync(Guid cityGuid, string tranName)
        {
            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName);
            using var monitor = new JaegerMonitor("GetAllCityAsync");
            try
            {
                var lst = await context.VisitorCity
                    .Include(p => p.City)
                    .Include(q => q.Visitor)
                    .AsQueryable()
                    .Where(q => q.CityGuid == cityGuid)
                    .Select(source => new VisitorCityBusinessWithEmptyConstructor()
                    {
                        CityGuid = source.CityGuid,
                        VisitorGuid = source.VisitorGuid,


                        Guid = source.Guid,
                        Modified = source.Modified,
                        Status = source.Status,

                        VisitorName = source.Visitor.FullName
                    })
                    .ToListAsync();
                return lst;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }


        /// <summary>
        /// Base-contract listing. A null status returns all rows, and true or false keeps only the
        /// rows with that Status. Only the final ToListAsync receives the cancellation token.
        /// </summary>
        public override async Task<IEnumerable<VisitorCityBusiness>> GetAllAsync(
           bool? status,
             CancellationToken token,
           string tranName)
        {
            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName);
            using var monitor = new JaegerMonitor("GetAllAsync");
            try
            {
                // Example: status = null makes the first condition true for every row, so no
                // filter applies. status = false keeps only the rows whose Status is false.
                var lst = await context.VisitorCity
                    .Include(p => p.City)
                    .Include(q => q.Visitor)
                    .AsQueryable()
                    .Where(q => status == null || q.Status == status)
                    .Select(source => new VisitorCityBusinessWithEmptyConstructor()
                    {
                        CityGuid = source.CityGuid,
                        VisitorGuid = source.VisitorGuid,


                        Guid = source.Guid,
                        Modified= source.Modified,
                        Status = source.Status,

                        VisitorName=source.Visitor.FullName
                    })
                    .ToListAsync(token);
                return lst;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }

        /// <summary>
        /// Looks up one link by its Guid. SingleOrDefaultAsync yields null when no row matches and
        /// throws InvalidOperationException if more than one does. It runs on the projected type,
        /// so the Guid condition is translated into the same SQL query.
        /// </summary>
        public override async Task<VisitorCityBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName);
            using var monitor = new JaegerMonitor("GetAsync");
            try
            {
                var source = await context.VisitorCity
                    .Include(p => p.City)
                    .Include(q => q.Visitor)
                    .AsQueryable()
                    .Select(source => new VisitorCityBusinessWithEmptyConstructor() 
                    {
                        CityGuid = source.CityGuid,
                        VisitorGuid = source.VisitorGuid,


                        Guid = source.Guid,
                        Modified = source.Modified,
                        Status = source.Status,

                        VisitorName = source.Visitor.FullName
                    })
                    .SingleOrDefaultAsync(q => q.Guid == guid, token);

                return source;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }

        #region IDisposable methods
        /// <summary>
        /// Set once by Dispose and never cleared, so repeated Dispose calls return early.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// The flag is set before the mapper is cleared and base.Dispose runs. If the base throws,
        /// the exception is logged and rethrown, and a later call still returns immediately instead
        /// of retrying.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (this.IsDisposed)
                    return;
                IsDisposed = true;

                this.Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        #endregion IDisposable methods


        #region Mapping
        /// <summary>
        /// Both directions return the same mapper object. The overload that runs is chosen by the
        /// source type passed to MapAsync.
        /// </summary>
        public override IItemAsyncMapper<VisitorCity, VisitorCityBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<VisitorCityBusiness, VisitorCity> MapToDatabase => Mapper;

        public override IItemMapper<VisitorCity, VisitorCityBusiness> MapFromDatabaseNoneAsync => throw new NotImplementedException();


        /// <summary>
        /// Converts between entity and business object in either direction. Each direction copies
        /// only Guid, Modified, VisitorGuid and CityGuid. A null source gives a completed task
        /// holding null, and a non-null destination is filled in place rather than replaced.
        /// </summary>
        private class mapper :
            IItemAsyncMapper<VisitorCityBusiness, VisitorCity>,
            IItemAsyncMapper<VisitorCity, VisitorCityBusiness>
        {

            /// <summary>
            /// Business-to-entity direction. Example: with destination null, a new VisitorCity is
            /// created and receives the four values from the source.
            /// </summary>
            public Task<VisitorCity> MapAsync(string contextGuid, VisitorCityBusiness source, VisitorCity destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    else
                    {
                        if (destination == null)
                            destination = new VisitorCity();

                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.VisitorGuid = source.VisitorGuid;
                        destination.CityGuid = source.CityGuid;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Entity-to-business direction. ContextGuid is assigned even when the caller supplied
            /// a destination, so the result always carries the contextGuid of this call.
            /// </summary>
            public Task<VisitorCityBusiness> MapAsync(string contextGuid, VisitorCity source, VisitorCityBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    else
                    {
                        if (destination == null)
                            destination = new VisitorCityBusiness(contextGuid);
                        destination.ContextGuid = contextGuid;

                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.VisitorGuid = source.VisitorGuid;
                        destination.CityGuid = source.CityGuid;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Delegates list mapping to MapperUtilities with this object as the per-item mapper.
            /// The element types of source and destination pick which of the two overloads is used.
            /// </summary>
            public Task<List<VisitorCity>> MapListAsync(string contextGuid, IEnumerable<VisitorCityBusiness> source, List<VisitorCity> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<VisitorCityBusiness>> MapListAsync(string contextGuid, IEnumerable<VisitorCity> source, List<VisitorCityBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {

                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }


        /// <summary>
        /// Gives the query projections a parameterless constructor to use with an object
        /// initializer. It passes the string form of Guid.Empty to the base constructor, so
        /// projected results carry that value as their context guid instead of one from a caller.
        /// </summary>
        internal class VisitorCityBusinessWithEmptyConstructor : VisitorCityBusiness
        {
            public VisitorCityBusinessWithEmptyConstructor() : base(Guid.Empty.ToString())
            {
            }
        }

        #endregion Mapping
    }
}
