// Stand-in for the SBXPC SDK sample's connect window (SBXPCSampleCSharp.FrmConnectDevice, vendor sample code, not served)
// that the device-tools window (049 FRMManagment) opens: a plain window that connects to the terminal through the
// AxSBXPC stand-in (the device file ATTENDANCE_DEVICE_FILE) by network or serial and says how many punches it holds.
using System;
using System.Drawing;
using System.Windows.Forms;
using AxSBXPCLib;

namespace SBXPCSampleCSharp
{
    public class FrmConnectDevice : Form
    {
        private readonly AxSBXPC _device = new AxSBXPC();
        private readonly NumericUpDown _machineNumber = new NumericUpDown { Minimum = 1, Maximum = 255, Value = 1, Dock = DockStyle.Top };
        private readonly TextBox _ip = new TextBox { Text = "127.0.0.1", Dock = DockStyle.Top };
        private readonly NumericUpDown _port = new NumericUpDown { Maximum = 65535, Value = 5005, Dock = DockStyle.Top };
        private readonly CheckBox _serial = new CheckBox { Text = "Serial", Dock = DockStyle.Top };
        private readonly Label _status = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

        public FrmConnectDevice()
        {
            Text = "Connect device";
            ClientSize = new Size(300, 200);
            var connect = new Button { Name = "CmdConnect", Text = "Connect", Dock = DockStyle.Bottom };
            connect.Click += (s, e) => Connect();
            Controls.AddRange(new Control[] { _status, connect, _serial, _port, _ip, _machineNumber, _device });
            _device.Visible = false;
        }

        private void Connect()
        {
            var machine = (int)_machineNumber.Value;
            var ip = _ip.Text;
            var connected = _serial.Checked ? _device.ConnectSerial(machine, 0, 0) : _device.ConnectTcpip(machine, ref ip, (int)_port.Value, 0);
            var count = 0;
            if (connected && _device.ReadAllGLogData(machine))
            {
                int terminal = 0, enroll = 0, deviceNo = 0, mode = 0, year = 0, month = 0, day = 0, hour = 0, minute = 0, second = 0;
                while (_device.GetAllGLogData(machine, ref terminal, ref enroll, ref deviceNo, ref mode, ref year, ref month, ref day, ref hour, ref minute, ref second))
                    count++;
            }
            var error = 0;
            _device.GetLastError(ref error);
            _status.Text = connected ? $"Connected: {count} punches" : util.ErrorPrint(error);
            _device.Disconnect();
        }
    }
}
