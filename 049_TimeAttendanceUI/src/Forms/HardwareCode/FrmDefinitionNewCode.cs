using System;
using System.Windows.Forms;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Utility.FarsiMessageBox;

namespace TimeAttendanceUI.Forms.HardwareCode
{
    using Person = TimeAttendanceDAL.Dal.DALNENORPerson.Person;
    /// <summary>
    /// The person window's "new code": gives the saved person a new code on a device. The code is free, or its holder
    /// is asked about as the code picker does (the holder's code goes first).
    /// </summary>
    public class FrmDefinitionNewCode : FormCustom.BaseForm
    {
        private readonly Person _person;
        private readonly ComboBox _cmbDevice = new() { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "DeviceName" };
        private readonly NumericUpDown _numCode = new() { Dock = DockStyle.Top, Minimum = 1, Maximum = int.MaxValue };
        private readonly Button _btnAccept = new() { Dock = DockStyle.Bottom, Text = "[ذخیره]" };

        public FrmDefinitionNewCode(string contextGuid, Person person) : base(contextGuid)
        {
            _person = person;
            Text = "[کد جدید]";
            RightToLeft = RightToLeft.Yes;
            ClientSize = new System.Drawing.Size(300, 110);
            Controls.AddRange(new Control[] { _btnAccept, _numCode, _cmbDevice, new Label { Dock = DockStyle.Top, Text = "[دستگاه] / [کد سخت افزاری] :" } });
            _btnAccept.Click += BtnAccept_Click;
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

        private async void BtnAccept_Click(object sender, EventArgs e)
        {
            try
            {
                if (_cmbDevice.SelectedItem is not DeviceInfo device)
                {
                    FMessageBox.Show("[دستگاه را انتخاب کنید]");
                    return;
                }
                var code = new HardwareCodeCus(ContextGuid) { PersonId = _person.Id, DeviceId = device.Id, HardwareCode = _numCode.Value.ToString("0") };
                var holder = await HardwareCodeCus.GetAsync_ByPersonNoDeviceId(ContextGuid, (int)_numCode.Value, device.Id);
                if (holder != null)
                {
                    if (DialogResult.Yes != FMessageBox.Show("کد سخت افزاری " + code.HardwareCode + " قبلا اختصاص داده شده است.\r\n آیا ادامه می دهید؟",
                            "", FMessageBox.FMessageBoxButtons.YesNo, FMessageBox.FMessageBoxIcon.Question)
                        || !await HardwareCodeCus.DeleteAsync(ContextGuid, device.Id, code.HardwareCode))
                        return;
                }
                if (await code.SaveAsync())
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
