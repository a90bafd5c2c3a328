/*
 * Reads and writes alarm log-on attendance records in SQL Server through stored procedures,
 * opening a fresh connection from ClsConnection.ConnectionString for each call. GetAsync returns
 * the rows for a device, partition and modified time, and GetByGuidAsync returns at most one row;
 * both map rows through LoadData into WebAttendanceLogOnAlarm objects. SaveAsync sends an entity's
 * fields and replaces its Guid with the one the procedure returns. These three methods run inside
 * a JaegerMonitor, log failures to WebErrorLog and record them on the returned result instead of
 * throwing. A nested holder class supplies one shared instance.
 */
namespace BridaDor.bussiness.Attendance
{
    using PacketParser.BusinessLayer;
    using PacketParser.Entities;
    using PacketParser.Entities.Attendance;
    using Server.Core.Attendance;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Threading.Tasks;
    using WebHesabDAL;

    public class AttendaceLogOnAlarmPersistenseRepository : IAttendaceLogOnAlarmRepository
    {
        /// <summary>
        /// Not async, so the NotSupportedException is thrown directly to the caller rather than
        /// through the returned task.
        /// </summary>
        public Task<ReturnedSaveFuncInfoWithValue<List<WebAttendanceLogOnAlarm>>> GetAllAsync(short? DepId)
        {
            throw new NotSupportedException();
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<WebAttendanceLogOnAlarm>>> GetAsync(Guid deviceGuid, int partitionId, DateTime modified)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfoWithValue<List<WebAttendanceLogOnAlarm>> ret = new ReturnedSaveFuncInfoWithValue<List<WebAttendanceLogOnAlarm>>();

                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        using (SqlCommand cmd = new SqlCommand("sp_Attendance_LogOnAlarm_SelectBySerialNumber", cn))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.Parameters.AddWithValue("@DeviceGuid", deviceGuid);
                            cmd.Parameters.AddWithValue("@PartitionId", partitionId);
                            cmd.Parameters.AddWithValue("@Modified", modified);

                            cn.Open();
                            using (SqlDataReader dr = cmd.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    // The list exists only once a row is read. An empty result
                                    // therefore returns value as null, not as an empty list.
                                    ret.value = ret.value ?? new List<WebAttendanceLogOnAlarm>();
                                    ret.value.Add(LoadData(dr));
                                }

                                dr.Close();
                                cn.Close();
                                
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Rows mapped before a failure remain in ret.value, so an error result may
                    // also carry a partial list.
                    ret.AddReturnedValue(ex);
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return ret;

            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<WebAttendanceLogOnAlarm>> GetByGuidAsync(Guid guid)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {

                ReturnedSaveFuncInfoWithValue<WebAttendanceLogOnAlarm> ret = new ReturnedSaveFuncInfoWithValue<WebAttendanceLogOnAlarm>();

                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        using (SqlCommand cmd = new SqlCommand("sp_Attendance_LogOnAlarm_SelectRow", cn))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            // The Guid goes to the procedure as a string.
                            cmd.Parameters.AddWithValue("@Guid", guid.ToString());

                            cn.Open();
                            using (SqlDataReader dr = cmd.ExecuteReader())
                            {

                                // Only the first row is used. A missing record leaves value null
                                // with no error recorded.
                                if (dr.Read())
                                    ret.value = LoadData(dr);

                                dr.Close();
                                cn.Close();
                            }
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
        /// Direct casts unbox and need the exact SQL type: transactionID and doorID as int, userID
        /// as bigint, and the dates as datetime. A NULL or differently typed value throws, is
        /// logged here and is rethrown to the caller's catch, which logs it a second time.
        /// </summary>
        private WebAttendanceLogOnAlarm LoadData(SqlDataReader dr)
        {
            WebAttendanceLogOnAlarm a = new WebAttendanceLogOnAlarm();

            try
            {
                a.Guid = ((System.Guid)dr["Guid"]);
                a.TransactionId = ((int)dr["transactionID"]);
                a.UserId = ((long)dr["userID"]);
                a.DoorId = ((int)dr["doorID"]);
                // ToString on a NULL column yields an empty string, so AlarmType and IpAddress
                // never fail on NULL.
                a.AlarmType = dr["AlarmType"].ToString();
                a.LogTime = ((DateTime)dr["logTime"]);
                a.Modified = ((DateTime)dr["Modified"]);
                a.IpAddress = dr["IpAddress"].ToString();
                a.DeviceGuid = ((Guid)dr["DeviceGuid"]);
                // Convert.ToInt32 accepts any numeric column type that fits, such as smallint,
                // tinyint or int, unlike the direct casts above. A NULL still throws, because
                // DBNull cannot convert to a number.
                a.PartitionId = Convert.ToInt32(dr["PartitionId"]);

            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                throw;
            }

            return a;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(WebAttendanceLogOnAlarm item)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {

                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Attendance_LogOnAlarm_Save", cn);
                        cmd.CommandType = CommandType.StoredProcedure;

                        cmd.Parameters.AddWithValue("@Guid", item.Guid);
                        cmd.Parameters.AddWithValue("@TransactionID", item.TransactionId);
                        cmd.Parameters.AddWithValue("@LogTime", item.LogTime);
                        cmd.Parameters.AddWithValue("@UserId", item.UserId);
                        cmd.Parameters.AddWithValue("@DoorId", item.DoorId);
                        cmd.Parameters.AddWithValue("@AlarmType", item.AlarmType);
                        cmd.Parameters.AddWithValue("@Modified", item.Modified);
                        cmd.Parameters.AddWithValue("@IpAddress", item.IpAddress);
                        cmd.Parameters.AddWithValue("@DeviceGuid", item.DeviceGuid);

                        await cn.OpenAsync();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            // The first column of the procedure's first row is the saved record's
                            // Guid and overwrites item.Guid. If no row returns, the exception is
                            // caught below, so the item keeps its old Guid and the failure is
                            // reported only through ret.
                            if (await dr.ReadAsync())
                                item.Guid = ((Guid)dr[0]);
                            else
                                throw new Exception("sp_Attendance_LogOnAlarm_Save dose not returned Guid");

                            // The reader is closed by its using block when this block ends. The
                            // connection is closed here and disposed by its own using.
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
        /// Returns the one shared repository built by the holder class below.
        /// </summary>
        public static AttendaceLogOnAlarmPersistenseRepository AttendaceLogOnAlarmInstance
        {
            get
            {
                return NestedAttendaceLogOnAlarm.AttendaceLogOnAlarmInstance;
            }
        }

        /// <summary>
        /// The explicit static constructor makes the field initialize on the first read of the
        /// shared-instance property. The runtime's once-only type initialization then guarantees a
        /// single instance.
        /// </summary>
        class NestedAttendaceLogOnAlarm
        {
            static NestedAttendaceLogOnAlarm() { }

            internal static readonly AttendaceLogOnAlarmPersistenseRepository AttendaceLogOnAlarmInstance = new AttendaceLogOnAlarmPersistenseRepository();
        }
    }
}
