using EntityCache.Business.Tickets;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Tickets
{
    /// <summary>
    /// ITicketDetRepository's members besides the report query: the details of one ticket, and the sync
    /// members. The ticket detail table (Global_TicketDet) keeps no send or delivery state of its own: no
    /// detail waits to be sent, and a save result, a status change or a delivery report has nothing to be
    /// written to.
    /// </summary>
    public abstract partial class TicketDetPersistenceRepositoryBase
    {
        /// <summary>The details of the ticket masterGuid, oldest first.</summary>
        public async Task<IEnumerable<TicketDetBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName)
        {
            var db = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var rows = await db.TicketDet.AsNoTracking().Where(q => q.MasterGuid == masterGuid).OrderBy(q => q.DateM)
                    .ToListAsync(token).ConfigureAwait(false);
                return await MapFromDatabase.MapListAsync(ContextGuid, rows, new List<TicketDetBusiness>(), tranName, token).ConfigureAwait(false);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await db.DisposeAsync().ConfigureAwait(false);
            }
        }

        public Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName = "")
            => Task.FromResult(new List<Guid>());

        public Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, short tryCount, string tranName = "")
            => Task.FromResult(new ReturnedSaveFuncInfo());

        public Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, CancellationToken token, string tranName = "")
            => Task.FromResult(new ReturnedSaveFuncInfo());

        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
            => Task.FromResult(new ReturnedSaveFuncInfo());
    }
}
