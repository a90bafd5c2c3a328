/*
 * Reads and deletes advertising regions through an Entity Framework context, converting between
 * database Region rows and RegionBusiness objects. Each method asks the shared context holder for
 * a context by transaction name. Reads with an empty name dispose their own context when they
 * finish. Deletions demand a name and leave the context open. A single private mapper instance
 * serves both conversion directions. Dispose releases the context holder and the mapper, after
 * which the mapper properties return null.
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

    internal class RegionPersistenceRepository : PersistenceRepository<EntityCache.Business.Advertise.RegionBusiness, Entities.Advertise.Region>, IRegionRepository, IDisposable
    {

        /// <summary>
        /// One mapper object implements both mapping interfaces, so MapFromDatabase and
        /// MapToDatabase hand out this same instance; Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public RegionPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        /// <summary>
        /// Reported true for both flags because Region rows carry Status and Modified, and the
        /// mapper copies both fields in each direction.
        /// </summary>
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
        /// Returns the regions of one city and advertise type, optionally narrowed by status; with
        /// an empty tranName the context belongs to this call alone and is disposed in the finally
        /// block.
        /// </summary>
        public async Task<IEnumerable<EntityCache.Business.Advertise.RegionBusiness>> GetAllAsync(Guid cityGuid, AdvertiseType type, bool? status, string tranName)
        {
            // Fetched before the try block, so a failure to obtain a context is not logged here.
            var ___c = (Adv_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            using (new JaegerMonitor())
            {

                try
                {

                    var query = ___c.Regions?.Where(q => q.CityGuid == cityGuid && q.Type == type);

                    // A null status skips this filter; for example status true keeps only rows
                    // whose Status is true, while null returns active and inactive regions alike.
                    if (status.HasValue)
                    {
                        query = query?.Where(q => q.Status == status);
                    }
                    
      
                    // The query has not run yet; enumerating it during mapping executes it, which
                    // is why the mapping is awaited before the finally block can dispose the
                    // context.
                    var mapResult = (await MapFromDatabase.MapListAsync(ContextGuid, query));

                    return mapResult;
                }
                catch (Exception rx)
                {
                    // Logged and rethrown, so callers still receive the original exception.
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

        /// <summary>
        /// Forwards to the two-argument overload; the retry count is not passed on.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveByTypeAsync(AdvertiseType type, short tryCount, string tranName) => RemoveByTypeAsync(type, tranName);
        /// <summary>
        /// Marks every region of the given type for deletion in the transaction's context. Nothing
        /// here calls SaveChanges or disposes the context, so the rows are deleted only when that
        /// context is saved.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveByTypeAsync(AdvertiseType type, string tranName)
        {
            // A null or empty name throws before the try block, so this case surfaces as an
            // exception rather than being logged and returned in ret.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
              
                    var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
         
                    // ToList loads the matching rows so that RemoveRange receives tracked entities
                    // to mark as deleted.
                    var removeList = context.Regions?.Where(p => p.Type == type)?.ToList();
                    // Skips RemoveRange when no region has this type.
                    if (System.Linq.Enumerable.Any(removeList))
                    {
                        context.Regions.RemoveRange(removeList);
                    }

                    
                }
                catch (Exception rx)
                {
                    // Errors are logged and recorded in ret instead of thrown, so the caller must
                    // inspect the returned info to detect a failed removal.
                    WebErrorLog.Instance.StartLog(rx);
                    ret.AddReturnedValue(rx);
                }

                return ret;
            }
        }
        #region IDisposable Support

        public bool IsDisposed { get; private set; }
        /// <summary>
        /// A second call returns at once because IsDisposed is set before anything is released; the
        /// flag stays true even if base.Dispose then throws.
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
        /// Both mapper properties return the same object, viewed through the interface for each
        /// direction.
        /// </summary>
        public override IItemAsyncMapper<Entities.Advertise.Region, EntityCache.Business.Advertise.RegionBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }

        public override IItemAsyncMapper<EntityCache.Business.Advertise.RegionBusiness, Entities.Advertise.Region> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }

         /// <summary>
         /// Copies fields one by one without any I/O, so each MapAsync completes synchronously and
         /// returns through Task.FromResult.
         /// </summary>
         private class mapper : IItemAsyncMapper<EntityCache.Business.Advertise.RegionBusiness, Entities.Advertise.Region>, IItemAsyncMapper<Entities.Advertise.Region, EntityCache.Business.Advertise.RegionBusiness>
        {

            /// <summary>
            /// Business to entity: a null source gives a null result; a supplied destination is
            /// updated in place, otherwise a new Region is created. ContextGuid has no counterpart
            /// on the entity.
            /// </summary>
            public Task<Entities.Advertise.Region> MapAsync(string contextGuid, EntityCache.Business.Advertise.RegionBusiness source, Entities.Advertise.Region? destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new Entities.Advertise.Region();
                    }    
                                        

                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.CityGuid = source.CityGuid;
                                        

                    destination.Name = source.Name;
                    destination.Type = source.Type;
                }
                catch (System.Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);

            }
            /// <summary>
            /// Entity to business: a new object receives contextGuid through its constructor, and
            /// ContextGuid is assigned again so that a reused destination also takes the caller's
            /// context.
            /// </summary>
            public Task<EntityCache.Business.Advertise.RegionBusiness> MapAsync(string contextGuid, Entities.Advertise.Region source, EntityCache.Business.Advertise.RegionBusiness? destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new EntityCache.Business.Advertise.RegionBusiness(contextGuid);
                    }
                    
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.CityGuid = source.CityGuid;
                    

                    destination.Name = source.Name;
                    destination.Type = source.Type;
                }
                catch (System.Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);

            }


            /// <summary>
            /// List conversion is delegated to MapperUtilities with this mapper as the per-item
            /// converter; tranName is forwarded but the cancellation token is not.
            /// </summary>
            public Task<List<Entities.Advertise.Region>> MapListAsync(string contextGuid, IEnumerable<EntityCache.Business.Advertise.RegionBusiness> source, List<Entities.Advertise.Region>? destination = null, string tranName = "", CancellationToken token = default)
            {

                    return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);




            }
            public Task<List<EntityCache.Business.Advertise.RegionBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Advertise.Region> source, List<EntityCache.Business.Advertise.RegionBusiness>? destination = null, string tranName = "", CancellationToken token = default)
            {

                    return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);




            }



        }


    }



}
