/*
 * Reads cities from the advertising database context, optionally filtered by name, and converts
 * them between the database entity and the business object. GetAllAsync gets a context for the
 * given transaction name and adds a name filter only when the search text is not blank. It runs
 * the query once and passes the rows to the nested mapper, which copies Guid, Modified and
 * CityName. One mapper instance serves both directions through MapFromDatabase and MapToDatabase
 * until Dispose clears it. The context is disposed at the end of the call only when no transaction
 * name was given.
 */
using JallaLio.Entities.Advertise;
using JallaLio.Model;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Advertise
{
    internal class DivarCityPersistenceRepository : PersistenceRepository<DivarCityBusiness, DivarCity>, IDivarCityRepository
    {
        public override bool HasStatus => true;

        public override bool HasModified => true;

        /// <summary>
        /// This one mapper is shared by both mapping properties. Dispose sets it to null, and after
        /// that they return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        #region Constructor
        public DivarCityPersistenceRepository(ContextHolder db)
            : base(db)
        {

        }

        #endregion
        #region Query
        /// <summary>
        /// This method reads list of DivarCity.
        /// </summary>
        public async Task<List<DivarCityBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
        {
            // The explicit cast expects the advertising model context; any other type throws
            // InvalidCastException before the try block, so that failure is not logged here.
            var _dbContext = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, memberName: "GetAllAsync").ConfigureAwait(false);
            using (var tracker = new JaegerMonitor("GetAllAsync"))
            {
                try
                {
                    // The search text filters by city name; the status and token arguments are unused.
                    var query = _dbContext?.DivarCity?.AsQueryable();
                    // A null, empty or whitespace-only search leaves the query unfiltered. For
                    // example, search "ab" keeps the cities whose CityName contains "ab", and the
                    // null check drops rows that have no name.
                    if (query != null && !string.IsNullOrWhiteSpace(search))
                        query = query.Where(q => q.CityName != null && q.CityName.Contains(search));
                    // The query runs once at ToList. If the context or its set is null, null is
                    // handed to the list mapper.
                    return await MapFromDatabase.MapListAsync(ContextGuid, query?.ToList()).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown without being logged, unlike the other exceptions
                    // caught below.
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // Without a transaction name, this call owns the context and disposes it here.
                    // With a name, the context stays open for later work under that transaction.
                    if (string.IsNullOrEmpty(tranName))
                        await _dbContext.DisposeAsync("GetAllAsync").ConfigureAwait(false);
                }
            }
        }
        #endregion

        public bool IsDisposed { get; private set; } = false;

        public override void Dispose()
        {
            try
            {
                // Repeated calls return at once, so base.Dispose runs only on the first call.
                if (IsDisposed)
                    return;

                // The flag is set before cleanup, so if base.Dispose throws, later calls still
                // return early after the exception has been logged and rethrown.
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public override IItemAsyncMapper<DivarCity, DivarCityBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<DivarCityBusiness, DivarCity> MapToDatabase => Mapper;

        #region Model Class
        /// <summary>
        /// Implements both mapping directions in one class. Each MapAsync works synchronously and
        /// wraps its result in a completed task.
        /// </summary>
        private class mapper : IItemAsyncMapper<DivarCityBusiness, DivarCity>, IItemAsyncMapper<DivarCity, DivarCityBusiness>
        {
            public Task<DivarCity> MapAsync(string contextGuid, DivarCityBusiness source, DivarCity destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source gives a completed task with a null result, even when a
                    // destination object was passed in.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A destination that is passed in is updated in place; otherwise a new entity
                    // is created. Only Guid, Modified and CityName are copied.
                    destination = destination ?? new DivarCity();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.CityName = source.CityName;

                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public Task<DivarCityBusiness> MapAsync(string contextGuid, DivarCity source, DivarCityBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // The new business object is built with the context Guid, and ContextGuid is
                    // assigned again so that a reused destination is also tagged with the current
                    // context.
                    destination = destination ?? new DivarCityBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.CityName = source.CityName;

                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// List mapping is handed to MapperUtilities with this mapper as the per-item
            /// converter. The element type of source decides which MapAsync overload applies.
            /// </summary>
            public Task<List<DivarCity>> MapListAsync(string contextGuid, IEnumerable<DivarCityBusiness> source, List<DivarCity> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<DivarCityBusiness>> MapListAsync(string contextGuid, IEnumerable<DivarCity> source, List<DivarCityBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
        #endregion
    }
}
