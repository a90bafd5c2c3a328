/*
 * Reads title black-list entries from the database, filtered by search words and status, and maps
 * them between the stored TitleBlackList entity and TitleBlackListBusiness. GetAllAsync gets a
 * context by transaction name, builds and runs the query, then maps the rows through the nested
 * mapper. That one mapper serves both directions for the base repository through MapFromDatabase
 * and MapToDatabase. Dispose sets Mapper to null, so both accessors return null after disposal.
 */
using JallaLio.Entities.Advertise;
using JallaLio.Model;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
namespace JallaLio.Persistence.Repositories.Advertise
{
    internal class TitleBlackListPersistanceRepository : PersistenceRepository<TitleBlackListBusiness, TitleBlackList>,
        ITitleBlackListRepository
    {



        #region Static Accessors

        /// <summary>
        /// One instance implements both mapping interfaces, so the two accessors near the end of
        /// the class hand out this same object.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();



        #endregion
        #region Setup

        public TitleBlackListPersistanceRepository(ContextHolder db) : base(db)
        {

        }
        /// <summary>
        /// These flags tell the base repository that the entity has Status and Modified fields, the
        /// same fields the mapper copies in both directions.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        #endregion Setup

        #region Read Operations

        public async Task<List<TitleBlackListBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
        {
            // The context belongs to the transaction named by tranName. When tranName is null or
            // empty, this method owns it and disposes it in the finally block.
            var Context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using var jaegerTrace = new JaegerMonitor();

            List<TitleBlackListBusiness> businesses;

            try
            {
                // The search is split into words, and each non-empty word adds its own LIKE
                // filter. The filters are combined with AND, so "foo bar" matches "bar and foo"
                // but not "foo" alone. A null search gives null words, which leaves the query
                // unfiltered.
                var words = search?.FixString()?.SplitString();

                token.ThrowIfCancellationRequested();

                IQueryable<TitleBlackList> qeury = Context.TitleBlackLists;

                foreach (var word in words ?? new List<string>())
                {
                    if (!string.IsNullOrEmpty(word))
                    {
                        qeury = qeury.Where(p =>
                        EF.Functions.Like(p.Words, $"%{word}%"));
                    }
                }
                // A null status skips status filtering, so both active and inactive entries are
                // returned.
                if (status != null)
                {
                    qeury = qeury.Where(p => p.Status == status.Value);

                }
                token.ThrowIfCancellationRequested();
                // ToList runs the query synchronously. After the check above, the token is not
                // consulted again.
                var result = qeury.ToList();
                // ContextGuid comes from the base class and is stamped onto every business object
                // the mapper creates.
                businesses = await MapFromDatabase.MapListAsync(ContextGuid, result);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown without logging. Any other exception is logged and then
                // rethrown.
                throw;
            }
            catch (Exception e)
            {
                e.StartLog();
                throw;
            }
            finally
            {
                // Only a context obtained without a transaction name is disposed. A transactional
                // context stays open for the later steps of its transaction.
                if (string.IsNullOrEmpty(tranName))
                {
                    await Context.DisposeAsync().ConfigureAwait(false);
                }
            }
            return businesses;
        }
        #endregion Read Operations
        #region Connection

        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                // The flag is set before the base cleanup runs, so a repeated Dispose call returns
                // at once.
                if (IsDisposed)
                    return;

                IsDisposed = true;

                // From here on, MapFromDatabase and MapToDatabase both return null.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                e.StartLog(); throw;
            }
        }
        #endregion Connection
        #region Protected Methods
        public override IItemAsyncMapper<TitleBlackList, TitleBlackListBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<TitleBlackListBusiness, TitleBlackList> MapToDatabase => Mapper;
        #endregion
        #region Parser
        private class mapper : IItemAsyncMapper<TitleBlackListBusiness, TitleBlackList>, IItemAsyncMapper<TitleBlackList, TitleBlackListBusiness>
        {
            #region File to Business

            #region Source to Destination - Complex

            #region Async

            public Task<TitleBlackList> MapAsync(string contextGuid, TitleBlackListBusiness source, TitleBlackList destination = null, String tranName = "", CancellationToken token = default)
            {
                using var jaegerTrace = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        // A null source yields a null result, even when a destination was
                        // supplied.
                        destination = null; return Task.FromResult(destination);
                    }

                    // A supplied destination is updated in place. Only Guid, Modified, Status and
                    // Words are copied, and other fields keep their values.
                    if (destination == null) { destination = new TitleBlackList(); }


                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.Words = source.Words;
                }
                catch (Exception e) { e.StartLog(); throw; }

                return Task.FromResult(destination);

            }
            #endregion Async
            #endregion Source to Destination - Complex
            #endregion File To Business
            #region FileListToBusinessList
            #region Async
            public Task<List<TitleBlackList>> MapListAsync(string contextGuid, IEnumerable<TitleBlackListBusiness> source, List<TitleBlackList> destination = null, String tranName = "", CancellationToken token = default)
            {
                // Delegates to the shared list-mapping extension, passing this mapper for each
                // item and a limit of 20 parallel tasks.
                return source.MapListAsync(contextGuid, this, destination, tranName, maxParalelAsyncTasks: 20);

            }
            #endregion Async
            #endregion FileListToBusinessList
            #region BusinessListTo FileList
            #region Async
            public Task<List<TitleBlackListBusiness>> MapListAsync(string contextGuid, IEnumerable<TitleBlackList> source, List<TitleBlackListBusiness> destination = null, String tranName = "", CancellationToken token = default)
            {
                // The reverse list mapping uses the same extension and limit, with the per-item
                // MapAsync below.
                return source.MapListAsync(contextGuid, this, destination, tranName, maxParalelAsyncTasks: 20);
            }
            #endregion Async
            #endregion BusinessListTo FileList
            #region Business To File
            #region Destination to Source - Complex

            #region Async

            public Task<TitleBlackListBusiness> MapAsync(string contextGuid, TitleBlackList source, TitleBlackListBusiness destination = null, String tranName = "", CancellationToken token = default)
            {
                using var jaegerTrace = new JaegerMonitor();
                try
                {
                    if (source == null) { destination = null; return Task.FromResult(destination); }

                    if (destination == null) { destination = new TitleBlackListBusiness(contextGuid); }

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.Words = source.Words;
                }
                catch (Exception e) { e.StartLog(); throw; }

                return Task.FromResult(destination);

            }
            #endregion Async
            #endregion Destination to Source - Complex
            #endregion Business To File

        }
        #endregion

    }
}
