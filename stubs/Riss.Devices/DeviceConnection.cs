// Stand-in for the Riss.Devices attendance terminal SDK (a device's vendor code, not served): only the members the
// code calls. No terminal is driven: the device is ATTENDANCE_DEVICE_FILE (AttendanceDeviceFile). With none set,
// Open fails and every property read or write answers false. With one, the punches (Record), users and their
// enrolments are read from the file and the users, enrolments, clock and settings the code writes go into it (a
// setting as "setting;<DeviceProperty>;<value>", read back as text); what the file does not hold (counts, messages,
// the terminal's commands) answers false.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Riss.Devices
{
    public enum CommunicationType { Serial, TcpIp, Usb }

    public enum Language { English, Local }

    /// <summary>The user privileges, as the numbers User.Privilege holds.</summary>
    public static class ePrivilege
    {
        public const int NormalUser = 0, Manager = 1, SuperManager = 2;
    }

    public enum MessageStatus { WaitFinger, WaitCard, Finger, MatchFail, TimeOut }

    /// <summary>Enrolment kinds: the ten fingers are 0-9 (their file backup numbers), then the other kinds.</summary>
    public enum EnrollType
    {
        Finger1, Finger2, Finger3, Finger4, Finger5, Finger6, Finger7, Finger8, Finger9, Finger10,
        Password, CardIDNumber, Reserved, All, Basic, Card, CardId, Finger, Fingerprint, Name, Pwd, User, UserPassword,
    }

    public enum DeviceProperty
    {
        AttendanceRecord, AttendanceRecords, AttendanceSuperLog, BeginEnrollUser, BeginMessageGet, Capacity, CardOnly,
        DP_USER_LIST_COUNT, DateTime, DefaultLanguage, Device, Enable, FaceCapacity, FaceCount, FingerCapacity, FingerCount,
        FinishEnrollUser, FinishMessageGet, FirmwareVersion, GetDeviceTimer, GetEnrollUser, GetExtraInfo, GetMessage,
        IPAddress, LogCapacity, LogCountAttendance, LogFilteringSameAttemptTerm, Male, Manual, PalmCapacity, PalmCount,
        Password, PersonCapacity, PersonCount, Power_OFF, Privilage, ProductCode, ReadAllLog, ReadAllSuperLog,
        ReadNewSuperLog, Record, Records, Registration, SBSerialNumber, SYSTEM_TIME, SpeechEnabled, SuperLogAttRecord,
        SuperLogData, Time, User, UserBackup, ZKTECO_STATUS,
    }

    public enum UserProperty
    {
        AdminPrivilege, BasicSetting, BasicUser, Enroll, EnrollData, Exist, Name, Permit, Privilege, UP_USER_ENROLLS,
        UP_USER_NAME, UP_USER_PRIVILEGE, User, UserName,
    }

    public enum DeviceCommand
    {
        DeleteEnrollUser, RefreshData, SUK_DeleteUserFP, SUK_GetDeviceStatus, SUK_GetUserCardNo, SUK_GetUserFP,
        SUK_GetUserFunction, SUK_GetUserInfo, SUK_GetUserPassword, SUK_GetUserReserved, SUK_QueryUserValidateType,
        SUK_SetUserCardNo, SUK_SetUserFP, SUK_SetUserFunction, SUK_SetUserInfo, SUK_SetUserPassword, SUK_SetUserReserved,
    }

    public static class StatusType
    {
        public enum Suk { UserCardNo }
    }

    public class Device
    {
        public int DN { get; set; }
        public string Model { get; set; }
        public string SN { get; set; }
        public int ConnectionModel { get; set; }
        public string IpAddress { get; set; }
        public int IpPort { get; set; }
        public string Password { get; set; }
        public int SerialPort { get; set; }
        public int Baudrate { get; set; }
        public CommunicationType CommunicationType { get; set; }
        public List<string> Properties { get; } = new List<string>();
    }

    public class User
    {
        public ulong DIN { get; set; }
        public string UserName { get; set; }
        public int Privilege { get; set; }
        public List<Enroll> Enrolls { get; set; } = new List<Enroll>();
    }

    public class Enroll
    {
        public ulong DIN { get; set; }
        public EnrollType EnrollType { get; set; }
        public byte[] Fingerprint { get; set; }
        public string Password { get; set; }
        public string CardID { get; set; }
        public int ADNumber { get; set; }
        public bool HasError { get; set; }
    }

    public class UserVerify
    {
        public int No { get; set; }
        public int Type { get; set; }
    }

    public class VerifyInfo
    {
        public int Status { get; set; }
        public bool HasError { get; set; }
    }

    public class DeviceConnection
    {
        private Device _device;
        private bool _open;

        private DeviceConnection(Device device) => _device = device;

        public static DeviceConnection CreateConnection(ref Device device) => new DeviceConnection(device);

        /// <summary>1 when the device answers (a device file is set), else a negative code.</summary>
        public int Open()
        {
            _open = AttendanceDeviceFile.Connected;
            return _open ? 1 : -1;
        }

        public void Close() => _open = false;

        private bool Ready => _open && AttendanceDeviceFile.Connected;

        /// <summary>Reads a device property: the punches (a List of Record) and the clock; nothing else is in the file.</summary>
        public bool GetProperty(DeviceProperty property, object extraProperty, ref Device device, ref object extraData)
        {
            if (!Ready) return false;
            switch (property)
            {
                case DeviceProperty.ReadAllLog:
                case DeviceProperty.AttendanceRecord:
                case DeviceProperty.AttendanceRecords:
                case DeviceProperty.Record:
                case DeviceProperty.Records:
                case DeviceProperty.ReadNewSuperLog:
                case DeviceProperty.ReadAllSuperLog:
                case DeviceProperty.AttendanceSuperLog:
                    var dn = device?.DN ?? _device?.DN ?? 1;
                    var superLog = property == DeviceProperty.ReadNewSuperLog || property == DeviceProperty.ReadAllSuperLog
                        || property == DeviceProperty.AttendanceSuperLog;
                    extraData = superLog ? new List<Record>() : AttendanceDeviceFile.Read("log").Select(f => new Record
                    {
                        DN = dn,
                        DIN = AttendanceDeviceFile.Int(f, 0),
                        Clock = AttendanceDeviceFile.ParseTime(f[1]),
                        MDIN = AttendanceDeviceFile.Int(f, 2),
                        Verify = AttendanceDeviceFile.Int(f, 3),
                    }).ToList();
                    return true;
                case DeviceProperty.DateTime:
                case DeviceProperty.SYSTEM_TIME:
                case DeviceProperty.Time:
                    var t = AttendanceDeviceFile.Read("time");
                    if (t.Count == 0) return false;
                    extraData = AttendanceDeviceFile.ParseTime(t[t.Count - 1][0]);
                    return true;
                default:
                    var setting = AttendanceDeviceFile.Read("setting").LastOrDefault(f => f[0] == property.ToString());
                    if (setting == null) return false;
                    extraData = AttendanceDeviceFile.Text(setting, 1);
                    return true;
            }
        }

        /// <summary>Writes a device property: the clock (a DateTime) or a setting (its value as text).</summary>
        public bool SetProperty(DeviceProperty property, object extraProperty, Device device, object extraData)
        {
            if (!Ready) return false;
            if ((property == DeviceProperty.DateTime || property == DeviceProperty.SYSTEM_TIME || property == DeviceProperty.Time)
                && extraData is DateTime time)
                return AttendanceDeviceFile.Write("time", true, time);
            return AttendanceDeviceFile.Write("setting", true, property.ToString(), extraData);
        }

        /// <summary>Reads a user (by DIN) from the file: existence, name and privilege, or its enrolments.</summary>
        public bool GetProperty(UserProperty property, object extraProperty, ref User user, ref object extraData)
        {
            if (!Ready || user == null) return false;
            var din = user.DIN;
            var record = AttendanceDeviceFile.Read("user").FirstOrDefault(f => (ulong)AttendanceDeviceFile.Int(f, 0) == din);
            switch (property)
            {
                case UserProperty.Exist:
                    extraData = record != null;
                    return true;
                case UserProperty.UserName:
                case UserProperty.UP_USER_NAME:
                case UserProperty.Privilege:
                case UserProperty.UP_USER_PRIVILEGE:
                case UserProperty.BasicSetting:
                    if (record == null) return false;
                    user.UserName = AttendanceDeviceFile.Text(record, 1);
                    user.Privilege = AttendanceDeviceFile.Int(record, 2);
                    extraData = user.UserName;
                    return true;
                case UserProperty.Enroll:
                case UserProperty.EnrollData:
                case UserProperty.UP_USER_ENROLLS:
                    user.Enrolls = AttendanceDeviceFile.Read("enroll").Where(f => (ulong)AttendanceDeviceFile.Int(f, 0) == din)
                        .Select(f => new Enroll
                        {
                            DIN = din,
                            EnrollType = (EnrollType)AttendanceDeviceFile.Int(f, 1),
                            Fingerprint = Convert.FromBase64String(AttendanceDeviceFile.Text(f, 2)),
                        }).ToList();
                    extraData = user.Enrolls;
                    return record != null || user.Enrolls.Count > 0;
                default:
                    return false;
            }
        }

        /// <summary>Writes a user to the file: its name and privilege, and the enrolments it carries.</summary>
        public bool SetProperty(UserProperty property, object extraProperty, User user, object extraData)
        {
            if (!Ready || user == null) return false;
            switch (property)
            {
                case UserProperty.UserName:
                case UserProperty.UP_USER_NAME:
                case UserProperty.Privilege:
                case UserProperty.UP_USER_PRIVILEGE:
                case UserProperty.User:
                    var old = AttendanceDeviceFile.Read("user").FirstOrDefault(f => (ulong)AttendanceDeviceFile.Int(f, 0) == user.DIN);
                    return AttendanceDeviceFile.Write("user", true, user.DIN, user.UserName ?? AttendanceDeviceFile.Text(old ?? new string[0], 1),
                        user.Privilege, old == null ? 0 : AttendanceDeviceFile.Int(old, 3), old == null ? "" : AttendanceDeviceFile.Text(old, 4));
                case UserProperty.Enroll:
                case UserProperty.EnrollData:
                case UserProperty.UP_USER_ENROLLS:
                    foreach (var enroll in user.Enrolls ?? new List<Enroll>())
                    {
                        var data = enroll.Fingerprint ?? System.Text.Encoding.UTF8.GetBytes(enroll.Password ?? enroll.CardID ?? "");
                        AttendanceDeviceFile.Write("enroll", false, user.DIN, (int)enroll.EnrollType, data);
                    }
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>The terminal's own commands need the terminal: not supported (false).</summary>
        public object Call(DeviceCommand command, object[] parameters, object extraProperty, object extraData) => false;
    }
}
