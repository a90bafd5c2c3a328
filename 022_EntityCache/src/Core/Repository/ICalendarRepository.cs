/*
 * Calendar repository contract over the Guid and no-Guid interfaces plus IDisposable. It adds a
 * range query whose bounds and status are all nullable, and single-day lookups by date with or
 * without a Guid.
 */
using EntityCache.Attendance.Business;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository
{
    public interface ICalendarRepository : IRepository<CalendarBusiness>, INoGuidRepository<CalendarBusiness>, IDisposable
    {
        Task<IEnumerable<CalendarBusiness>> GetAllAsync(DateTime? d1, DateTime? d2, bool? status, CancellationToken token, string tranName);
        Task<CalendarBusiness> GetAsync(Guid guid, DateTime dateM, CancellationToken token, string tranName);
        Task<CalendarBusiness> GetAsync(DateTime dateM, CancellationToken token, string tranName);
    }
}
