/*
 * Reads department categories from the advertising database context and converts them between the
 * database entity and the business object. GetAllAsync gets a context for the given transaction
 * name and builds a query that filters by department, plus by status when one is given. It runs
 * the query once and passes the rows to the nested mapper, which copies Guid, Status, Modified,
 * DepartmentGuid and the three level fields. One mapper instance serves both directions through
 * MapFromDatabase and MapToDatabase until Dispose clears it. The context is disposed at the end of
 * the call only when no transaction name was given.
 */
using JallaLio.Model;
using JallaLio.Entities.Advertise;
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
    internal class DepartmentCategoryPersistenceRepository : PersistenceRepository<DepartmentCategoryBusiness, DepartmentCategory>, IDepartmentCategoryRepository
    {
        public override bool HasStatus => true;

        public override bool HasModified => true;

        /// <summary>
        /// This one mapper is shared by both mapping properties. Dispose sets it to null, and after
        /// that they return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        
        #region Constructor
        internal DepartmentCategoryPersistenceRepository(ContextHolder db)
            : base(db)
        {

        }

        #endregion
        #region Query
        /// <summary>
        /// This method reads list of DepartmentCategory.
        /// </summary>
        public async Task<IEnumerable<DepartmentCategoryBusiness>> GetAllAsync(Guid depGuid, bool? status, string tranName)
        {
            // The explicit cast expects the advertising model context; any other type throws
            // InvalidCastException before the try block, so that failure is not logged here.
            var _dbContext = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, memberName: "GetAllAsync").ConfigureAwait(false);
            using (var tracker = new JaegerMonitor("GetAllAsync"))
            {
                try
                {

                    // The department filter is only composed at this point. Nothing runs until
                    // ToList below, so the department and status conditions go out together as one
                    // query.
                    IQueryable<DepartmentCategory> tmp = _dbContext?.DepartmentCategories?.Where(q => q.DepartmentGuid == depGuid);

                    // A null status means no status filter. For example, status true returns only
                    // this department's rows whose Status is true, while status null returns all
                    // of its rows.
                    if (status != null)
                        tmp = tmp?.Where(q => q.Status == status);

                    // If the context, its set or the query is null, null is handed to the list
                    // mapper instead of an empty list.
                    return await MapFromDatabase.MapListAsync(ContextGuid, tmp?.ToList()).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    // Every exception, cancellation included, is logged before it is rethrown with
                    // its original stack trace.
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

        public override IItemAsyncMapper<DepartmentCategory, DepartmentCategoryBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<DepartmentCategoryBusiness, DepartmentCategory> MapToDatabase => Mapper;

        #region Model Class
        /// <summary>
        /// Implements both mapping directions in one class. Each MapAsync works synchronously and
        /// wraps its result in a completed task.
        /// </summary>
        private class mapper : IItemAsyncMapper<DepartmentCategoryBusiness, DepartmentCategory>, IItemAsyncMapper<DepartmentCategory, DepartmentCategoryBusiness>
        {
            public Task<DepartmentCategory> MapAsync(string contextGuid, DepartmentCategoryBusiness source, DepartmentCategory destination = null, string tranName = "", CancellationToken token = default)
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
                    // is created. ContextGuid is not carried to the entity.
                    destination = destination ?? new DepartmentCategory();
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.DepartmentGuid = source.DepartmentGuid;
                    destination.FirstLevel = source.FirstLevel;
                    destination.SecondLevel = source.SecondLevel;
                    destination.ThirdLevel = source.ThirdLevel;

                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public Task<DepartmentCategoryBusiness> MapAsync(string contextGuid, DepartmentCategory source, DepartmentCategoryBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = destination ?? new DepartmentCategoryBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.DepartmentGuid = source.DepartmentGuid;
                    destination.FirstLevel = source.FirstLevel;
                    destination.SecondLevel = source.SecondLevel;
                    destination.ThirdLevel = source.ThirdLevel;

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
            public Task<List<DepartmentCategory>> MapListAsync(string contextGuid, IEnumerable<DepartmentCategoryBusiness> source, List<DepartmentCategory> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<DepartmentCategoryBusiness>> MapListAsync(string contextGuid, IEnumerable<DepartmentCategory> source, List<DepartmentCategoryBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
        #endregion
    }
}
