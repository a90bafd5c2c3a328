using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.OrderDepot;
using PacketParser.Entities;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Order;

internal partial class OrderAbadVersion5PersistenceRepository
{
    /// <summary>
    /// Version 5 keys a loading record by the line's numeric ID (GetAsync(int, ...)); its lines carry no
    /// stored Guid (SP_Factor_GetDetail rows get a new one on every read), so a lookup by Guid has nothing
    /// to match.
    /// </summary>
    public Task<OrderAbadBusiness> GetAsync(Guid DetailGuid, Document OrderType, CancellationToken token, string tranName) =>
        throw new NotSupportedException("version 5 keys loading records by the line's ID");
}
