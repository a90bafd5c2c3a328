/*
 * Reads and writes tickets in SQLite on top of the shared sync repository base. It adds text
 * search, predicate search, newest-first listing, and a raw SQL update of a ticket's modified time
 * and last conversation text. FullSearchAsync, UpdateModifiedAsync, GetLatest and SearchAsync
 * first throw ObjectDisposedException if the repository is disposed. Each then opens a monitor
 * scope that ends with the method, queries AsyncConnection, and turns rows into TicketBusiness
 * objects through the private mapper. Failures are logged and returned as null, an empty list or a
 * failure info object, never rethrown. Only UpdateModifiedAsync takes Locks.DbSemaphore, and only
 * it retries.
 */
using EntityCache.Business.Tickets;
using EntityCache.Core.Repository;
using EntityCache.Entities.Tickets;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Tickets
{
    internal partial class TicketPersistenceRepository : PersistenceSyncRepository<TicketBusiness, Ticket>, ITicketRepository
    {
        /// <summary>
        /// One mapper instance backs both MapFromDatabase and MapToDatabase; it is settable so
        /// Dispose can clear it.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public TicketPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// Matches tickets whose Title contains value and, when status is given, whose Status
        /// equals it; a null status leaves Status unfiltered. Both no match and a failed query
        /// return null, so callers must treat null as an empty result.
        /// </summary>
        public async Task<IEnumerable<TicketBusiness>> FullSearchAsync(String value, bool? status, string traName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using var monitor = new JaegerMonitor(nameof(FullSearchAsync));
            try
            {
                var query = AsyncConnection.Table<Ticket>().Where(w => w.Title.Contains(value));
                if (status != null)
                {
                    // Added as a second Where only when a status was supplied, narrowing the title
                    // match.
                    query=query.Where(q => q.Status == status);
                }
                var rtnList = await query.ToListAsync();
                if (rtnList.Any())
                {
                    return await MapFromDatabase.MapListAsync(ContextGuid, rtnList, new List<TicketBusiness>(),"");
                }
                return null;

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);

                return null;
            }
        }
        /// <summary>
        /// Updates the parent ticket of a detail. It sets modified to the current local time as
        /// text and LastConversation to the detail's Description, finding the row by the detail's
        /// MasterGuid.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateModifiedAsync(TicketDetBusiness ticketDet, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using var monitor = new JaegerMonitor(nameof(UpdateModifiedAsync));
            try
            {
                // The inner finally releases the semaphore before the catch below can retry. That
                // lets the recursive call acquire it again instead of waiting on a hold it never
                // gave back.
                await Locks.DbSemaphore.WaitAsync();
                try
                {
                    // The placeholders bind in order: the timestamp text, the detail description,
                    // then the master guid.
                    string sql = @"update Ticket set modified=? , LastConversation=? where Guid=?";

                    await AsyncConnection.ExecuteAsync(sql, DateTime.Now.ToString(), ticketDet.Description, ticketDet.MasterGuid);
                }
                finally
                {
                    Locks.DbSemaphore.Release();
                }
                return new ReturnedSaveFuncInfo();
            }
            catch (Exception ex)
            {
                // Each failure with tries left waits a second and calls again with one fewer try.
                // For example, tryCount 2 gives up to three attempts, while 0 or less fails on the
                // first error.
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    // The retry's result is returned; the exception is logged and returned only
                    // when no tries are left.
                    return await UpdateModifiedAsync(ticketDet, (--tryCount), tranName);
                }
                WebErrorLog.ErrorLogInstance.StartLog(ex);

                return new ReturnedSaveFuncInfo(ex);
            }
        }

      
        /// <summary>
        /// Repeated calls return early, and errors during disposal are logged instead of thrown;
        /// clearing Mapper leaves both mapping properties null afterwards.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                Mapper = null;
                base.Dispose();

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Returns up to count tickets with the greatest DateM, newest first; with count 10 and 25
        /// rows stored, the ten latest come back. Unlike FullSearchAsync, no rows and errors both
        /// yield an empty list, never null.
        /// </summary>
        public async Task<List<TicketBusiness>> GetLatest(int count, string traName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using var monitor = new JaegerMonitor(nameof(GetLatest));
            try
            {
                var rtnList = await AsyncConnection.Table<Ticket>()
                    .OrderByDescending(x => x.DateM)
                    .Take(count).ToListAsync();
                if (rtnList.Any())
                {
                    return await MapFromDatabase.MapListAsync(ContextGuid, rtnList, new List<TicketBusiness>(),"");
                }
                else
                {
                    return new List<TicketBusiness>();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return new List<TicketBusiness>();
            }
        }

        public Task<IEnumerable<TicketBusiness>> GetAllByCustomerAsync(string cusGuid, bool? status, string traName)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Converts the predicate written against ITicket into one over the concrete Ticket type,
        /// so Table&lt;Ticket&gt;().Where can take it, then maps the matching rows. At most 1000
        /// rows are read: takeCount 5000 becomes 1000, while 50 stays 50. No rows and errors both
        /// return null.
        /// </summary>
        public async Task<IEnumerable<TicketBusiness>> SearchAsync<TKey>(Expression<Func<ITicket, bool>> predicate, Expression<Func<ITicket, TKey>> orderby, int takeCount, bool descending, string traName)
        {

            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using var monitor = new JaegerMonitor(nameof(SearchAsync));
            try
            {
                if (takeCount > 1000)
                {
                    takeCount = 1000;
                }
                var exp = ExtensionUtilities.ConvertToConcreteExpression<Ticket, ITicket>(predicate);
                var rtnList = await AsyncConnection.Table<Ticket>().Where(exp).Take(takeCount).ToListAsync();

                if (rtnList == null || rtnList.Count <= 0)
                {
                    return null;
                }
                return await MapFromDatabase.MapListAsync(ContextGuid, rtnList);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);

                return null;
            }
        }
        public override IItemAsyncMapper<Ticket, TicketBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<TicketBusiness, Ticket> MapToDatabase => Mapper;
        private class mapper :
            IItemAsyncMapper<TicketBusiness, Ticket>,
            IItemAsyncMapper<Ticket, TicketBusiness>



        {
            /// <summary>
            /// Business-to-row direction. A null source gives null even if a destination was
            /// passed. Otherwise the row is filled in place or created. An exception is logged, and
            /// the partly filled row is returned.
            /// </summary>
            public async Task<Ticket> MapAsync(string contextGuid, TicketBusiness source, Ticket destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                    {
                        destination = new Ticket();
                    }
                    destination.Guid = source.Guid;
                    destination.SourceType = source.SourceType;
                    // SourceGuid is stored in its string form; the reverse direction parses it
                    // back.
                    destination.Source = source.SourceGuid.ToString();
                    destination.Title = source.Title;
                    destination.DateM = source.DateM;
                    destination.DateSh = source.DateSh;
                    destination.Desc = source.Description;
                    destination.PartGuid = source.PartGuid;
                    // StatusId is cast straight to TicketStatusEnum with no range check, so the
                    // short values and the enum values must line up.
                    destination.TicketStatus = (TicketStatusEnum)source.StatusId;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.Modified = source.Modified;

                }
                catch (Exception ex)
                {

                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }


            /// <summary>
            /// Row-to-business direction with the same null and error handling. ContextGuid is
            /// reassigned even on a supplied destination, rebinding a reused object to the caller's
            /// context.
            /// </summary>
            public async Task<TicketBusiness> MapAsync(string contextGuid, Ticket source, TicketBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                    {
                        destination = new TicketBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.SourceType = source.SourceType;
                    // A Source that is not a valid Guid string, including null or empty, becomes
                    // Guid.Empty instead of throwing.
                    destination.SourceGuid = Guid.TryParse(source.Source, out var sourceGuid) ? sourceGuid : Guid.Empty;
                    destination.Title = source.Title;
                    destination.DateM = source.DateM;

                    destination.Description = source.Desc;
                    destination.PartGuid = source.PartGuid;
                    // Reverses the enum cast, storing the status back as a short.
                    destination.StatusId = (short)source.TicketStatus;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.Modified = source.Modified;
                    // A ticket that maps without error always comes out marked Edited, whatever
                    // its state before loading.
                    destination.ChangeStatus = EntityChangeSt.Edited;
                }
                catch (Exception ex)
                {

                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            /// <summary>
            /// Both list forms delegate to MapperUtilities with this mapper, which can dispatch to
            /// the matching single-item MapAsync. The cancellation token is not passed on.
            /// </summary>
            public async Task<List<Ticket>> MapListAsync(string contextGuid, IEnumerable<TicketBusiness> source, List<Ticket> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public async Task<List<TicketBusiness>> MapListAsync(string contextGuid, IEnumerable<Ticket> source, List<TicketBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

       
    }
}
