// Stand-in for the 761 visible-light terminal's client (its HTTP requests are not in the tree; a device is not
// rebuilt): only the members the code calls. No terminal is driven: the device is ATTENDANCE_DEVICE_FILE
// (stubs/AttendanceDeviceFile). With none set, the device answers nothing (no device connected). With one, its serial
// is the file's "terminal;<type>;<id>;<serial>" record, its users are the "user" records, and the users the code sends
// or deletes are written into the file.
using System.Threading.Tasks;

namespace PacketParser.Attendance.SDK.LAN_VisibleLight
{
    public partial class VisibleLightLanSDK
    {
        public VisibleLightLanSDK(string ip, string password)
        {
            Ip = ip;
            Password = password;
        }

        public string Ip { get; }
        public string Password { get; }

        /// <summary>The terminal's serial and its number of registered users.</summary>
        public class DeviceInfo
        {
            public string devSN { get; set; }
            public int regPowCnt { get; set; }
        }

        /// <summary>A user as the terminal gives it, with the serial of the terminal it came from and whether it was
        /// sent to a terminal (1), or not (0).</summary>
        public class UserData
        {
            public string DeviceSerial { get; set; }
            public int accNo { get; set; }
            public string accName { get; set; }
            public int dept { get; set; }
            public string password { get; set; }
            public string cardSN { get; set; }
            public string validStart { get; set; }
            public string validEnd { get; set; }
            public int isManager { get; set; }
            public int timeGroup { get; set; }
            public int faceId1 { get; set; }
            public string faceImage1 { get; set; }
            public int fpId1 { get; set; }
            public string fp1 { get; set; }
            public int fpId2 { get; set; }
            public string fp2 { get; set; }
            public int palmId { get; set; }
            public string palmInfo { get; set; }
            public int? sendStatus { get; set; }
        }

        /// <summary>A user sent to the terminal: opType 1 adds or updates it, 0 deletes it.</summary>
        public class UserDataForSend
        {
            public string pass { get; set; }
            public int opType { get; set; }
            public int accNo { get; set; }
            public string name { get; set; }
            public int dept { get; set; }
            public string Password { get; set; }
            public string beginExpDate { get; set; }
            public string endExpDate { get; set; }
            public int isManager { get; set; }
            public string cardSN { get; set; }
            public int timeGroup { get; set; }
            public int faceId1 { get; set; }
            public string faceImage1 { get; set; }
            public int fpId1 { get; set; }
            public string fp1 { get; set; }
            public int fpId2 { get; set; }
            public string fp2 { get; set; }
            public int palmId { get; set; }
            public string palmInfo { get; set; }
        }

        /// <summary>The terminal's answer to a user sent.</summary>
        public class SetUserResult
        {
            public bool result { get; set; }
            public string message { get; set; }
        }

        /// <summary>True when the terminal answers.</summary>
        public Task<bool> IsConnectAsync() => Task.FromResult(AttendanceDeviceFile.Connected);

        /// <summary>Points the terminal's punch posts at an address (kept in the file as its "callback" setting).</summary>
        public Task<BusinessLayer.ReturnedSaveFuncInfo> SetLogCallBackAsync(string url, int mode)
        {
            var ret = new BusinessLayer.ReturnedSaveFuncInfo();
            if (!AttendanceDeviceFile.Write("setting", true, "callback", url)) ret.AddError("No device connected");
            return Task.FromResult(ret);
        }

        /// <summary>Null when no terminal answers.</summary>
        public Task<DeviceInfo> GetDeviceInfoAsync() => Task.FromResult(!AttendanceDeviceFile.Connected ? null : new DeviceInfo
        {
            devSN = AttendanceDeviceFile.Text(AttendanceDeviceFile.Read("terminal").Find(f => f.Length > 2) ?? new string[0], 2),
            regPowCnt = AttendanceDeviceFile.Read("user").Count
        });

        /// <summary>The user at a place of the terminal's list; null past its end or when no terminal answers.</summary>
        public Task<UserData> GetUserDataAsync(int index, string devSN)
        {
            var users = AttendanceDeviceFile.Read("user");
            if (index < 0 || index >= users.Count) return Task.FromResult<UserData>(null);
            var f = users[index];
            return Task.FromResult(new UserData
            {
                DeviceSerial = devSN,
                accNo = AttendanceDeviceFile.Int(f, 0),
                accName = AttendanceDeviceFile.Text(f, 1),
                isManager = AttendanceDeviceFile.Int(f, 2),
                password = AttendanceDeviceFile.Text(f, 3),
                cardSN = AttendanceDeviceFile.Text(f, 4)
            });
        }

        public Task<SetUserResult> SetUserDataAsync(UserDataForSend user)
        {
            var done = user.opType == 0
                ? AttendanceDeviceFile.Remove("user", user.accNo.ToString())
                : AttendanceDeviceFile.Write("user", true, user.accNo, user.name, user.isManager, user.Password, user.cardSN);
            return Task.FromResult(new SetUserResult { result = done, message = done ? "" : "No device connected" });
        }
    }
}
