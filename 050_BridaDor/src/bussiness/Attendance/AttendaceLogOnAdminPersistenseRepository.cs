/*
 * Reads and writes admin log-on attendance records in SQL Server through stored procedures. Each
 * data call opens its own connection from ClsConnection.ConnectionString. GetAsync and
 * GetByGuidAsync share LoadData to turn result rows into WebAttendanceLogOnAdmin objects.
 * SaveAsync sends an entity's fields and writes back the Guid the procedure returns. These three
 * methods run inside a JaegerMonitor and catch their exceptions, logging them to WebErrorLog and
 * recording them on the returned result rather than letting them escape. One shared instance is
 * reached through a nested holder class.
 */
namespace BridaDor.bussiness.Attendance
{
    using Server.Core.Attendance;
    using PacketParser.BusinessLayer;
    using PacketParser.Entities.Attendance;
    using PacketParser.Entities;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Threading.Tasks;
    using WebHesabDAL;

    public class AttendaceLogOnAdminPersistenseRepository : IAttendaceLogOnAdminRepository
    {
        /// <summary>
        /// Returns the rows the procedure selects for the given device, partition and modified
        /// time, each mapped by LoadData.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebAttendanceLogOnAdmin>>> GetAsync(Guid deviceGuid, int partitionId, DateTime modified)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfoWithValue<List<WebAttendanceLogOnAdmin>> ret = new ReturnedSaveFuncInfoWithValue<List<WebAttendanceLogOnAdmin>>();

                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Attendance_LogOnAdmin_SelectBySerialNumber", cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@DeviceGuid", deviceGuid);
                        cmd.Parameters.AddWithValue("@PartitionId", partitionId);
                        cmd.Parameters.AddWithValue("@Modified", modified);

                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // The list is created only when the first row arrives, so a query
                                // that matches nothing leaves value null rather than an empty
                                // list, and callers must check for null.
                                ret.value = ret.value ?? new List<WebAttendanceLogOnAdmin>();
                                ret.value.Add(LoadData(dr));
                            }

                            dr.Close();
                            cn.Close();
                        }

                    }
                }
                catch (Exception ex)
                {
                    // If a row fails to map partway through, the rows added before it stay in
                    // ret.value, so a result that carries an error can still hold a partial list.
                    ret.AddReturnedValue(ex);
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return ret;
            }
        }

        /// <summary>
        /// Gives the single shared repository. The holder class below builds it on first access.
        /// </summary>
        public static AttendaceLogOnAdminPersistenseRepository AttendaceLogOnAdminInstance
        {
            get
            {
                return NestedAttendaceLogOnAdmin.AttendaceLogOnAdminInstance;
            }
        }

        /// <summary>
        /// This method is not async, so the exception is thrown straight at the call site rather
        /// than being stored in a faulted task.
        /// </summary>
        public Task<ReturnedSaveFuncInfoWithValue<List<WebAttendanceLogOnAdmin>>> GetAllAsync(short? DepID)
        {
            throw new NotSupportedException();
        }

        public async Task<ReturnedSaveFuncInfoWithValue<WebAttendanceLogOnAdmin>> GetByGuidAsync(Guid guid)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfoWithValue<WebAttendanceLogOnAdmin> ret = new ReturnedSaveFuncInfoWithValue<WebAttendanceLogOnAdmin>();

                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Attendance_LogOnAdmin_SelectRow", cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        // The Guid is passed as its string form, not as a uniqueidentifier value.
                        cmd.Parameters.AddWithValue("@Guid", guid.ToString());

                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            // Only the first row is read. When no record matches, value stays null
                            // and no error is recorded, so "not found" and success look alike
                            // apart from the null.
                            if (dr.Read())
                                ret.value = LoadData(dr);

                            dr.Close();
                            cn.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    ret.AddReturnedValue(ex);
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return ret;
            }
        }

        /// <summary>
        /// Each cast unboxes the column value and must match its SQL type exactly. For example,
        /// transactionID must come back as int and userID and AdminID as bigint. A mismatch throws
        /// InvalidCastException, as does a NULL in any directly cast column.
        /// </summary>
        private WebAttendanceLogOnAdmin LoadData(SqlDataReader dr)
        {
            WebAttendanceLogOnAdmin a = new WebAttendanceLogOnAdmin();

            try
            {
                a.Guid = ((System.Guid)dr["Guid"]);
                a.TransactionId = ((int)dr["transactionID"]);
                a.UserId = ((long)dr["userID"]);
                a.AdminId = ((System.Int64)dr["AdminID"]);
                // DBNull.ToString gives an empty string, so a NULL Action or IpAddress becomes ""
                // instead of failing.
                a.Action = dr["Action"].ToString();
                a.Result = ((int)dr["Result"]);
                a.LogTime = ((DateTime)dr["logTime"]);
                a.Modified = ((DateTime)dr["Modified"]);
                a.IpAddress = dr["IpAddress"].ToString();

                // DepID is read only when the column holds a value.
                if (dr["DepID"] != DBNull.Value)
                    a.DepId = ((Int16)dr["DepID"]);

                a.DeviceGuid = ((Guid)dr["DeviceGuid"]);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // Rethrowing keeps the original stack, but the calling method's catch logs the
                // same exception again, so one mapping failure appears twice in the error log.
                throw;
            }

            return a;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(WebAttendanceLogOnAdmin item)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Attendance_LogOnAdmin_Save", cn);
                        cmd.CommandType = CommandType.StoredProcedure;

                        cmd.Parameters.AddWithValue("@Guid", item.Guid);
                        cmd.Parameters.AddWithValue("@TransactionID", item.TransactionId);
                        cmd.Parameters.AddWithValue("@LogTime", item.LogTime);
                        cmd.Parameters.AddWithValue("@AdminID", item.AdminId);
                        cmd.Parameters.AddWithValue("@UserID", item.UserId);
                        cmd.Parameters.AddWithValue("@Action", item.Action);
                        cmd.Parameters.AddWithValue("@Result", item.Result);
                        cmd.Parameters.AddWithValue("@Modified", item.Modified);
                        cmd.Parameters.AddWithValue("@IpAddress", item.IpAddress);
                        cmd.Parameters.AddWithValue("@DeviceGuid", item.DeviceGuid);

                        await cn.OpenAsync();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            // The procedure's first column of its first row is taken as the saved
                            // record's Guid and written back into the caller's item. If no row
                            // comes back, the exception below is caught by this method's own
                            // handler, so item.Guid keeps its old value and the failure shows only
                            // in ret.
                            if (await dr.ReadAsync())
                                item.Guid = ((Guid)dr[0]);
                            else
                                throw new Exception("sp_Attendance_LogOnAdmin_Save dose not returned Guid");

                            dr.Close();
                            cn.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }

        /// <summary>
        /// Because the holder has an explicit static constructor, its field is initialized only
        /// when the holder is first touched, that is, on the first read of the shared-instance
        /// property. The runtime runs type initialization once, so only one instance is built even
        /// with concurrent first calls.
        /// </summary>
        class NestedAttendaceLogOnAdmin
        {
            static NestedAttendaceLogOnAdmin() { }

            internal static readonly AttendaceLogOnAdminPersistenseRepository AttendaceLogOnAdminInstance = new AttendaceLogOnAdminPersistenseRepository();
        }
    }
}
