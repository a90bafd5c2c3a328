using EntityCache.Business.Global.Tasks;

namespace EntityCache.Core.Repository.Global.Tasks
{
    /// <summary>
    /// Links of tasks to their attached files, keyed on the task and file pair.
    /// </summary>
    public interface ITaskFileRelationRepository : INoGuidRepository<TaskFileRelationBusiness>
    {
    }
}
