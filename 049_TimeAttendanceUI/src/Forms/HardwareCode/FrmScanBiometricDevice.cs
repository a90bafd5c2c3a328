using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceUI.UC;

namespace TimeAttendanceUI.Forms.HardwareCode
{
    using Person = TimeAttendanceDAL.Dal.DALNENORPerson.Person;
    /// <summary>
    /// The person window's "read from device": the person picks a device, scans there on its enrolment control
    /// (UcEnterEnroll), and each scan the device took is kept in Results for the person window.
    /// </summary>
    public class FrmScanBiometricDevice : FormCustom.BaseForm
    {
        /// <summary>One scan the device took: on which device, of what, which finger (1 to 10, else 0), under which code.</summary>
        public class ScanResult
        {
            public int DeviceId { get; set; }
            public EnrollScanType ScanType { get; set; }
            public int FingerIndex { get; set; }
            public int HardwareCode { get; set; }
        }

        private readonly Person _person;
        private readonly ComboBox _cmbDevice = new() { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "DeviceName" };
        private readonly Panel _pnlEnroll = new() { Dock = DockStyle.Fill };

        public List<ScanResult> Results { get; } = new();

        public FrmScanBiometricDevice(string contextGuid, Person person) : base(contextGuid)
        {
            _person = person;
            Text = "[دریافت از دستگاه]";
            RightToLeft = RightToLeft.Yes;
            ClientSize = new System.Drawing.Size(640, 420);
            Controls.AddRange(new Control[] { _pnlEnroll, _cmbDevice });
            _cmbDevice.SelectedIndexChanged += (_, _) => ShowEnroll(_cmbDevice.SelectedItem as DeviceInfo);
            Load += async (_, _) =>
            {
                try
                {
                    _cmbDevice.DataSource = await DeviceInfo.GetAllAsync(ContextGuid);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            };
        }

        private void ShowEnroll(DeviceInfo device)
        {
            _pnlEnroll.Controls.Clear();
            if (device == null) return;
            var enroll = new UcEnterEnroll(ContextGuid, device, _person, 1) { Dock = DockStyle.Fill };
            enroll.ScanCompleted += (_, e) => Results.Add(new ScanResult
                { DeviceId = e.DeviceId, ScanType = e.ScanType, FingerIndex = e.FingerNumber, HardwareCode = e.HardwareCode });
            _pnlEnroll.Controls.Add(enroll);
        }
    }
}
