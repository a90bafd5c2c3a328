/*
 * Adds to IRepository<TaghvimBusiness> a read bounded by two nullable DateTime values, d1 and d2.
 */
using EntityCache.Attendance.Business;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository
{
    public interface ITaghvimRepository : IRepository<TaghvimBusiness>
    {
        Task<IEnumerable<TaghvimBusiness>> GetAllAsync(DateTime? d1, DateTime? d2, CancellationToken token, string tranName = "");
    }
}
