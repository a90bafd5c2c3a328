/*
 * Repository contract for call center queue logs. It combines the Guid and no-Guid repository
 * interfaces with IDisposable, and its SaveAsync returns ReturnedSaveFuncInfo for one item.
 */
using EntityCache.Business.Crm.Calling;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting.Crm
{
    public interface ICallCenterQueueLogRepository : IRepository<CallCenterQueueLogBusiness>, INoGuidRepository<CallCenterQueueLogBusiness>, IDisposable
    {
        Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveAsync(CallCenterQueueLogBusiness item, CancellationToken token, string tranName);
    }
}
