/*
 * Contract for a SignalR client over metadata records. GetAllAsync lists the WebMetaData matching
 * a MetaDataFilter. RemoveRangeAsync takes the owning entity Guid together with an EntityPart, so
 * a call names both the entity and the part.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Filters;
using Microsoft.AspNetCore.SignalR.Client;

namespace PacketParser.Connection.LowLevel.Accounting.Entities.MetaData
{
    public interface IMetaDataSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<List<WebMetaData>>> GetAllAsync(MetaDataFilter filter, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid entityGuid, EntityPart part, CancellationToken token, string tranName);
    }
}
