using EntityCache.Business.Global.Tasks;

namespace EntityCache.Core.Repository.Global.Tasks
{
    /// <summary>
    /// Links of tasks to the cashiers they are given to.
    /// </summary>
    public interface ITaskCashierRelationRepository : INoGuidRepository<TaskCashierRelationBusiness>
    {
    }
}
