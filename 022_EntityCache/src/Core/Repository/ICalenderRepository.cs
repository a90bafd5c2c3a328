/*
 * Declares the calendar repository that CalenderBusiness calls: lookup by guid and date, lookup by
 * date alone, and a list over an optional date range filtered by an optional status.
 */
using EntityCache.Attendance.Business;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository
{
    public interface ICalenderRepository : IRepository<CalenderBusiness>, INoGuidRepository<CalenderBusiness>
    {
        Task<CalenderBusiness> GetAsync(Guid guid, DateTime dateM, CancellationToken token, string tranName);
        Task<IEnumerable<CalenderBusiness>> GetAllAsync(DateTime? d1, DateTime? d2, bool? status, CancellationToken token, string tranName);
        Task<CalenderBusiness> GetAsync(DateTime dateM, CancellationToken token, string tranName);


    }
}
