/*
 * Loads note records from the accounting database context and converts them between the database
 * entity and the business object, on top of a sync persistence repository base. Each query method
 * gets its context from the shared holder by transaction name. When that name is null or empty,
 * the method owns the context and disposes it in its finally block; otherwise the context stays
 * open for the transaction. Loaded rows go through the nested mapper, which copies fields one by
 * one and marks each business object Fresh. The list query builds an IQueryable from optional
 * filter conditions, all combined with AND.
 */
using JallaLio.Entities.Accounting.Note;
using JallaLio.Model;
using JallaLio.Persistence.Core.Sync;
using EntityCache.Business.Accounting.Note;
using EntityCache.Core.Repository.Accounting.Note;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.NoteRepo
{
    /// <summary>
    /// Repository for notes: the base class gets the two map properties below, and this class adds
    /// group counting and two list queries.
    /// </summary>
    internal class NotePersistenceRepository :
        PersistenceSyncRepository<NoteBusiness, Note>,
        INoteRepository,
        IEditableDelivery
    {
        /// <summary>
        /// A single instance serves both mapping directions. Dispose sets it to null, so after that
        /// both map properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        /// <summary>
        /// These overrides report true to the base repository, matching the Status and Modified
        /// fields the mapper copies.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public bool IsDisposed { get; private set; } = false;

        /// <summary>
        /// Returns the same object as MapToDatabase, seen through the other interface direction.
        /// </summary>
        public override IItemAsyncMapper<Note, NoteBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }

        public override IItemAsyncMapper<NoteBusiness, Note> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }

        public override IItemMapper<Note, NoteBusiness> MapFromDatabaseNoneAsync
        {
            get
            {
                throw new NotImplementedException();
            }
        }


        /// <summary>
        /// The context holder goes to the base; the methods below reach it through the inherited
        /// dbContext member.
        /// </summary>
        public NotePersistenceRepository(ContextHolder db)
            : base(db)
        {
        }

        /// <summary>
        /// Counts the notes whose GroupGuid equals groupGuid; a group with no notes gives 0.
        /// </summary>
        public async Task<int> CountNumbersInGroupAsync(Guid groupGuid, CancellationToken token, string tranName)
        {
            // The cast throws InvalidCastException if the holder hands back a context of another
            // type, and this happens before the try block.
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);
            // The using declaration disposes the monitor at the end of the method, so the traced
            // span also covers the context disposal in finally.
            using var traceMonitor = new JaegerMonitor(nameof(CountNumbersInGroupAsync));
            try
            {
                var result = dbContext.Note.Count(x => x.GroupGuid == groupGuid);
                return result;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // A named transaction shares its context with later calls, so only a context
                // fetched without a name is disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync(nameof(CountNumbersInGroupAsync));
            }
        }

        /// <summary>
        /// Returns the notes of one group, optionally narrowed to one status. When nothing matches
        /// it returns null, not an empty sequence.
        /// </summary>
        public async Task<IEnumerable<NoteBusiness>> GetAllAsync(Guid groupGuid, NoteStatus? status, CancellationToken token, string tranName)
        {
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);
            using var traceMonitor = new JaegerMonitor(nameof(GetAllAsync));

            IEnumerable<NoteBusiness> res = null;

            try
            {
                // If the Note set were null, the null-conditional would leave query null, and the
                // method would return null.
                IQueryable<Note> query = dbContext.Note
                    ?.Where(q => q.GroupGuid == groupGuid);

                // A null status leaves the query unfiltered, so notes of every status in the group
                // are returned.
                if (status != null)
                    query = query?.Where(q => q.Status == status);

                // Any runs its own existence query before ToListAsync loads the rows, so a match
                // costs two round trips.
                if (query != null && query.Any())
                {
                    var mapper = MapFromDatabase;
                    // Each mapped NoteBusiness is stamped with this repository's ContextGuid.
                    var contextGuid = ContextGuid;
                    var dbLst = await query.ToListAsync(token);

                    res = await mapper.MapListAsync(contextGuid, dbLst, tranName: tranName, token: token);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync(nameof(GetAllAsync));
            }

            return res;
        }

        /// <summary>
        /// Applies every set filter field with AND logic, maps the rows, and sorts them newest
        /// DateSarResidM first. Returns null when the token is cancelled at a checkpoint or no row
        /// matches.
        /// </summary>
        public async Task<List<NoteBusiness>> GetAllAsync(CancellationToken token, NoteFilter filter, string tranName)
        {
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);
            using var traceMonitor = new JaegerMonitor(nameof(GetAllAsync));

            List<NoteBusiness> res = null;

            try
            {
                // A null Search leaves words null, so no text condition is added. A null filter
                // throws inside the try, where it is logged and rethrown.
                var words = filter.Search?.FixString()?.SplitString();
                // This cancellation checkpoint, like the later ones, returns null instead of
                // throwing.
                if (token.IsCancellationRequested)
                    return null;

                var query = dbContext.Note
                    .AsQueryable();

                // Each word adds its own Where, so a note must contain every word, each in Text or
                // Title. For example, words "rent" and "paid" require both to appear. Empty
                // entries are skipped.
                foreach (var word in words ?? new List<string>())
                {
                    if (string.IsNullOrEmpty(word)) continue;

                    query = query.Where(p =>
                        EF.Functions.Like(p.Text, $"%{word}%") ||
                        EF.Functions.Like(p.Title, $"%{word}%")
                        );
                }


                // Both date bounds are inclusive, and either one can be used without the other.
                if (filter.Date1 != null)
                    query = query.Where(q => q.DateM >= filter.Date1);
                if (filter.Date2 != null)
                    query = query.Where(q => q.DateM <= filter.Date2);

                // Guid.Empty counts as no cashier, the same as null.
                if (filter.CashierGuid != null && filter.CashierGuid != Guid.Empty)
                    query = query.Where(q => q.CashierGuid == filter.CashierGuid);

                if (filter.Pirority != null)
                    query = query.Where(q => q.Pirority == filter.Pirority);

                // A null or empty GroupGuids list adds no group condition. A non-empty list keeps
                // only notes in those groups.
                if (filter.GroupGuids?.Any() == true)
                    query = query.Where(q => filter.GroupGuids.Contains(q.GroupGuid));

                if (filter.Status != null)
                    query = query.Where(p => p.Status == filter.Status.Value);

                // Callers must handle null here, because an empty result is reported as null
                // rather than as an empty list.
                if (token.IsCancellationRequested || query == null || !query.Any())
                    return null;

                var mapper = MapFromDatabase;
                var contextGuid = ContextGuid;
                var dbLst = await query.ToListAsync(token);

                List<NoteBusiness> lst = await mapper.MapListAsync(contextGuid, dbLst, tranName: tranName, token: token);

                // Checks cancellation again, since mapping may take time after the rows are
                // loaded.
                if (token.IsCancellationRequested)
                    return null;

                // The sort runs in memory after mapping, not in the database query.
                res = lst?.OrderByDescending(q => q.DateSarResidM)?.ToList();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync(nameof(GetAllAsync));
            }

            return res;
        }

        /// <summary>
        /// Dispose can be called more than once: later calls return at once. The flag is set before
        /// cleanup, so a failed base.Dispose is not retried. Its exception is logged and swallowed.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                IsDisposed = true;

                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Maps both ways between Note and NoteBusiness field by field. The work is synchronous and
        /// comes back as completed tasks.
        /// </summary>
        private class mapper :
            IItemAsyncMapper<NoteBusiness, Note>
            , IItemAsyncMapper<Note, NoteBusiness>
        {
            /// <summary>
            /// Business to entity: a null source returns null even when a destination is passed. A
            /// given destination is overwritten in place; otherwise a new Note is created.
            /// </summary>
            public Task<Note> MapAsync(string contextGuid, NoteBusiness source, Note destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new Note();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Title = source.Title;
                    destination.Text = source.Text;
                    destination.DateM = source.DateM;
                    destination.DateSarResidM = source.DateSarResidM;
                    destination.Pirority = source.Pirority;
                    destination.Status = source.Status;
                    destination.CashierGuid = source.CashierGuid;
                    destination.GroupGuid = source.GroupGuid;
                    destination.DisplayState = source.DisplayState;
                    destination.EntityGuid = source.EntityGuid;
                    destination.EntityType = source.EntityType;
                    destination.PirorityName = source.PirorityName;
                    destination.StatusName = source.StatusName;
                    destination.ServerStatus = source.ServerStatus;
                    
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// Entity to business: a missing destination is built with contextGuid, and a passed
            /// one also gets its ContextGuid overwritten.
            /// </summary>
            public Task<NoteBusiness> MapAsync(string contextGuid, Note source, NoteBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new NoteBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Title = source.Title;
                    destination.Text = source.Text;
                    destination.DateM = source.DateM;
                    destination.DateSarResidM = source.DateSarResidM;
                    destination.Pirority = source.Pirority;
                    destination.Status = source.Status;
                    destination.CashierGuid = source.CashierGuid;
                    destination.GroupGuid = source.GroupGuid;
                    destination.DisplayState = source.DisplayState;
                    destination.EntityGuid = source.EntityGuid;
                    destination.EntityType = source.EntityType;

                    // Every object read from the database is marked Fresh, whatever ChangeStatus a
                    // reused destination had before.
                    destination.ChangeStatus = EntityChangeSt.Fresh;
                    destination.ServerStatus = source.ServerStatus;
                    
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// List mapping is handed to MapperUtilities, with this instance passed as the item
            /// mapper.
            /// </summary>
            public Task<List<Note>> MapListAsync(string contextGuid, IEnumerable<NoteBusiness> source, List<Note> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<NoteBusiness>> MapListAsync(string contextGuid, IEnumerable<Note> source, List<NoteBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
