/*
 * Declares the attendance person repository, adding a count of people tied to one department Guid.
 */
using EntityCache.Business.Attendance;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Attendance
{
    public interface IAttPersonRepository:IRepository<AttPersonBusiness>,INoGuidRepository<AttPersonBusiness>,IDisposable
    {
        Task<int> CountInDepartmentAsync(Guid departmentGuid, CancellationToken token, string tranName = null);
    }
}
