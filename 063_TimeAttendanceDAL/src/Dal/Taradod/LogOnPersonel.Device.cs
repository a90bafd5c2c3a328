using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using TimeAttendanceDAL.Dal.Other;
using TimeAttendanceDevices;

namespace TimeAttendanceDAL.Dal.Taradod
{
    public partial class LogOnPersonel
    {
        /// <summary>
        /// Stores punches a terminal sent as the device readers store them (BulkData: the table RecordAllDevice, one row
        /// a device, person, day and kind) in one transaction; returns how many punches were handed on and the
        /// addresses to tell of them (none).
        /// </summary>
        public async Task<(int, List<string>)> SaveTaradodAsync(List<RecordAllDevice> taradods, CancellationToken token = default)
        {
            using var cn = new SqlConnection(ContextGuid.GetSqlConnectionString());
            await cn.OpenAsync(token);
            using var tr = cn.BeginTransaction();
            await BulkData.SaveAsync(tr, taradods, "", token);
            tr.Commit();
            return (taradods.Count, new List<string>());
        }

        /// <summary>
        /// The sessions a person came to between two days (a sport club member's visits under a contract): the first
        /// punch of each day the person punched, in time order.
        /// </summary>
        public static List<LogOnPersonel> GetSessionNo(string contextGuid, int personId, DateTime dateStart, DateTime dateFinish) =>
            Task.Run(() => GetAllByPersonIdAsync(contextGuid, personId, dateStart.Date, dateFinish.Date.AddDays(1).AddSeconds(-1), default))
                .GetAwaiter().GetResult().GroupBy(p => p.DateLogM).Select(g => g.First()).ToList();
    }
}
