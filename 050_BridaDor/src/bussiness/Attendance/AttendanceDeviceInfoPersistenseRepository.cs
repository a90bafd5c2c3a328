/*
 * Loads and stores attendance terminal records in SQL Server through stored procedures, turning
 * each result row into a WebAttendanceDeviceInfo with one shared row-mapping helper. Each public
 * method opens its own connection from ClsConnection.ConnectionString. It catches exceptions, logs
 * them through ErrorLogInstance and reports them in a ReturnedSaveFuncInfo result instead of
 * throwing. GetOrSave ties the parts together: it validates the reported terminal data, looks the
 * device up by serial text through GetAsync, then inserts a new record or rewrites the stored
 * terminal id through SaveAsync. A single shared instance is exposed through a lazily built nested
 * holder class.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using Server.Core.Attendance;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using WebHesabDAL;
using static PacketParser.Entities.WebErrorLog;
using SC = System.Data.SqlClient;

namespace BridaDor.bussiness.Attendance
{
    /// <summary>
    /// Holds no fields. Every call creates and disposes its own connection, so methods share no
    /// state between calls.
    /// </summary>
    public class AttendanceDeviceInfoPersistenseRepository : IAttendanceDeviceInfoRepository
    {
        /// <summary>
        /// Maps the reader's current row, so the caller must already have advanced it with Read or
        /// ReadAsync. Guid and Modified are cast directly, so a NULL in either throws
        /// InvalidCastException. Every other column is optional and keeps the property's default
        /// when NULL. Any mapping exception is logged and rethrown, and the calling method's catch
        /// turns it into an error result.
        /// </summary>
        private WebAttendanceDeviceInfo LoadData(SC.SqlDataReader dr)
        {
            WebAttendanceDeviceInfo item = new WebAttendanceDeviceInfo();
            try
            {

                item.Guid = (Guid)dr["Guid"];
                if (dr["TerminalID"] != DBNull.Value)
                    item.TerminalId = (int)dr["TerminalID"];
                if (dr["TerminalType"] != DBNull.Value)
                    item.TerminalType = (DeviceModelEnumType)Utilities.ParseToInt(dr["TerminalType"].ToString());
                if (dr["DepId"] != DBNull.Value)
                    item.DepId = (short)dr["DepId"];
                item.Modified = (DateTime)dr["Modified"];
                if (dr["PortNumber"] != DBNull.Value)
                    item.PortNumber = (int)dr["PortNumber"];
                // A direct long cast, so the column must come back as bigint.
                if (dr["SerialID"] != DBNull.Value)
                    item.SerialId = (long)dr["SerialID"];
                if (dr["Name"] != DBNull.Value)
                    item.Name = dr["Name"].ToString();
                if (dr["Modified"] != DBNull.Value)
                    item.Modified = (DateTime)dr["Modified"];
                // No DBNull check is needed, because DBNull.Value.ToString() returns an empty
                // string, so a NULL description becomes "".
                item.Description = dr["Description"].ToString();
                if (dr["LastPingTime"] == DBNull.Value)
                    item.LastPingTime = null;
                else
                    item.LastPingTime = Convert.ToDateTime(dr["LastPingTime"].ToString());
                // A NULL serial text is replaced by "0", so SerialIdString is never null after
                // mapping.
                if (dr["SerialIdString"] == DBNull.Value)
                    item.SerialIdString = "0";
                else
                {
                    item.SerialIdString = dr["SerialIdString"].ToString();
                }
                // A missing department name is replaced by a fixed placeholder text, so DepName is
                // never null after mapping.
                if (dr["DepName"] == DBNull.Value)
                    item.DepName = "نامشخص";
                else { item.DepName = dr["DepName"].ToString(); }

            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
                throw;
            }
            return item;
        }

        /// <summary>
        /// Looks up one device by Guid, passed to the procedure as its string form. When no row
        /// matches, value stays null with no error. Failures are logged and added to the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<WebAttendanceDeviceInfo>> GetByGuidAsync(Guid guid)
        {
            ReturnedSaveFuncInfoWithValue<WebAttendanceDeviceInfo> ret = new ReturnedSaveFuncInfoWithValue<WebAttendanceDeviceInfo>();
            try
            {
                using (SC.SqlConnection cn = new SC.SqlConnection(ClsConnection.ConnectionString))
                {
                    SC.SqlCommand cmd = new SC.SqlCommand("sp_Attendance_DeviceInfo_SelectRow", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Guid", guid.ToString());
                    cn.Open();

                    using (SC.SqlDataReader dr = cmd.ExecuteReader())
                    {
                        // Only the first row is mapped; any further rows are ignored.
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
                ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }

        /// <summary>
        /// A null depId is sent as 0; what 0 selects is decided by the procedure.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebAttendanceDeviceInfo>>> GetAllAsync(short? depId)
        {
            ReturnedSaveFuncInfoWithValue<List<WebAttendanceDeviceInfo>> ret = new ReturnedSaveFuncInfoWithValue<List<WebAttendanceDeviceInfo>>();
            try
            {
                using (SC.SqlConnection cn = new SC.SqlConnection(ClsConnection.ConnectionString))
                {
                    SC.SqlCommand cmd = new SC.SqlCommand("sp_Attendance_DeviceInfo_GetByDepid", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@depId", depId ?? 0);
                    await cn.OpenAsync();

                    using (SC.SqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (await dr.ReadAsync())
                        {
                            // The list is created on the first row only, so when nothing matches,
                            // value is null, not an empty list, and callers must check for null.
                            ret.value = ret.value ?? new List<WebAttendanceDeviceInfo>();
                            ret.value.Add(LoadData(dr));
                        }
                        dr.Close();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }

        /// <summary>
        /// Looks a device up by its serial text. When nothing matches, value stays null with no
        /// error.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<WebAttendanceDeviceInfo>> GetAsync(string serialid)
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfoWithValue<WebAttendanceDeviceInfo>();
                try
                {
                    using (SC.SqlConnection cn = new SC.SqlConnection(ClsConnection.ConnectionString))
                    {
                        SC.SqlCommand cmd = new SC.SqlCommand("sp_Attendance_Deviceinfo_serial", cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@SerialID", serialid);
                        cn.Open();
                        using (SC.SqlDataReader dr = cmd.ExecuteReader())
                        {
                            // Every returned row overwrites value, so with several matches the
                            // last row wins.
                            while (dr.Read())
                            {
                                ret.value = ret.value ?? new WebAttendanceDeviceInfo();
                                ret.value = LoadData(dr);
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    ret.AddReturnedValue(ex);
                    ErrorLogInstance.StartLog(ex);
                }
                return ret;
            }
        }
        /// <summary>
        /// Registers a reporting terminal or refreshes its terminal id. Example: a stored device
        /// with serial "123" and TerminalId 5 reports terminalId 7; TerminalId becomes 7, it is
        /// saved, and the updated device is returned. If it reports 5, nothing is written and the
        /// stored record is returned. An unknown serial causes an insert.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<WebAttendanceDeviceInfo>> GetOrSave(string strTerminalType, string serialNumber, int terminalId, string portnumber)
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfoWithValue<WebAttendanceDeviceInfo>();
                try
                {
                    // Validation runs before any database access; on error the method returns with
                    // value still null.
                    ret.AddReturnedValue(WebAttendanceDeviceInfo.CheckValidtion(serialNumber, terminalId, portnumber));
                    if (ret.HasError)
                        return ret;
                    // Only the value of the lookup is used and its errors are not copied into ret,
                    // so a failed lookup is handled like an unknown device and leads to an insert.
                    var device = (await GetAsync(serialNumber)).value;
                    if (device == null)
                    {
                        var portNumber = int.Parse(portnumber);

                        // The port comes from DetectDevicePort applied to the terminal type text.
                        // SerialId holds the numeric parse of the serial while SerialIdString
                        // keeps the original text. DepId is null, so SaveAsync sends DBNull.
                        // DepName is "", so it is sent as an empty string rather than NULL.
                        device = new WebAttendanceDeviceInfo()
                        {
                            Guid = System.Guid.NewGuid(),
                            Modified = DateTime.Now,
                            PortNumber = Utilities.ParseToInt(WebAttendanceDeviceInfo.DetectDevicePort(strTerminalType)),
                            Name = "تعریف اتوماتیک",
                            TerminalType = WebAttendanceDeviceInfo.DetectDeviceType(strTerminalType),
                            TerminalId = terminalId,
                            SerialId = Utilities.ParseToLong(serialNumber),
                            DepId = null,
                            Description = "",
                            SerialIdString = serialNumber,
                            DepName = ""
                        };
                        // The Guid returned by SaveAsync is not copied back, so device keeps the
                        // Guid generated just above.
                        ret.AddReturnedValue(await SaveAsync(device));
                    }
                    else
                    {
                        // Only a changed terminal id causes a write; no other stored field is
                        // compared with the report.
                        if (device.TerminalId != terminalId)
                        {
                            device.TerminalId = terminalId;
                            ret.AddReturnedValue(await SaveAsync(device));
                        }
                    }
                    // value is set only when no step failed, so on any error the caller gets null
                    // even if the device exists.
                    if (!ret.HasError)
                        ret.value = device;
                }
                catch (Exception ex)
                {
                    ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }

        }

        /// <summary>
        /// Sends every field to sp_Attendance_DeviceInfo_Save and returns the Guid the procedure
        /// yields as the first column of its first row. Whether that inserts or updates is decided
        /// by the procedure.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<Guid>> SaveAsync(WebAttendanceDeviceInfo item)
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfoWithValue<Guid>();
                try
                {
                    using (SC.SqlConnection cn = new SC.SqlConnection(ClsConnection.ConnectionString))
                    {
                        SC.SqlCommand cmd = new SC.SqlCommand("sp_Attendance_DeviceInfo_Save", cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Guid", item.Guid);
                        // The enum is passed as is; AddWithValue infers the SQL type from the
                        // enum's underlying integer type.
                        cmd.Parameters.AddWithValue("@TerminalType", item.TerminalType);
                        cmd.Parameters.AddWithValue("@TerminalID", item.TerminalId);
                        cmd.Parameters.AddWithValue("@PortNumber", item.PortNumber);
                        cmd.Parameters.AddWithValue("@Name", item.Name);
                        // Null values are replaced with DBNull.Value because SqlClient treats a
                        // parameter whose Value is null as not supplied, which would make the
                        // procedure reject or default it.
                        if (!item.DepId.HasValue)
                            cmd.Parameters.AddWithValue("@DepId", DBNull.Value);
                        else
                            cmd.Parameters.AddWithValue("@DepId", item.DepId);

                        if (item.DepName == null)
                            cmd.Parameters.AddWithValue("@DepName", DBNull.Value);
                        else
                            cmd.Parameters.AddWithValue("@DepName", item.DepName);

                        cmd.Parameters.AddWithValue("@SerialId", item.SerialId);
                        cmd.Parameters.AddWithValue("@Modified", item.Modified);
                        cmd.Parameters.AddWithValue("@Description", item.Description);
                        cmd.Parameters.AddWithValue("@SerialIdString", item.SerialIdString);
                        await cn.OpenAsync();
                        // If the procedure returns no row, res is null and res.ToString() throws;
                        // the catch below then reports the error.
                        var res = await cmd.ExecuteScalarAsync();
                        ret.value = Guid.Parse(res.ToString());
                        cn.Close();
                    }
                }
                catch (Exception ex)
                {
                    ret.AddReturnedValue(ex);
                    // Guid.Empty marks a failed save, so callers can test value as well as the
                    // error list.
                    ret.value = Guid.Empty;
                    ErrorLogInstance.StartLog(ex);
                }
                return ret;
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<Guid>> UpdateDeviceInfo(WebAttendanceDeviceInfo item)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<Guid>();
            try
            {
                using (SC.SqlConnection cn = new SC.SqlConnection(ClsConnection.ConnectionString))
                {
                    SC.SqlCommand cmd = new SC.SqlCommand("sp_Attendance_DeviceInfo_Save", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Guid", item.Guid);
                    cmd.Parameters.AddWithValue("@Name", item.Name);
                    cmd.Parameters.AddWithValue("@Description", item.Description);
                    cmd.Parameters.AddWithValue("@TerminalID", item.TerminalId);
                    cmd.Parameters.AddWithValue("@PortNumber", item.PortNumber);
                    cmd.Parameters.AddWithValue("@DepId", item.DepId);
                    cmd.Parameters.AddWithValue("@Modified", item.Modified);
                    cmd.Parameters.AddWithValue("@SerialIdString", item.SerialIdString);
                    cmd.Parameters.AddWithValue("@DepName", item.DepName);
                    await cn.OpenAsync();
                    var res = await cmd.ExecuteScalarAsync();
                    ret.value = Guid.Parse(res.ToString());
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }
        /// <summary>
        /// Assigns a department to a device. The affected row count does not change the result, so
        /// an unknown Guid still returns with no error.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetDepartmentIdAsync(System.Guid deviceGuid, short? depId, string depName)
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    using (SC.SqlConnection cn = new SC.SqlConnection(ClsConnection.ConnectionString))
                    {
                        SC.SqlCommand cmd = new SC.SqlCommand("sp_Attendance_DeviceInfo_SetDepartmentId", cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Guid", deviceGuid);
                        // A lifted comparison with null is false, so a null, zero or negative
                        // depId leaves @DepId out and the procedure's default applies.
                        if (depId > 0)
                            cmd.Parameters.AddWithValue("@DepId", depId);

                        // Likewise, a null or empty name leaves @DepName out instead of sending an
                        // empty value.
                        if (!string.IsNullOrEmpty(depName))
                            cmd.Parameters.AddWithValue("@DepName", depName);

                        await cn.OpenAsync();
                        int i = await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }
                catch (Exception ex)
                {
                    ret.AddReturnedValue(ex);
                    ErrorLogInstance.StartLog(ex);
                }
                return ret;
            }
        }
        /// <summary>
        /// Stamps the ping time of the device with this serial.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateLastPing(string serial)
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    using (SC.SqlConnection cn = new SC.SqlConnection(ClsConnection.ConnectionString))
                    {
                        using (SC.SqlCommand cmd = new SC.SqlCommand("sp_AttendanceDeviceInfo_LastPingSave", cn))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.Parameters.AddWithValue("@serial", serial);
                            await cn.OpenAsync();
                            int i = await cmd.ExecuteNonQueryAsync();
                            // Succeeds only when exactly one row is affected; both zero rows and
                            // more than one row are reported as "Device Not Found".
                            if (i != 1)
                                ret.AddError("Device Not Found");
                            cn.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    ret.AddReturnedValue(ex);
                    ErrorLogInstance.StartLog(ex);
                }
                return ret;
            }
        }

        #region singleton

        /// <summary>
        /// Shared instance, created on first read of this property.
        /// </summary>
        public static AttendanceDeviceInfoPersistenseRepository AttendaceDeviceInfoInstance { get { return NestedAttendanceDeviceInfo.AttendaceDeviceInfoInstance; } }

        /// <summary>
        /// The explicit static constructor makes the runtime run the field initializer only when
        /// this holder is first used, not earlier. Type initialization runs once, so every caller
        /// gets the same instance.
        /// </summary>
        class NestedAttendanceDeviceInfo
        {
            static NestedAttendanceDeviceInfo()
            {
            }

            internal static readonly AttendanceDeviceInfoPersistenseRepository AttendaceDeviceInfoInstance = new AttendanceDeviceInfoPersistenseRepository();
        }

        #endregion
    }
}
