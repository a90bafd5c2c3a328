/*
 * Reads every row of sp_tblEnroll_selectAll into DeviceEnroll objects. GetEnrollsSqlAsync opens a
 * connection, walks the reader and maps each row through LoadData, which skips NULL columns.
 * Cancellation is rethrown as is; other errors are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using TimeAttendanceDAL.Settings;

namespace TimeAttendanceDAL.Dal.Enroll
{
    /// <summary>
    /// One enrollment row as returned by sp_tblEnroll_selectAll; FPData holds the column's raw
    /// bytes.
    /// </summary>
    public class DeviceEnroll
    {
        public int EMachineNumber { get; set; }
        public int EnrollNumber { get; set; }
        public int FingerNumber { get; set; }
        public int Privilige { get; set; }
        public int Password1 { get; set; }
        public byte[] FPData { get; set; }
        public string CompanyName { get; set; }
        public string VerifyName { get; set; }
    }
    public class DeviceEnrollBusiness
    { 
        public List<DeviceEnroll> DeviceEnrolls { get; set; }
        public string ContextGuid = "";
        /// <summary>
        /// Builds a new list on every call, in the order the procedure returns rows, and returns it
        /// without storing it on the object.
        /// </summary>
        public async Task<List<DeviceEnroll>> GetEnrollsSqlAsync(CancellationToken token )
        {
            try
            {
                List<DeviceEnroll> lst = new List<DeviceEnroll>();
                {
                    // The connection string comes from
                    // EntityCacheConfig.CacheInstance.ContextGuid, not from this object's
                    // ContextGuid field.
                    using (var cn = new SqlConnection(EntityCacheConfig.CacheInstance.ContextGuid.GetSqlConnectionString()))
                    {
                        using (var cmd = new SqlCommand("sp_tblEnroll_selectAll", cn)
                        {
                            CommandType = System.Data.CommandType.StoredProcedure
                        })
                        {
                            await cn.OpenAsync(token);
                            using (var dr = await cmd.ExecuteReaderAsync(token))
                            {
                                while (await dr.ReadAsync(token))
                                    lst.Add(LoadData(dr));

                                cn.Close();
                                return lst;
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
                throw;
            }

        }

        /// <summary>
        /// Maps one row, leaving NULL columns at their defaults (0 or null); VerifyName is never
        /// set here. The casts require int columns and a binary FPData.
        /// </summary>
        private DeviceEnroll LoadData(SqlDataReader dr)
        {
            DeviceEnroll ret = new DeviceEnroll();
            try
            {
                if (dr["EMachineNumber"].ToString() != DBNull.Value.ToString()) ret.EMachineNumber = (int)dr["EMachineNumber"];
                if (dr["EnrollNumber"].ToString() != DBNull.Value.ToString()) ret.EnrollNumber = (int)dr["EnrollNumber"];
                if (dr["FingerNumber"].ToString() != DBNull.Value.ToString()) ret.FingerNumber = (int)dr["FingerNumber"];
                if (dr["Privilige"].ToString() != DBNull.Value.ToString()) ret.Privilige = (int)dr["Privilige"];
                if (dr["Password1"].ToString() != DBNull.Value.ToString()) ret.Password1 = (int)dr["Password1"];
                if (dr["FPData"].ToString() != DBNull.Value.ToString()) ret.FPData = (byte[])dr["FPData"];
                if (dr["CompanyName"].ToString() != DBNull.Value.ToString()) ret.CompanyName = dr["CompanyName"].ToString();
               
                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
                throw;
            }
        }
    }
}
