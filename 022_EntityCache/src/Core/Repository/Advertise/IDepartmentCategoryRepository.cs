/*
 * Declares the department category repository. It adds a listing for one department Guid with a
 * nullable status.
 */
using EntityCache.Business.Advertise;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository.Advertise
{
    public interface IDepartmentCategoryRepository : IRepository<DepartmentCategoryBusiness>
    {
        Task<IEnumerable<DepartmentCategoryBusiness>> GetAllAsync(Guid depGuid, bool? status, string tranName);
    }
}
