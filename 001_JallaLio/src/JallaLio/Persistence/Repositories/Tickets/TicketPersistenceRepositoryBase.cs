/*
 * Base ticket repository on Global_ModelContext. It plugs a nested two-way mapper between
 * TicketBusiness and Entities.Tickets.Ticket into PersistenceRepository and adds ticket queries:
 * changing a status, suggesting distinct titles, computing the next number and looking a ticket up
 * by number. Filtered listing stays abstract for subclasses. Each query runs inside a
 * JaegerMonitor scope, takes a context from dbContext for the given transaction name, and disposes
 * it afterwards only when no name was passed. ChangeStatusAsync instead requires a transaction
 * name and reports failures in a ReturnedSaveFuncInfo rather than throwing.
 */
using JallaLio.Model;
using EntityCache.Business.Global.Tickets;
using EntityCache.Business.Tickets;
using EntityCache.Core;
using EntityCache.Core.Repository;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Ticket;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Persistence;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Tickets
{
    internal abstract partial class TicketPersistenceRepositoryBase : PersistenceRepository<TicketBusiness, Entities.Tickets.Ticket>, ITicketRepository
    {
        #region Property

        public override bool HasStatus => false;

        public override bool HasModified => false;

        #endregion Property

        #region Mapper

        /// <summary>
        /// A single mapper instance serves both directions; MapFromDatabase and MapToDatabase
        /// return this same object. Dispose sets it to null, so after disposal both properties
        /// return null and GetByNumberAsync cannot map.
        /// </summary>
        private mapper Mapper { get; set; } = new();

        public override IItemAsyncMapper<Entities.Tickets.Ticket, TicketBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<TicketBusiness, Entities.Tickets.Ticket> MapToDatabase => Mapper;

        #endregion Mapper

        #region Constructor

        public TicketPersistenceRepositoryBase(ContextHolder db) : base(db)
        {
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Repeat calls return at once because IsDisposed is set before the mapper is cleared and
        /// the base is disposed. Exceptions are logged and swallowed, so Dispose never throws to
        /// its caller.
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
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion Constructor

        #region Method

        public abstract Task<IEnumerable<TicketReportBusiness>> GetAllAsync(TicketFilter filter, CancellationToken token, string tranName);

        /// <summary>
        /// A missing transaction name throws ArgumentNullException before the try block, so that
        /// error is thrown rather than stored in the result. The context comes from the caller's
        /// transaction and is not disposed here. No SaveChanges is called, so the new status stays
        /// pending in that context.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ChangeStatusAsync(Guid guid, short statusId, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using (new JaegerMonitor())
            {
                ReturnedSaveFuncInfo res = new();

                try
                {
                    var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    token.ThrowIfCancellationRequested();

                    // Find looks the ticket up by primary key. An unknown Guid returns the empty
                    // result with no error recorded, so callers cannot tell it apart from a
                    // successful change by the result alone.
                    var person = context.Ticket.Find(guid);
                    if (person == null) return res;

                    person.StatusId = statusId;
                    // Modified uses local time from DateTime.Now.
                    person.Modified = DateTime.Now;
                    context.Update(person);
                }
                catch (OperationCanceledException e)
                {
                    // Cancellation and every other exception are stored in the result instead of
                    // thrown; only the second kind is also logged.
                    res.AddReturnedValue(e);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                }

                return res;
            }
        }

        /// <summary>
        /// Returns one unchecked suggestion per distinct ticket title. The distinct title list is
        /// built by a single query.
        /// </summary>
        public async Task<List<TicketTitleSuggest>> GetSuggestTitelsAsync(CancellationToken token, string tranName)
        {
            using (new JaegerMonitor())
            {
                var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                try
                {
                    var qRequest = context.Ticket.Select(q => q.Title).Distinct().ToList();

                    // With no tickets the method returns null rather than an empty list, so
                    // callers must check for null.
                    if (qRequest == null || !qRequest.Any()) return null;

                    var result = qRequest.Select(q => new TicketTitleSuggest()
                    {
                        IsChecked = false,
                        Titel = q
                    })?.ToList();

                    return result;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains(CoreSettings.OperationCanceledMessage) || ex.Message.Contains(CoreSettings.ConnectionIsClosedMessage))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Returns the highest ticket Number plus one. For example, stored numbers 3, 7 and 9 give
        /// 10.
        /// </summary>
        public async Task<int> NextNumberAsync(CancellationToken token, string tranName)
        {
            using (new JaegerMonitor())
            {
                var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                try
                {
                    var query = context.Ticket.Select(q => q.Number);

                    // Max over an empty sequence of ints throws, so the Any check supplies 0
                    // first, and an empty table starts numbering at 1.
                    var last = query.Any() ? query.Max() : 0;

                    return last + 1;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains(CoreSettings.OperationCanceledMessage) || ex.Message.Contains(CoreSettings.ConnectionIsClosedMessage))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Loads the ticket with the given Number and maps it to a TicketBusiness, or returns null
        /// when none exists.
        /// </summary>
        public async Task<TicketBusiness> GetByNumberAsync(int number, CancellationToken token, string tranName)
        {
            using (new JaegerMonitor())
            {
                var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                try
                {
                    // SingleOrDefault gives null for no match and throws InvalidOperationException
                    // when two tickets share the number. That error falls into the general catch,
                    // where it is logged and rethrown.
                    var ticket = context.Ticket
                                .Where(q => q.Number == number)
                                .SingleOrDefault();

                    // A null entity passes through the mapper as a null result. The ContextGuid is
                    // handed on, so the new TicketBusiness is built for this repository's context.
                    return await Mapper.MapAsync(ContextGuid, ticket, null, tranName, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains(CoreSettings.OperationCanceledMessage) || ex.Message.Contains(CoreSettings.ConnectionIsClosedMessage))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        #endregion Method

        #region Mapper Clss

        /// <summary>
        /// Maps in both directions between the ticket entity and TicketBusiness. The work runs
        /// synchronously and returns completed tasks, so the token and transaction name take no
        /// part in a single-item map.
        /// </summary>
        private class mapper : IItemAsyncMapper<TicketBusiness, Entities.Tickets.Ticket>, IItemAsyncMapper<Entities.Tickets.Ticket, TicketBusiness>
        {
            /// <summary>
            /// A null source yields null. A given destination is overwritten field by field, and
            /// otherwise a new entity is created.
            /// </summary>
            public Task<Entities.Tickets.Ticket> MapAsync(string contextGuid, TicketBusiness source, Entities.Tickets.Ticket destination = null,
                string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult<Entities.Tickets.Ticket>(destination);
                        }

                        if (destination == null)
                        {
                            destination = new Entities.Tickets.Ticket();
                        }

                        destination.Guid = source.Guid;
                        destination.TargetType = source.TargetType;
                        destination.TargetGuid = source.TargetGuid;
                        destination.SourceGuid = source.SourceGuid;
                        destination.Title = source.Title;
                        destination.DateM = source.DateM;
                        destination.Description = source.Description;
                        destination.StatusId = source.StatusId;
                        destination.ReferenceGuid = source.ReferenceGuid;
                        destination.Modified = source.Modified;
                        destination.Status = source.Status;
                        destination.Number = source.Number;
                        // SourceType is converted between the business and entity enum types by a
                        // plain cast, which carries the underlying numeric value across unchanged.
                        destination.SourceType = (EnTargetType)source.SourceType;
                        destination.Priority = source.Priority;
                        return Task.FromResult(destination);
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains(CoreSettings.OperationCanceledMessage) || ex.Message.Contains(CoreSettings.ConnectionIsClosedMessage))
                            throw new OperationCanceledException();

                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }
            }

            /// <summary>
            /// The same rules apply in reverse: a null source gives null, and a new TicketBusiness
            /// is built with the caller's contextGuid when no destination is supplied.
            /// </summary>
            public Task<TicketBusiness> MapAsync(string contextGuid, Entities.Tickets.Ticket source, TicketBusiness destination = null,
                string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult<TicketBusiness>(destination);
                        }

                        if (destination == null)
                        {
                            destination = new TicketBusiness(contextGuid);
                        }

                        destination.Guid = source.Guid;
                        destination.SourceGuid = source.SourceGuid;
                        destination.Title = source.Title;
                        destination.DateM = source.DateM;
                        destination.Description = source.Description;
                        destination.TargetType = source.TargetType;
                        destination.TargetGuid = source.TargetGuid;
                        destination.StatusId = source.StatusId;
                        destination.ReferenceGuid = source.ReferenceGuid;
                        destination.Modified = source.Modified;
                        destination.Status = source.Status;
                        destination.Number = source.Number;
                        destination.Priority = source.Priority;
                        destination.SourceType = (TicketTargetEnum)source.SourceType;
                        return Task.FromResult(destination);
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains(CoreSettings.OperationCanceledMessage) || ex.Message.Contains(CoreSettings.ConnectionIsClosedMessage))
                            throw new OperationCanceledException();

                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }
            }

            /// <summary>
            /// List mapping is delegated to MapperUtilities with this mapper as the per-item
            /// converter; the token is not passed on.
            /// </summary>
            public Task<List<Entities.Tickets.Ticket>> MapListAsync(string contextGuid, IEnumerable<TicketBusiness> source,
                List<Entities.Tickets.Ticket> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<TicketBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Tickets.Ticket> source,
                List<TicketBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

        #endregion Mapper Clss
    }
}
