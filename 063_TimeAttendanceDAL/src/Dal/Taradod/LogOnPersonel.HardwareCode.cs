using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;

namespace TimeAttendanceDAL.Dal.Taradod
{
    public partial class LogOnPersonel
    {
        /// <summary>
        /// The latest punches (at most count) of one code on one device, newest first: what the code picker
        /// (049 FrmHardwareCodeList) shows under the code chosen.
        /// </summary>
        public static async Task<List<LogOnPersonel>> GetLastTaradodsAsync(string contextGuid, int hardwareCode, int deviceId, int count,
            CancellationToken token = default)
        {
            var ret = new List<LogOnPersonel>();
            using var cn = new SqlConnection(contextGuid.GetSqlConnectionString());
            using var cmd = new SqlCommand("[sp_LogonPersonel_SelectLastByHardwareCode]", cn) { CommandType = CommandType.StoredProcedure };
            cmd.Parameters.AddWithValue("@HardwareCode", hardwareCode);
            cmd.Parameters.AddWithValue("@DeviceId", deviceId);
            cmd.Parameters.AddWithValue("@Count", count);
            await cn.OpenAsync(token);
            using var dr = await cmd.ExecuteReaderAsync(token);
            while (await dr.ReadAsync(token))
                ret.Add(LoadData(contextGuid, dr));
            return ret;
        }
    }
}
