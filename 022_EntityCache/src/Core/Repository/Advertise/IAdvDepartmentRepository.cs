/*
 * Declares the advertising department repository. It adds a name check that also takes a Guid, and
 * a lookup by department name.
 */
using System;
using PacketParser.Entities;
using System.Threading.Tasks;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository.Advertise
{
    public interface IAdvDepartmentRepository : IRepository<AdvDepartmentBusiness>
    {
        Task<bool> CheckNameAsync(string name, Guid guid, string tranName);
        Task<AdvDepartmentBusiness> GetAsync(string depName, string tranName);
    }
}
