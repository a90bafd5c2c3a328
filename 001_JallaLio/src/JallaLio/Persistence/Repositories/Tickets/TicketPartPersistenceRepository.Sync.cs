using EntityCache.Business.Tickets;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Tickets;

/// <summary>
/// ISyncRepository's members for ticket parts. The ticket part table here (Global_TicketPart) keeps no send or
/// delivery state of its own (no ServerStatus or delivery columns): no part waits to be sent, and a save
/// result, a status change or a delivery report has nothing to be written to.
/// </summary>
internal partial class TicketPartPersistenceRepository
{
    public Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName = "")
        => Task.FromResult(new List<Guid>());

    public Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, short tryCount, string tranName = "")
        => Task.FromResult(new ReturnedSaveFuncInfo());

    public Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, CancellationToken token, string tranName = "")
        => Task.FromResult(new ReturnedSaveFuncInfo());

    public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
        => Task.FromResult(new ReturnedSaveFuncInfo());
}
