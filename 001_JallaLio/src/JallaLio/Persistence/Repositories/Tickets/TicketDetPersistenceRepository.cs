/*
 * Reads ticket detail rows: either all rows under one master guid, mapped to business objects
 * through the nested mapper, or a report projection that pulls fields from the parent ticket and
 * its part, optionally narrowed by source guid. Each read gets its context from the shared holder
 * by transaction name and disposes it in finally only when no transaction name was given. Both
 * reads return null rather than an empty collection when nothing matches. An exception whose
 * message carries the cancel text becomes an OperationCanceledException, and any other exception
 * is logged and rethrown.
 */
using EntityCache.Business.Global.Tickets;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Tickets
{
    /// <summary>
    /// TicketDetPersistenceRepository class, for database operations. 
    /// </summary>
    internal partial class TicketDetPersistenceRepository : PersistenceRepository<EntityCache.Business.Tickets.TicketDetBusiness, JallaLio.Entities.Tickets.TicketDet>, EntityCache.Core.Repository.Tickets.ITicketDetRepository
    {
        /// <summary>
        /// One instance serves both MapFromDatabase and MapToDatabase; Dispose sets it to null, so
        /// both properties return null after disposal.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public override bool HasStatus => false;
        public override bool HasModified => false;

        public bool IsDisposed { get; private set; } = false;

        /// <summary>Initializes a new instance of the <see cref="TicketDetPersistenceRepository" /> class.</summary>
        /// <param name="db">The database.</param>
        public TicketDetPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        public override PacketParser.Mapping.IItemAsyncMapper<JallaLio.Entities.Tickets.TicketDet, EntityCache.Business.Tickets.TicketDetBusiness> MapFromDatabase => Mapper;
        public override PacketParser.Mapping.IItemAsyncMapper<EntityCache.Business.Tickets.TicketDetBusiness, JallaLio.Entities.Tickets.TicketDet> MapToDatabase => Mapper;

        /// <summary>
        /// Only the async mappers exist for this repository; reading this property throws
        /// NotSupportedException.
        /// </summary>
        public override PacketParser.Mapping.IItemMapper<JallaLio.Entities.Tickets.TicketDet, EntityCache.Business.Tickets.TicketDetBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();

        #region Dispose
        /// <summary>Releases unmanaged and - optionally - managed resources.</summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                // The flag is set before base.Dispose runs, so if that call throws, the exception
                // is logged and a later Dispose returns early without retrying.
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex) { PacketParser.Entities.WebErrorLog.Instance.StartLog(ex); }
        }
        #endregion

        #region Sync
        /// <summary>Gets all asynchronous.</summary>
        public async Task<IEnumerable<EntityCache.Business.Tickets.TicketDetBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName)
        {

            // The direct cast throws InvalidCastException if the holder returns a different
            // context type.
            var context = (JallaLio.Model.Global_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                var query = context.TicketDet.Where(q => q.MasterGuid == masterGuid);
                // Any() is a separate database round trip before the fetch; a master guid with no
                // detail rows yields null, not an empty list.
                if (query is null || !query.Any())
                {
                    return null;
                }
                // Rows are converted by the nested mapper, which stamps ContextGuid on each
                // business object.
                return await MapFromDatabase.MapListAsync(ContextGuid, query, tranName: tranName, token: token);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // A cancellation that surfaces as a plain exception with this message is rethrown
                // as a new OperationCanceledException and is not logged, so callers see one
                // cancellation type.
                if (ex.Message.Contains("Operation cancelled by user."))
                {
                    throw new OperationCanceledException();
                }

                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Without a transaction name this call owns the context and disposes it; with one,
                // the context is not disposed here.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
        }

        /// <summary>Gets all asynchronous.</summary>
        public async Task<IEnumerable<TicketReportBusiness>> GetAllAsync(PacketParser.Filters.TicketDetFilter filter, CancellationToken token, string tranName)
        {
            // The monitor is disposed when the method exits, on success or failure.
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            var context = (JallaLio.Model.Global_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                // The cast lets the filtered Where result be assigned back to the same variable.
                var query = context.TicketDet as IQueryable<JallaLio.Entities.Tickets.TicketDet>;
                if (filter is not null)
                {
                    // With a null filter or a null TafsilGuid, every row in the table is returned;
                    // with a value, rows whose SourceType is 0 are excluded even when SourceGuid
                    // matches.
                    if (filter.TafsilGuid is not null)
                        query = query?.Where(q => q.SourceGuid == filter.TafsilGuid && q.SourceType != 0);
                }
                if (query == null || !query.Any())
                {
                    return null;
                }

                // The projection is translated to SQL, and the Ticket and Part navigations become
                // joins. Guid comes from the parent ticket, so a ticket with two detail rows
                // produces two report rows with the same Guid but their own DateM, Status and
                // SourceGuid.
                var result = await query.Select(q => new TicketReportBusiness
                {
                    Guid = q.Ticket.Guid,
                    SourceType = (PacketParser.Entities.TicketTargetEnum)q.SourceType,
                    Title = q.Ticket.Title,
                    DateM = q.DateM,
                    PartGuid = q.Ticket.PartGuid,
                    Modified = q.Modified,
                    Description = q.Ticket.Description,
                    ReferenceGuid = q.Ticket.ReferenceGuid,
                    SourceGuid = q.SourceGuid,
                    StatusId = q.Ticket.StatusId,
                    Priority = q.Ticket.Priority,
                    Status = q.Status,
                    PartName = q.Ticket.Part.Name,
                    Number = q.Ticket.Number
                }).ToListAsync();
                return result;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user."))
                {
                    throw new OperationCanceledException();
                }

                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Same ownership rule as the other read: dispose only when no transaction name was
                // given.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
        }
        #endregion
    }
}
