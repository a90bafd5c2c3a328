using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;

namespace TimeAttendanceDAL.Dal.DALNENORShift
{
    /// <summary>The shift's own row (name, code) and its day lines, as the shift's validator reads them.</summary>
    public partial class Shifts
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public List<ShiftDet> LstShiftDet { get; set; } = new List<ShiftDet>();

        /// <summary>The Id of the shift that has this code, or 0 when none has it.</summary>
        public static async Task<int> UniqeCodeAsync(string contextGuid, string code, CancellationToken token = default)
        {
            try
            {
                using var cn = new SqlConnection(contextGuid.GetSqlConnectionString());
                using var cmd = new SqlCommand("select Id from [Shifts] where Code=@Code", cn);
                cmd.Parameters.AddWithValue("Code", (object)code ?? DBNull.Value);
                await cn.OpenAsync(token);
                var ret = await cmd.ExecuteScalarAsync(token);
                return ret == null || ret == DBNull.Value ? 0 : Convert.ToInt32(ret);
            }
            catch (Exception exception) when (exception is not OperationCanceledException)
            {
                exception.StartLog();
                throw;
            }
        }
    }
}
