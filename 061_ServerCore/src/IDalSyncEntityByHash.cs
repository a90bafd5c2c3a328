/*
 * Contract that stores WebEntitySyncByHash items under a hash id and reads one back by hash,
 * entity Guid and EntityPart.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace Server.Core
{
    public interface IDalSyncEntityByHash
    {
        Task<ReturnedSaveFuncInfo> SaveAsync(long hashid, WebEntitySyncByHash syncItem, CancellationToken token);
        Task<WebEntitySyncByHash> GetAsync(long hashid, Guid entityGuid, EntityPart part, CancellationToken token);
    }
}
