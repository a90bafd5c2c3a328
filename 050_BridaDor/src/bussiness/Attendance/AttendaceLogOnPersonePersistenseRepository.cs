/*
 * Reads and writes attendance log rows for persons in SQL Server by calling stored procedures,
 * each query method opening its own connection from ClsConnection.ConnectionString. The async
 * reads and the save return a result wrapper that carries either the value or the recorded
 * exception, while DeleteByDepId, GetAll and GetPartitions answer most failures with false or null
 * after logging to WebErrorLog. Log rows are mapped by one of two helpers: LoadData for the plain
 * log columns, or LoadDataLayzi when the department and serial-string queries also return each
 * row's device details. A single shared instance is exposed through a static property, and
 * explicit interface members adapt the class's own methods to the async and base-type signatures
 * that two interfaces ask for.
 */
using PacketParser;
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

namespace BridaDor.bussiness.Attendance
{
    /// <summary>
    /// The class holds no instance fields, so calls through the shared instance share no connection
    /// or reader state; each call builds and disposes its own.
    /// </summary>
    public class AttendaceLogOnPersonePersistenseRepository : IAttendaceLogOnPersonRepository
    {
        /// <summary>
        /// Reads the rows that the by-serial-number procedure returns for one device, partition and
        /// modified time, mapping each with LoadData. Failures do not throw: the exception is
        /// recorded on the returned wrapper and logged, and any rows read before the failure stay
        /// in value.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebAttendanceLogOnPerson>>> GetAsync(Guid deviceGuid, int partitionId, DateTime modified)
        {
            // The monitor's using block encloses the catch and the return, so its scope covers the
            // query, the error logging and the building of the result.
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfoWithValue<List<WebAttendanceLogOnPerson>> ret = new ReturnedSaveFuncInfoWithValue<List<WebAttendanceLogOnPerson>>();
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Attendance_LogOnPersonel_SelectBySerialNumber");
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@DeviceGuid", deviceGuid);
                        cmd.Parameters.AddWithValue("@PartitionId", partitionId);
                        cmd.Parameters.AddWithValue("@Modified", modified);
                        cmd.Connection = cn;
                        await cn.OpenAsync();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (await dr.ReadAsync())
                            {
                                // The list is created only when the first row arrives, so a query
                                // with no rows returns a wrapper whose value is null rather than
                                // an empty list; callers must check for null.
                                ret.value = ret.value ?? new List<WebAttendanceLogOnPerson>();
                                ret.value.Add(LoadData(dr));
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // AddReturnedValue puts the exception on the wrapper so the caller sees the
                    // failure, and the log call then writes it to the shared error log as well.
                    ret.AddReturnedValue(ex);

                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Runs the delete procedure for one department and reports the outcome only as a bool:
        /// true once ExecuteNonQuery returns, false after any exception has been logged. The
        /// affected row count is not read, so a department with nothing to delete still gives true.
        /// </summary>
        public bool DeleteByDepId(short depId)
        {
            ReturnedSaveFuncInfo rsf = new ReturnedSaveFuncInfo();
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_AttendanceLogPerson_DeleteByDep");
                        cmd.CommandType = CommandType.StoredProcedure;
                        // cmd1 is the same object as cmd; this using block disposes the command
                        // when the block ends.
                        using (SqlCommand cmd1 = cmd)
                        {
                            // The parameter name is written without the at sign, unlike every
                            // other parameter in this class.
                            cmd1.Parameters.AddWithValue("DepID", depId);
                            cmd1.Connection = cn;
                            cn.Open();
                            cmd1.ExecuteNonQuery();
                            cn.Close();
                            // Returning from inside the using blocks still disposes the command
                            // and the connection before the method exits.
                            return true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// Looks up one log row by its Guid, sent as its string text rather than as a Guid value.
        /// Only the first row is mapped; when none is found value stays null and no error is added,
        /// so a missing row is seen only through the null value.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<WebAttendanceLogOnPerson>> GetByGuidAsync(Guid guid)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfoWithValue<WebAttendanceLogOnPerson> ret = new ReturnedSaveFuncInfoWithValue<WebAttendanceLogOnPerson>();
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Attendance_LogOnPersonel_SelectRow");
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Guid", guid.ToString());
                        cmd.Connection = cn;
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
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
        /// Maps the reader's current row to a new entity; a column holding DBNull leaves its
        /// property at the default. The direct casts need exact column types: transactionID, doorID
        /// and jobCode must be int, userID long, Guid and DeviceGuid uniqueidentifier, or an
        /// InvalidCastException is thrown. TerminalID and ActionInt go through Convert.ToInt32
        /// instead, so a smallint or bigint column holding 7 still maps to 7. A column absent from
        /// the result set throws IndexOutOfRangeException.
        /// </summary>
        private WebAttendanceLogOnPerson LoadData(SqlDataReader dr)
        {
            WebAttendanceLogOnPerson p = new WebAttendanceLogOnPerson();
            try
            {
                if (dr["Guid"] != DBNull.Value)
                    p.Guid = (Guid)dr["Guid"];
                if (dr["transactionID"] != DBNull.Value)
                    p.TransactionId = (int)dr["transactionID"];
                if (dr["userID"] != DBNull.Value)
                    p.UserId = (long)dr["userID"];
                // The text-like columns are taken through ToString rather than a cast, so they map
                // whatever database type holds them.
                if (dr["antipassv"] != DBNull.Value)
                    p.AntiPassv = dr["antipassv"].ToString();
                if (dr["attendanceStatus"] != DBNull.Value)
                    p.AttendanceStatus = (dr["attendanceStatus"]).ToString();
                if (dr["doorID"] != DBNull.Value)
                    p.DoorId = (int)dr["doorID"];
                if (dr["jobCode"] != DBNull.Value)
                    p.JobCode = (int)dr["jobCode"];
                if (dr["logTime"] != DBNull.Value)
                    p.LogTime = (DateTime)dr["logTime"];
                if (dr["Modified"] != DBNull.Value)
                    p.Modified = (DateTime)dr["Modified"];
                if (dr["verifyMode"] != DBNull.Value)
                    p.VerifyMode = (dr["verifyMode"]).ToString();
                // The photo column must hold binary data for the cast to byte[] to succeed.
                if (dr["photo"] != DBNull.Value)
                    p.Photo = (byte[])dr["photo"];
                if (dr["IpAddress"] != DBNull.Value)
                    p.IpAddress = (dr["IpAddress"]).ToString();
                if (dr["DeviceGuid"] != DBNull.Value)
                    p.DeviceGuid = (Guid)dr["DeviceGuid"];
                if (dr["TerminalID"] != DBNull.Value)
                    p.TerminalID = Convert.ToInt32(dr["TerminalID"]);
                if (dr["ActionInt"] != DBNull.Value)
                    p.ActionInt = Convert.ToInt32(dr["ActionInt"]);
            }
            catch (Exception ex)
            {
                // The error is logged here and then rethrown, so the calling method's catch
                // handles it too and records it on its own result.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }

            return p;
        }

        /// <summary>
        /// Maps the same log columns as LoadData, then fills DeviceInfo from the device columns
        /// returned alongside each log row by the department and serial-string queries. The result
        /// set must therefore also carry TerminalType, DepId, PortNumber, SerialID, Name,
        /// Description, LastPingTime, SerialIdString and DepName; a result set without one of them
        /// throws at that column.
        /// </summary>
        private WebAttendanceLogOnPerson LoadDataLayzi(SqlDataReader dr)
        {
            WebAttendanceLogOnPerson p = new WebAttendanceLogOnPerson();
            try
            {
                if (dr["Guid"] != DBNull.Value)
                    p.Guid = (Guid)dr["Guid"];
                if (dr["transactionID"] != DBNull.Value)
                    p.TransactionId = (int)dr["transactionID"];
                if (dr["userID"] != DBNull.Value)
                    p.UserId = (long)dr["userID"];
                if (dr["antipassv"] != DBNull.Value)
                    p.AntiPassv = dr["antipassv"].ToString();
                if (dr["attendanceStatus"] != DBNull.Value)
                    p.AttendanceStatus = (dr["attendanceStatus"]).ToString();
                if (dr["doorID"] != DBNull.Value)
                    p.DoorId = (int)dr["doorID"];
                if (dr["jobCode"] != DBNull.Value)
                    p.JobCode = (int)dr["jobCode"];
                if (dr["logTime"] != DBNull.Value)
                    p.LogTime = (DateTime)dr["logTime"];
                if (dr["Modified"] != DBNull.Value)
                    p.Modified = (DateTime)dr["Modified"];
                if (dr["verifyMode"] != DBNull.Value)
                    p.VerifyMode = (dr["verifyMode"]).ToString();
                if (dr["photo"] != DBNull.Value)
                    p.Photo = (byte[])dr["photo"];
                if (dr["IpAddress"] != DBNull.Value)
                    p.IpAddress = (dr["IpAddress"]).ToString();
                if (dr["DeviceGuid"] != DBNull.Value)
                    p.DeviceGuid = (Guid)dr["DeviceGuid"];
                if (dr["TerminalID"] != DBNull.Value)
                    p.TerminalID = Convert.ToInt32(dr["TerminalID"]);
                if (dr["ActionInt"] != DBNull.Value)
                    p.ActionInt = Convert.ToInt32(dr["ActionInt"]);
                // Guid is read again here without the DBNull check, so for this mapper the column
                // must be non-null or the cast throws.
                p.Guid = (Guid)dr["Guid"];
                // A new device object is made for every row, so two log rows from one device hold
                // separate DeviceInfo instances.
                p.DeviceInfo = new WebAttendanceDeviceInfo();
                if (dr["TerminalID"] != DBNull.Value)
                    p.DeviceInfo.TerminalId = (int)dr["TerminalID"];
                if (dr["TerminalType"] != DBNull.Value)
                    p.DeviceInfo.TerminalType = (DeviceModelEnumType)dr["TerminalType"].ToString().ParseToInt();
                // DepId must be a smallint column for the cast to short.
                if (dr["DepId"] != DBNull.Value)
                    p.DeviceInfo.DepId = (short)dr["DepId"];
                // The device's Modified is cast without a DBNull check, so a null Modified throws
                // here even though the entity's Modified above tolerates it.
                p.DeviceInfo.Modified = (DateTime)dr["Modified"];
                if (dr["PortNumber"] != DBNull.Value)
                    p.DeviceInfo.PortNumber = (int)dr["PortNumber"];
                if (dr["SerialID"] != DBNull.Value)
                    p.DeviceInfo.SerialId = (long)dr["SerialID"];
                if (dr["Name"] != DBNull.Value)
                    p.DeviceInfo.Name = dr["Name"].ToString();
                if (dr["Modified"] != DBNull.Value)
                    p.Modified = (DateTime)dr["Modified"];
                p.DeviceInfo.Description = dr["Description"].ToString();
                // A null ping time stays null; otherwise the value is turned into text and parsed
                // back with Convert.ToDateTime, and both steps use the current culture.
                if (dr["LastPingTime"] == DBNull.Value)
                    p.DeviceInfo.LastPingTime = null;
                else
                    p.DeviceInfo.LastPingTime = Convert.ToDateTime(dr["LastPingTime"].ToString());
                // A null serial text becomes "0" and a null department name becomes a fixed
                // placeholder name, so DeviceInfo never carries null for these two.
                if (dr["SerialIdString"] == DBNull.Value)
                    p.DeviceInfo.SerialIdString = "0";
                else
                    p.DeviceInfo.SerialIdString = dr["SerialIdString"].ToString();
                if (dr["DepName"] == DBNull.Value)
                    p.DeviceInfo.DepName = "نامشخص";
                else
                    p.DeviceInfo.DepName = dr["DepName"].ToString();


            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }

            return p;
        }

        /// <summary>
        /// Writes one log row through the save procedure and returns the Guid the procedure yields
        /// in the first column of its first row. When no row comes back, value is Guid.Empty with
        /// an error message; after an exception value is also Guid.Empty with the exception
        /// recorded.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<Guid>> SaveAsync(WebAttendanceLogOnPerson item)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfoWithValue<Guid> ret = new ReturnedSaveFuncInfoWithValue<Guid>();
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Attendance_LogOnPersonel_Save");
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Guid", item.Guid);
                        cmd.Parameters.AddWithValue("@Modified", item.Modified);
                        cmd.Parameters.AddWithValue("@logTime", item.LogTime);
                        cmd.Parameters.AddWithValue("@userID", item.UserId);
                        cmd.Parameters.AddWithValue("@doorID", item.DoorId);
                        cmd.Parameters.AddWithValue("@attendanceStatus", item.AttendanceStatus);
                        cmd.Parameters.AddWithValue("@verifyMode", item.VerifyMode);
                        cmd.Parameters.AddWithValue("@jobCode", item.JobCode);
                        cmd.Parameters.AddWithValue("@antipassv", item.AntiPassv);
                        // When Photo is null the @photo parameter is left out of the call entirely
                        // rather than sent as a null value.
                        if (item.Photo != null)
                            cmd.Parameters.AddWithValue("@photo", item.Photo);
                        cmd.Parameters.AddWithValue("@transactionID", item.TransactionId);
                        cmd.Parameters.AddWithValue("@IpAddress", item.IpAddress);
                        cmd.Parameters.AddWithValue("@DeviceGuid", item.DeviceGuid);
                        cmd.Parameters.AddWithValue("@TerminalID", item.TerminalID);
                        cmd.Parameters.AddWithValue("@ActionInt", item.ActionInt);
                        cmd.Connection = cn;
                        await cn.OpenAsync();
                        SqlDataReader dr = await cmd.ExecuteReaderAsync();
                        if (await dr.ReadAsync())
                        {
                            // The first column must be a uniqueidentifier; any other type makes
                            // the cast throw, and the catch below then sets Guid.Empty.
                            ret.value = (Guid)dr[0];
                            ret.AddInformation("Attendance Record Save On DataBase");
                        }
                        else
                        {
                            ret.value = Guid.Empty;
                            ret.AddError("Attendance Record Not Save On DataBase");
                        }
                        dr.Close();
                        cn.Close();

                    }
                }
                catch (Exception ex)
                {
                    ret.AddReturnedValue(ex);
                    ret.value = Guid.Empty;
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Returns up to Top rows for a department, each with its device details through
        /// LoadDataLayzi. Cancellation ends in one of three ways: a token already cancelled before
        /// opening returns null instead of a wrapper, cancellation noticed between rows returns the
        /// wrapper with value still null, and cancellation that surfaces as an exception from the
        /// async calls is recorded on the wrapper by one of the catches.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebAttendanceLogOnPerson>>> GetLastTardod(short DepId, int Top, System.Threading.CancellationToken cancellationToken)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfoWithValue<List<WebAttendanceLogOnPerson>> ret = new ReturnedSaveFuncInfoWithValue<List<WebAttendanceLogOnPerson>>();
                try
                {
                    // Rows gather in a local list that reaches ret.value only after the loop ends,
                    // so an early return or an exception leaves value null.
                    List<WebAttendanceLogOnPerson> List = new List<WebAttendanceLogOnPerson>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_Web_AttendanceLogOnPerson_SelectByDepartment]", cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        if (cancellationToken.IsCancellationRequested) return null;
                        cmd.Parameters.AddWithValue("@DepId", DepId);
                        cmd.Parameters.AddWithValue("@Top", Top);
                        await cn.OpenAsync(cancellationToken);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(cancellationToken))
                        {
                            while (await dr.ReadAsync(cancellationToken))
                            {
                                if (cancellationToken.IsCancellationRequested) return ret;
                                WebAttendanceLogOnPerson temp = LoadDataLayzi(dr);
                                if (temp != null)
                                    List.Add(temp);
                            }
                            // cmd.Connection is cn, so this closes the same connection that the
                            // using block then disposes.
                            cmd.Connection.Close();
                            ret.value = List;
                        }
                    }
                }
                catch (System.Data.OperationAbortedException ex)
                {
                    // OperationAbortedException is recorded on the wrapper with the method name
                    // but, unlike the other exceptions, is not written to the error log.
                    ret.AddReturnedValue(ex, "", "GetLastTardod");
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "", "GetLastTardod");

                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Synchronously reads all log rows for a department, hash id and partition, mapping each
        /// with LoadData. It returns null both when the token is already cancelled before opening
        /// and when a non-cancellation exception occurs, so these two cases look the same to the
        /// caller, while an empty list means the query ran and found no rows. The token is checked
        /// only once, before the connection opens.
        /// </summary>
        public List<WebAttendanceLogOnPerson> GetAll(short DepId, long HashId, short Partition, System.Threading.CancellationToken cancellationToken)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    List<WebAttendanceLogOnPerson> List = new List<WebAttendanceLogOnPerson>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_AttendanceLogOnPerson_SelectByPartition]", cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        if (cancellationToken.IsCancellationRequested) return null;
                        cmd.Parameters.AddWithValue("@hashId", HashId);
                        cmd.Parameters.AddWithValue("@DepId", DepId);
                        cmd.Parameters.AddWithValue("@PartitionId", Partition);
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                WebAttendanceLogOnPerson temp = LoadData(dr);
                                if (temp != null)
                                    List.Add(temp);
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                    return List;
                }
                catch (OperationCanceledException)
                {
                    // OperationCanceledException passes to the caller unlogged, while other
                    // exceptions are logged with the department id and turned into null.
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "depId:" + DepId);
                    return null;
                }
            }
        }

        /// <summary>
        /// Lists the partition numbers that hold rows for a department and hash id. Each non-null
        /// first-column value is converted through its text with ParseToShort, and null values are
        /// skipped, so rows 1, NULL, 4 give a list of two entries. The token is checked for each
        /// row read, and cancellation throws to the caller instead of returning null.
        /// </summary>
        public List<short> GetPartitions(short DepId, long hashId, System.Threading.CancellationToken cancellationToken)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    List<short> List = new List<short>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_WebAttendanceLogOnPerson_SelectPartitions]", cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@DepID", DepId);
                        cmd.Parameters.AddWithValue("@hashId", hashId);
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                cancellationToken.ThrowIfCancellationRequested();
                                if (dr[0] != DBNull.Value)
                                    List.Add((dr[0]).ToString().ParseToShort());
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                    return List;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Follows the same flow as GetLastTardod but selects by a device serial string and runs
        /// without a JaegerMonitor. Because value starts as an empty list, cancellation noticed
        /// between rows returns the wrapper with an empty list rather than a null value, while a
        /// token cancelled before opening still returns null for the whole result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebAttendanceLogOnPerson>>> GetLastTardodSerailString(string serailString, int Top, System.Threading.CancellationToken cancellationToken)
        {
            ReturnedSaveFuncInfoWithValue<List<WebAttendanceLogOnPerson>> ret = new ReturnedSaveFuncInfoWithValue<List<WebAttendanceLogOnPerson>>()
            {
                value = new List<WebAttendanceLogOnPerson>()
            };
            try
            {
                List<WebAttendanceLogOnPerson> List = new List<WebAttendanceLogOnPerson>();
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("[sp_Web_AttendanceLogOnPerson_SelectBySerialString]", cn)
                    { CommandType = CommandType.StoredProcedure };
                    if (cancellationToken.IsCancellationRequested) return null;
                    cmd.Parameters.AddWithValue("@serailString", serailString);
                    cmd.Parameters.AddWithValue("@Top", Top);
                    await cn.OpenAsync(cancellationToken);
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync(cancellationToken))
                    {
                        while (await dr.ReadAsync(cancellationToken))
                        {
                            if (cancellationToken.IsCancellationRequested) return ret;
                            WebAttendanceLogOnPerson temp = LoadDataLayzi(dr);
                            if (temp != null)
                                List.Add(temp);
                        }
                        cmd.Connection.Close();
                        // The filled list replaces the initial empty one only after every row has
                        // been read.
                        ret.value = List;
                    }
                }
            }
            catch (System.Data.OperationAbortedException ex)
            {
                ret.AddReturnedValue(ex, "", "GetLastTardodSerailString");
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "GetLastTardodSerailString");

                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Each access returns the same instance, held in a static readonly field of the nested
        /// class; the runtime runs static field initialization once and makes it thread safe.
        /// </summary>
        public static AttendaceLogOnPersonePersistenseRepository AttendaceLogOnPersoneInstance
        {
            get
            {
                return NestedAttendanceLogOnPerson.AttendaceLogOnPersoneInstance;
            }
        }

        private class NestedAttendanceLogOnPerson
        {
            internal static readonly AttendaceLogOnPersonePersistenseRepository AttendaceLogOnPersoneInstance = new AttendaceLogOnPersonePersistenseRepository();
        }
        // The interface's members in the form it names them (async), over the class's own members above.
        Task<List<WebAttendanceLogOnPerson>> global::Server.Core.Attendance.IAttendaceLogOnPersonRepository.GetAllAsync(short DepId, long HashId, short Partition, System.Threading.CancellationToken cancellationToken) => Task.FromResult<List<WebAttendanceLogOnPerson>>(GetAll(DepId, HashId, Partition, cancellationToken));
        /// <summary>
        /// Widens each short partition number to int for the interface's list type. The work runs
        /// synchronously, so the task is already complete when it is returned.
        /// </summary>
        Task<List<int>> global::Server.Core.Attendance.IAttendaceLogOnPersonRepository.GetPartitionsAsync(short DepId, long hashId, System.Threading.CancellationToken cancellationToken) => Task.FromResult<List<int>>(GetPartitions(DepId, hashId, cancellationToken).ConvertAll(p => (int)p));
        /// <summary>
        /// Awaits the class's own SaveAsync and hands back its wrapper as the base result type, so
        /// a caller through this interface reaches the saved Guid only by casting back.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> global::Server.Core.Attendance.IAttendaceLogOnPersonRepository.SaveAsync(WebAttendanceLogOnPerson item) => await SaveAsync(item);
        // A device listener's punch (the person's number, its time and the device), saved as this repository's log row.
        async Task<ReturnedSaveFuncInfo> PacketParser.Attendance.InterFaces.IDalSaveAttLogOnPerson.SaveAsync(string contextGuid, WebAttLogOnPerson logonPersonel, System.Threading.CancellationToken token)
            => await SaveAsync(new WebAttendanceLogOnPerson
            {
                Guid = logonPersonel.Guid, Modified = DateTime.Now, LogTime = logonPersonel.DateTimeLogM, UserId = logonPersonel.PersonNo, TerminalID = logonPersonel.DeviceId,
                AttendanceStatus = logonPersonel.TrafficType.ToString(), AntiPassv = "", VerifyMode = "", IpAddress = ""
            });
    }
}
