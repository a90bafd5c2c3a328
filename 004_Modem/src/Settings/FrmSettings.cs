/*
 * Builds a fixed settings dialog in code: a two-column table of captioned controls above a docked
 * Save button. Load copies each value from ClsSettings into its control, clamping numbers to the
 * control's range and falling back to 57600 for an unlisted speed. Save copies them back in the
 * same order, then sets OK and closes. Any exception in either step is only logged, so on a failed
 * save the dialog stays open without a result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FormCustom.Cache;
using PacketParser.Entities;
using Serilog;

namespace Modem.Settings
{
    /// <summary>
    /// The caller-ID settings window (FrmTest's "تنظیم پورت" and the accounting desktop's caller-ID label open it): the
    /// serial port and its speed, the TCP server port and the TCP caller-ID device's address, each source with its
    /// switch. Save writes them through ClsSettings (the registry) and closes with OK; they take effect at the next
    /// start of the listener.
    /// </summary>
    public class FrmSettings : CacheBaseForm
    {
        private readonly CheckBox _enableCid = new CheckBox { Text = "کالر آی دی (پورت سریال)", AutoSize = true };
        /// <summary>
        /// NumericUpDown throws when Value is set outside Minimum..Maximum, which is why Load
        /// clamps each stored number to these same bounds.
        /// </summary>
        private readonly NumericUpDown _serialPort = new NumericUpDown { Minimum = 0, Maximum = 256 };
        private readonly ComboBox _portSpeed = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly CheckBox _enableTcpServer = new CheckBox { Text = "سرور TCP", AutoSize = true };
        private readonly NumericUpDown _tcpServerPort = new NumericUpDown { Minimum = 0, Maximum = 65535 };
        private readonly CheckBox _enableTcpClient = new CheckBox { Text = "کالر آی دی شبکه (TCP)", AutoSize = true };
        private readonly TextBox _tcpClientIp = new TextBox();
        private readonly NumericUpDown _tcpClientPort = new NumericUpDown { Minimum = 0, Maximum = 65535 };

        public WebContextHolder Context { get; }

        public FrmSettings(string contextGuid, WebContextHolder context) : base(contextGuid)
        {
            Context = context;
            Text = "تنظیمات کالر آی دی";
            RightToLeft = RightToLeft.Yes;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(360, 250);

            // The speeds are boxed ints, so setting SelectedItem to the int from ClsSettings finds
            // its entry by value equality.
            _portSpeed.Items.AddRange(new object[] { 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 });
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            // Each call adds a caption and a control; with two columns the table fills row by row,
            // so an empty caption still keeps its checkbox in the control column.
            void Row(string label, Control control)
            {
                table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Right });
                control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                table.Controls.Add(control);
            }
            Row("", _enableCid);
            Row("شماره پورت COM", _serialPort);
            Row("سرعت پورت", _portSpeed);
            Row("", _enableTcpServer);
            Row("پورت سرور", _tcpServerPort);
            Row("", _enableTcpClient);
            Row("آدرس IP", _tcpClientIp);
            Row("پورت", _tcpClientPort);

            var save = new Button { Text = "ذخیره", Dock = DockStyle.Bottom, Height = 34 };
            save.Click += BtnSave_Click;
            // The table is added before the button, so it sits in front and docks last; the button
            // takes the bottom strip first and Fill covers only what is left.
            Controls.Add(table);
            Controls.Add(save);
            AcceptButton = save;
            Load += FrmSettings_Load;
        }

        private void FrmSettings_Load(object sender, EventArgs e)
        {
            try
            {
                _enableCid.Checked = ClsSettings.EnableCid;
                // For example, a stored -1 shows as 0 and 300 shows as 256, instead of throwing.
                _serialPort.Value = Math.Min(Math.Max(ClsSettings.SerialPortName, 0), 256);
                _portSpeed.SelectedItem = ClsSettings.PortSpeed;
                // A stored speed missing from the list, such as 14400, leaves SelectedIndex at -1,
                // so 57600 is selected instead.
                if (_portSpeed.SelectedIndex < 0)
                    _portSpeed.SelectedItem = 57600;
                _enableTcpServer.Checked = ClsSettings.EnableTcpServer;
                _tcpServerPort.Value = Math.Min(Math.Max(ClsSettings.TcpServerPortNumber, 0), 65535);
                _enableTcpClient.Checked = ClsSettings.EnableTcpClient;
                _tcpClientIp.Text = ClsSettings.TcpClientIp;
                _tcpClientPort.Value = Math.Min(Math.Max(ClsSettings.TcpClientPort, 0), 65535);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BtnSave_Click(object sender, EventArgs e)
        {
            try
            {
                ClsSettings.EnableCid = _enableCid.Checked;
                ClsSettings.SerialPortName = (int)_serialPort.Value;
                // SelectedItem holds a boxed int, so the cast unboxes it; if nothing is selected,
                // 57600 is saved.
                ClsSettings.PortSpeed = (int)(_portSpeed.SelectedItem ?? 57600);
                ClsSettings.EnableTcpServer = _enableTcpServer.Checked;
                ClsSettings.TcpServerPortNumber = (int)_tcpServerPort.Value;
                ClsSettings.EnableTcpClient = _enableTcpClient.Checked;
                // Surrounding spaces are trimmed from the address before it is stored.
                ClsSettings.TcpClientIp = _tcpClientIp.Text.Trim();
                ClsSettings.TcpClientPort = (int)_tcpClientPort.Value;
                // OK is set only when every write above has succeeded, so callers can tell a saved
                // dialog from a cancelled one.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
