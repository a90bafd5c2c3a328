/*
 * Lets the user point the program at a network lock server by entering an IP address and port,
 * saves them per package, and tries to connect through Client. On load the enable checkbox is
 * ticked, which enables the input panel and fills it from a text file named by GetIpFileName. On
 * OK, parsIP checks the address, WriteData saves it, and Client.ConnectAsync uses it, and a failed
 * connection shows a server error decoded by ErrorSelect. Client.notvalid is shared state: it is
 * cleared when the panel is enabled and set when the address is rejected.
 */
using Serilog;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Entities;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace JALLEDEX
{
    [DesignerGenerated]
    public partial class FrmLkClientSetting : FormCustom.Froms.LkManage.LkUiFactory
    {
        private Container components;
        internal CheckBox ChBox_enabled;
        internal Button BTN_OK;
        internal Button BTN_Cancel;
        internal TextBox Txt_Port;
        internal TextBox Txt_IP;
        internal Label Label2;
        internal Label Label3;
        internal Panel Panel1;
        internal CheckBox CheckBox1;
        internal Label Label1;
        private bool _isDisposed;
        /// <summary>
        /// Package passed to the constructor; it selects which server file is read and written and
        /// is handed to the connection call.
        /// </summary>
        private Package _package;

        public FrmLkClientSetting(string contextGuid, Package package) : base(contextGuid)
        {
            try
            {
                // Designer setup runs before the package is stored, and any failure is logged and
                // shown in a message box instead of being thrown.
                this.InitializeComponent();
                _package = package;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                int num = (int)MessageBox.Show((IWin32Window)this, e.Message);
            }
        }

        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.Label1 = new Label();
            this.ChBox_enabled = new CheckBox();
            this.Txt_Port = new TextBox();
            this.Txt_IP = new TextBox();
            this.Label2 = new Label();
            this.Label3 = new Label();
            this.Panel1 = new Panel();
            this.CheckBox1 = new CheckBox();
            this.BTN_OK = new Button();
            this.BTN_Cancel = new Button();
            this.Panel1.SuspendLayout();
            this.SuspendLayout();
            this.Label1.AutoSize = true;
            this.Label1.Font = new Font("B Titr", 14.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)178);
            this.Label1.ForeColor = Color.Red;
            this.Label1.Location = new Point(98, 19);
            this.Label1.Name = "Label1";
            this.Label1.RightToLeft = RightToLeft.Yes;
            this.Label1.Size = new Size(223, 33);
            this.Label1.TabIndex = 0;
            this.Label1.Text = "قفل سخت افزاری شناسایی نشد";
            this.ChBox_enabled.AutoSize = true;
            this.ChBox_enabled.Font = new Font("Tahoma", 9f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.ChBox_enabled.Location = new Point(280, 71);
            this.ChBox_enabled.Name = "ChBox_enabled";
            this.ChBox_enabled.RightToLeft = RightToLeft.Yes;
            this.ChBox_enabled.Size = new Size(162, 18);
            this.ChBox_enabled.TabIndex = 0;
            this.ChBox_enabled.Text = "کلاینت شبکه فعال شود";
            this.ChBox_enabled.UseVisualStyleBackColor = true;
            this.ChBox_enabled.CheckedChanged += new EventHandler(this.ChBox_enabled_CheckedChanged);
            this.Txt_Port.Font = new Font("Tahoma", 9f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.Txt_Port.Location = new Point(246, 58);
            this.Txt_Port.Name = "Txt_Port";
            this.Txt_Port.RightToLeft = RightToLeft.No;
            this.Txt_Port.Size = new Size(66, 22);
            this.Txt_Port.TabIndex = 3;
            this.Txt_IP.AccessibleRole = AccessibleRole.IpAddress;
            this.Txt_IP.Font = new Font("Tahoma", 9f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.Txt_IP.Location = new Point(138, 23);
            this.Txt_IP.Name = "Txt_IP";
            this.Txt_IP.RightToLeft = RightToLeft.No;
            this.Txt_IP.Size = new Size(174, 22);
            this.Txt_IP.TabIndex = 2;
            this.Label2.AutoSize = true;
            this.Label2.Font = new Font("Tahoma", 9f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.Label2.Location = new Point(335, 24);
            this.Label2.Name = "Label2";
            this.Label2.Size = new Size(85, 14);
            this.Label2.TabIndex = 0;
            this.Label2.Text = "آدرس سرور: ";
            this.Label3.AutoSize = true;
            this.Label3.Font = new Font("Tahoma", 9f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.Label3.Location = new Point(331, 61);
            this.Label3.Name = "Label3";
            this.Label3.Size = new Size(88, 14);
            this.Label3.TabIndex = 0;
            this.Label3.Text = "شماره درگاه: ";
            this.Panel1.BorderStyle = BorderStyle.Fixed3D;
            this.Panel1.Controls.Add((Control)this.Txt_IP);
            this.Panel1.Controls.Add((Control)this.Label3);
            this.Panel1.Controls.Add((Control)this.Txt_Port);
            this.Panel1.Controls.Add((Control)this.CheckBox1);
            this.Panel1.Controls.Add((Control)this.Label2);
            this.Panel1.Enabled = false;
            this.Panel1.Location = new Point(14, 109);
            this.Panel1.Name = "Panel1";
            this.Panel1.RightToLeft = RightToLeft.Yes;
            this.Panel1.Size = new Size(428, 108);
            this.Panel1.TabIndex = 0;
            this.CheckBox1.AutoSize = true;
            this.CheckBox1.Location = new Point(306, -38);
            this.CheckBox1.Name = "CheckBox1";
            this.CheckBox1.RightToLeft = RightToLeft.Yes;
            this.CheckBox1.Size = new Size(162, 18);
            this.CheckBox1.TabIndex = 1;
            this.CheckBox1.Text = "کلاینت شبکه فعال شود";
            this.CheckBox1.UseVisualStyleBackColor = true;
            this.CheckBox1.CheckedChanged += new EventHandler(this.ChBox_enabled_CheckedChanged);
            this.BTN_OK.DialogResult = DialogResult.OK;
            this.BTN_OK.Font = new Font("Tahoma", 9f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.BTN_OK.Image = (Image)Resources.Resources.accept1;
            this.BTN_OK.ImageAlign = ContentAlignment.MiddleLeft;
            this.BTN_OK.Location = new Point(126, 242);
            this.BTN_OK.Name = "BTN_OK";
            this.BTN_OK.Size = new Size(113, 43);
            this.BTN_OK.TabIndex = 4;
            this.BTN_OK.Text = "تائید";
            this.BTN_OK.TextAlign = ContentAlignment.MiddleRight;
            this.BTN_OK.UseVisualStyleBackColor = true;
            this.BTN_OK.Click += new EventHandler(this.BTN_OK_Click);
            this.BTN_Cancel.DialogResult = DialogResult.Cancel;
            this.BTN_Cancel.Font = new Font("Tahoma", 9f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.BTN_Cancel.Image = (Image)Resources.Resources._stop;
            this.BTN_Cancel.ImageAlign = ContentAlignment.MiddleLeft;
            this.BTN_Cancel.Location = new Point(7, 242);
            this.BTN_Cancel.Name = "BTN_Cancel";
            this.BTN_Cancel.Size = new Size(113, 43);
            this.BTN_Cancel.TabIndex = 5;
            this.BTN_Cancel.Text = "انصراف";
            this.BTN_Cancel.TextAlign = ContentAlignment.MiddleRight;
            this.BTN_Cancel.UseVisualStyleBackColor = true;
            this.BTN_Cancel.Click += new EventHandler(this.BTN_Cancel_Click);
            this.AcceptButton = (IButtonControl)this.BTN_OK;
            this.AutoScaleDimensions = new SizeF(7f, 14f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.WhiteSmoke;
            this.CancelButton = (IButtonControl)this.BTN_Cancel;
            this.ClientSize = new Size(461, 289);
            this.Controls.Add((Control)this.Panel1);
            this.Controls.Add((Control)this.BTN_Cancel);
            this.Controls.Add((Control)this.BTN_OK);
            this.Controls.Add((Control)this.ChBox_enabled);
            this.Controls.Add((Control)this.Label1);
            this.Font = new Font("Tahoma", 9f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRMClient";
            this.RightToLeftLayout = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "`";
            this.FormClosed += new FormClosedEventHandler(this.FRMClient_FormClosed);
            this.Load += new EventHandler(this.FRMClient_Load);
            this.KeyDown += new KeyEventHandler(this.FRMClient_KeyDown);
            this.Panel1.ResumeLayout(false);
            this.Panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Barcode, Tolid and Special packages share the Accounting file, so Tolid gives
        /// IpServerAccounting.txt in the startup folder, while other packages use their own name.
        /// An error yields an empty string.
        /// </summary>
        private static string GetIpFileName(Package package)
        {
            try
            {
                string package1 = package.ToString();
                if (package1 == "BarCode" || package1 == "Tolid" || package1 == "Special")
                    package1 = "Accounting";
                return Path.Combine(Application.StartupPath, "IpServer" + package1 + ".txt");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return "";
        }

        public async void BTN_OK_Click(object sender, EventArgs e)
        {
            // Progress marker written into the log, so a caught exception shows which step was
            // reached.
            int l = 0;
            try
            {
                if (!this.parsIP())
                {
                    l = 1;
                    int num = (int)MessageBox.Show((IWin32Window)this, "آدرس سرور وارد شده صحیح نمی باشد", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    l = 2;
                    Client.notvalid = true;
                    l = 3;
                    // Replaces the OK result the button would otherwise give, so an invalid
                    // address ends the dialog as cancelled.
                    this.DialogResult = DialogResult.Cancel;
                    l = 4;
                }
                else
                {
                    l = 5;
                    // The address is saved before the connection attempt, so it is kept even if
                    // connecting fails.
                    this.WriteData(this._package);
                    l = 6;
                    bool flag = await Client.ConnectAsync(_package, this.Txt_IP.Text, Utilities.ParseToShort(this.Txt_Port.Text, 0), false);
                    if (!flag && !Client.Showmessage && Client.notvalid)
                    {
                        l = 7;
                        string str = this.ErrorSelect(Client.errorText);
                        l = 8;
                        // The await lets a modal form close before this runs, so no owner window
                        // is passed once the form is disposed.
                        int num = (int)MessageBox.Show((IWin32Window)(this.IsDisposed ? (FrmLkClientSetting)null : this), Convert.ToString("سیستم شما مجاز به استفاده از قفل سخت افزاری از طریق شبکه نمی باشد\r\n" + str), "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                        l = 9;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"#Line_{l}\r\n" + $"IsDisposed:{this.IsDisposed}");
            }
        }

        private string ErrorSelect(string dataFromServer)
        {
            try
            {
                // Reads the digits between the first ERROR marker and the first @, so
                // ERROR3@details gives 3. That number is cast to LkClientServerErrors for its
                // display text, which is followed by the raw server text, and any failure falls
                // back to a generic message with the exception text.
                int ParseToInt = Utilities.ParseToInt(dataFromServer.Substring(dataFromServer.IndexOf("ERROR") + 5, dataFromServer.IndexOf("@") - (dataFromServer.IndexOf("ERROR") + 5)), 0);
                return Utilities.GetDisplay<LkClientServerErrors>((LkClientServerErrors)ParseToInt) + Environment.NewLine + dataFromServer;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return " خطا در تشخیص کد خطای سرور" + Environment.NewLine + ex.Message;
            }
        }

        private bool parsIP()
        {
            try
            {
                Regex regex = new Regex("((([2][5][0-5])|([2][0-4][0-9])|([1][0-9][0-9])|([0-9][0-9])|([0-9]))[.]){3}((([2][5][0-5])|([2][0-4][0-9])|([1][0-9][0-9])|([0-9][0-9])|([0-9])))");
                Match match = (Match)null;
                match = regex.Match(this.Txt_IP.Text);
                return match.Success && match.Value.ToString().Length == this.Txt_IP.Text.Length;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }

        private void WriteData(Package package)
        {
            try
            {
                if (!File.Exists(GetIpFileName(package)))
                    File.Create(GetIpFileName(package)).Close();
                File.WriteAllText(GetIpFileName(package), this.Txt_IP.Text + "@" + this.Txt_Port.Text + "$");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void ChBox_enabled_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The handler reads ChBox_enabled whichever checkbox raised it, and it enables
                // both the panel and OK from that value; unticking only disables them.
                this.Panel1.Enabled = this.ChBox_enabled.Checked;
                this.BTN_OK.Enabled = this.ChBox_enabled.Checked;
                if (!this.Panel1.Enabled)
                    return;
                this.LoadData(this._package);
                // An empty port after loading defaults to 9090, and Client.notvalid is cleared
                // each time the panel is enabled.
                if (this.Txt_Port.Text == "")
                    this.Txt_Port.Text = "9090";
                Client.notvalid = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void LoadData(Package package)
        {
            try
            {
                string s = "";
                if (File.Exists(GetIpFileName(package)))
                {
                    s = File.ReadAllText(GetIpFileName(package));
                    if (!string.IsNullOrEmpty(s))
                    {
                        this.Txt_IP.Text = s.Substring(0, s.IndexOf("@"));
                        this.Txt_Port.Text = s.Substring(s.IndexOf("@") + 1, s.IndexOf("$") - s.IndexOf("@") - 1);
                        return;
                    }
                }
                this.Txt_IP.Text = "";
                this.Txt_Port.Text = "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                this.Txt_IP.Text = "";
                this.Txt_Port.Text = "";
            }
        }

        public void BTN_Cancel_Click(object sender, EventArgs e) => this.Close();

        /// <summary>
        /// Ticking the box raises CheckedChanged, which enables the panel and loads the saved
        /// address.
        /// </summary>
        public void FRMClient_Load(object sender, EventArgs e) => this.ChBox_enabled.Checked = true;

        public void FRMClient_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Escape and Return are routed to the Cancel and OK buttons through PerformClick,
                // so they run the same handlers.
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        this.BTN_Cancel.PerformClick();
                        break;
                    case Keys.Return:
                        this.BTN_OK.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public bool IsDisposed => base.IsDisposed || this._isDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (this._isDisposed)
                    return;
                // Setting the flag first makes the call from FormClosed and any later call do
                // nothing.
                this._isDisposed = true;
                this.components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void FRMClient_FormClosed(object sender, FormClosedEventArgs e) => this.Dispose(true);
    }
}
