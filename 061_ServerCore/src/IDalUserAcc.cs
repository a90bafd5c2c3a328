/*
 * Contract for user access groups per department. Saving a list returns UserAccessChanges rather
 * than SaveResponse. Reads go by cashier Guid, by token Guid, by modified DateTime, or by the
 * department of a connection.
 */
using PacketParser.Access;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core
{

    public interface IDalUserAcc
    {
        Task<List<UserAccessChanges>> SaveAsync(short DepId, long hashId, ENSource source, List<WebUserAcc> lst, CancellationToken token);
        Task<WebUserAcc> GetUserGroupByCashierGuid(short depId, Guid cashierGuid, CancellationToken token);
        Task<WebUserAcc> GetByTokenGuidAsync(short depId, Guid tokenGuid, CancellationToken token);
        Task<WebCashier> GetByCashierAsync(short depId, Guid cashierGuid, CancellationToken token);
        [Obsolete("Just for old soap webservices")]
        List<WebUserAcc> GetAll(short DepId, DateTime Modified, CancellationToken cancellationToken);
        Task<List<WebUserAcc>> GetAllAsync(short DepId, DateTime Modified, CancellationToken cancellationToken);
        Task<List<WebUserAcc>> GetallFromClients_ListForServerAsync(short connectionDepId, CancellationToken connectionCancellationToken);
    }
}
