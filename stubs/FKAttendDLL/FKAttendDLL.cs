// Stand-in for the FK attendance terminal SDK's FKAttendDLL (a device's vendor library, not served): only the
// members the code calls. No terminal is driven: the device is ATTENDANCE_DEVICE_FILE (AttendanceDeviceFile);
// with none set, every connect fails (handle -1) and every call answers "not connected".
using System;
using System.Collections.Generic;
using System.Text;

public class FKAttendDLL
{
    public const int RUN_SUCCESS = 1;
    public const int RUNERR_NOSUPPORT = 0;
    public const int RUNERR_NO_OPEN_COMM = -2;
    public const int RUNERR_DATAARRAY_END = -7;

    /// <summary>The open connection's handle (positive when connected).</summary>
    public static int nCommHandleIndex;

    private static List<string[]> _logs = new List<string[]>();
    private static int _logIndex;
    private static List<string[]> _users = new List<string[]>();
    private static int _userIndex;

    private static int Connect() => AttendanceDeviceFile.Connected ? 1 : RUNERR_NO_OPEN_COMM;

    private static int Check(int handle) => handle > 0 && AttendanceDeviceFile.Connected ? RUN_SUCCESS : RUNERR_NO_OPEN_COMM;

    public static int FK_ConnectNet(int machineNumber, string ipAddress, int netPort, int timeOut, int protocolType, int netPassword, int license) => Connect();

    public static int FK_ConnectUSB(int machineNumber, int license) => Connect();

    /// <summary>
    /// This does nothing: while the device file is set, the handle stays usable and later calls
    /// keep succeeding. The SDK's disconnect closes the connection instead.
    /// </summary>
    public static void FK_DisConnect(int handle) { }

    public static int FK_EnableDevice(int handle, int enableFlag) => Check(handle);

    /// <summary>Loads the punches of the device file; the delete flag (new punches only) keeps them in the file.</summary>
    public static int FK_LoadGeneralLogData(int handle, int readMark)
    {
        if (Check(handle) != RUN_SUCCESS) return RUNERR_NO_OPEN_COMM;
        _logs = AttendanceDeviceFile.Read("log");
        _logIndex = 0;
        return RUN_SUCCESS;
    }

    public static int FK_GetGeneralLogData(int handle, ref int enrollNumber, ref int verifyMode, ref int inOutMode, ref DateTime dateTime)
    {
        if (Check(handle) != RUN_SUCCESS) return RUNERR_NO_OPEN_COMM;
        if (_logIndex >= _logs.Count) return RUNERR_DATAARRAY_END;
        var f = _logs[_logIndex++];
        enrollNumber = AttendanceDeviceFile.Int(f, 0);
        dateTime = AttendanceDeviceFile.ParseTime(f[1]);
        inOutMode = AttendanceDeviceFile.Int(f, 2);
        verifyMode = AttendanceDeviceFile.Int(f, 3);
        return RUN_SUCCESS;
    }

    public static int FK_ReadAllUserID(int handle)
    {
        if (Check(handle) != RUN_SUCCESS) return RUNERR_NO_OPEN_COMM;
        _users = AttendanceDeviceFile.Read("enroll");
        _userIndex = 0;
        return RUN_SUCCESS;
    }

    public static int FK_GetAllUserID(int handle, ref int enrollNumber, ref int backupNumber, ref int privilege, ref int enableFlag)
    {
        if (Check(handle) != RUN_SUCCESS) return RUNERR_NO_OPEN_COMM;
        if (_userIndex >= _users.Count) return RUNERR_DATAARRAY_END;
        var f = _users[_userIndex++];
        enrollNumber = AttendanceDeviceFile.Int(f, 0);
        backupNumber = AttendanceDeviceFile.Int(f, 1);
        privilege = AttendanceDeviceFile.UserField(enrollNumber, 2);
        // This is fixed at 1, so every user is reported as enabled whatever the file holds. The
        // SDK reports the terminal's own flag.
        enableFlag = 1;
        return RUN_SUCCESS;
    }

    public static int FK_GetEnrollData(int handle, int enrollNumber, int backupNumber, ref int privilege, byte[] enrollData, ref int password)
    {
        if (Check(handle) != RUN_SUCCESS) return RUNERR_NO_OPEN_COMM;
        foreach (var f in AttendanceDeviceFile.Read("enroll"))
        {
            if (AttendanceDeviceFile.Int(f, 0) != enrollNumber || AttendanceDeviceFile.Int(f, 1) != backupNumber) continue;
            var data = Convert.FromBase64String(AttendanceDeviceFile.Text(f, 2));
            Array.Copy(data, enrollData, Math.Min(data.Length, enrollData.Length));
            privilege = AttendanceDeviceFile.UserField(enrollNumber, 2);
            password = AttendanceDeviceFile.UserField(enrollNumber, 3);
            return RUN_SUCCESS;
        }
        return RUNERR_DATAARRAY_END;
    }

    /// <summary>
    /// The privilege and password arguments are ignored, and only the numbers and data are written.
    /// The SDK stores them with the enrolment on the terminal.
    /// </summary>
    public static int FK_PutEnrollData(int handle, int enrollNumber, int backupNumber, int privilege, byte[] enrollData, int password)
    {
        if (Check(handle) != RUN_SUCCESS) return RUNERR_NO_OPEN_COMM;
        AttendanceDeviceFile.Write("enroll", false, enrollNumber, backupNumber, enrollData);
        return RUN_SUCCESS;
    }

    public static int FK_EmptyEnrollData(int handle) =>
        Check(handle) == RUN_SUCCESS && AttendanceDeviceFile.Remove("enroll") ? RUN_SUCCESS : RUNERR_NO_OPEN_COMM;

    /// <summary>
    /// This only checks the connection and reports success, and nothing is cleared. The SDK empties
    /// the terminal's super log.
    /// </summary>
    public static int FK_EmptySuperLogData(int handle) => Check(handle);

    public static int FK_SetDeviceTime(int handle, DateTime dateTime) =>
        Check(handle) == RUN_SUCCESS && AttendanceDeviceFile.Write("time", true, dateTime) ? RUN_SUCCESS : RUNERR_NO_OPEN_COMM;

    public static int FK_GetDeviceTime(int handle, ref DateTime dateTime)
    {
        if (Check(handle) != RUN_SUCCESS) return RUNERR_NO_OPEN_COMM;
        var t = AttendanceDeviceFile.Read("time");
        if (t.Count == 0) return RUNERR_DATAARRAY_END;
        dateTime = AttendanceDeviceFile.ParseTime(t[t.Count - 1][0]);
        return RUN_SUCCESS;
    }

    public static int FK_GetIsSupportStringID(int handle) => Check(handle) == RUN_SUCCESS ? 0 : RUNERR_NO_OPEN_COMM;

    public static int FK_GetUserName(int handle, int enrollNumber, ref string userName)
    {
        if (Check(handle) != RUN_SUCCESS) return RUNERR_NO_OPEN_COMM;
        foreach (var f in AttendanceDeviceFile.Read("user"))
            if (AttendanceDeviceFile.Int(f, 0) == enrollNumber) { userName = AttendanceDeviceFile.Text(f, 1); return RUN_SUCCESS; }
        return RUNERR_DATAARRAY_END;
    }

    public static int FK_GetUserName_StringID(int handle, string enrollNumber, ref string userName) =>
        FK_GetUserName(handle, int.TryParse(enrollNumber, out var n) ? n : 0, ref userName);

    public static int FK_SetUserName(int handle, int enrollNumber, string userName)
    {
        if (Check(handle) != RUN_SUCCESS) return RUNERR_NO_OPEN_COMM;
        var old = AttendanceDeviceFile.Read("user").Find(f => AttendanceDeviceFile.Int(f, 0) == enrollNumber);
        AttendanceDeviceFile.Write("user", true, enrollNumber, userName, old == null ? 0 : AttendanceDeviceFile.Int(old, 2),
            old == null ? 0 : AttendanceDeviceFile.Int(old, 3), old == null ? "" : AttendanceDeviceFile.Text(old, 4));
        return RUN_SUCCESS;
    }

    public static int FK_SetUserName_StringID(int handle, string enrollNumber, string userName) =>
        FK_SetUserName(handle, int.TryParse(enrollNumber, out var n) ? n : 0, userName);

    /// <summary>JSON commands (enrolment on the terminal's screen) need a person at the device: not supported.</summary>
    public static int FK_HS_ExecJsonCmd(int handle, ref StringBuilder inOutString) =>
        Check(handle) == RUN_SUCCESS ? RUNERR_NOSUPPORT : RUNERR_NO_OPEN_COMM;

    /// <summary>The device file holds no device settings or product data: not supported.</summary>
    public static int FK_GetDeviceInfo(int handle, int infoIndex, ref int value) =>
        Check(handle) == RUN_SUCCESS ? RUNERR_NOSUPPORT : RUNERR_NO_OPEN_COMM;

    public static int FK_SetDeviceInfo(int handle, int infoIndex, int value) =>
        Check(handle) == RUN_SUCCESS ? RUNERR_NOSUPPORT : RUNERR_NO_OPEN_COMM;

    public static int FK_GetProductData(int handle, int dataIndex, ref string data) =>
        Check(handle) == RUN_SUCCESS ? RUNERR_NOSUPPORT : RUNERR_NO_OPEN_COMM;

    public static string ReturnResultPrint(long result) =>
        result == RUN_SUCCESS ? "Successful!" : result == RUNERR_NO_OPEN_COMM ? "No device connected" :
        result == RUNERR_DATAARRAY_END ? "End of data" : result == RUNERR_NOSUPPORT ? "Not supported" : "Error " + result;
}
