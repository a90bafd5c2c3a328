/*
 * Contract for a SignalR client that lists moein-to-tafsil-group relations. The moein Guid and the
 * tafsil level Guid are both nullable, so a caller may pass either, both or neither.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;

namespace PacketParser.Connection.LowLevel.Accounting.Entities.MoeinTafsilGroupRelations
{
    public interface IMoeinTafsilGroupRelationsSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<List<WebMoeinTafsilGroupRelation>>> GetAllAsync(Guid? moeinGuid, Guid? tafsilLevelGuid, CancellationToken token, string tranName);
    }
}
