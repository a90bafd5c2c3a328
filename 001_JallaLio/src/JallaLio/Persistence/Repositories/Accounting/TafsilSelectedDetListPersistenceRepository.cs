/*
 * Converts between TafsilSelectedDetListBusiness objects and TafsilSelectedDetails database rows
 * for a repository built on PersistenceMasterRepository. One nested mapper instance serves both
 * directions through MapFromDatabase and MapToDatabase, and Dispose clears it. Single-item mapping
 * copies Guid, Modified, HGuid, HType, MasterGuid and Description. When mapping from the database,
 * HGuid is set through an async call that receives the accounting system value and the transaction
 * name. List mapping hands the work to MapperUtilities with maxParalelAsyncTasks set to 20. Errors
 * whose message matches the cancellation or closed-connection text become
 * OperationCanceledException, and other errors are logged and rethrown.
 */
using JallaLio.Entities.Accounting;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{

    internal class TafsilSelectedDetListPersistenceRepository : PersistenceMasterRepository<TafsilSelectedDetListBusiness, TafsilSelectedDetails>, ITafsilSelectedDetListRepository
    {

        #region Constructors

        public TafsilSelectedDetListPersistenceRepository(ContextHolder db) : base(db)
        {

        }

        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                // This guard makes repeated Dispose calls do nothing, and setting the flag first
                // means base.Dispose is reached at most once.
                if (IsDisposed) return;
                IsDisposed = true;

                // Once the mapper is cleared, MapFromDatabase and MapToDatabase return null.
                this.Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                // Any exception thrown during disposal is logged and swallowed, so Dispose does
                // not throw to its caller.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion

        #region Mapping
        /// <summary>
        /// A single instance implements both mapping interfaces, so both properties hand out the
        /// same object.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public override IItemAsyncMapper<TafsilSelectedDetails, TafsilSelectedDetListBusiness> MapFromDatabase
        {
            get { return Mapper; }
        }

        public override IItemAsyncMapper<TafsilSelectedDetListBusiness, TafsilSelectedDetails> MapToDatabase
        {
            get { return Mapper; }
        }
        /// <summary>
        /// Both directions live in one class, and the two MapAsync overloads are told apart by
        /// their source parameter type.
        /// </summary>
        class mapper : IItemAsyncMapper<TafsilSelectedDetListBusiness, TafsilSelectedDetails>,
             IItemAsyncMapper<TafsilSelectedDetails, TafsilSelectedDetListBusiness>
        {
            #region ToDatabase
            public Task<TafsilSelectedDetails> MapAsync(
                string contextGuid, TafsilSelectedDetListBusiness source,
                TafsilSelectedDetails destination,
                string tranName = "",
                CancellationToken token = default(CancellationToken))
            {
                try
                {
                    // A null source yields a null result, whatever destination was passed in.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A destination passed in by the caller is updated in place; otherwise a new
                    // row is created.
                    if (destination == null) { destination = new TafsilSelectedDetails(); }

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.HGuid = source.HGuid;
                    destination.HType = source.HType;
                    destination.MasterGuid = source.MasterGuid;
                    destination.Description = source.Description;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // The exception message text is matched so that a cancelled command or a
                    // closed connection surfaces as cancellation and is not logged.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public async Task<TafsilSelectedDetListBusiness> MapAsync(
                string contextGuid, TafsilSelectedDetails source,
                TafsilSelectedDetListBusiness destination = null,
                string tranName = "",
                CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null) { destination = new TafsilSelectedDetListBusiness(contextGuid); }

                    // This is assigned even when the destination was supplied, so a reused object
                    // is bound to the current contextGuid.
                    destination.ContextGuid = contextGuid;

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    // HGuid is set through SetHGuidAsync instead of plain assignment, with
                    // EnSystem.Acc, the token and tranName passed along. ConfigureAwait(false)
                    // keeps the continuation off the caller's context.
                    await destination.SetHGuidAsync(source.HGuid, EnSystem.Acc, token, tranName).ConfigureAwait(false);
                    destination.HType = source.HType;
                    destination.MasterGuid = source.MasterGuid;
                    destination.Description = source.Description;

                    return destination;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public Task<List<TafsilSelectedDetails>> MapListAsync(
                string contextGuid,
                IEnumerable<TafsilSelectedDetListBusiness> source,
                List<TafsilSelectedDetails> destination = null,
                string tranName = "",
                CancellationToken token = default(CancellationToken))
            {
                // Each item goes back through this mapper's single-item MapAsync by way of
                // MapperUtilities, with 20 passed as maxParalelAsyncTasks.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, maxParalelAsyncTasks: 20);
            }

            #endregion
            #region FromDatabase

            public Task<List<TafsilSelectedDetListBusiness>> MapListAsync(
                string contextGuid,
                IEnumerable<TafsilSelectedDetails> source,
                List<TafsilSelectedDetListBusiness> destination = null,
                string tranName = "",
                CancellationToken token = default(CancellationToken))
            {
                // This direction uses the same delegation, so each item runs through the awaited
                // SetHGuidAsync path.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, maxParalelAsyncTasks: 20);
            }
            #endregion
        }
        #endregion


    }
}
