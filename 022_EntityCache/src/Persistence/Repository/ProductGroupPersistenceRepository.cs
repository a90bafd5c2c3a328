/*
 * Keeps product groups in a local SQLite table and hands them to callers as business objects. A
 * nested mapper copies each field between the stored ProductGroup row and PrdGroupBusiness in both
 * directions, and the base repository reaches it through MapFromDatabase and MapToDatabase. The
 * query methods follow one pattern: refuse to run once disposed, read rows through
 * AsyncConnection, map them and return null after logging any failure. DeleteRangeAsync holds the
 * shared database semaphore for its whole loop, and Dispose clears the mapper, so no mapping works
 * after disposal.
 */
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    internal class ProductGroupPersistenceRepository : PersistenceSyncRepository<PrdGroupBusiness, ProductGroup>, IProductGroupRepository
    {
        /// <summary>
        /// One instance serves both directions, so the same object is returned for reading and for
        /// writing.
        /// </summary>
        private class mapper : IItemAsyncMapper<PrdGroupBusiness, ProductGroup>,
            IItemAsyncMapper<ProductGroup, PrdGroupBusiness>
        {
            /// <summary>
            /// Business to row: a null source yields null whatever destination was passed, and a
            /// missing destination is created here. There is no await, so the task is already
            /// complete when it is returned. If a copy throws, the error is logged and the partly
            /// filled destination is still returned.
            /// </summary>
            public async Task<ProductGroup> MapAsync(string contextGuid, PrdGroupBusiness source, ProductGroup destination = null, string tranName = "", CancellationToken token = default)
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                if (destination == null)
                {
                    destination = new ProductGroup();
                }
                try
                {
                    destination.Level = source.Level;
                    destination.Code = source.Code;
                    destination.Description = source.Description;
                    destination.FullCode = source.FullCode;
                    destination.HtmlFull = source.HtmlFull;
                    destination.HtmlQuick = source.HtmlQuick;
                    destination.Name = source.Name;
                    destination.Pic = source.Pic;
                    destination.Special = source.Special;
                    destination.Status = source.Status;
                    destination.TechInfoData = source.TechInfoData;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ParentGuid = source.ParentGuid;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.Slug = source.Slug;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            /// <summary>
            /// Row to business: a new object is built with the caller's context when none is given.
            /// ContextGuid is also set on a reused destination so it joins the current context.
            /// </summary>
            public async Task<PrdGroupBusiness> MapAsync(string contextGuid, ProductGroup source, PrdGroupBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                if (destination == null)
                {
                    destination = new PrdGroupBusiness(contextGuid);
                }
                try
                {
                    destination.ContextGuid = contextGuid;
                    destination.Level = source.Level;
                    destination.Code = source.Code;
                    destination.Description = source.Description;
                    destination.FullCode = source.FullCode;
                    destination.HtmlFull = source.HtmlFull;
                    destination.HtmlQuick = source.HtmlQuick;
                    destination.Name = source.Name;
                    destination.Pic = source.Pic;
                    destination.Special = source.Special;
                    destination.Status = source.Status;
                    destination.TechInfoData = source.TechInfoData;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ParentGuid = source.ParentGuid;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.Slug = source.Slug;
                    // A freshly loaded group is marked unchanged, so it counts as matching the
                    // stored row until it is edited.
                    destination.ChangeStatus = EntityChangeSt.None;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            /// <summary>
            /// Each list form passes itself as the item mapper to the shared utility, which maps
            /// every element through the single-item overloads above.
            /// </summary>
            public Task<List<ProductGroup>> MapListAsync(string contextGuid, IEnumerable<PrdGroupBusiness> source, List<ProductGroup> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            }

            public Task<List<PrdGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<ProductGroup> source, List<PrdGroupBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

        }
        /// <summary>
        /// Set to null by Dispose, after which both mapper properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public ProductGroupPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }

        /// <summary>
        /// The mapper copies Status and Modified in both directions, and these flags tell the base
        /// class that product groups carry them.
        /// </summary>
        public override bool HasStatus => true;

        public override bool HasModified => true;

        /// <summary>
        /// Matches every group whose Name contains the given text. The disposed check sits outside
        /// the try, so that exception reaches the caller, while query or mapping errors are logged
        /// and give null.
        /// </summary>
        public async Task<IEnumerable<PrdGroupBusiness>> GetListByGrpNameAsync(string name, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (JaegerMonitor monitor = new JaegerMonitor("GetListByGrpNameAsync"))
            {
                try
                {
                    var result = await AsyncConnection.Table<ProductGroup>().Where(x => x.Name.Contains(name)).ToListAsync();

                    return await MapFromDatabase.MapListAsync(ContextGuid, result);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Finds the first row with this FullCode. When there is no match, the mapper turns the
        /// null row into a null result, so callers get null both for no match and for a failure.
        /// </summary>
        public async Task<PrdGroupBusiness> GetAsync(long fullCode, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (JaegerMonitor monitor = new JaegerMonitor("GetAsync"))
            {
                try
                {
                    var result = await AsyncConnection.Table<ProductGroup>().FirstOrDefaultAsync(x => x.FullCode == fullCode);

                    return await MapFromDatabase.MapAsync(ContextGuid, result);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Looks up a group by exact Name equality, unlike GetListByGrpNameAsync, which matches
        /// part of a name.
        /// </summary>
        public async Task<PrdGroupBusiness> GetAsync(string name, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (JaegerMonitor monitor = new JaegerMonitor("GetAsync"))
            {
                try
                {
                    var result = await AsyncConnection.Table<ProductGroup>().FirstOrDefaultAsync(x => x.Name == name);

                    return await MapFromDatabase.MapAsync(ContextGuid, result);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }


        /// <summary>
        /// Picks the code for a new child. With an empty parent Guid every row counts, otherwise
        /// only the parent's children do. Example: sibling codes 100, 101 and 105 give 106, and no
        /// rows give 100. The disposed check is inside the try, so a disposed repository is logged
        /// and also gives 100.
        /// </summary>
        public async Task<long> GetNextCodeAsync(Guid parent, string tranName)
        {
            try
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                var result =
                    await
                        AsyncConnection?.Table<ProductGroup>()
                            ?.Where(m => (m.ParentGuid == parent) || (parent == Guid.Empty)).ToListAsync();

                // The null-conditional count is false for a null list, so that case also falls
                // through to 100.
                return result?.Count > 0 ? result.Max(m => m.Code) + 1 : 100;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return 100;
            }
        }

        public async Task<IEnumerable<PrdGroupBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (JaegerMonitor monitor = new JaegerMonitor("GetAllAsync"))
            {
                try
                {
                    // The token argument is not applied here: every row is loaded, then filtered
                    // by search text and status before mapping.
                    var result1 = await AsyncConnection.Table<ProductGroup>().ToListAsync();
                    // A null status keeps every row and a blank search keeps every name. When a
                    // search is given, rows with a null Name are dropped rather than throwing.
                    var filtered = result1.Where(x => (status == null || x.Status == status) &&
                                                      (string.IsNullOrWhiteSpace(search) || (x.Name?.Contains(search) ?? false))).ToList();
                    var mb5 = await MapFromDatabase.MapListAsync(ContextGuid, filtered);
                    return mb5;
                }//end try 
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Deletes each item by Guid one at a time while holding Locks.DbSemaphore, so these
        /// deletes do not run alongside other work that takes the same lock.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<PrdGroupBusiness> items)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            // The wait comes before the try, so the finally only releases a semaphore this call
            // actually acquired.
            await Locks.DbSemaphore.WaitAsync();
            try
            {
                // An empty sequence deletes nothing. A failure on one item stops the loop with
                // earlier deletes kept, and the exception goes to the caller because there is no
                // catch.
                foreach (var item in items)
                {
                    await
                        AsyncConnection.Table<ProductGroup>().DeleteAsync(x => x.Guid == item.Guid);
                }

            }
            finally
            {
                Locks.DbSemaphore.Release();
            }
            // Reached only when every delete finished, and it returns a default result object.
            return new ReturnedSaveFuncInfo();

        }

        public async Task<ReturnedSaveFuncInfoWithValue<bool>> HasImageAsync(string fileName, string tranName)
        {
            throw new NotImplementedException("از کش بخون دوست عزیز");

        }

        #region Implementation of IDisposable

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Safe to call more than once: only the first call clears the mapper and disposes the
        /// base. Any error is logged instead of being thrown from Dispose.
        /// </summary>
        public override void Dispose()
        {

            try
            {
                if (IsDisposed)
                {
                    return;
                }

                // The flag is set before teardown, so the query methods reject calls even if base
                // disposal fails partway.
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        #endregion

        public void ResetCache(string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<IEnumerable<PrdGroupBusiness>> GetChildrenAsync(Guid parentGuid, string tranName)
        {
            throw new NotImplementedException("داداش از کش استفاده کن");
        }

        /// <summary>
        /// Exposed to the base class, which maps in both directions through the one Mapper
        /// instance.
        /// </summary>
        public override IItemAsyncMapper<ProductGroup, PrdGroupBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<PrdGroupBusiness, ProductGroup> MapToDatabase => Mapper;
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<PrdGroupBusiness> GetAsync(long fullCode, CancellationToken token, string tranName = null) => GetAsync(fullCode, tranName);
        public Task<PrdGroupBusiness> GetAsync(string name, CancellationToken token, string tranName = null) => GetAsync(name, tranName);
        public Task<IEnumerable<PrdGroupBusiness>> GetChildrenAsync(Guid parentGuid, CancellationToken token, string tranName = null) => GetChildrenAsync(parentGuid, tranName);
        public Task<IEnumerable<PrdGroupBusiness>> GetListByGrpNameAsync(string name, CancellationToken token, string tranName = null) => GetListByGrpNameAsync(name, tranName);
        public Task<long> GetNextCodeAsync(Guid parent, CancellationToken token, string tranName = null) => GetNextCodeAsync(parent, tranName);
        public Task<ReturnedSaveFuncInfoWithValue<bool>> HasImageAsync(string fileName, CancellationToken token, string tranName = null) => HasImageAsync(fileName, tranName);
        public void ResetCache(CancellationToken token, string tranName = null) => ResetCache(tranName);

    }
}
