/*
 * Loads content blacklist rows from the advertising database context and converts them between the
 * database entity and the business object. GetAllAsync gets a context for the given transaction
 * name, reads the ContentBlackLists set and passes the rows to the nested mapper, which copies
 * Guid, Modified and Words field by field. One mapper instance serves both directions through
 * MapFromDatabase and MapToDatabase until Dispose clears it. The context is disposed at the end of
 * the call only when no transaction name was given.
 */
using JallaLio.Entities.Advertise;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using PacketParser.Entities;
using PacketParser.Mapping;
using JallaLio.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Advertise
{
    internal class ContentBlackListPersistanceRepository : PersistenceRepository<ContentBlackListBusiness, ContentBlackList>, IContentBlackListRepository
    {
        public override bool HasStatus => true;

        public override bool HasModified => true;

        /// <summary>
        /// This one mapper is shared by MapFromDatabase and MapToDatabase. Dispose sets it to null,
        /// and after that both properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        #region Constructor
        internal ContentBlackListPersistanceRepository(ContextHolder db)
            : base(db)
        {

        }

        #endregion
        #region Query
        /// <summary>
        /// This method reads list of ContentBlackList.
        /// </summary>
        public async Task<List<ContentBlackListBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
        {
            // The explicit cast expects the holder to return the advertising model context; any
            // other type throws InvalidCastException here, before the try block, so that failure
            // is not logged by this method.
            var _dbContext = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, memberName: "GetAllAsync").ConfigureAwait(false);
            using (var tracker = new JaegerMonitor("GetAllAsync"))
            {
                try
                {
                    // No filter is applied, so every row of ContentBlackLists is loaded with
                    // ToList and then mapped. If the context or its set is null, null is handed to
                    // the list mapper.
                    return await MapFromDatabase.MapListAsync(ContextGuid, _dbContext?.ContentBlackLists?.ToList()).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown without being logged, unlike the other exceptions
                    // caught below.
                    throw;
                }
                catch (Exception ex)
                {
                    // Other failures are logged, then rethrown with throw; so the original stack
                    // trace is kept.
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

                // The flag is set before cleanup. If base.Dispose throws, the exception is logged
                // and rethrown, and later calls still return early.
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

        /// <summary>
        /// Both mapping properties return the same object, typed as the interface for the direction
        /// needed.
        /// </summary>
        public override IItemAsyncMapper<JallaLio.Entities.Advertise.ContentBlackList, ContentBlackListBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<ContentBlackListBusiness, JallaLio.Entities.Advertise.ContentBlackList> MapToDatabase => Mapper;

        #region Model Class
        /// <summary>
        /// Implements both mapping directions in one class. Each MapAsync works synchronously and
        /// wraps its result in a completed task.
        /// </summary>
        private class mapper : IItemAsyncMapper<ContentBlackListBusiness, ContentBlackList>, IItemAsyncMapper<ContentBlackList, ContentBlackListBusiness>
        {
            public Task<ContentBlackList> MapAsync(string contextGuid, ContentBlackListBusiness source, ContentBlackList destination = null, string tranName = "", CancellationToken token = default)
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
                    // is created. Only Guid, Modified and Words are copied, and ContextGuid is not
                    // carried to the entity.
                    destination = destination ?? new ContentBlackList();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Words = source.Words;

                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public Task<ContentBlackListBusiness> MapAsync(string contextGuid, ContentBlackList source, ContentBlackListBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // The new business object is built with the context Guid, and ContextGuid is
                    // assigned again so that a reused destination also ends up tagged with the
                    // current context.
                    destination = destination ?? new ContentBlackListBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Words = source.Words;

                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public Task<List<ContentBlackList>> MapListAsync(string contextGuid, IEnumerable<ContentBlackListBusiness> source, List<ContentBlackList> destination = null, string tranName = "", CancellationToken token = default)
            {
                // List mapping is handed to MapperUtilities with this mapper as the per-item
                // converter. The element type of source decides which MapAsync overload applies.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<ContentBlackListBusiness>> MapListAsync(string contextGuid, IEnumerable<ContentBlackList> source, List<ContentBlackListBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
        #endregion
    }
}
