/*
 * Runs a digital activation dialog: the user types a package code, and the validate button checks
 * its format. If it passes, the dialog shows that code followed by a six-digit code derived from
 * this machine's hardware. The machine code comes from hashing the registry machine GUID, the
 * first processor ID and the first physical media serial, hashing that result again and reducing
 * it to six digits. The visibility of the code label is the only state linking validation to OK.
 * OK then stores the combined string in Serial for the caller.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Management;
using System.Text;
using Serilog;

namespace JALLEDEX.ActivationType
{
    public class FrmDigitalCode : Form
    {
        private IContainer components;
        internal Label Label1;
        private TextBox TXTPackCode;
        internal Button BTN_Validation;
        internal Label LBLStatus;
        /// <summary>
        /// Its Visible flag doubles as the validated state that BTN_OK_Click checks before
        /// accepting.
        /// </summary>
        internal Label LBLLKCode;
        internal Button BTN_Cancel;
        internal Button BTN_OK;

        public FrmDigitalCode()
        {
            InitializeComponent();
        }

        // فیلد کد فعالسازی خراج شده
        private string _serial = "";

        /// <summary>
        /// Stays empty unless OK is accepted with a validated code, and is read by the caller after
        /// ShowDialog returns OK.
        /// </summary>
        public string Serial
        {
            get { return _serial; }
            set { _serial = value; }
        }

        // رویداد کلید اعتبارسنجی
        private void BTN_Validation_Click(object sender, EventArgs e)
        {
            try {
                // Accepts only a six-character code that starts with 9 and whose integer value is
                // a multiple of 30: 900030 passes (900030 / 30 = 30001) while 900031 fails. The
                // checks short-circuit, so int.Parse runs only on such strings, and one with
                // non-digits throws into the catch below, which logs it and leaves the labels as
                // they were.
                if (TXTPackCode.Text.Length != 6 || !TXTPackCode.Text.StartsWith("9") || int.Parse(TXTPackCode.Text) % 30 != 0) {
                    LBLStatus.Text = "کد بسته وارد شده معتبر نمی باشد. لطفا کد را صحیح وارد نمایید";
                    LBLStatus.Visible = true;
                    LBLStatus.ForeColor = Color.Red;
                    TXTPackCode.Text = "";
                    TXTPackCode.Focus();
                    LBLLKCode.Text = "";
                    LBLLKCode.Visible = false;
                } else {
                    LBLStatus.Text = "سریال بسته وارد شده معتبر می باشد لطفا کد زیر را به واحد فروش شرکت obvotix اعلام نمایید و سپس کلید تایید را کلیک نمایید";
                    LBLStatus.Visible = true;
                    LBLStatus.ForeColor = Color.Green;
                    // The shown code is twelve characters: the six-character pack code followed by
                    // the zero-padded machine code.
                    LBLLKCode.Text = TXTPackCode.Text + Get6DigitMachineCode();
                    LBLLKCode.Visible = true;
                }
            } catch (Exception ex) {
                Log.Error(ex, "");
            }
        }

        // رویداد کلید انصراف
        private void BTN_Cancel_Click(object sender, EventArgs e)
        {
            try {
                DialogResult = DialogResult.Cancel;
                Close();
            } catch (Exception ex) {
                Log.Error(ex, "");
            }
        }

        // رویداد کلید تایید
        private void BTN_OK_Click(object sender, EventArgs e)
        {
            try {
                if (LBLLKCode.Visible) {
                    // Built from the text box and a fresh hardware query at this moment rather
                    // than read from the label, so it matches the shown code only while the text
                    // and hardware sources are unchanged since validation.
                    _serial = TXTPackCode.Text + Get6DigitMachineCode();
                    DialogResult = DialogResult.OK;
                    Close();
                } else {
                    MessageBox.Show("سریال بسته نا معتبر است\r\nلطقا سریال بسته را با دقت وارد کرده و سپس کلید اعتبارسنجی را کلیک نمایید", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                }
            } catch (Exception ex) {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Returns 64 uppercase hex characters, and any source that can't be read contributes the
        /// fixed string UNKNOWN instead.
        /// </summary>
        public static string GetHWID() {
            string machineGuid = GetMachineGuid();
            string cpuId = GetCpuId();
            string diskSerial = GetDiskSerial();
            return ComputeSha256(machineGuid + cpuId + diskSerial);
        }

        private static string GetMachineGuid() {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography")) {
                // The null-conditional chain turns a missing key or value into UNKNOWN instead of
                // throwing.
                return key?.GetValue("MachineGuid")?.ToString() ?? "UNKNOWN";
            }
        }

        private static string GetCpuId() {
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("select ProcessorId from Win32_Processor")) {
                foreach (ManagementObject obj in searcher.Get()) {
                    // Only the first processor row is used; with no rows the loop ends and UNKNOWN
                    // is returned.
                    return obj["ProcessorId"]?.ToString() ?? "UNKNOWN";
                }
            }
            return "UNKNOWN";
        }

        private static string GetDiskSerial() {
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("select SerialNumber from Win32_PhysicalMedia")) {
                foreach (ManagementObject obj in searcher.Get()) {
                    // Only the first media row counts, with surrounding spaces trimmed.
                    return obj["SerialNumber"]?.ToString()?.Trim() ?? "UNKNOWN";
                }
            }
            return "UNKNOWN";
        }

        private static string ComputeSha256(string input) {
            using (SHA256 sha256 = SHA256.Create()) {
                byte[] hashBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(input));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hashBytes) {
                    // X2 gives two uppercase hex digits per byte, so 32 hash bytes become 64
                    // characters.
                    sb.Append(b.ToString("X2"));
                }
                return sb.ToString();
            }
        }

        public static string Get6DigitMachineCode() {
            string hwid = GetHWID();
            byte[] hash;
            using (SHA256 sha = SHA256.Create()) {
                hash = sha.ComputeHash(Encoding.UTF8.GetBytes(hwid));
            }
            // Hashes the hex HWID string again and reads its first four bytes as an Int32 in
            // platform byte order; Math.Abs throws OverflowException if that value is
            // int.MinValue, which the calling handlers' catch blocks log.
            int code = Math.Abs(BitConverter.ToInt32(hash, 0));
            // The remainder lies in 0..999999 and D6 pads it, so 1234567 becomes 234567 and 4217
            // becomes 004217.
            code = code % 1000000;
            return code.ToString("D6");
        }

        private void LBLLKCode_Click(object sender, EventArgs e)
        {
            // Lets the user copy the displayed activation code by clicking it.
            Clipboard.SetText(LBLLKCode.Text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// BTN_Cancel's DialogResult is Cancel, so it closes the dialog with Cancel apart from its
        /// handler; LBLStatus and LBLLKCode start hidden until validation.
        /// </summary>
        private void InitializeComponent()
        {
            Label1 = new Label();
            TXTPackCode = new TextBox();
            BTN_Validation = new Button();
            LBLStatus = new Label();
            LBLLKCode = new Label();
            BTN_Cancel = new Button();
            BTN_OK = new Button();
            SuspendLayout();
            //
            // Label1
            //
            Label1.Font = new Font("B Mitra", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 178);
            Label1.ForeColor = Color.Blue;
            Label1.Location = new Point(12, 9);
            Label1.Name = "Label1";
            Label1.RightToLeft = RightToLeft.Yes;
            Label1.Size = new Size(512, 46);
            Label1.TabIndex = 8;
            Label1.Text = "لطفا سریال بسته نرم افزاری خود را در کادر زیر وارد نموده و سپس کلید اعتبارسنجی رو کلیک نمایید";
            //
            // TXTPackCode
            //
            TXTPackCode.Font = new Font("B Mitra", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 178);
            TXTPackCode.Location = new Point(12, 41);
            TXTPackCode.Name = "TXTPackCode";
            TXTPackCode.Size = new Size(317, 34);
            TXTPackCode.TabIndex = 9;
            //
            // BTN_Validation
            //
            BTN_Validation.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BTN_Validation.Font = new Font("B Mitra", 12f, FontStyle.Bold, GraphicsUnit.Point, 178);
            BTN_Validation.ImageAlign = ContentAlignment.MiddleLeft;
            BTN_Validation.Location = new Point(335, 41);
            BTN_Validation.Name = "BTN_Validation";
            BTN_Validation.Size = new Size(89, 34);
            BTN_Validation.TabIndex = 10;
            BTN_Validation.Text = "اعتبار سنجی";
            BTN_Validation.TextAlign = ContentAlignment.MiddleRight;
            BTN_Validation.UseVisualStyleBackColor = true;
            BTN_Validation.Click += new EventHandler(BTN_Validation_Click);
            //
            // LBLStatus
            //
            LBLStatus.Font = new Font("B Mitra", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 178);
            LBLStatus.ForeColor = Color.Blue;
            LBLStatus.Location = new Point(6, 97);
            LBLStatus.Name = "LBLStatus";
            LBLStatus.RightToLeft = RightToLeft.Yes;
            LBLStatus.Size = new Size(518, 58);
            LBLStatus.TabIndex = 11;
            LBLStatus.Text = "سریال بسته وارد شده معتبر می باشد لطفا کد زیر را به واحد فروش شرکت obvotix اعلام نمایید";
            LBLStatus.Visible = false;
            //
            // LBLLKCode
            //
            LBLLKCode.Font = new Font("B Titr", 26.25f, FontStyle.Bold, GraphicsUnit.Point, 178);
            LBLLKCode.ForeColor = Color.Blue;
            LBLLKCode.Location = new Point(12, 155);
            LBLLKCode.Name = "LBLLKCode";
            LBLLKCode.RightToLeft = RightToLeft.Yes;
            LBLLKCode.Size = new Size(512, 61);
            LBLLKCode.TabIndex = 13;
            LBLLKCode.Text = "123456789012";
            LBLLKCode.TextAlign = ContentAlignment.TopCenter;
            LBLLKCode.Visible = false;
            LBLLKCode.Click += new EventHandler(LBLLKCode_Click);
            //
            // BTN_Cancel
            //
            BTN_Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BTN_Cancel.DialogResult = DialogResult.Cancel;
            BTN_Cancel.Font = new Font("Tahoma", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
            BTN_Cancel.Image = Resources.Resources._stop;
            BTN_Cancel.ImageAlign = ContentAlignment.MiddleLeft;
            BTN_Cancel.Location = new Point(15, 228);
            BTN_Cancel.Name = "BTN_Cancel";
            BTN_Cancel.Size = new Size(92, 43);
            BTN_Cancel.TabIndex = 15;
            BTN_Cancel.Text = "انصراف";
            BTN_Cancel.TextAlign = ContentAlignment.MiddleRight;
            BTN_Cancel.UseVisualStyleBackColor = true;
            BTN_Cancel.Click += new EventHandler(BTN_Cancel_Click);
            //
            // BTN_OK
            //
            BTN_OK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BTN_OK.Font = new Font("Tahoma", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
            BTN_OK.Image = Resources.Resources.accept1;
            BTN_OK.ImageAlign = ContentAlignment.MiddleLeft;
            BTN_OK.Location = new Point(113, 228);
            BTN_OK.Name = "BTN_OK";
            BTN_OK.Size = new Size(94, 43);
            BTN_OK.TabIndex = 14;
            BTN_OK.Text = "تائید";
            BTN_OK.TextAlign = ContentAlignment.MiddleRight;
            BTN_OK.UseVisualStyleBackColor = true;
            BTN_OK.Click += new EventHandler(BTN_OK_Click);
            //
            // FrmDigitalCode
            //
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(536, 283);
            Controls.Add(BTN_Cancel);
            Controls.Add(BTN_OK);
            Controls.Add(LBLLKCode);
            Controls.Add(LBLStatus);
            Controls.Add(BTN_Validation);
            Controls.Add(TXTPackCode);
            Controls.Add(Label1);
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmDigitalCode";
            RightToLeft = RightToLeft.Yes;
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "فعالسازی قفل دیجیتال";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
