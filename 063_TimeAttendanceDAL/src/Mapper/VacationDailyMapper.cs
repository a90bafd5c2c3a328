/*
 * Maps attendance leave records into Morakhasidaily items by handing the list work to
 * MapperUtilities, with this shared instance passed in as the per-item mapper. Callers use
 * Instance instead of constructing mappers.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Attendance;
using PacketParser.Mapping;
using TimeAttendanceDAL.Dal.Taradod;
using PacketParser;
using TimeAttendanceDAL.Enums;

namespace TimeAttendanceDAL.Mapper
{
    public class VacationDailyMapper
    {
        public Task<List<Morakhasidaily>> MapListAsync(string contextGuid, IEnumerable<AttPersonLeaveBusiness> source,
            List<Morakhasidaily> destination = default,
            string tranName = "",
            CancellationToken token = new CancellationToken())
        {
            // The destination list, transaction name and the value 20 go through unchanged, and
            // the task is returned without awaiting.
            return MapperUtilities.MapListAsync<AttPersonLeaveBusiness, Morakhasidaily>(source, contextGuid,
                (IItemAsyncMapper<AttPersonLeaveBusiness, Morakhasidaily>)this, destination, tranName, 20);
        }


        public static VacationDailyMapper Instance { get; } = new VacationDailyMapper();
    }
}
