/*
 * Collects an IR-prefixed number split across eight digit boxes whose MaxLength values are 2, 3,
 * 1, 4, 4, 4, 4 and 2 (24 digits in all), and rebuilds it through ShabaNumber. The TextChanged
 * handlers write back the result of RemoveNoNumbers and move focus forward once a box is full. The
 * shared KeyDown handler moves focus back on Backspace in an empty box and spreads a pasted number
 * across the boxes. Init fills the boxes from a model, and the copy icon puts the rebuilt number
 * on the clipboard. Two events tell the host when box 2 is full (OnBankDetect) and when box 8 is
 * full (OnLeaveRequest).
 */
using PacketParser;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using Serilog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.ExtendedControls.Notification;
using FormCustom.Forms;
using FormCustom.Properties;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace FormCustom.UC
{
    public class UcShabaNumber : UserControl
    {
        private IContainer components;

        private PictureBox picCopyShaba;

        internal System.Windows.Forms.Label label2;

        internal System.Windows.Forms.Label Label46;

        internal System.Windows.Forms.TextBox txtShaba3;

        internal System.Windows.Forms.TextBox txtShaba2;

        internal System.Windows.Forms.TextBox txtShaba8;

        internal System.Windows.Forms.TextBox txtShaba1;

        internal System.Windows.Forms.TextBox txtShaba7;

        internal System.Windows.Forms.TextBox txtShaba6;

        internal System.Windows.Forms.TextBox txtShaba5;

        internal System.Windows.Forms.TextBox txtShaba4;

        /// <summary>
        /// Raised whenever box 8 holds two characters, so the host can move focus out of the
        /// control.
        /// </summary>
        public event Action OnLeaveRequest;

        /// <summary>
        /// Raised without awaiting once box 2 holds three digits; the returned task is discarded,
        /// so a failure after the handler's first await does not reach the catch in
        /// txtShaba2_TextChanged.
        /// </summary>
        public event Func<Task> OnBankDetect;

        public string ShabaNumber
        {
            get
            {
                // Boxes are joined in order after the fixed prefix, e.g. "12","345","6","7890",…
                // gives "IR1234567890…"; when every box is empty only "IR" is left, and that case
                // returns an empty string instead.
                var text = "IR" + txtShaba1.Text + txtShaba2.Text + txtShaba3.Text + txtShaba4.Text + txtShaba5.Text + txtShaba6.Text + txtShaba7.Text + txtShaba8.Text;
                if (!(text == "IR"))
                {
                    return text;
                }
                return "";
            }
        }

        /// <summary>
        /// Model fields Shaba2 to Shaba9 map to boxes 1 to 8, offset by one. Setting each Text runs
        /// that box's TextChanged handler, so a three-digit second part raises OnBankDetect and a
        /// two-character last part raises OnLeaveRequest during Init. Exceptions are logged and
        /// swallowed, leaving the boxes partly filled.
        /// </summary>
        public void Init(ShabaNumberModel info)
        {
            try
            {
                this.Transelate();
                // A new ToolTip is created on every Init call.
                var toolTip = new ToolTip();
                toolTip.SetToolTip(picCopyShaba, Utilities.GetTranslate("کپی کردن شماره شبا"));
                txtShaba1.Text = info.Shaba2;
                txtShaba2.Text = info.Shaba3;
                txtShaba3.Text = info.Shaba4;
                txtShaba4.Text = info.Shaba5;
                txtShaba5.Text = info.Shaba6;
                txtShaba6.Text = info.Shaba7;
                txtShaba7.Text = info.Shaba8;
                txtShaba8.Text = info.Shaba9;
            }
            catch (Exception error)
            {
                Log.Error(error, "");
            }
        }

        public UcShabaNumber()
        {
            InitializeComponent();
        }

        private void picCopyShaba_Click(object sender, EventArgs e)
        {
            try
            {
                // Empty only when all eight boxes are empty, so nothing is copied and no
                // notification is shown.
                if (string.IsNullOrEmpty(ShabaNumber))
                {
                    return;
                }
                Clipboard.SetText(ShabaNumber);
                NotificationManager.MessageBoxShowByNotif(true, EnNotification.Copy, Utilities.GetTranslate("شماره شبا در کلیپ بورد کپی شد"), "", 1);
            }
            catch (Exception error)
            {
                Log.Error(error, "");
            }
        }

        /// <summary>
        /// Shared Enter handler for all eight boxes; it tints the focused box, and the Leave
        /// handler below restores white.
        /// </summary>
        private void txtShaba1_Enter(object sender, EventArgs e)
        {
            try
            {
                if (!(sender is TextBox textBox))
                {
                    return;
                }
                textBox.BackColor = Color.FromArgb(210, 221, 251);
            }
            catch (Exception error)
            {
                Log.Error(error, "");
            }
        }

        private void txtShaba1_Leave(object sender, EventArgs e)
        {
            try
            {
                if (!(sender is TextBox textBox))
                {
                    return;
                }
                textBox.BackColor = Color.White;
            }
            catch (Exception error)
            {
                Log.Error(error, "");
            }
        }

        private void txtShaba1_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Writing the result back raises TextChanged again if it differs; on the second
                // pass the text is unchanged and the handler does not recurse further.
                txtShaba1.Text = PacketParser.Text.RemoveNoNumbers(txtShaba1.Text, "");
                // Two digits fill the box (MaxLength 2), so focus moves on and SelectAll makes the
                // next entry replace any existing text.
                if (txtShaba1.Text.Length >= 2)
                {
                    txtShaba2.Focus();
                    txtShaba2.SelectAll();
                }
            }
            catch (Exception error)
            {
                Log.Error(error, "");
            }
        }

        private void txtShaba2_TextChanged(object sender, EventArgs e)
        {
            try
            {
                txtShaba2.Text = PacketParser.Text.RemoveNoNumbers(txtShaba2.Text, "");
                // Bank detection runs only after the three-digit part is complete and focus has
                // already moved to box 3.
                if (txtShaba2.Text.Length >= 3)
                {
                    txtShaba3.Focus();
                    txtShaba3.SelectAll();
                    OnBankDetect?.Invoke();
                }
            }
            catch (Exception error)
            {
                Log.Error(error, "");
            }
        }

        private void txtShaba3_TextChanged(object sender, EventArgs e)
        {
            try
            {
                txtShaba3.Text = PacketParser.Text.RemoveNoNumbers(txtShaba3.Text, "");
                // Box 3 holds a single digit, so any digit advances focus.
                if (txtShaba3.Text.Length >= 1)
                {
                    txtShaba4.Focus();
                    txtShaba4.SelectAll();
                }
            }
            catch (Exception error)
            {
                Log.Error(error, "");
            }
        }

        /// <summary>
        /// Shared by boxes 4 to 7, all four digits wide; the sender's Name decides which box
        /// receives focus next, and box 7 hands over to box 8.
        /// </summary>
        private void txtShaba4_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!(sender is TextBox textBox))
                {
                    return;
                }
                textBox.Text = PacketParser.Text.RemoveNoNumbers(textBox.Text, "");
                // Fewer than four digits keeps focus in place.
                if (textBox.Text.Length < 4)
                {
                    return;
                }
                if (textBox.Name == txtShaba4.Name)
                {
                    txtShaba5.Focus();
                    txtShaba5.SelectAll();
                }
                if (textBox.Name == txtShaba5.Name)
                {
                    txtShaba6.Focus();
                    txtShaba6.SelectAll();
                }
                if (textBox.Name == txtShaba6.Name)
                {
                    txtShaba7.Focus();
                    txtShaba7.SelectAll();
                }
                if (textBox.Name == txtShaba7.Name)
                {
                    txtShaba8.Focus();
                    txtShaba8.SelectAll();
                }
            }
            catch (Exception error)
            {
                Log.Error(error, "");
            }
        }

        private void txtShaba8_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Only the length is checked here; the value is not passed through
                // RemoveNoNumbers.
                if (txtShaba8.Text.Length >= 2)
                {
                    OnLeaveRequest?.Invoke();
                }
            }
            catch (Exception error)
            {
                Log.Error(error, "");
            }
        }

        private void txtShaba1_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    // Backspace in an empty box moves focus to the previous box with the caret at
                    // its end; in a non-empty box, or in box 1, the key works as normal.
                    case Keys.Back:
                        {
                            var textBox = (TextBox)sender;
                            if (textBox.Name == txtShaba8.Name && string.IsNullOrEmpty(textBox.Text))
                            {
                                txtShaba7.Focus();
                                txtShaba7.SelectionStart = txtShaba7.Text.Length;
                            }
                            else if (textBox.Name == txtShaba7.Name && string.IsNullOrEmpty(textBox.Text))
                            {
                                txtShaba6.Focus();
                                txtShaba6.SelectionStart = txtShaba6.Text.Length;
                            }
                            else if (textBox.Name == txtShaba6.Name && string.IsNullOrEmpty(textBox.Text))
                            {
                                txtShaba5.Focus();
                                txtShaba5.SelectionStart = txtShaba5.Text.Length;
                            }
                            else if (textBox.Name == txtShaba5.Name && string.IsNullOrEmpty(textBox.Text))
                            {
                                txtShaba4.Focus();
                                txtShaba4.SelectionStart = txtShaba4.Text.Length;
                            }
                            else if (textBox.Name == txtShaba4.Name && string.IsNullOrEmpty(textBox.Text))
                            {
                                txtShaba3.Focus();
                                txtShaba3.SelectionStart = txtShaba3.Text.Length;
                            }
                            else if (textBox.Name == txtShaba3.Name && string.IsNullOrEmpty(textBox.Text))
                            {
                                txtShaba2.Focus();
                                txtShaba2.SelectionStart = txtShaba2.Text.Length;
                            }
                            else if (textBox.Name == txtShaba2.Name && string.IsNullOrEmpty(textBox.Text))
                            {
                                txtShaba1.Focus();
                                txtShaba1.SelectionStart = txtShaba1.Text.Length;
                            }

                            break;
                        }
                    case Keys.V:
                        {
                            // Only Ctrl+V is handled, and only in box 1; in the other boxes the
                            // paste goes ahead unchanged.
                            if (!e.Control)
                            {
                                break;
                            }

                            if (((TextBox)sender).Name == txtShaba1.Name)
                            {
                                var str = PacketParser.Text.RemoveNoNumbers(Clipboard.GetText(), "");
                                if (string.IsNullOrEmpty(str))
                                {
                                    break;
                                }
                                // A one- or two-digit paste is placed in box 1 and the key press
                                // is suppressed so the text is not pasted a second time.
                                if (str.Length <= 2)
                                {
                                    txtShaba1.Text = str;
                                    e.SuppressKeyPress = true;
                                }
                                // Lengths 3 to 23 and above 26 skip the split and leave the normal
                                // paste unsuppressed.
                                if (str.Length >= 24 && str.Length <= 26)
                                {
                                    // Digits only remain after filtering, so a 24-digit paste gets
                                    // the prefix and becomes 26 characters; indexes 2 onward are
                                    // then the 24 digits.
                                    if (str.Length == 24 && !str.Contains("IR"))
                                    {
                                        str = "IR" + str;
                                    }
                                    // Split offsets match the box widths: 2 at index 2, 3 at 4, 1
                                    // at 7, then four-digit parts at 8, 12, 16 and 20, and 2 at
                                    // 24. A 25-digit paste keeps its first two digits at indexes 0
                                    // and 1, which are skipped, and leaves box 8 empty because 25
                                    // < 26. Each assignment runs that box's TextChanged handler,
                                    // so focus advances and OnBankDetect fires.
                                    txtShaba1.Text = str.Length < 4 ? "" : str.Substring(2, 2);
                                    txtShaba2.Text = str.Length < 7 ? "" : str.Substring(4, 3);
                                    txtShaba3.Text = str.Length < 8 ? "" : str.Substring(7, 1);
                                    txtShaba4.Text = str.Length < 12 ? "" : str.Substring(8, 4);
                                    txtShaba5.Text = str.Length < 16 ? "" : str.Substring(12, 4);
                                    txtShaba6.Text = str.Length < 20 ? "" : str.Substring(16, 4);
                                    txtShaba7.Text = str.Length < 24 ? "" : str.Substring(20, 4);
                                    txtShaba8.Text = str.Length < 26 ? "" : str.Substring(24, 2);
                                }
                            }

                            break;
                        }
                }
            }
            catch (Exception error)
            {
                Log.Error(error, "");
            }
        }

        /// <summary>
        /// Disposes the container only when it was created, then lets the base class release the
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Boxes 4 to 7 share one TextChanged handler, while all eight share the Enter, Leave and
        /// KeyDown handlers. The MaxLength values set here are the part lengths that the
        /// TextChanged thresholds and the paste offsets depend on. Locations place the boxes left
        /// to right from the "IR" label, even though the control is RightToLeft.
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.Label46 = new System.Windows.Forms.Label();
            this.txtShaba3 = new System.Windows.Forms.TextBox();
            this.txtShaba2 = new System.Windows.Forms.TextBox();
            this.txtShaba8 = new System.Windows.Forms.TextBox();
            this.txtShaba1 = new System.Windows.Forms.TextBox();
            this.txtShaba7 = new System.Windows.Forms.TextBox();
            this.txtShaba6 = new System.Windows.Forms.TextBox();
            this.txtShaba5 = new System.Windows.Forms.TextBox();
            this.txtShaba4 = new System.Windows.Forms.TextBox();
            this.picCopyShaba = new System.Windows.Forms.PictureBox();
            ((ISupportInitialize)this.picCopyShaba).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.FromArgb(249, 250, 255);
            this.label2.Font = new Font("PeydaWeb ExtBd", 9.749999f, FontStyle.Bold);
            this.label2.ForeColor = Color.FromArgb(98, 116, 125);
            this.label2.Location = new Point(4, 5);
            this.label2.Name = "label2";
            this.label2.Size = new Size(19, 18);
            this.label2.TabIndex = 157;
            this.label2.Text = "IR";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Label46
            // 
            this.Label46.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label46.AutoSize = true;
            this.Label46.BackColor = Color.FromArgb(249, 250, 255);
            this.Label46.Font = new Font("B Yekan", 9.75f);
            this.Label46.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label46.Location = new Point(339, 5);
            this.Label46.Name = "Label46";
            this.Label46.Size = new Size(71, 20);
            this.Label46.TabIndex = 156;
            this.Label46.Text = "[شماره شبا:]";
            this.Label46.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtShaba3
            // 
            this.txtShaba3.Font = new Font("B Yekan", 9.75f);
            this.txtShaba3.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtShaba3.Location = new Point(90, 2);
            this.txtShaba3.Margin = new Padding(3, 4, 3, 4);
            this.txtShaba3.MaxLength = 1;
            this.txtShaba3.Name = "txtShaba3";
            this.txtShaba3.Size = new Size(15, 27);
            this.txtShaba3.TabIndex = 150;
            this.txtShaba3.TextAlign = HorizontalAlignment.Center;
            this.txtShaba3.TextChanged += new EventHandler(this.txtShaba3_TextChanged);
            this.txtShaba3.Enter += new EventHandler(this.txtShaba1_Enter);
            this.txtShaba3.KeyDown += new KeyEventHandler(this.txtShaba1_KeyDown);
            this.txtShaba3.Leave += new EventHandler(this.txtShaba1_Leave);
            // 
            // txtShaba2
            // 
            this.txtShaba2.Font = new Font("B Yekan", 9.75f);
            this.txtShaba2.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtShaba2.Location = new Point(57, 2);
            this.txtShaba2.Margin = new Padding(3, 4, 3, 4);
            this.txtShaba2.MaxLength = 3;
            this.txtShaba2.Name = "txtShaba2";
            this.txtShaba2.Size = new Size(30, 27);
            this.txtShaba2.TabIndex = 149;
            this.txtShaba2.TextAlign = HorizontalAlignment.Center;
            this.txtShaba2.TextChanged += new EventHandler(this.txtShaba2_TextChanged);
            this.txtShaba2.Enter += new EventHandler(this.txtShaba1_Enter);
            this.txtShaba2.KeyDown += new KeyEventHandler(this.txtShaba1_KeyDown);
            this.txtShaba2.Leave += new EventHandler(this.txtShaba1_Leave);
            // 
            // txtShaba8
            // 
            this.txtShaba8.Font = new Font("B Yekan", 9.75f);
            this.txtShaba8.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtShaba8.Location = new Point(279, 2);
            this.txtShaba8.Margin = new Padding(3, 4, 3, 4);
            this.txtShaba8.MaxLength = 2;
            this.txtShaba8.Name = "txtShaba8";
            this.txtShaba8.Size = new Size(25, 27);
            this.txtShaba8.TabIndex = 155;
            this.txtShaba8.TextAlign = HorizontalAlignment.Center;
            this.txtShaba8.TextChanged += new EventHandler(this.txtShaba8_TextChanged);
            this.txtShaba8.Enter += new EventHandler(this.txtShaba1_Enter);
            this.txtShaba8.KeyDown += new KeyEventHandler(this.txtShaba1_KeyDown);
            this.txtShaba8.Leave += new EventHandler(this.txtShaba1_Leave);
            // 
            // txtShaba1
            // 
            this.txtShaba1.Font = new Font("B Yekan", 9.75f);
            this.txtShaba1.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtShaba1.Location = new Point(29, 2);
            this.txtShaba1.Margin = new Padding(3, 4, 3, 4);
            this.txtShaba1.MaxLength = 2;
            this.txtShaba1.Name = "txtShaba1";
            this.txtShaba1.Size = new Size(25, 27);
            this.txtShaba1.TabIndex = 148;
            this.txtShaba1.TextAlign = HorizontalAlignment.Center;
            this.txtShaba1.TextChanged += new EventHandler(this.txtShaba1_TextChanged);
            this.txtShaba1.Enter += new EventHandler(this.txtShaba1_Enter);
            this.txtShaba1.KeyDown += new KeyEventHandler(this.txtShaba1_KeyDown);
            this.txtShaba1.Leave += new EventHandler(this.txtShaba1_Leave);
            // 
            // txtShaba7
            // 
            this.txtShaba7.Font = new Font("B Yekan", 9.75f);
            this.txtShaba7.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtShaba7.Location = new Point(237, 2);
            this.txtShaba7.Margin = new Padding(3, 4, 3, 4);
            this.txtShaba7.MaxLength = 4;
            this.txtShaba7.Name = "txtShaba7";
            this.txtShaba7.Size = new Size(40, 27);
            this.txtShaba7.TabIndex = 154;
            this.txtShaba7.TextAlign = HorizontalAlignment.Center;
            this.txtShaba7.TextChanged += new EventHandler(this.txtShaba4_TextChanged);
            this.txtShaba7.Enter += new EventHandler(this.txtShaba1_Enter);
            this.txtShaba7.KeyDown += new KeyEventHandler(this.txtShaba1_KeyDown);
            this.txtShaba7.Leave += new EventHandler(this.txtShaba1_Leave);
            // 
            // txtShaba6
            // 
            this.txtShaba6.Font = new Font("B Yekan", 9.75f);
            this.txtShaba6.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtShaba6.Location = new Point(194, 2);
            this.txtShaba6.Margin = new Padding(3, 4, 3, 4);
            this.txtShaba6.MaxLength = 4;
            this.txtShaba6.Name = "txtShaba6";
            this.txtShaba6.Size = new Size(40, 27);
            this.txtShaba6.TabIndex = 153;
            this.txtShaba6.TextAlign = HorizontalAlignment.Center;
            this.txtShaba6.TextChanged += new EventHandler(this.txtShaba4_TextChanged);
            this.txtShaba6.Enter += new EventHandler(this.txtShaba1_Enter);
            this.txtShaba6.KeyDown += new KeyEventHandler(this.txtShaba1_KeyDown);
            this.txtShaba6.Leave += new EventHandler(this.txtShaba1_Leave);
            // 
            // txtShaba5
            // 
            this.txtShaba5.Font = new Font("B Yekan", 9.75f);
            this.txtShaba5.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtShaba5.Location = new Point(151, 2);
            this.txtShaba5.Margin = new Padding(3, 4, 3, 4);
            this.txtShaba5.MaxLength = 4;
            this.txtShaba5.Name = "txtShaba5";
            this.txtShaba5.Size = new Size(40, 27);
            this.txtShaba5.TabIndex = 152;
            this.txtShaba5.TextAlign = HorizontalAlignment.Center;
            this.txtShaba5.TextChanged += new EventHandler(this.txtShaba4_TextChanged);
            this.txtShaba5.Enter += new EventHandler(this.txtShaba1_Enter);
            this.txtShaba5.KeyDown += new KeyEventHandler(this.txtShaba1_KeyDown);
            this.txtShaba5.Leave += new EventHandler(this.txtShaba1_Leave);
            // 
            // txtShaba4
            // 
            this.txtShaba4.Font = new Font("B Yekan", 9.75f);
            this.txtShaba4.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtShaba4.Location = new Point(108, 2);
            this.txtShaba4.Margin = new Padding(3, 4, 3, 4);
            this.txtShaba4.MaxLength = 4;
            this.txtShaba4.Name = "txtShaba4";
            this.txtShaba4.Size = new Size(40, 27);
            this.txtShaba4.TabIndex = 151;
            this.txtShaba4.TextAlign = HorizontalAlignment.Center;
            this.txtShaba4.TextChanged += new EventHandler(this.txtShaba4_TextChanged);
            this.txtShaba4.Enter += new EventHandler(this.txtShaba1_Enter);
            this.txtShaba4.KeyDown += new KeyEventHandler(this.txtShaba1_KeyDown);
            this.txtShaba4.Leave += new EventHandler(this.txtShaba1_Leave);
            // 
            // picCopyShaba
            // 
            this.picCopyShaba.BackColor = Color.FromArgb(249, 250, 255);
            this.picCopyShaba.Cursor = Cursors.Hand;
            this.picCopyShaba.Image = Resources.copy_Blue;
            this.picCopyShaba.Location = new Point(311, 4);
            this.picCopyShaba.Name = "picCopyShaba";
            this.picCopyShaba.Size = new Size(23, 21);
            this.picCopyShaba.SizeMode = PictureBoxSizeMode.Zoom;
            this.picCopyShaba.TabIndex = 158;
            this.picCopyShaba.TabStop = false;
            this.picCopyShaba.Click += new EventHandler(this.picCopyShaba_Click);
            // 
            // UcShabaNumber
            // 
            this.AutoScaleDimensions = new SizeF(8f, 20f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(249, 250, 255);
            this.Controls.Add(this.picCopyShaba);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.Label46);
            this.Controls.Add(this.txtShaba3);
            this.Controls.Add(this.txtShaba2);
            this.Controls.Add(this.txtShaba8);
            this.Controls.Add(this.txtShaba1);
            this.Controls.Add(this.txtShaba7);
            this.Controls.Add(this.txtShaba6);
            this.Controls.Add(this.txtShaba5);
            this.Controls.Add(this.txtShaba4);
            this.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new Padding(4, 5, 4, 5);
            this.Name = "UcShabaNumber";
            this.RightToLeft = RightToLeft.Yes;
            this.Size = new Size(414, 31);
            ((ISupportInitialize)this.picCopyShaba).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
