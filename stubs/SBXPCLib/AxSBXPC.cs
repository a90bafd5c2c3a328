// Stand-in for the SBXPC attendance terminal's ActiveX control (AxSBXPCLib.AxSBXPC, a device's vendor code, not
// served): only the members the code calls. No terminal is driven: the device is ATTENDANCE_DEVICE_FILE
// (AttendanceDeviceFile); with none set, every connect and call fails and GetLastError gives 1 (no device).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AxSBXPCLib
{
    public class AxSBXPC : Control, ISupportInitialize
    {
        private const int ErrorNoDevice = 1, ErrorNoData = 2, ErrorNone = 0;
        private bool _connected;
        private int _lastError;
        private List<string[]> _logs = new List<string[]>();
        private List<string[]> _enrolls = new List<string[]>();
        private int _logIndex, _enrollIndex;

        public AxHost.State OcxState { get; set; }

        public void BeginInit() { }

        /// <summary>As an ActiveX host's EndInit does, makes the window the control sits on (FrmEbio waits for its handle
        /// before it connects over the network).</summary>
        public void EndInit()
        {
            if (Parent != null && !Parent.IsHandleCreated) _ = Parent.Handle;
        }

        /// <summary>The vendor's call that readies the control for .NET callers; nothing to do here.</summary>
        public void DotNET() { }

        private bool Done(bool ok, int error)
        {
            _lastError = ok ? ErrorNone : error;
            return ok;
        }

        private bool Ready() => Done(_connected && AttendanceDeviceFile.Connected, ErrorNoDevice);

        public bool ConnectTcpip(int machineNumber, ref string ipAddress, int port, int password) =>
            Done(_connected = AttendanceDeviceFile.Connected, ErrorNoDevice);

        public bool ConnectSerial(int machineNumber, int port, int baudRate) =>
            Done(_connected = AttendanceDeviceFile.Connected, ErrorNoDevice);

        public void Disconnect() => _connected = false;

        public bool GetLastError(ref int errorCode)
        {
            errorCode = _lastError;
            return true;
        }

        public bool EnableDevice(int machineNumber, int enableFlag) => Ready();

        public bool ReadAllGLogData(int machineNumber)
        {
            if (!Ready()) return false;
            _logs = AttendanceDeviceFile.Read("log");
            _logIndex = 0;
            return true;
        }

        /// <summary>New punches only: the file keeps no read mark, so all are new.</summary>
        public bool ReadGeneralLogData(int machineNumber) => ReadAllGLogData(machineNumber);

        /// <summary>One punch, in the order the callers (EbioClass, FrmEbio) hand its fields to RecordAllDevice: the
        /// terminal asked, the person's number, the device's number, the in/out mode, then the time.</summary>
        public bool GetAllGLogData(int machineNumber, ref int terminalNumber, ref int enrollNumber, ref int deviceNumber, ref int inOutMode,
            ref int year, ref int month, ref int day, ref int hour, ref int minute, ref int second)
        {
            if (!Ready()) return false;
            if (_logIndex >= _logs.Count) return Done(false, ErrorNoData);
            var f = _logs[_logIndex++];
            var t = AttendanceDeviceFile.ParseTime(f[1]);
            terminalNumber = machineNumber;
            enrollNumber = AttendanceDeviceFile.Int(f, 0);
            deviceNumber = machineNumber;
            inOutMode = AttendanceDeviceFile.Int(f, 2);
            year = t.Year; month = t.Month; day = t.Day; hour = t.Hour; minute = t.Minute; second = t.Second;
            return true;
        }

        public bool GetGeneralLogData(int machineNumber, ref int terminalNumber, ref int enrollNumber, ref int deviceNumber, ref int inOutMode,
            ref int year, ref int month, ref int day, ref int hour, ref int minute, ref int second) =>
            GetAllGLogData(machineNumber, ref terminalNumber, ref enrollNumber, ref deviceNumber, ref inOutMode, ref year, ref month, ref day,
                ref hour, ref minute, ref second);

        public bool EmptyGeneralLogData(int machineNumber) => Ready() && AttendanceDeviceFile.Remove("log");

        public bool EmptySuperLogData(int machineNumber) => Ready();

        public bool EmptyEnrollData(int machineNumber) => Ready() && AttendanceDeviceFile.Remove("enroll");

        public bool SetDeviceTime1(int machineNumber, int year, int month, int day, int hour, int minute, int second) =>
            Ready() && AttendanceDeviceFile.Write("time", true, new DateTime(year, month, day, hour, minute, second));

        public bool ReadAllUserID(int machineNumber)
        {
            if (!Ready()) return false;
            _enrolls = AttendanceDeviceFile.Read("enroll");
            _enrollIndex = 0;
            return true;
        }

        public bool GetAllUserID(int machineNumber, ref int enrollNumber, ref int deviceNumber, ref int backupNumber, ref int privilege, ref int enable)
        {
            if (!Ready()) return false;
            if (_enrollIndex >= _enrolls.Count) return Done(false, ErrorNoData);
            var f = _enrolls[_enrollIndex++];
            enrollNumber = AttendanceDeviceFile.Int(f, 0);
            deviceNumber = machineNumber;
            backupNumber = AttendanceDeviceFile.Int(f, 1);
            privilege = AttendanceDeviceFile.UserField(enrollNumber, 2);
            enable = 1;
            return true;
        }

        /// <summary>Copies the enrolment's data (ints, as the device gives them) to the caller's pinned buffer;
        /// a password enrolment's number goes to passwordOrCard.</summary>
        public bool GetEnrollData1(int machineNumber, int enrollNumber, int backupNumber, ref int privilege, ref int dataAddress, ref int passwordOrCard)
        {
            if (!Ready()) return false;
            foreach (var f in AttendanceDeviceFile.Read("enroll"))
            {
                if (AttendanceDeviceFile.Int(f, 0) != enrollNumber || AttendanceDeviceFile.Int(f, 1) != backupNumber) continue;
                var data = Convert.FromBase64String(AttendanceDeviceFile.Text(f, 2));
                privilege = AttendanceDeviceFile.UserField(enrollNumber, 2);
                if (data.Length == 4) passwordOrCard = BitConverter.ToInt32(data, 0);
                else if (dataAddress != 0) Marshal.Copy(data, 0, new IntPtr(dataAddress), data.Length);
                return true;
            }
            return Done(false, ErrorNoData);
        }

        /// <summary>Writes an enrolment; its data are the ints at the caller's pinned buffer (a finger template,
        /// backup numbers 20-29: 354 ints) or, for a password or card, the number itself.</summary>
        public bool SetEnrollData1(int machineNumber, int enrollNumber, int backupNumber, int privilege, ref int dataAddress, int password)
        {
            if (!Ready()) return false;
            byte[] data;
            if (backupNumber >= 20 && dataAddress != 0)
            {
                data = new byte[354 * 4];
                Marshal.Copy(new IntPtr(dataAddress), data, 0, data.Length);
            }
            else data = BitConverter.GetBytes(password);
            return AttendanceDeviceFile.Write("enroll", false, enrollNumber, backupNumber, data);
        }
    }
}

namespace SBXPCSampleCSharp
{
    /// <summary>Stand-in for the SBXPC sample's helper: the error texts and the yes/no prompt.</summary>
    public static class util
    {
        public const int MB_YESNO = 4, IDYES = 6, IDNO = 7;
        public static string gstrNoDevice = "No device connected";

        public static string ErrorPrint(int errorCode) =>
            errorCode == 0 ? "SUCCESS" : errorCode == 1 ? gstrNoDevice : errorCode == 2 ? "No data" : "Error " + errorCode;

        public static int MessageBox(IntPtr owner, string text, string caption, int type) =>
            System.Windows.Forms.MessageBox.Show(text, caption, MessageBoxButtons.YesNo) == DialogResult.Yes ? IDYES : IDNO;
    }
}
