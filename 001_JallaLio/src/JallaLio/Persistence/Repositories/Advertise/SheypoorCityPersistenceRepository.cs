/*
 * Reads Sheypoor city records through an Entity Framework context and converts them between
 * SheypoorCity rows and SheypoorCityBusiness objects. GetAllAsync asks the shared context holder
 * for a context by transaction name, loads the matching rows into memory and maps them. It
 * disposes the context only when no transaction name was given. One private mapper instance
 * handles both conversion directions, copying only Guid, Modified and CityName. Dispose releases
 * the context holder and the mapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using EntityCache.Core.Repository.Advertise;
using EntityCache.Core.Repository;
using PacketParser.Mapping;
using PacketParser.BusinessLayer;
using PacketParser.Entities;


namespace JallaLio.Persistence.Repositories.Advertise
{

    internal class SheypoorCityPersistenceRepository : PersistenceRepository<EntityCache.Business.Advertise.SheypoorCityBusiness, Entities.Advertise.SheypoorCity>, ISheypoorCityRepository, IDisposable
    {

        /// <summary>
        /// Shared by MapFromDatabase and MapToDatabase; Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public SheypoorCityPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        public override bool HasStatus
        {
            get
            {
                return true;
            }
        }

        public override bool HasModified
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The search text filters by city name. Token and status are not used in the query; the
        /// table has no Status column.
        /// </summary>
        public async Task<List<EntityCache.Business.Advertise.SheypoorCityBusiness>> GetAllAsync(string? search, CancellationToken token, bool? status, string tranName)
        {
            // Obtained outside the try block, so a failure here is not logged; with an empty
            // tranName this context belongs to this call alone and is disposed in the finally
            // block.
            var ___c = (Adv_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            using (new JaegerMonitor())
            {

                try
                {
                    var query = ___c.SheypoorCity?.AsQueryable();
                    // A null, empty or whitespace-only search leaves the query unfiltered and
                    // returns every city. The null check on CityName keeps rows without a name out
                    // of filtered results.
                    if (query != null && !string.IsNullOrWhiteSpace(search))
                        query = query.Where(q => q.CityName != null && q.CityName.Contains(search));
                    // ToList runs the query and materializes the rows before mapping, so disposing
                    // the context in the finally block cannot break the mapping; if SheypoorCity
                    // is null, null is passed to the mapper.
                    return await MapFromDatabase.MapListAsync(ContextGuid, query?.ToList());
                }
                catch (System.OperationCanceledException)
                {
                    // Cancellation is rethrown without being logged, unlike the other failures
                    // caught below.
                    throw;
                }
                catch (Exception rx)
                {
                    WebErrorLog.Instance.StartLog(rx);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await ___c.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }


        }
        #region IDisposable Support

        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Returns early on repeat calls because IsDisposed is set first; after that, the context
        /// holder and mapper are dropped and the base class is disposed, with any exception logged
        /// and rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                IsDisposed = true;
 
                dbContext = null;


                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }

        }
        #endregion

        /// <summary>
        /// Both properties return the one mapper object; after Dispose they return null.
        /// </summary>
        public override IItemAsyncMapper<Entities.Advertise.SheypoorCity, EntityCache.Business.Advertise.SheypoorCityBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }

        public override IItemAsyncMapper<EntityCache.Business.Advertise.SheypoorCityBusiness, Entities.Advertise.SheypoorCity> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }

         /// <summary>
         /// Only Guid, Modified and CityName are copied; each MapAsync runs synchronously and wraps
         /// its result in Task.FromResult.
         /// </summary>
         private class mapper : IItemAsyncMapper<EntityCache.Business.Advertise.SheypoorCityBusiness, Entities.Advertise.SheypoorCity>, IItemAsyncMapper<Entities.Advertise.SheypoorCity, EntityCache.Business.Advertise.SheypoorCityBusiness>
        {

            /// <summary>
            /// A null source yields null; a supplied destination is overwritten field by field
            /// instead of being replaced.
            /// </summary>
            public Task<Entities.Advertise.SheypoorCity> MapAsync(string contextGuid, EntityCache.Business.Advertise.SheypoorCityBusiness source, Entities.Advertise.SheypoorCity? destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new Entities.Advertise.SheypoorCity();
                    }    
                                        

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                                        

                    destination.CityName = source.CityName;
                }
                catch (System.Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);

            }
            /// <summary>
            /// A newly created business object gets contextGuid from its constructor; the explicit
            /// ContextGuid assignment also covers a destination passed in from another context.
            /// </summary>
            public Task<EntityCache.Business.Advertise.SheypoorCityBusiness> MapAsync(string contextGuid, Entities.Advertise.SheypoorCity source, EntityCache.Business.Advertise.SheypoorCityBusiness? destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new EntityCache.Business.Advertise.SheypoorCityBusiness(contextGuid);
                    }
                    
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    
                    

                    destination.CityName = source.CityName;
                }
                catch (System.Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);

            }


            /// <summary>
            /// Delegates list conversion to MapperUtilities, passing this mapper for each item;
            /// tranName is forwarded but the token is not.
            /// </summary>
            public Task<List<Entities.Advertise.SheypoorCity>> MapListAsync(string contextGuid, IEnumerable<EntityCache.Business.Advertise.SheypoorCityBusiness> source, List<Entities.Advertise.SheypoorCity>? destination = null, string tranName = "", CancellationToken token = default)
            {

                    return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);




            }
            public Task<List<EntityCache.Business.Advertise.SheypoorCityBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Advertise.SheypoorCity> source, List<EntityCache.Business.Advertise.SheypoorCityBusiness>? destination = null, string tranName = "", CancellationToken token = default)
            {

                    return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);




            }



        }


    }



}
