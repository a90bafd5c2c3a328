/*
 * Stores and loads ticket target detail rows for a master ticket target, converting between
 * business objects and database entities through one private mapper that serves both directions.
 * Saving maps the business items to entities, stamps each with the given master Guid and upserts
 * it, recording each row's outcome in a result object instead of throwing. Loading queries rows by
 * the master's Guid, maps each one back and attaches it to the master. Dispose marks the
 * repository disposed and clears the mapper, after which loading throws ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using EntityCache.Business.Global.Tickets;
using EntityCache.Core;
using EntityCache.Core.Repository.Global.Ticket;
using SharedAccEntityFramworkPersistence.Entities.Global.Tickets;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Global.Tickets
{
    internal class TicketTargetDetailPersistenceRepository : PersistenceMasterRepositoryNoGuid
        <TicketTargetDetailBusiness, TicketTargetDetail>, ITicketTargetDetailRepository
    {
        /// <summary>
        /// Both mapping properties return the same mapper instance, which implements both
        /// directions; once Dispose sets Mapper to null, both return null.
        /// </summary>
        public override IItemAsyncMapper<TicketTargetDetail, TicketTargetDetailBusiness>
            MapFromDatabase => Mapper;

        public override IItemAsyncMapper<TicketTargetDetailBusiness, TicketTargetDetail>
            MapToDatabase => Mapper;

        public bool IsDisposed { get; private set; }

        private mapper Mapper { get; set; } = new mapper();

        public TicketTargetDetailPersistenceRepository(ContextHolder dbContext) : base(dbContext)
        { }

        public override async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<TicketTargetDetailBusiness>
            items, Guid masterGuid, short trycount, CancellationToken token, string tranName)
        {
            // The transaction name is required here and is checked before the try block, so a
            // missing name is thrown to the caller rather than logged.
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            using JaegerMonitor log = new();
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Null or empty input returns an empty result without mapping anything or opening
                // a context.
                if (items is null || !items.Any()) return res;

                var des = await MapToDatabase.MapListAsync(ContextGuid, items, null, tranName, token);
                var dbcontext = await dbContext.GetContextAsync(tranName, 60000);
                foreach (TicketTargetDetail? model in des)
                {
                    // The master Guid passed in overrides whatever the mapper copied from the
                    // business item, so every saved row belongs to the given master.
                    model.MasterGuid = masterGuid;

                    // Rows are upserted on the key (MasterGuid, TargetGuid, TargetType), and each
                    // success is added to the result. If the second of three rows fails, the loop
                    // stops, the result holds one success followed by the error, and the first
                    // row's upsert is not undone here.
                    res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(model
                        , new object[] { model.MasterGuid, model.TargetGuid, model.TargetType })
                    , ReturnedState.Successful);
                }
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception e)
            {
                // Exceptions are logged and stored in the result, not rethrown, so callers must
                // inspect the returned info to detect failure.
                WebErrorLog.Instance.StartLog(e, string.Empty);
                res.AddReturnedValue(e, string.Empty);
            }
            return res;
        }

        public async Task GetAllAsync(TicketTargetBusiness master,
            CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);

            using JaegerMonitor log = new();
            // The context is cast to Global_ModelContext before the try block, so a context of
            // another type throws InvalidCastException that is not logged and never reaches the
            // finally block.
            Global_ModelContext dbCon = (Global_ModelContext)
                await dbContext.GetContextAsync(tranName, 60000);

            try
            {
                // The query is deferred and only runs when the loop enumerates it, mapping and
                // attaching one row at a time.
                var data = dbCon.TicketTargetDetail.Where(x => x.MasterGuid == master.Guid);

                if (data is not null)
                    foreach (TicketTargetDetail? item in data)
                    {
                        TicketTargetDetailBusiness Item = await MapFromDatabase.MapAsync(ContextGuid, item
                            , null, tranName, token);
                        // Each mapped detail is handed to the master, which collects the loaded
                        // details.
                        await master.AddDetailAsync(Item, token);
                    }
            }
            catch (ThreadAbortException) { throw; }
            catch (OperationCanceledException) { throw; }
            catch (Exception e)
            {
                // A failure whose message reports a user cancellation is turned into
                // OperationCanceledException without being logged; any other error is logged and
                // rethrown.
                if (e.Message.Contains("Operation cancelled by user.")) throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e, string.Empty);
                throw;
            }
            finally
            {
                // The context is disposed here only when no transaction name was given; under a
                // named transaction it is left open for other calls that share it.
                if (string.IsNullOrEmpty(tranName)) await dbCon.DisposeAsync();
            }
        }


        #region mapper
        private class mapper : IItemAsyncMapper<TicketTargetDetailBusiness, TicketTargetDetail>,
           IItemAsyncMapper<TicketTargetDetail, TicketTargetDetailBusiness>
        {
            #region IItemAsyncMapper<TicketTargetDetailBusiness, TicketTargetDetail> Members
            /// <summary>
            /// Maps a business item to an entity. A null source yields null, and a supplied
            /// destination is reused, with only the three key fields overwritten.
            /// </summary>
            public Task<TicketTargetDetail> MapAsync(string contextGuid, TicketTargetDetailBusiness source,
               TicketTargetDetail destination = default!, string tranName = "",
               CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination is null) destination = new TicketTargetDetail();
                    destination.MasterGuid = source.MasterGuid;
                    destination.TargetGuid = source.TargetGuid;
                    destination.TargetType = source.TargetType;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.")) throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e, string.Empty);
                    throw;
                }
            }

            public Task<TicketTargetDetailBusiness> MapAsync(string contextGuid, TicketTargetDetail source,
               TicketTargetDetailBusiness destination = default!, string tranName = "",
               CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // The context Guid is passed to the constructor and is also set again below,
                    // so a caller-supplied destination is stamped with the current context too.
                    if (destination is null) destination = new TicketTargetDetailBusiness(contextGuid);
                    destination.MasterGuid = source.MasterGuid;
                    destination.TargetGuid = source.TargetGuid;
                    destination.TargetType = source.TargetType;
                    destination.ContextGuid = contextGuid;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.")) throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e, string.Empty);
                    throw;
                }
            }

            /// <summary>
            /// List mapping is delegated to MapperUtilities, with this instance cast to the
            /// matching interface to choose the direction.
            /// </summary>
            public Task<List<TicketTargetDetail>> MapListAsync(string contextGuid, IEnumerable<TicketTargetDetailBusiness> source,
                List<TicketTargetDetail> destination = default!, string tranName = "",
                CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid,
                    (IItemAsyncMapper<TicketTargetDetailBusiness, TicketTargetDetail>)this,
                        destination, tranName, 20);
            }

            public Task<List<TicketTargetDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<TicketTargetDetail> source,
                List<TicketTargetDetailBusiness> destination = default!, string tranName = "",
                CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<TicketTargetDetail,
                    TicketTargetDetailBusiness>)this, destination, tranName, 20);
            }
            #endregion
        }
        #endregion


        /// <summary>
        /// Repeated calls return early; any error during cleanup is logged and swallowed rather
        /// than thrown from Dispose.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e, string.Empty);
            }
        }
    }
}
