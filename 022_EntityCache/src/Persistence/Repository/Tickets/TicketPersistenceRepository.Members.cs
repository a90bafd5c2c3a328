/*
 * Reads and updates the ticket tables through AsyncConnection for three repositories: ticket
 * status changes, a ticket's details in write order, and ticket part lookups by name, by parent
 * and for the next free Index. Each method refuses to run once the repository is disposed. Only
 * the status change is a write, so only it takes Locks.DbSemaphore and reports failures inside its
 * result; the read methods let exceptions reach the caller.
 */
using EntityCache.Business.Tickets;
using EntityCache.Entities.Tickets;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Tickets
{
    /// <summary>
    /// Members of the newer ticket repository contracts, over the same Ticket, TicketDet and
    /// TicketPart tables.
    /// </summary>
    internal partial class TicketPersistenceRepository
    {
        /// <summary>
        /// Sets the ticket's TicketStatus to the given value; an unknown guid changes nothing.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ChangeStatusAsync(Guid guid, short statusId, CancellationToken token, string tranName = "")
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            try
            {
                // The wait sits outside the inner try, so a cancellation while waiting throws
                // before the semaphore is held, and Release is never called for a slot that was
                // not taken.
                await Locks.DbSemaphore.WaitAsync(token);
                try
                {
                    // A guid that matches no row updates nothing and still returns an empty,
                    // successful result; Modified is stamped with local time.
                    await AsyncConnection.ExecuteAsync("UPDATE Ticket SET TicketStatus = ?, Modified = ? WHERE Guid = ?", statusId, DateTime.Now, guid);
                }
                finally
                {
                    Locks.DbSemaphore.Release();
                }
                return new ReturnedSaveFuncInfo();
            }
            catch (OperationCanceledException)
            {
                // Cancellation is passed on to the caller rather than turned into a failed result.
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Any other failure is logged and carried back inside the result instead of being
                // thrown.
                return new ReturnedSaveFuncInfo(ex: ex);
            }
        }
    }

    internal partial class TicketDetPersistenceRepository
    {
        /// <summary>
        /// The details of one ticket in the order they were written.
        /// </summary>
        public async Task<IEnumerable<TicketDetBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var rows = await AsyncConnection.Table<TicketDet>().Where(x => x.MasterGuid == masterGuid).ToListAsync();
            // The MasterGuid filter runs in the query and the ordering in memory: DateM first,
            // with InsertDate only breaking ties between details that share a DateM.
            return await MapFromDatabase.MapListAsync(ContextGuid, rows.OrderBy(q => q.DateM).ThenBy(q => q.InsertDate), null, tranName, token);
        }
    }

    internal partial class TicketPartPersistenceRepository
    {
        public async Task<TicketPartBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var row = await AsyncConnection.Table<TicketPart>().FirstOrDefaultAsync(x => x.Name == name);
            // Returns the first row whose Name equals name, or null when none does, without
            // calling the mapper.
            return row == null ? null : await MapFromDatabase.MapAsync(ContextGuid, row, null, tranName, token);
        }

        /// <summary>
        /// The parts directly under masterGuid, by their Index.
        /// </summary>
        public async Task<IEnumerable<TicketPartBusiness>> GetSubItemsAsync(Guid masterGuid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var rows = await AsyncConnection.Table<TicketPart>().Where(x => x.ParentGuid == masterGuid).ToListAsync();
            return await MapFromDatabase.MapListAsync(ContextGuid, rows.OrderBy(q => q.Index), null, tranName, token);
        }

        /// <summary>
        /// The highest Index in use plus one (1 for an empty table).
        /// </summary>
        public async Task<short> GetNextOrdinalAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var rows = await AsyncConnection.Table<TicketPart>().ToListAsync();
            // Reads every part and takes the largest Index over the whole table, not per parent:
            // with Indexes 2, 5 and 3 the result is 6.
            return (short)((rows.Count == 0 ? 0 : rows.Max(q => q.Index)) + 1);
        }
    }
}
