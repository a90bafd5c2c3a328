/*
 * Declares the repository contract for TaskBusiness records, adding one asynchronous call that
 * yields the next int Id2.
 */
using EntityCache.Business.Global.Tasks;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Global.Tasks
{
    public interface ITaskRepository:IRepository<TaskBusiness>,INoGuidRepository<TaskBusiness>,IDisposable
    {
        Task<int> GetNextId2Async(CancellationToken token,string tranName=null);
    }
}
