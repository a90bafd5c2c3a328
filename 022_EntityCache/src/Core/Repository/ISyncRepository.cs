/*
 * Base contract for the synced stores. It joins IEditableDelivery and IRepository<T> for any class
 * T carrying IHasJustGuid and IHasContext, and adds reads of not-sent Guids, applying a
 * SaveResponse, and setting a server status by Guid.
 */
using EntityCache.Business;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository
{
    public interface ISyncRepository<T> : IEditableDelivery, IRepository<T> where T : class, IHasJustGuid, IHasContext
    {
        Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName = "");
        /// <summary>
        /// Unlike most members, tryCount comes after the token here, so a positional call reads
        /// SetSaveResult(item, token, 3).
        /// </summary>
        Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, short tryCount, string tranName = "");
        Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, CancellationToken token, string tranName = "");
    }
}
