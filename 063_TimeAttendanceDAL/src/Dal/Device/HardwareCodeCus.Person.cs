using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;

namespace TimeAttendanceDAL.Dal.Device
{
    /// <summary>The person window's work on a person's device codes: who holds a code on a device, and its add and removal.</summary>
    public partial class HardwareCodeCus
    {
        /// <summary>The holder of the code on the device; null when nobody holds it.</summary>
        public static async Task<HardwareCodeCus> GetAsync_ByPersonNoDeviceId(string contextGuid, int hardwareCode, short deviceId,
            CancellationToken token = default)
        {
            using var cn = new SqlConnection(contextGuid.GetSqlConnectionString());
            using var cmd = new SqlCommand("[sp_HardwareCodeCus_SelectByHardwareCodeDeviceId]", cn) { CommandType = CommandType.StoredProcedure };
            cmd.Parameters.AddWithValue("@HardwareCode", hardwareCode.ToString());
            cmd.Parameters.AddWithValue("@DeviceId", deviceId);
            await cn.OpenAsync(token);
            using var dr = await cmd.ExecuteReaderAsync(token);
            if (!await dr.ReadAsync(token)) return null;
            return new HardwareCodeCus(contextGuid)
            {
                PersonId = (int)dr["PersonId"],
                DeviceId = (short)dr["DeviceId"],
                HardwareCode = dr["HardwareCode"].ToString()
            };
        }

        /// <summary>Frees the code on the device; true when a row went.</summary>
        public static async Task<bool> DeleteAsync(string contextGuid, short deviceId, string hardwareCode, CancellationToken token = default)
        {
            using var cn = new SqlConnection(contextGuid.GetSqlConnectionString());
            using var cmd = new SqlCommand("[sp_HardwareCodeCus_Delete]", cn) { CommandType = CommandType.StoredProcedure };
            cmd.Parameters.AddWithValue("@DeviceId", deviceId);
            cmd.Parameters.AddWithValue("@HardwareCode", hardwareCode ?? "");
            await cn.OpenAsync(token);
            return await cmd.ExecuteNonQueryAsync(token) > 0;
        }

        /// <summary>Gives the person this code on this device.</summary>
        public async Task<bool> SaveAsync(CancellationToken token = default)
        {
            using var cn = new SqlConnection(ContextGuid.GetSqlConnectionString());
            using var cmd = new SqlCommand("[sp_HardwareCodeCus_Insert]", cn) { CommandType = CommandType.StoredProcedure };
            cmd.Parameters.AddWithValue("@PersonId", PersonId);
            cmd.Parameters.AddWithValue("@DeviceId", DeviceId);
            cmd.Parameters.AddWithValue("@HardwareCode", HardwareCode ?? "");
            await cn.OpenAsync(token);
            return await cmd.ExecuteNonQueryAsync(token) > 0;
        }
    }
}
