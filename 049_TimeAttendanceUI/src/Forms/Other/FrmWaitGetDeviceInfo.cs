/*
 * Shows a borderless wait window while device data is received. The designer's 500 ms timer fires
 * once, stops itself and starts ReceiveDate. ReceiveDate reports any errors, warnings or
 * information from the result, then closes the window. The cancel button and ReceiveDate share
 * tokenSource, so cancelling it signals the receive that is running.
 */
using System;
using System.Text;
using System.Windows.Forms;
using FormCustom;
using FormCustom.Cache;
using PacketParser.Assistance.MultiLingual;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDevices;
using TimeAttendanceDevices.DALNENOREbio;
using TimeAttendanceDAL.Dal.Device.DALNENOREbio;
using TimeAttendanceUI.Properties;

namespace TimeAttendanceUI.Forms.Other
{
    public partial class FrmWaitGetDeviceInfo : BaseForm
    {
        private readonly DeviceInfo _deviceInfo;

        /// <summary>
        /// Replaced on each receive. BtnCancel_Click cancels whichever source is current, which is
        /// the one whose token the running receive holds.
        /// </summary>
        public System.Threading.CancellationTokenSource tokenSource = new System.Threading.CancellationTokenSource();

        public FrmWaitGetDeviceInfo(string contextGuid, DeviceInfo deviceInfo) : base(contextGuid)
        {
            _deviceInfo = deviceInfo;
            InitializeComponent();
        }

        private async System.Threading.Tasks.Task ReceiveDate()
        {
            var sb = new StringBuilder();
            sb.AppendLine($"in {DateTime.Now} method ReceiveData");

            try
            {
                if (_deviceInfo != null)
                {
                    // Cancels any earlier source before replacing it, so a previous receive's
                    // token is signalled too.
                    tokenSource?.Cancel();
                    tokenSource = new System.Threading.CancellationTokenSource();
                    var token = tokenSource.Token;

                    FrmEbio frm = null;

                    // Only Ebio devices get an FrmEbio; for other makers frm stays null and is
                    // passed as null. For TCP, int.Parse throws on a non-numeric
                    // CommunicationPass, and that lands in the catch below.
                    if (_deviceInfo.TypeDeviceManufacture == DeviceManufacture.Ebio)
                        frm = _deviceInfo.TransferMode == TypeConnection.Tcp ? 
                            new FrmEbio(ContextGuid, (int)_deviceInfo.DeviceNo, int.Parse(_deviceInfo.CommunicationPass), _deviceInfo.Ip, _deviceInfo.TcpPort) :
                            new FrmEbio(ContextGuid, (int)_deviceInfo.DeviceNo);
                    
                    var res = await _deviceInfo.ReceiveDataAsync(sb, frm, token);

                    if (res.HasError || res.HasWarning)
                    {
                        await new FrmShowErrorMessage(ContextGuid, res, "[دریافت داده]").ShowAsync(this);
                    }

                    if (res.HasInformation)
                    {
                        Utility.MessageBoxShowByNotif(true, NotificationEnum.Info, res.InformationMessage, "", 3);
                    }
                }

                // Also reached when _deviceInfo is null, so the window then closes with OK without
                // receiving anything.
                DialogResult = DialogResult.OK;
                Close();
            }

            catch (Exception e)
            {
                e.StartLog();
                MessageBox.Show(this, e.Message);
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Stop();
            // The task is not awaited; any exception is caught and logged inside ReceiveDate, which
            // shows its message and closes the window with Cancel.
            ReceiveDate();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            tokenSource?.Cancel();
            // Cancelling still reports OK to the caller and closes without waiting for the receive
            // to stop.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
