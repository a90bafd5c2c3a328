/*
 * Reads notes from an Entity Framework Core context, filters them, and converts between the stored
 * note entity and the business note type. Each query method gets a context by transaction name and
 * times its work in a JaegerMonitor. It rethrows cancellation, turns two specific error messages
 * into OperationCanceledException, and logs other errors before rethrowing. It disposes the
 * context only when no transaction name was given. One nested mapper instance serves both
 * directions through MapFromDatabase and MapToDatabase, and Dispose clears that reference.
 */
using JallaLio.Model;
using EntityCache.Business.Accounting.Note;
using EntityCache.Core.Repository.Accounting.Note;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using static PacketParser.Text;
using EntityNote = JallaLio.Entities.Accounting.Note.Note;

namespace JallaLio.Persistence.Repositories.NoteRepo
{
    #region NotePersistenceRepository

    internal class NotePersistenceRepository : PersistenceSyncRepository<NoteBusiness, EntityNote>
                                             , INoteRepository
    {


        public override bool HasStatus { get { return true; } }

        public override bool HasModified { get { return true; } }


        public bool IsDisposed { get; private set; }


        /// <summary>
        /// MapFromDatabase and MapToDatabase both return this same Mapper instance, because the
        /// nested class implements both mapping interfaces.
        /// </summary>
        public override IItemAsyncMapper<EntityNote, NoteBusiness> MapFromDatabase { get { return Mapper; } }

        /// <summary>
        /// Holds no per-call state, so one instance is shared by every query; Dispose sets it to
        /// null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public override IItemAsyncMapper<NoteBusiness, EntityNote> MapToDatabase { get { return Mapper; } }


        public NotePersistenceRepository(ContextHolder db) : base(db)
        {
        }


        /// <summary>
        /// Counts notes whose GroupGuid equals groupGuid. The Count call runs synchronously inside
        /// the async method, and the token is not consulted.
        /// </summary>
        public async new Task<int> CountNumbersInGroupAsync(Guid groupGuid, CancellationToken token, string tranName)
        {
            // The context comes from the holder keyed by tranName; whether it is disposed here
            // depends on that name (see the finally block).
            Acc_ModelContext context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            // The using declaration disposes the monitor when the method body ends, so the finally
            // block's context disposal runs before the monitor closes.
            using var _ = new JaegerMonitor();

            try
            {
                int result = context.Note.Count(x => x.GroupGuid == groupGuid);
                return result;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Errors are matched by message text: these two messages become a fresh
                // OperationCanceledException that is not logged and does not carry the original
                // exception.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // With a null or empty tranName the context belongs to this call and is disposed;
                // with a name it stays open for later calls in the same transaction.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }


        /// <summary>
        /// Returns notes of one group, optionally narrowed to one status; when nothing matches it
        /// returns null rather than an empty sequence.
        /// </summary>
        public async Task<IEnumerable<NoteBusiness>> GetAllAsync(Guid groupGuid, NoteStatus? status, CancellationToken token, string tranName)
        {
            Acc_ModelContext context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using var _ = new JaegerMonitor();

            try
            {
                // The null-conditional operators let a null Note set flow through to the null
                // return below instead of throwing.
                var result = context.Note?.Where(q => q.GroupGuid == groupGuid);

                if (status != null)
                {
                    result = result?.Where(q => q.Status == status);
                }

                // Any() runs its own query before ToListAsync runs the full one, so a non-empty
                // result costs two database round trips.
                if (result == null || !result.Any())
                {
                    return null;
                }

                var _mapper = MapFromDatabase;
                string _contextGuid = ContextGuid;
                var data = await result.ToListAsync(token).ConfigureAwait(false);
                // Passing null as the destination lets the list helper build a new list of
                // business notes for this context.
                List<NoteBusiness> output = await _mapper.MapListAsync(_contextGuid, data, null, tranName, token).ConfigureAwait(false);

                return output;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Builds one query from the optional NoteFilter; a null filter applies no conditions and
        /// returns every note (or null if there are none), newest due date first.
        /// </summary>
        public async Task<List<NoteBusiness>> GetAllAsync(CancellationToken token, NoteFilter filter, string tranName)
        {
            Acc_ModelContext context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using var _ = new JaegerMonitor();

            try
            {
                // The search text is passed through FixString and split into words by SplitString;
                // without Search, words stays null and no text condition is added.
                List<string> words = filter?.Search != null ? FixString(filter.Search)?.SplitString() : null;
                token.ThrowIfCancellationRequested();
                IQueryable<EntityNote> result = context.Note;
                if (words != null && words.Any())
                {
                    foreach (var word in words)
                    {
                        if (!string.IsNullOrEmpty(word))
                        {
                            // Each word adds its own Where, so all words must match (AND), while a
                            // single word may match in Text or Title. For "rent april", a note
                            // matches only if it contains "rent" and contains "april", in either
                            // field.
                            result = result.Where(p => EF.Functions.Like(p.Text, $"%{word}%") || EF.Functions.Like(p.Title, $"%{word}%"));
                        }
                    }
                }

                if (filter != null)
                {
                    // Date1 and Date2 are inclusive lower and upper bounds on DateM; either may be
                    // set alone.
                    if (filter.Date1 != null)
                    {
                        result = result.Where(q => q.DateM >= filter.Date1);
                    }

                    if (filter.Date2 != null)
                    {
                        result = result.Where(q => q.DateM <= filter.Date2);
                    }

                    if (filter.CashierGuid != null && filter.CashierGuid != Guid.Empty)
                    {
                        // A null or empty CashierGuid skips this filter. Otherwise it keeps that
                        // cashier's notes plus other cashiers' notes whose DisplayState, masked
                        // with TahvilNaDarKhazaneh and cast to int, equals exactly 1.
                        result = result.Where(q => q.CashierGuid == filter.CashierGuid || (q.CashierGuid != filter.CashierGuid && (int)(q.DisplayState & NoteDisplayState.TahvilNaDarKhazaneh) == 1));
                    }

                    if (filter.Pirority != null)
                    {
                        result = result.Where(q => q.Pirority == filter.Pirority);
                    }
                    // A non-empty GroupGuids list becomes a Contains condition over GroupGuid; a
                    // null or empty list adds no condition.
                    if (filter.GroupGuids?.Any() == true)
                    {
                        result = result.Where(q => filter.GroupGuids.Contains(q.GroupGuid));
                    }

                    if (filter.Status != null)
                    {
                        result = result.Where(p => p.Status == filter.Status.Value);
                    }

                    // A null AsGuid is treated as Guid.Empty, so both mean no entity filter.
                    if ((filter.AsGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        result = result.Where(p => p.EntityGuid == filter.AsGuid);
                    }

                    // A null AsType is treated as 0 and compared with Document.None. When it is
                    // set, both sides are compared as nullable ints.
                    if ((filter.AsType ?? 0) != Document.None)
                    {
                        result = result.Where(p => (int?)p.EntityType == (int?)filter.AsType);
                    }

                    // Either due-date bound drops notes whose DateSarResidM is null; both bounds
                    // are inclusive.
                    if (filter.DateSarresidFrom != null)
                    {
                        result = result.Where(q => q.DateSarResidM != null && q.DateSarResidM >= filter.DateSarresidFrom);
                    }

                    if (filter.DateSarresidTo != null)
                    {
                        result = result.Where(q => q.DateSarResidM != null && q.DateSarResidM <= filter.DateSarresidTo);
                    }
                }

                // Cancellation seen at this point returns null instead of throwing; the later
                // checks throw.
                if (token.IsCancellationRequested || result == null || !result.Any())
                {
                    return null;
                }

                var _mapper = MapFromDatabase;
                string _contextGuid = ContextGuid;
                var data = await result.ToListAsync(token).ConfigureAwait(false);
                List<NoteBusiness> output = await _mapper.MapListAsync(_contextGuid, data, null, tranName, token).ConfigureAwait(false);

                token.ThrowIfCancellationRequested();
                // Sorting happens in memory after mapping. Descending order on a nullable date
                // puts notes without DateSarResidM last, since LINQ orders null below every value.
                return output?.OrderByDescending(q => q.DateSarResidM).ToList();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Repeat calls return at once because IsDisposed is set before base.Dispose; an exception
        /// from base.Dispose is logged and swallowed, and the flag stays set.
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
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }


        #region mapper

        /// <summary>
        /// Stateless two-way converter; both MapAsync overloads return completed tasks, and both
        /// list methods hand each item back to these overloads through MapperUtilities.
        /// </summary>
        private class mapper : IItemAsyncMapper<NoteBusiness, EntityNote>, IItemAsyncMapper<EntityNote, NoteBusiness>
        {

            /// <summary>
            /// Business-to-entity direction: a null source yields null, a given destination is
            /// overwritten in place, and otherwise a new entity is created.
            /// </summary>
            public Task<EntityNote> MapAsync(string contextGuid, NoteBusiness source, EntityNote destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new EntityNote();
                    }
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

                    // DateUtc is recomputed from the DateM just copied, not taken from the source.
                    // A Utc DateM is kept as is; Local or Unspecified values are shifted by the
                    // machine's offset, so 12:00 at UTC+2 becomes 10:00.
                    destination.DateUtc = destination.DateM.ToUniversalTime();
                    destination.TafsilGuid = source.TafsilGuid;

                    // When source MetaData is null, the destination's existing MetaData string is
                    // left untouched rather than cleared.
                    if (source.MetaData != null)
                    {
                        destination.MetaData = PacketParser.Json.ToStringJson(source.MetaData, false);
                    }

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

            }

            /// <summary>
            /// Entity-to-business direction: it copies the stored DateUtc as is and marks the
            /// result NotChanged. PirorityName and StatusName are not copied back.
            /// </summary>
            public Task<NoteBusiness> MapAsync(string contextGuid, EntityNote source, NoteBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                        // ContextGuid is also assigned right after, so a caller-supplied
                        // destination is moved to the current context too.
                        destination = new NoteBusiness(contextGuid);
                    }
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
                    destination.ChangeStatus = EntityChangeSt.NotChanged;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DateUtc = source.DateUtc;
                    destination.TafsilGuid = source.TafsilGuid;

                    // Only a non-empty MetaData string is parsed into NoteMetaData; otherwise the
                    // destination keeps whatever MetaData it had.
                    if (!string.IsNullOrEmpty(source.MetaData))
                    {
                        destination.MetaData = Json.FromJson<NoteMetaData>(source.MetaData);
                    }

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// Delegates per-item mapping to MapperUtilities with this instance; the token is not
            /// passed on.
            /// </summary>
            public Task<List<EntityNote>> MapListAsync(string contextGuid, IEnumerable<NoteBusiness> source, List<EntityNote> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<NoteBusiness>> MapListAsync(string contextGuid, IEnumerable<EntityNote> source, List<NoteBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

        #endregion


    }


    #endregion
}
