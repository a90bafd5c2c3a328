/*
 * Contract for cashier log entries per department: saving lists tagged with hash and source,
 * reading by modified DateTime, and a lookup by Guid and department.
 */
using PacketParser.Entities;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.EventArgs;
using System;

namespace Server.Core
{
    public interface IDalUserLog
    {
        Task<List<SaveResponse>> SaveAsync(short depId, long hashId, ENSource source, List<WebCashierLog> lst, CancellationToken token);
        Task<List<WebCashierLog>> GetAllAsync(short depId, DateTime modified, CancellationToken cancellationToken);
        Task<WebCashierLog> GetAsync(Guid guid, short depId);
    }
}
