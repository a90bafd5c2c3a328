/*
 * Reads people's device codes through stored procedures, each row carrying the person's and the
 * device's names and guids next to the code. Both public getters run through ReadAsync, which
 * opens its own connection from the context guid's connection string for each call and maps every
 * row to a new object. DeviceInfo.GetUserNameAsync calls GetAsync and then picks the full name of
 * the row whose device and code match the punch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;

namespace TimeAttendanceDAL.Dal.Device
{
    /// <summary>
    /// A person's code on a device as the person's window lists it (view HardwareCodeCUSView):
    /// the code with the device's and the person's names and guids.
    /// </summary>
    public partial class HardwareCodeCUSView
    {
        public int PersonId { get; set; }
        public Guid PersonGuid { get; set; }
        public string FullName { get; set; }
        public short DeviceId { get; set; }
        public Guid DeviceGuid { get; set; }
        public string DeviceName { get; set; }
        public string HardwareCode { get; set; }

        /// <summary>One person's codes on the devices.</summary>
        public static Task<List<HardwareCodeCUSView>> GetAsync(string contextGuid, int personId,
            CancellationToken token = default) =>
            ReadAsync(contextGuid, "[sp_HardwareCodeCUSView_SelectByPersonId]", personId, token);

        /// <summary>Every person's codes on the devices (the code picker of the person's window).</summary>
        public static Task<List<HardwareCodeCUSView>> GetAllAsync(string contextGuid, CancellationToken token = default) =>
            ReadAsync(contextGuid, "[sp_HardwareCodeCUSView_SelectAll]", null, token);

        private static async Task<List<HardwareCodeCUSView>> ReadAsync(string contextGuid, string procedure, int? personId,
            CancellationToken token)
        {
            var ret = new List<HardwareCodeCUSView>();
            using var cn = new SqlConnection(contextGuid.GetSqlConnectionString());
            using var cmd = new SqlCommand(procedure, cn)
                { CommandType = CommandType.StoredProcedure };
            // Only the per-person procedure takes @PersonId, so it is added only when a value is
            // given.
            if (personId.HasValue) cmd.Parameters.AddWithValue("@PersonId", personId.Value);
            await cn.OpenAsync(token);
            using var dr = await cmd.ExecuteReaderAsync(token);
            // FullName becomes null on DBNull; DeviceName and HardwareCode go through ToString, so
            // a DBNull there becomes an empty string, while a DBNull in either guid column throws
            // on the cast.
            while (await dr.ReadAsync(token))
                ret.Add(new HardwareCodeCUSView
                {
                    PersonId = (int)dr["PersonId"],
                    PersonGuid = (Guid)dr["PersonGuid"],
                    FullName = dr["FullName"] is DBNull ? null : dr["FullName"].ToString(),
                    DeviceId = Convert.ToInt16(dr["DeviceId"]),
                    DeviceGuid = (Guid)dr["DeviceGuid"],
                    DeviceName = dr["DeviceName"].ToString(),
                    HardwareCode = dr["HardwareCode"].ToString()
                });
            return ret;
        }
    }
}
